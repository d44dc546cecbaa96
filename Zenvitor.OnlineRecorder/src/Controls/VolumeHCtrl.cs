/*
 * Horizontal slider drawn over a progress-bar base. ValueToX and XToValue map between Value in the
 * range Minimum to Maximum and a horizontal track inset by half a thumb on each side.
 * PaintCustomly uses ValueToX to draw the bar and the thumb. The mouse handlers use XToValue to
 * set Value: a left press jumps the thumb and starts a drag, and any release ends it. The base
 * class's value-change hook is forwarded as the public ValueChanged event.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// Horizontal volume slider: a bar filled from the left up to Value, with a round thumb that
    /// the user drags or clicks to a place. ValueChanged is raised whenever Value changes.
    /// </summary>
    public class VolumeHCtrl : CustomProgressBar
    {
        private static readonly Color backBarColor = Color.FromArgb(204, 204, 204);
        private static readonly Color foreBarColor = Color.FromArgb(12, 145, 212);

        /// <summary>
        /// Set only by a left press and cleared by any button release; while it is set, every mouse
        /// move writes Value.
        /// </summary>
        private bool dragging;

        public VolumeHCtrl()
        {
            Cursor = Cursors.Hand;
        }

        protected override void OnValueChanged()
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler ValueChanged;

        private int ThumbSize
        {
            // With Height 20 the thumb is 16 pixels; it never drops below 4.
            get { return Math.Max(4, Height - 4); }
        }

        private int ValueToX(long v)
        {
            // The track span is at least 1 to avoid a zero divisor. Example: Width 116, Height 20
            // gives a thumb of 16 and a span of 100; with a range of 0 to 200, a value of 50 maps
            // to 50 × 100 / 200 + 8 = 33. An empty range parks the thumb at the left end.
            int span = Math.Max(1, Width - ThumbSize);
            return Maximum > Minimum ? (int)((v - Minimum) * span / (Maximum - Minimum)) + ThumbSize / 2 : ThumbSize / 2;
        }

        private long XToValue(int x)
        {
            int span = Math.Max(1, Width - ThumbSize);
            // The inverse of ValueToX, clamped to 0..1 so a press beyond either end pins the value
            // to Minimum or Maximum. x = 33 gives (33 − 8) / 100 = 0.25, so the value is 0 +
            // round(0.25 × 200) = 50.
            double fraction = Math.Max(0, Math.Min(1, (x - ThumbSize / 2) / (double)span));
            return Minimum + (long)Math.Round(fraction * (Maximum - Minimum));
        }

        protected override void PaintCustomly(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // The bar is a sixth of the height, at least 2 pixels, and centred vertically.
            int barHeight = Math.Max(2, Height / 6);
            int barTop = (Height - barHeight) / 2;
            int x = ValueToX(Value);
            using (Brush back = new SolidBrush(Enabled ? backBarColor : Color.FromArgb(230, 230, 230)))
            {
                // The grey track runs from the thumb centre at Minimum to the thumb centre at
                // Maximum.
                g.FillRectangle(back, new Rectangle(ThumbSize / 2, barTop, Math.Max(0, Width - ThumbSize), barHeight));
            }
            using (Brush fore = new SolidBrush(Enabled ? foreBarColor : backBarColor))
            {
                // The blue fill stops at the thumb centre; the thumb is one pixel smaller than
                // ThumbSize so its outline stays within the thumb square.
                g.FillRectangle(fore, new Rectangle(ThumbSize / 2, barTop, Math.Max(0, x - ThumbSize / 2), barHeight));
                Rectangle thumb = new Rectangle(x - ThumbSize / 2, (Height - ThumbSize) / 2, ThumbSize - 1, ThumbSize - 1);
                g.FillEllipse(Brushes.White, thumb);
                using (Pen edge = new Pen(Enabled ? foreBarColor : backBarColor))
                {
                    g.DrawEllipse(edge, thumb);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                dragging = true;
                Value = XToValue(e.X);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragging)
            {
                Value = XToValue(e.X);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragging = false;
        }
    }
}
