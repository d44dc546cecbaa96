/*
 * Draws a pill-shaped progress bar: a grey rounded track across the full width, a blue rounded
 * fill whose length follows Value, and centred text showing either a percentage after the upload
 * label or the control's own Text. PaintCustomly clears to white, draws the track, then the fill
 * and text, which are skipped in design mode. The file also declares a UserType enumeration.
 */
using System.Windows.Forms;
using System.Drawing;
using Zenvitor.CommUtilities;
using System.Drawing.Text;
using System.Windows.Forms.VisualStyles;
using System.Windows.Forms.Design;

namespace Zenvitor.OnlineRecorder.Controls
{
    public class UpgradeProgressBar : CustomProgressBar
    {
        private static readonly Brush backBrush = new SolidBrush(Color.FromArgb(226, 226, 226));
        private static readonly Brush foreBrush = new SolidBrush(Color.FromArgb(89, 126, 250));

        private System.ComponentModel.IContainer components;

        public UpgradeProgressBar()
            : base()
        {
            InitializeComponent();
        }

        #region implement custom paint

        protected override void PaintCustomly(Graphics graphics)
        {
            graphics.Clear(Color.White);
            DrawBackground(graphics);
            if (!this.DesignMode)
                DrawProgressor(graphics);
        }

        private void DrawText(Graphics graphics, long diff, bool uploading)
        {
            // Percent of the range covered; with Minimum 0, Maximum 200 and Value 50 this is
            // 100*50/200 = 25.
            int pc = (int)(100 * diff / (Maximum - Minimum));
            var text = Lang.Get("ButtonUpload") + pc + '%';
            using (Brush fBrush = new SolidBrush(ForeColor))
            {
                graphics.DrawString(uploading ? text : this.Text, this.Font, fBrush, ClientRectangle, StrFormat.BothCentered);
            }
        }

        private void DrawProgressor(Graphics graphics)
        {
            // Starts at Height, the diameter of one end cap, so the fill is at least a full
            // circle.
            int width = Height;
            long diff = Value - Minimum;

            // When full, the fill covers the whole width, and the percentage shows only if Text is
            // empty.
            if (Value == Maximum)
            {
                width = this.Width;
                DrawRegion(graphics, foreBrush, width);
                DrawText(graphics, diff, Text == "");
            }
            else if (Value > Minimum && Maximum > Minimum)
            {
                // Maps progress onto the span between the caps, then adds one cap; with width 200,
                // Height 20 and half progress: 180*50/100+20 = 110.
                width = (int)((ClientRectangle.Width - Height) * diff / (Maximum - Minimum)) + Height;
                DrawRegion(graphics, foreBrush, width);
                DrawText(graphics, diff, true);
            }
            else if (Value <= Minimum)
            {
                // A red ForeColor keeps the current Text instead of the uploading label.
                if (ForeColor != Color.Red)
                {
                    Text = Lang.Get("UploadUploading");
                }
                DrawText(graphics, diff, false);
            }
            else
            {
                DrawText(graphics, diff, false);                
            }
        }

        private void DrawBackground(Graphics graphics)
        {
            DrawRegion(graphics, backBrush, Width);
        }

        /// <summary>
        /// Fills a bar of the given width with rounded ends: a rectangle from Height/2 to
        /// width-Height/2, capped by two circles of diameter Height.
        /// </summary>
        private void DrawRegion(Graphics graphics, Brush brush, int width)
        {
            // draw middle rectangle without two circles
            graphics.FillRectangle(brush, new Rectangle(Height / 2, 0, width - Height, Height));

            // draw circles
            graphics.FillEllipse(brush, new RectangleF(0, 0, Height, Height));
            graphics.FillEllipse(brush, new RectangleF(width - Height, 0, Height, Height));
        }

        #endregion implement custom paint

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }

    #region member define

    public enum UserType
    {
        None,
        Visitor,
        FreeUser,
        VIPUser
    }
    #endregion member define
}
