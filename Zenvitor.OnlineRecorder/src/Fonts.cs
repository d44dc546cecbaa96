using System.Drawing;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// The program's fonts. The number is the height in pixels at 96 DPI, scaled to the display.
    /// Each font is created once and shared, so callers must not dispose it.
    /// </summary>
    public static class Fonts
    {
        private static readonly FontFamily family = FontFamily.GenericSansSerif;

        public static readonly Font Font11 = Create(11, FontStyle.Regular);
        public static readonly Font Font12 = Create(12, FontStyle.Regular);
        public static readonly Font Font13 = Create(13, FontStyle.Regular);
        public static readonly Font Font14 = Create(14, FontStyle.Regular);
        public static readonly Font Font14Bold = Create(14, FontStyle.Bold);
        public static readonly Font Font16 = Create(16, FontStyle.Regular);
        public static readonly Font Font16Bold = Create(16, FontStyle.Bold);
        public static readonly Font Font18 = Create(18, FontStyle.Regular);
        public static readonly Font Font20Bold = Create(20, FontStyle.Bold);
        public static readonly Font Font24 = Create(24, FontStyle.Regular);
        public static readonly Font Font36 = Create(36, FontStyle.Regular);

        /// <summary>
        /// The recording clock: a fixed-width face so the digits do not jump while they change.
        /// </summary>
        public static readonly Font FontLED = new Font(FontFamily.GenericMonospace,
            DpiHelper.GetScaledValue(20F, ScaleXY.Y), FontStyle.Bold, GraphicsUnit.Pixel);

        private static Font Create(int pixels, FontStyle style)
        {
            return new Font(family, DpiHelper.GetScaledValue((float)pixels, ScaleXY.Y), style, GraphicsUnit.Pixel);
        }
    }
}
