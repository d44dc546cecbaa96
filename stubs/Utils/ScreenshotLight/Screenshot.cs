// Stand-in for the Screenshot type of the maker's Zenvitor.Utils.ScreenshotLight library (not
// available), written from its callers: lets the user drag out a region of the screen over a still
// picture of it and returns that region.
using System.Drawing;
using System.Windows.Forms;
using Zenvitor.Utils.Screenshot;

namespace Zenvitor.Utils.ScreenshotLight
{
    public static class Screenshot
    {
        /// <summary>
        /// Shows the whole screen, dimmed, and lets the user drag a rectangle; returns it in screen
        /// coordinates, or Rectangle.Empty if the user pressed Esc or the right button.
        /// </summary>
        /// <param name="showSizeTip">Whether the size of the rectangle is shown beside it.</param>
        /// <param name="snapToWindows">Snapping to other windows; the stand-in cannot see other
        /// windows through Windows Forms, so it has no effect.</param>
        /// <param name="minSize">Smallest width and height accepted, in pixels.</param>
        /// <param name="maskAlpha">Darkness (0 to 255) of the dimming outside the rectangle.</param>
        public static Rectangle SelectRegion(bool showSizeTip, bool snapToWindows, int minSize, int maskAlpha)
        {
            var bounds = SystemInformation.VirtualScreen;
            using (var shot = ScreenGrabber.Capture(bounds))
            using (var form = new RegionPickForm(shot, bounds, showSizeTip, minSize, maskAlpha))
            {
                return form.ShowDialog() == DialogResult.OK ? form.Selected : Rectangle.Empty;
            }
        }
    }
}
