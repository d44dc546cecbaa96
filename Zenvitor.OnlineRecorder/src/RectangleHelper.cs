using System;
using System.Drawing;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Small calculations on rectangles (screen regions).
    /// </summary>
    public static class RectangleHelper
    {
        /// <summary>
        /// Reads "x,y,width,height" (spaces allowed), e.g. "100, 50, 640, 480"; text that is not
        /// four integers gives Rectangle.Empty.
        /// </summary>
        public static Rectangle RectangleFromString(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return Rectangle.Empty;
            }

            string[] parts = text.Split(',');
            int x, y, width, height;
            if (parts.Length == 4 &&
                int.TryParse(parts[0].Trim(), out x) && int.TryParse(parts[1].Trim(), out y) &&
                int.TryParse(parts[2].Trim(), out width) && int.TryParse(parts[3].Trim(), out height))
            {
                return new Rectangle(x, y, width, height);
            }

            return Rectangle.Empty;
        }

        /// <summary>
        /// The centre point (rounded down): (10,10,100,50) gives (60,35).
        /// </summary>
        public static Point GetCenter(this Rectangle rect)
        {
            return new Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
        }

        /// <summary>
        /// A rectangle of the given size with the same centre: (0,0,100,100) with 50x20 gives
        /// (25,40,50,20).
        /// </summary>
        public static Rectangle GetCenterRect(this Rectangle rect, int width, int height)
        {
            Point center = rect.GetCenter();
            return new Rectangle(center.X - width / 2, center.Y - height / 2, width, height);
        }

        /// <summary>
        /// The rectangle moved (not resized) so that it lies inside bounds; a side longer than
        /// that of bounds is cut to it first. For example (-10,900,200,300) in (0,0,1920,1080)
        /// gives (0,780,200,300).
        /// </summary>
        public static Rectangle CheckInBounds(this Rectangle rect, Rectangle bounds)
        {
            rect.Width = Math.Min(rect.Width, bounds.Width);
            rect.Height = Math.Min(rect.Height, bounds.Height);

            if (rect.Left < bounds.Left)
            {
                rect.X = bounds.Left;
            }
            else if (rect.Right > bounds.Right)
            {
                rect.X = bounds.Right - rect.Width;
            }

            if (rect.Top < bounds.Top)
            {
                rect.Y = bounds.Top;
            }
            else if (rect.Bottom > bounds.Bottom)
            {
                rect.Y = bounds.Bottom - rect.Height;
            }

            return rect;
        }
    }
}
