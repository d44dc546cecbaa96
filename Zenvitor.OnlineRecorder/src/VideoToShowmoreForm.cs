/*
 * Shows a popup with user and name drop-downs and a read-only pin box for a Showmore upload. It
 * does no upload work itself: Back and Upload are raised as events for the owner to handle. The
 * constructor builds the controls, sets fonts, then sets the localized texts, which also runs the
 * layout.
 */
using Zenvitor.CommUtilities.Native;
using Zenvitor.OnlineRecorder.Controls;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Lang = Zenvitor.CommUtilities.Native.Lang;

namespace Zenvitor.OnlineRecorder
{
    public class VideoToShowmoreForm : NoActivePopupFrameForm
    {
        public VideoToShowmoreForm()
        {
            InitializeComponent();
            LoadVisualStyles();
            OnLanguageChanged();
        }

        /// <summary>
        /// Both events start with an empty handler, so raising them never needs a null check, even
        /// when no one subscribes.
        /// </summary>
        public event EventHandler Back = (b, e) => { };

        public event EventHandler Upload = (b, e) => { };

        void btnBack_Click(object sender, EventArgs e)
        {
            Back(this, EventArgs.Empty);
        }

        void btnUpload_Click(object sender, EventArgs e)
        {
            Upload(this, EventArgs.Empty);
        }

        void btnCancel_Click(object sender, EventArgs e)
        {
            DoClose();
        }

        void LoadVisualStyles()
        {
            this.Font = Fonts.Font14;
            lblTitle.Font = Fonts.Font16;
            btnBack.Font = btnUpload.Font = Fonts.Font14;
        }

        void UpdateLayout()
        {
            lblTitle.Size = DpiHelper.GetScaledSize(260, 30);
            lblUser.Size = lblPin.Size = lblName.Size = DpiHelper.GetScaledSize(80, 28);
            // The designer sets the bottom panel to a fixed 48; this replaces it with the same
            // height scaled for the current DPI on the vertical axis.
            BottomPanelHeight = DpiHelper.GetScaledValue(48, ScaleXY.Y);
        }

        void OnLanguageChanged()
        {
            // The shared "UploadToDst" string has a [#dst#] placeholder, which is filled with the
            // service name here.
            lblTitle.Text = Lang.Get("UploadToDst").Replace("[#dst#]", "Showmore");
            lblUser.Text = Lang.Get("User");
            lblName.Text = Lang.Get("Name");
            btnBack.CustomText = Lang.Get("Back");
            btnUpload.CustomText = Lang.Get("ButtonUpload");
            UpdateLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Control Initializer

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.rtxtPin = new Zenvitor.OnlineRecorder.Controls.RoundTextBox();
            this.rddName = new Zenvitor.OnlineRecorder.Controls.RoundDropDown();
            this.rddUser = new Zenvitor.OnlineRecorder.Controls.RoundDropDown();
            this.lblPin = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.lblUser = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnBack = new Zenvitor.OnlineRecorder.Controls.RoundButton();
            this.btnUpload = new Zenvitor.OnlineRecorder.Controls.RoundButton();
            this.SuspendLayout();
            // 
            // rtxtPin
            // 
            this.rtxtPin.BackColor = System.Drawing.Color.Transparent;
            this.rtxtPin.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.rtxtPin.Location = new System.Drawing.Point(104, 160);
            this.rtxtPin.Name = "rtxtPin";
            this.rtxtPin.ReadOnly = true;
            this.rtxtPin.Size = new System.Drawing.Size(176, 28);
            this.rtxtPin.TabIndex = 13;
            // 
            // rddName
            // 
            this.rddName.BackColor = System.Drawing.Color.Transparent;
            this.rddName.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.rddName.Location = new System.Drawing.Point(104, 113);
            this.rddName.Name = "rddName";
            this.rddName.ReadOnly = false;
            this.rddName.Size = new System.Drawing.Size(176, 28);
            this.rddName.TabIndex = 12;
            // 
            // rddUser
            // 
            this.rddUser.BackColor = System.Drawing.Color.White;
            this.rddUser.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.rddUser.Location = new System.Drawing.Point(104, 70);
            this.rddUser.Name = "rddUser";
            this.rddUser.ReadOnly = false;
            this.rddUser.Size = new System.Drawing.Size(176, 28);
            this.rddUser.TabIndex = 11;
            // 
            // lblPin
            // 
            this.lblPin.AutoEllipsis = true;
            this.lblPin.Location = new System.Drawing.Point(16, 160);
            this.lblPin.Name = "lblPin";
            this.lblPin.Size = new System.Drawing.Size(80, 28);
            this.lblPin.TabIndex = 10;
            this.lblPin.Text = "Pin";
            this.lblPin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblName
            // 
            this.lblName.AutoEllipsis = true;
            this.lblName.Location = new System.Drawing.Point(16, 113);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(80, 28);
            this.lblName.TabIndex = 9;
            this.lblName.Text = "Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblUser
            // 
            this.lblUser.AutoEllipsis = true;
            this.lblUser.Location = new System.Drawing.Point(16, 71);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(80, 28);
            this.lblUser.TabIndex = 8;
            this.lblUser.Text = "User";
            this.lblUser.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoEllipsis = true;
            this.lblTitle.Location = new System.Drawing.Point(20, 24);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(260, 30);
            this.lblTitle.TabIndex = 14;
            this.lblTitle.Text = "Upload file to Showmore";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnBack
            // 
            this.btnBack.AutoWidth = false;
            this.btnBack.BackColor = System.Drawing.Color.Transparent;
            this.btnBack.CustomText = "Back";
            this.btnBack.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.btnBack.Location = new System.Drawing.Point(44, 220);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(100, 32);
            this.btnBack.TabIndex = 15;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnUpload
            // 
            this.btnUpload.AutoWidth = false;
            this.btnUpload.BackColor = System.Drawing.Color.Transparent;
            this.btnUpload.ColorStyle = RoundButton.ColorStyles.Blue;
            this.btnUpload.CustomText = "Upload";
            this.btnUpload.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.btnUpload.Location = new System.Drawing.Point(164, 220);
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Size = new System.Drawing.Size(100, 32);
            this.btnUpload.TabIndex = 16;
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // VideoToShowmoreForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BottomPanelHeight = 48;
            this.BottomTail = true;
            this.BottomTailColor = NoActivePopupFrameForm.TailColor.Blue;
            this.ClientSize = new System.Drawing.Size(304, 260);
            this.Controls.Add(this.btnUpload);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.rtxtPin);
            this.Controls.Add(this.rddName);
            this.Controls.Add(this.rddUser);
            this.Controls.Add(this.lblPin);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblUser);
            this.Name = "VideoToShowmoreForm";
            this.ShowBottomPanel = true;
            this.Text = "VideoUploadForm";
            this.ResumeLayout(false);
        }

        private Controls.RoundTextBox rtxtPin;
        private Controls.RoundDropDown rddName;
        private Controls.RoundDropDown rddUser;
        private System.Windows.Forms.Label lblPin;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblUser;

        #endregion Control Initializer
        private System.Windows.Forms.Label lblTitle;
        private Controls.RoundButton btnBack;
        private Controls.RoundButton btnUpload;
    }
}
