using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.BaseForms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// Common ground of the rounded input boxes: a white rounded box with a grey edge (blue while
    /// the pointer is over it or it holds the focus) around one inner editing control, which is
    /// laid out inside the edge, vertically centred when it is a single line.
    /// </summary>
    public abstract class RoundBorderControl : UserControl
    {
        protected static readonly int CORNER_RADIUS = DpiHelper.GetScaledValue(4, ScaleXY.X);
        protected static readonly int INNER_PADDING = DpiHelper.GetScaledValue(6, ScaleXY.X);

        private static readonly Color edgeColor = Color.FromArgb(204, 204, 204);
        private static readonly Color hotEdgeColor = Color.FromArgb(11, 144, 211);

        private bool hot;

        protected RoundBorderControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// The editing control inside the box.
        /// </summary>
        protected abstract Control InnerControl { get; }

        /// <summary>
        /// Width kept free at the right of the box (for a drop-down arrow).
        /// </summary>
        protected virtual int RightReserve
        {
            get { return 0; }
        }

        /// <summary>
        /// Adds the inner control and follows its focus and pointer for the edge colour.
        /// </summary>
        protected void AttachInner()
        {
            Control inner = InnerControl;
            Controls.Add(inner);
            inner.GotFocus += (s, e) => SetHot(true);
            inner.LostFocus += (s, e) => SetHot(inner.Focused || ClientRectangle.Contains(PointToClient(MousePosition)));
            inner.MouseEnter += (s, e) => SetHot(true);
            inner.MouseLeave += (s, e) => SetHot(inner.Focused);
            LayoutInner();
        }

        private void SetHot(bool value)
        {
            if (hot != value)
            {
                hot = value;
                Invalidate();
            }
        }

        protected void LayoutInner()
        {
            Control inner = InnerControl;
            if (inner == null)
            {
                return;
            }
            int width = Math.Max(1, Width - INNER_PADDING * 2 - RightReserve);
            TextBox textBox = inner as TextBox;
            if (textBox != null && textBox.Multiline)
            {
                inner.Bounds = new Rectangle(INNER_PADDING, INNER_PADDING, width, Math.Max(1, Height - INNER_PADDING * 2));
            }
            else
            {
                inner.Width = width;
                inner.Location = new Point(INNER_PADDING, Math.Max(0, (Height - inner.Height) / 2));
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            LayoutInner();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            InnerControl.Font = Font;
            LayoutInner();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            SetHot(true);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            SetHot(InnerControl.Focused);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle rect = new Rectangle(0, 0, Width - 1, Height - 1);
            using (GraphicsPath path = GraphicsPathHelper.CreatePath(rect, CORNER_RADIUS, RoundStyle.All))
            {
                using (Brush back = new SolidBrush(InnerControl.BackColor))
                {
                    g.FillPath(back, path);
                }
                using (Pen pen = new Pen(hot && Enabled ? hotEdgeColor : edgeColor))
                {
                    g.DrawPath(pen, path);
                }
            }
        }
    }
}
