using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.BaseForms
{
    /// <summary>
    /// Borderless form with an optional rounded outline and a thin grey edge standing in for the
    /// drop shadow. The window's shape follows the outline.
    /// </summary>
    public class ShadowedForm : BaseForm
    {
        private static readonly Color edgeColor = Color.FromArgb(200, 200, 200);

        private RoundStyle roundStyle = RoundStyle.None;

        /// <summary>
        /// Radius of the rounded corners, scaled once when the type is first used.
        /// </summary>
        protected static readonly int CORNER_RADIUS = DpiHelper.GetScaledValue(6, ScaleXY.X);

        /// <summary>
        /// Which corners are rounded; None keeps the window rectangular.
        /// </summary>
        [DefaultValue(RoundStyle.None)]
        public RoundStyle RoundStyle
        {
            get { return roundStyle; }
            set
            {
                if (roundStyle != value)
                {
                    roundStyle = value;
                    UpdateFrameRegion();
                    Invalidate();
                }
            }
        }

        public ShadowedForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// The part of the form the outline encloses. Subclasses that add something outside the
        /// outline (a pointer tail) make it smaller.
        /// </summary>
        protected virtual Rectangle FrameRectangle
        {
            get { return new Rectangle(Point.Empty, Size); }
        }

        /// <summary>
        /// The outline of FrameRectangle with the corners RoundStyle names rounded.
        /// </summary>
        protected GraphicsPath CreateFramePath(Rectangle rect)
        {
            return GraphicsPathHelper.CreatePath(rect, CORNER_RADIUS, RoundStyle);
        }

        /// <summary>
        /// The window shape: the rounded outline, or null (plain rectangle) when nothing is
        /// rounded.
        /// </summary>
        protected virtual Region CreateFrameRegion()
        {
            if (RoundStyle == RoundStyle.None)
            {
                return null;
            }
            using (GraphicsPath path = CreateFramePath(FrameRectangle))
            {
                return new Region(path);
            }
        }

        protected void UpdateFrameRegion()
        {
            if (Width <= 0 || Height <= 0)
            {
                return;
            }
            Region = CreateFrameRegion();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateFrameRegion();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            UpdateFrameRegion();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawEdge(e.Graphics);
        }

        private void DrawEdge(Graphics graphics)
        {
            Rectangle rect = FrameRectangle;
            // One pixel in from the right and bottom, so the edge lies inside the window.
            rect.Width -= 1;
            rect.Height -= 1;
            if (rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }
            SmoothingMode oldMode = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (GraphicsPath path = CreateFramePath(rect))
            using (Pen pen = new Pen(edgeColor))
            {
                graphics.DrawPath(pen, path);
            }
            graphics.SmoothingMode = oldMode;
        }
    }
}
