using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// Flat progress bar: a BackColor track filled with ForeColor from the left in proportion to
    /// Value between Minimum and Maximum. Subclasses change the look by overriding PaintCustomly.
    /// </summary>
    public class CustomProgressBar : UserControl
    {
        private long minimum;
        private long maximum = 100;
        private long value;

        public CustomProgressBar()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Selectable, false);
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
                    OnValueChanged();
                }
            }
        }

        /// <summary>
        /// Called after Value has changed.
        /// </summary>
        protected virtual void OnValueChanged()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            PaintCustomly(e.Graphics);
        }

        protected virtual void PaintCustomly(Graphics graphics)
        {
            using (Brush back = new SolidBrush(BackColor))
            {
                graphics.FillRectangle(back, ClientRectangle);
            }
            if (maximum > minimum && value > minimum)
            {
                int width = (int)((Width * (value - minimum)) / (maximum - minimum));
                using (Brush fore = new SolidBrush(ForeColor))
                {
                    graphics.FillRectangle(fore, new Rectangle(0, 0, width, Height));
                }
            }
        }
    }
}
