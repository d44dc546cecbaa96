using System;
using System.Drawing;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.BaseForms;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Modal guide laid over a window (set Bounds to the window's bounds before ShowDialog): the
    /// window is shown dimmed, with the parts a subclass points out left bright. A click or a key
    /// closes it.
    /// <para/>
    /// Windows here cannot be see-through, so the dimmed window is a still of the screen taken
    /// when the guide is shown.
    /// </summary>
    public class TipMaskForm : BaseForm
    {
        private Bitmap still;

        public TipMaskForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            KeyPreview = true;
            BackColor = Color.Black;
            ForeColor = Color.White;
            Font = Fonts.Font16;
            SetDoubleBuffer(true);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                Bitmap bmp = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.CopyFromScreen(Location, Point.Empty, Size);
                }
                still = bmp;
            }
            catch (Exception)
            {
                still = null;
            }
        }

        /// <summary>
        /// Draws the bright part rect (client coordinates) of the still, framed.
        /// </summary>
        protected void DrawHighlight(Graphics g, Rectangle rect)
        {
            if (rect.IsEmpty)
            {
                return;
            }
            if (still != null)
            {
                g.DrawImage(still, rect, rect, GraphicsUnit.Pixel);
            }
            using (Pen pen = new Pen(Color.White, 2))
            {
                g.DrawRectangle(pen, rect);
            }
        }

        protected void DrawTip(Graphics g, string text, Point pt, bool above)
        {
            Size size = TextRenderer.MeasureText(g, text, Font);
            Point at = above ? new Point(pt.X - size.Width / 2, pt.Y - size.Height) : new Point(pt.X - size.Width / 2, pt.Y);
            at.X = Math.Max(4, Math.Min(at.X, Width - size.Width - 4));
            TextRenderer.DrawText(g, text, Font, at, ForeColor);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (still != null)
            {
                e.Graphics.DrawImageUnscaled(still, 0, 0);
            }
            using (Brush dim = new SolidBrush(Color.FromArgb(160, 0, 0, 0)))
            {
                e.Graphics.FillRectangle(dim, ClientRectangle);
            }
            PaintTips(e.Graphics);
        }

        /// <summary>
        /// Subclasses draw their highlights and texts here.
        /// </summary>
        protected virtual void PaintTips(Graphics g)
        {
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            DialogResult = DialogResult.OK;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            DialogResult = DialogResult.OK;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            still?.Dispose();
            still = null;
        }
    }
}
