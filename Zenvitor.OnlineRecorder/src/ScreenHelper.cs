using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Screen geometry for windows: the screen a control is on, and the union of all screens.
    /// </summary>
    public static class ScreenHelper
    {
        /// <summary>
        /// The screen that holds the larger part of the control.
        /// </summary>
        public static Screen GetCurrentScreen(Control control)
        {
            return Screen.FromControl(control);
        }

        public static Rectangle GetCurrentScreenBounds(Control control)
        {
            return GetCurrentScreen(control).Bounds;
        }

        public static Rectangle GetCurrentScreenWorkingArea(Control control)
        {
            return GetCurrentScreen(control).WorkingArea;
        }

        /// <summary>
        /// The union of the bounds of every screen.
        /// </summary>
        public static Rectangle GetAllScreenBounds()
        {
            Rectangle all = Rectangle.Empty;
            foreach (Screen screen in Screen.AllScreens)
            {
                all = all.IsEmpty ? screen.Bounds : Rectangle.Union(all, screen.Bounds);
            }
            return all;
        }

        /// <summary>
        /// Bounds of the screen that contains the point (the nearest screen when none does).
        /// </summary>
        public static Rectangle GetPointInsideScreenBounds(Point pt)
        {
            return Screen.FromPoint(pt).Bounds;
        }

        /// <summary>
        /// A region half as wide and half as high as the control's screen, centred on it. For a
        /// 1920x1080 screen at 0,0 it is 960x540 at 480,270.
        /// </summary>
        public static Rectangle GetCurScreenHalfCenterRegion(Control control)
        {
            Rectangle bounds = GetCurrentScreenBounds(control);
            int width = bounds.Width / 2;
            int height = bounds.Height / 2;
            return new Rectangle(bounds.Left + (bounds.Width - width) / 2,
                bounds.Top + (bounds.Height - height) / 2, width, height);
        }
    }
}
