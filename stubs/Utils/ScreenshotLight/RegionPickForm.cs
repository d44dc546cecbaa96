// Part of the stand-in for the maker's Zenvitor.Utils.ScreenshotLight library (not available): the
// full-screen window in which Screenshot.SelectRegion lets the user drag out a region.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.Utils.ScreenshotLight
{
    internal sealed class RegionPickForm : Form
    {
        readonly Image shot;
        readonly bool showSizeTip;
        readonly int minSize;
        readonly SolidBrush mask;
        Point? anchor;
        Rectangle selection;

        public RegionPickForm(Image shot, Rectangle screenBounds, bool showSizeTip, int minSize, int maskAlpha)
        {
            this.shot = shot;
            this.showSizeTip = showSizeTip;
            this.minSize = Math.Max(1, minSize);
            mask = new SolidBrush(Color.FromArgb(Math.Max(0, Math.Min(255, maskAlpha)), Color.Black));
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Bounds = screenBounds;
            ShowInTaskbar = false;
            TopMost = true;
            DoubleBuffered = true;
            Cursor = Cursors.Cross;
            KeyPreview = true;
        }

        /// <summary>The chosen region in screen coordinates.</summary>
        public Rectangle Selected
        {
            get { return new Rectangle(selection.Location + (Size)Location, selection.Size); }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Right)
            {
                DialogResult = DialogResult.Cancel;
            }
            else if (e.Button == MouseButtons.Left)
            {
                anchor = e.Location;
                selection = new Rectangle(e.Location, Size.Empty);
                Invalidate();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (anchor.HasValue)
            {
                var a = anchor.Value;
                selection = Rectangle.FromLTRB(Math.Min(a.X, e.X), Math.Min(a.Y, e.Y), Math.Max(a.X, e.X), Math.Max(a.Y, e.Y));
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left || !anchor.HasValue)
            {
                return;
            }
            anchor = null;
            if (selection.Width >= minSize && selection.Height >= minSize)
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                selection = Rectangle.Empty;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.DrawImage(shot, 0, 0, shot.Width, shot.Height);
            using (var outside = new Region(ClientRectangle))
            {
                outside.Exclude(selection);
                g.FillRegion(mask, outside);
            }
            if (selection.Width > 0 && selection.Height > 0)
            {
                g.DrawRectangle(Pens.DeepSkyBlue, selection.X, selection.Y, selection.Width - 1, selection.Height - 1);
                if (showSizeTip)
                {
                    string tip = selection.Width + " x " + selection.Height;
                    var y = selection.Top > 20 ? selection.Top - 18 : selection.Bottom + 2;
                    g.FillRectangle(Brushes.Black, selection.Left, y, TextRenderer.MeasureText(tip, Font).Width, 16);
                    g.DrawString(tip, Font, Brushes.White, selection.Left, y);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mask.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
