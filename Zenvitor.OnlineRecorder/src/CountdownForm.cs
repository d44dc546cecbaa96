using System;
using System.Drawing;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.BaseForms;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// The count down (3, 2, 1) shown over the recording region before a recording starts, when
    /// the options ask for it (AppConfig.RecShowCountdown). Esc or a click cancels the start.
    /// </summary>
    public class CountdownForm : BaseForm
    {
        private readonly Timer timer = new Timer { Interval = 1000 };
        private int remaining = 3;

        public CountdownForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            KeyPreview = true;
            BackColor = Color.White;
            BackgroundImage = ResMgr.Table.CountDownBack;
            BackgroundImageLayout = ImageLayout.Stretch;
            Size = new Size(DpiHelper.GetScaledValue(160, ScaleXY.X), DpiHelper.GetScaledValue(160, ScaleXY.Y));
            Text = "CountdownForm";
            SetDoubleBuffer(true);
            timer.Tick += (s, e) =>
            {
                if (--remaining > 0)
                {
                    Invalidate();
                    return;
                }
                timer.Stop();
                DialogResult = DialogResult.OK;
            };
        }

        /// <summary>
        /// Counts down in the middle of the region (the primary screen when it is empty); true
        /// when the count ran out, false when the user cancelled it.
        /// </summary>
        public static bool Run(Rectangle region)
        {
            if (region.IsEmpty)
            {
                region = Screen.PrimaryScreen.Bounds;
            }
            using (var form = new CountdownForm())
            {
                form.Location = new Point(region.X + (region.Width - form.Width) / 2, region.Y + (region.Height - form.Height) / 2);
                return form.ShowDialog() == DialogResult.OK;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            timer.Start();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, remaining.ToString(), Fonts.Font20Bold, ClientRectangle, ResMgr.Table.CDTextColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
