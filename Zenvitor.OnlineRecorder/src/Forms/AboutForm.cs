/*
 * Builds a fixed-layout about dialog in code and fills it with the logo, program name, version and
 * home page address. The constructor lays out the controls, swaps their fonts for the shared
 * scaled fonts, then sets every text through OnLanguageChanged. The one button is both accept and
 * cancel button and returns OK, and the frame's close button also sets OK, so every way out ends
 * the dialog alike.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.Controls;

namespace Zenvitor.OnlineRecorder.Forms
{
    /// <summary>
    /// About box opened from the tray menu: the logo, the name and version of the program and a
    /// link to its home page.
    /// </summary>
    public class AboutForm : PopupFrameForm
    {
        private PictureBox picLogo;
        private Label lblName;
        private Label lblVersion;
        private LinkLabel lnkHomePage;
        private RoundButton btnOK;

        public AboutForm()
        {
            InitializeComponent();
            picLogo.Image = ResMgr.Table.LargeLogo;
            lblName.Font = Fonts.Font18;
            lblVersion.Font = lnkHomePage.Font = Fonts.Font14;
            OnLanguageChanged();
        }

        /// <summary>
        /// Shows the about box modally, centred on owner when owner is visible.
        /// </summary>
        public static void ShowForm(Form owner)
        {
            using (AboutForm frm = new AboutForm())
            {
                // A hidden or minimized owner is neither parent nor centre; the box is then
                // centred on the screen without an owner.
                bool ownerShown = owner != null && owner.Visible && owner.WindowState != FormWindowState.Minimized;
                frm.StartPosition = ownerShown ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
                frm.ShowDialog(ownerShown ? owner : null);
            }
        }

        protected override void OnCloseButtonClick()
        {
            DialogResult = DialogResult.OK;
        }

        private void lnkHomePage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The link shows and opens the same address.
            FileManager.OpenUrl(Urls.HomePage);
        }

        private void OnLanguageChanged()
        {
            Text = Lang.Get("CommAbout");
            lblName.Text = App.Name;
            lblVersion.Text = string.Format("{0} {1}", Lang.Get("CommVersion"), App.ShortVersion);
            lnkHomePage.Text = Urls.HomePage;
            btnOK.CustomText = Lang.Get("ButtonOK");
        }

        /// <summary>
        /// Positions and sizes are at 96 DPI; AutoScaleMode.Dpi scales them to the display.
        /// </summary>
        private void InitializeComponent()
        {
            this.picLogo = new PictureBox();
            this.lblName = new Label();
            this.lblVersion = new Label();
            this.lnkHomePage = new LinkLabel();
            this.btnOK = new RoundButton();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // picLogo
            // 
            this.picLogo.Location = new Point(146, 48);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new Size(64, 64);
            this.picLogo.SizeMode = PictureBoxSizeMode.Zoom;
            this.picLogo.TabStop = false;
            // 
            // lblName
            // 
            this.lblName.AutoEllipsis = true;
            this.lblName.Location = new Point(16, 120);
            this.lblName.Name = "lblName";
            this.lblName.Size = new Size(324, 32);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Screen Recorder";
            this.lblName.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblVersion
            // 
            this.lblVersion.Location = new Point(16, 154);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new Size(324, 24);
            this.lblVersion.TabIndex = 1;
            this.lblVersion.Text = "Version 1.0";
            this.lblVersion.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lnkHomePage
            // 
            this.lnkHomePage.AutoEllipsis = true;
            this.lnkHomePage.Location = new Point(16, 180);
            this.lnkHomePage.Name = "lnkHomePage";
            this.lnkHomePage.Size = new Size(324, 24);
            this.lnkHomePage.TabIndex = 2;
            this.lnkHomePage.TabStop = true;
            this.lnkHomePage.TextAlign = ContentAlignment.MiddleCenter;
            this.lnkHomePage.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkHomePage_LinkClicked);
            // 
            // btnOK
            // 
            this.btnOK.AutoWidth = false;
            this.btnOK.ColorStyle = RoundButton.ColorStyles.Blue;
            this.btnOK.CustomText = "OK";
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(122, 220);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(112, 32);
            this.btnOK.TabIndex = 3;
            // 
            // AboutForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = this.btnOK;
            this.ClientSize = new Size(356, 272);
            this.Controls.Add(this.picLogo);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lnkHomePage);
            this.Controls.Add(this.btnOK);
            this.Name = "AboutForm";
            this.ShowInTaskbar = false;
            this.TopMost = false;
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
