using System.Drawing;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// RoundButton whose fill and text colours are set by the caller rather than picked from a
    /// style.
    /// </summary>
    public class RoundButton2 : RoundButton
    {
        public Color SpecialNormalBackColor { get; set; } = Color.FromArgb(11, 144, 211);
        public Color SpecialHoverBackColor { get; set; } = Color.FromArgb(41, 163, 224);
        public Color SpecialDownBackColor { get; set; } = Color.FromArgb(8, 118, 175);
        public Color SpecialForeColor { get; set; } = Color.White;

        protected override Color GetBackColor(bool hover, bool down)
        {
            return down ? SpecialDownBackColor : hover ? SpecialHoverBackColor : SpecialNormalBackColor;
        }

        protected override Color GetTextColor()
        {
            return SpecialForeColor;
        }

        protected override Color? GetEdgeColor()
        {
            return null;
        }
    }
}
