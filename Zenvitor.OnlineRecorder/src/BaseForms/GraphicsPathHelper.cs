using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zenvitor.OnlineRecorder.BaseForms
{
    /// <summary>
    /// Builds the outline of a rectangle whose chosen corners are rounded.
    /// </summary>
    public static class GraphicsPathHelper
    {
        /// <summary>
        /// The path runs clockwise from the top-left corner. Corners not named by the style stay
        /// square; a radius of 0 or less gives a plain rectangle.
        /// </summary>
        public static GraphicsPath CreatePath(Rectangle rect, int radius, RoundStyle style)
        {
            GraphicsPath path = new GraphicsPath();
            // A radius larger than half a side would make the arcs overlap.
            radius = System.Math.Min(radius, System.Math.Min(rect.Width, rect.Height) / 2);
            if (radius <= 0 || style == RoundStyle.None)
            {
                path.AddRectangle(rect);
                return path;
            }

            int d = radius * 2;
            bool topLeft = style == RoundStyle.All || style == RoundStyle.Left || style == RoundStyle.Top;
            bool topRight = style == RoundStyle.All || style == RoundStyle.Right || style == RoundStyle.Top;
            bool bottomRight = style == RoundStyle.All || style == RoundStyle.Right || style == RoundStyle.Bottom || style == RoundStyle.BottomRight;
            bool bottomLeft = style == RoundStyle.All || style == RoundStyle.Left || style == RoundStyle.Bottom || style == RoundStyle.BottomLeft;

            if (topLeft)
                path.AddArc(rect.X, rect.Y, d, d, 180, 90);
            else
                path.AddLine(rect.X, rect.Y, rect.X, rect.Y);

            if (topRight)
                path.AddArc(rect.Right - d, rect.Y, d, d, 270, 90);
            else
                path.AddLine(rect.Right, rect.Y, rect.Right, rect.Y);

            if (bottomRight)
                path.AddArc(rect.Right - d, rect.Bottom - d, d, d, 0, 90);
            else
                path.AddLine(rect.Right, rect.Bottom, rect.Right, rect.Bottom);

            if (bottomLeft)
                path.AddArc(rect.X, rect.Bottom - d, d, d, 90, 90);
            else
                path.AddLine(rect.X, rect.Bottom, rect.X, rect.Bottom);

            path.CloseFigure();
            return path;
        }
    }
}
