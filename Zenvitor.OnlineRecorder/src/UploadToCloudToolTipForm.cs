/*
 * Shows a short tip about keeping recordings in the cloud, with a read-more link under it. The
 * constructor builds the two labels, then sets the localized texts and sizes the form around them.
 * Clicking the link hides the tip and opens the page in the browser.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Tip that appears over the player's upload-to-cloud button after the pointer has rested on
    /// it: what the cloud keeps and a link to read more. The caller lets the pointer move onto it
    /// (CanMouseOperate) so the link can be clicked.
    /// </summary>
    public class UploadToCloudToolTipForm : AutoShowToolTipForm
    {
        private Label lblTip;
        private LinkLabel lnkMore;

        public UploadToCloudToolTipForm()
        {
            InitializeComponent();
            Font = Fonts.Font14;
            // Runs once here, after the font is set, so the labels are measured in that font
            // before the layout is computed.
            OnLanguageChanged();
        }

        private void lnkMore_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Hides the tip first, then opens the read-more page.
            DirectHide();
            FileManager.OpenUrl(Urls.RecCloudAbout);
        }

        private void OnLanguageChanged()
        {
            // The localized text marks its line breaks with a placeholder, which becomes a real
            // newline here.
            lblTip.Text = Lang.Get("UploadToCloudTip").Replace("[#NewLine#]", "\n");
            lnkMore.Text = Lang.Get("LearnMore");
            UpdateLayout();
        }

        private void UpdateLayout()
        {
            // The auto-sized labels are stacked inside a scaled margin, and the form is fitted to
            // the wider one. With a margin of 12, a 200-wide tip and a 70-wide link, Width is 200
            // + 24 = 224.
            int margin = DpiHelper.GetScaledValue(12, ScaleXY.X);
            lblTip.Location = new Point(margin, margin);
            lnkMore.Location = new Point(margin, lblTip.Bottom + margin / 2);
            Width = Math.Max(lblTip.Width, lnkMore.Width) + margin * 2;
            // TAIL_HEIGHT keeps room below the link for the bottom tail (BottomTail is set in
            // InitializeComponent).
            Height = lnkMore.Bottom + margin + TAIL_HEIGHT;
        }

        private void InitializeComponent()
        {
            this.lblTip = new Label();
            this.lnkMore = new LinkLabel();
            this.SuspendLayout();
            // 
            // lblTip
            // 
            this.lblTip.AutoSize = true;
            this.lblTip.BackColor = Color.Transparent;
            this.lblTip.MaximumSize = new Size(DpiHelper.GetScaledValue(280, ScaleXY.X), 0);
            this.lblTip.Name = "lblTip";
            this.lblTip.TabIndex = 0;
            this.lblTip.Text = "Upload to the cloud";
            // 
            // lnkMore
            // 
            this.lnkMore.AutoSize = true;
            this.lnkMore.BackColor = Color.Transparent;
            this.lnkMore.Name = "lnkMore";
            this.lnkMore.TabIndex = 1;
            this.lnkMore.TabStop = true;
            this.lnkMore.Text = "Learn more";
            this.lnkMore.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkMore_LinkClicked);
            // 
            // UploadToCloudToolTipForm
            // 
            this.BottomTail = true;
            this.ClientSize = new Size(260, 90);
            this.Controls.Add(this.lblTip);
            this.Controls.Add(this.lnkMore);
            this.Name = "UploadToCloudToolTipForm";
            this.ShowCloseButton = false;
            this.Text = "UploadToCloudToolTipForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
