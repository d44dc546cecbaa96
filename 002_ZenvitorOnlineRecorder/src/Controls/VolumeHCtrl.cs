using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// Horizontal volume slider: a bar filled from the left up to Value, with a round thumb that
    /// the user drags or clicks to a place. ValueChanged is raised whenever Value changes.
    /// </summary>
    public class VolumeHCtrl : Control
    {
        private static readonly Color backBarColor = Color.FromArgb(204, 204, 204);
        private static readonly Color foreBarColor = Color.FromArgb(12, 145, 212);

        private long minimum;
        private long maximum = 100;
        private long value;
        private bool dragging;

        public VolumeHCtrl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, false);
            Cursor = Cursors.Hand;
        }

        [DefaultValue(0L)]
        public long Minimum
        {
            get { return minimum; }
            set { minimum = value; Invalidate(); }
        }

        [DefaultValue(100L)]
        public long Maximum
        {
            get { return maximum; }
            set { maximum = value; Invalidate(); }
        }

        /// <summary>
        /// Kept between Minimum and Maximum: values outside are clamped.
        /// </summary>
        [DefaultValue(0L)]
        public long Value
        {
            get { return value; }
            set
            {
                long v = value < minimum ? minimum : value > maximum ? maximum : value;
                if (this.value != v)
                {
                    this.value = v;
                    Invalidate();
                    ValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler ValueChanged;

        private int ThumbSize
        {
            get { return Math.Max(4, Height - 4); }
        }

        private int ValueToX(long v)
        {
            int span = Math.Max(1, Width - ThumbSize);
            return maximum > minimum ? (int)((v - minimum) * span / (maximum - minimum)) + ThumbSize / 2 : ThumbSize / 2;
        }

        private long XToValue(int x)
        {
            int span = Math.Max(1, Width - ThumbSize);
            double fraction = Math.Max(0, Math.Min(1, (x - ThumbSize / 2) / (double)span));
            return minimum + (long)Math.Round(fraction * (maximum - minimum));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            int barHeight = Math.Max(2, Height / 6);
            int barTop = (Height - barHeight) / 2;
            int x = ValueToX(value);
            using (Brush back = new SolidBrush(Enabled ? backBarColor : Color.FromArgb(230, 230, 230)))
            {
                g.FillRectangle(back, new Rectangle(ThumbSize / 2, barTop, Math.Max(0, Width - ThumbSize), barHeight));
            }
            using (Brush fore = new SolidBrush(Enabled ? foreBarColor : backBarColor))
            {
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
