using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// Small vertical sound level meter: a column of bars lit from the bottom in proportion to the
    /// last level set (0 to 100).
    /// </summary>
    public class AudioIndicator : Control
    {
        private const int BAR_COUNT = 6;
        private static readonly Color onColor = Color.FromArgb(12, 145, 212);
        private static readonly Color offColor = Color.FromArgb(221, 221, 221);

        private int level;

        public AudioIndicator()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, false);
        }

        /// <summary>
        /// Shows level, in percent; values outside 0 to 100 are clamped.
        /// </summary>
        public void SetValue(int value)
        {
            int v = Math.Max(0, Math.Min(100, value));
            if (v != level)
            {
                level = v;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int slot = Height / BAR_COUNT;
            if (slot <= 0)
            {
                return;
            }
            int barHeight = Math.Max(1, slot - Math.Max(1, slot / 3));
            // A level above zero lights at least one bar; 100 lights them all.
            int lit = level == 0 ? 0 : Math.Max(1, (level * BAR_COUNT + 99) / 100);
            using (Brush on = new SolidBrush(onColor))
            using (Brush off = new SolidBrush(offColor))
            {
                for (int i = 0; i < BAR_COUNT; i++)
                {
                    int top = Height - (i + 1) * slot;
                    e.Graphics.FillRectangle(i < lit ? on : off, new Rectangle(0, top, Width, barHeight));
                }
            }
        }
    }
}
