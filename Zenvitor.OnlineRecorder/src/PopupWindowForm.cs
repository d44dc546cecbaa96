/*
 * Serves as a popup base form that paints its own header. It draws a light grey strip
 * HEADER_HEIGHT_NEW tall, an optional TitleIcon, the form's Text, and a close-button image that
 * changes when hovered or pressed. OnPaint draws the background first so the icon, title and
 * button appear on top of it. The title and close-button rectangles come from the two overridden
 * Get methods, which DrawTitle and DrawCloseButtonImage also use.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder
{
    public class PopupWindowForm : PopupFrameForm
    {
        static readonly Brush titleBrush = new SolidBrush(Color.FromArgb(246, 246, 246));
        /// <summary>
        /// The header height is scaled once, when the type is first used, and is shared by the
        /// background fill and the title rectangle.
        /// </summary>
        static readonly int HEADER_HEIGHT_NEW = DpiHelper.GetScaledValue(38, ScaleXY.Y);
        private System.ComponentModel.IContainer components;

        public Image TitleIcon { get; set; }

        public PopupWindowForm()
        {
            this.InitializeComponent();
            this.ShowTitleText = true;
            this.ForeColor = Color.FromArgb(51, 51, 51);
            this.MaximizeBox = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawHeaderBackground(e);
            DrawTitleIcon(e);
            DrawTitle(e);
            DrawCloseButtonImage(e);
        }

        protected override Rectangle GetTitleRect()
        {
            // The title starts a scaled 42 px from the left. Its width leaves that margin on both
            // sides plus one scaled 24 px button width. Unscaled, a 284 px form gives 284 - 84 -
            // 24 = 176 px.
            var titleSep = DpiHelper.GetScaledValue(42, ScaleXY.X);
            var btnSize = DpiHelper.GetScaledSize(24, 24);
            return new Rectangle(titleSep, 0, this.Width - titleSep * 2 - btnSize.Width, HEADER_HEIGHT_NEW);
        }

        protected override Rectangle GetCloseButtonRect()
        {
            // The close button is a scaled 16x16, placed 4 px from the right and 9 px from the
            // top. Unscaled, a 284 px form puts it at x = 284 - 4 - 16 = 264.
            var margin = DpiHelper.GetScaledPoint(4, 9);
            var btnSize = DpiHelper.GetScaledSize(16, 16);
            return new Rectangle(this.Width - margin.X - btnSize.Width, margin.Y, btnSize.Width, btnSize.Height);
        }

        private void DrawCloseButtonImage(PaintEventArgs e)
        {
            // The pressed image takes priority over the hover image, and the hover image over the
            // normal one. Nothing is drawn if the chosen image is null.
            var img = MouseDownBtnClose ? ResMgr.Table.TopClosedown : MouseHoverBtnClose ? ResMgr.Table.TopClosehover : ResMgr.Table.TopClose;

            if (img != null)
            {
                e.Graphics.DrawImage(img, GetCloseButtonRect());
            }
        }

        private void DrawTitle(PaintEventArgs e)
        {
            // This local brush hides the static titleBrush. It is built from ForeColor on each
            // paint and disposed right after.
            using (var titleBrush = new SolidBrush(this.ForeColor))
            {
                e.Graphics.DrawString(this.Text, this.Font, titleBrush, GetTitleRect(), StrFormat.VCenteredHLeft);
            }
        }

        private void DrawTitleIcon(PaintEventArgs e)
        {
            if (this.TitleIcon != null)
            {
                // The icon is drawn at a fixed, unscaled (11, 11) at its natural size.
                e.Graphics.DrawImage(this.TitleIcon, new Rectangle(11, 11, this.TitleIcon.Width, this.TitleIcon.Height));
            }
        }

        private void DrawHeaderBackground(PaintEventArgs e)
        {
            // The header spans the full form width, with the title and close button painted over
            // it afterwards.
            e.Graphics.FillRectangle(titleBrush, new RectangleF(0, 0, this.Width, HEADER_HEIGHT_NEW));
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // PopupWindowForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Name = "PopupWindowForm";
            this.Text = "PopupWindowForm";
            this.ResumeLayout(false);
        }
        #endregion

    }
}
