using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Scales layout values designed at 96 DPI to the DPI of the display. The DPI is read once,
    /// when the type is first used.
    /// </summary>
    public static class DpiHelper
    {
        private const float DesignDpi = 96F;

        private static readonly float dpiX = DesignDpi;
        private static readonly float dpiY = DesignDpi;

        static DpiHelper()
        {
            try
            {
                using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    dpiX = g.DpiX;
                    dpiY = g.DpiY;
                }
            }
            catch (Exception)
            {
                // No display to ask: keep the design DPI.
            }
        }

        /// <summary>
        /// True when the display is set above 96 DPI; the large resource table is used then.
        /// </summary>
        public static bool Scaled
        {
            get { return dpiX > DesignDpi || dpiY > DesignDpi; }
        }

        private static float Factor(ScaleXY xy)
        {
            return (xy == ScaleXY.X ? dpiX : dpiY) / DesignDpi;
        }

        public static int GetScaledValue(int value, ScaleXY xy)
        {
            return (int)Math.Round(value * Factor(xy));
        }

        /// <summary>
        /// Scales a horizontal value.
        /// </summary>
        public static int GetScaledValue(int value)
        {
            return GetScaledValue(value, ScaleXY.X);
        }

        public static float GetScaledValue(float value, ScaleXY xy)
        {
            return value * Factor(xy);
        }

        public static Size GetScaledSize(int width, int height)
        {
            return new Size(GetScaledValue(width, ScaleXY.X), GetScaledValue(height, ScaleXY.Y));
        }

        public static SizeF GetScaledSize(float width, float height)
        {
            return new SizeF(GetScaledValue(width, ScaleXY.X), GetScaledValue(height, ScaleXY.Y));
        }

        public static Point GetScaledPoint(int x, int y)
        {
            return new Point(GetScaledValue(x, ScaleXY.X), GetScaledValue(y, ScaleXY.Y));
        }

        public static Padding GetScaledPadding(int left, int top, int right, int bottom)
        {
            return new Padding(GetScaledValue(left, ScaleXY.X), GetScaledValue(top, ScaleXY.Y),
                GetScaledValue(right, ScaleXY.X), GetScaledValue(bottom, ScaleXY.Y));
        }
    }
}
