/*
 * Shows a popup that asks the user to upload a video in a web page and shows the file path as a
 * link. Clicking the link opens the file's folder, and the OK button closes the popup. The texts
 * are localized, and the sizes are scaled for DPI, during construction.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenvitor.CommUtilities.Native;
using Lang = Zenvitor.CommUtilities.Native.Lang;

namespace Zenvitor.OnlineRecorder
{
    public class UploadHintForm : PopupFrameForm
    {
        #region Properties

        string filePath = "";
        public string FilePath
        {
            get { return filePath; }
            set
            {
                // The link text changes only when the value differs. Because the field starts as
                // an empty string, assigning an empty string leaves the designer text "File path"
                // on the link.
                if (filePath != value)
                {
                    filePath = value;
                    lnkFile.Text = value;
                }
            }
        }

        #endregion Properties

        #region Constructors

        public UploadHintForm()
        {
            InitializeComponent();
            // This replaces the designer's fixed 28-pixel top padding with a value scaled for the
            // current DPI.
            Padding = DpiHelper.GetScaledPadding(0, 28, 0, 0);
            LoadVisualStyles();
            OnLanguageChanged();
        }

        #endregion Constructors

        #region Event  Handlers

        void lnkFile_Click(object sender, EventArgs e)
        {
            string dir;
            string name;
            FileDirectoryHelper.GetFileDirAndName(filePath, out dir, out name);
            // The folder opens only when a directory can be split out of the stored path; a bare
            // name or an empty path does nothing.
            if (!string.IsNullOrEmpty(dir))
            {
                FileDirectoryHelper.OpenDirectory(dir, filePath);
            }
        }

        void lnkFile_MouseEnter(object sender, EventArgs e)
        {
            // The hover colour here and the restore on mouse leave mirror the ActiveLinkColor set
            // in LoadVisualStyles.
            lnkFile.LinkColor = (ResMgr.Table.ContentHighlightForeColor);
        }

        void lnkFile_MouseLeave(object sender, EventArgs e)
        {
            lnkFile.LinkColor = (ResMgr.Table.ContentForeColor);
        }

        void btnDone_Click(object sender, EventArgs e)
        {
            DoClose();
        }

        #endregion Event  Handlers

        void LoadVisualStyles()
        {
            lblTip.Font = Fonts.Font14;
            lblTip.BackColor = lnkFile.BackColor = Color.Transparent;
            lnkFile.LinkColor
                = lnkFile.VisitedLinkColor = ResMgr.Table.ContentForeColor;
            lnkFile.ActiveLinkColor = ResMgr.Table.ContentHighlightForeColor;
        }

        void UpdateLayout()
        {
            // Both labels auto-size, so these maximum sizes cap their growth and make long text
            // wrap within 416 scaled pixels instead of widening the form.
            lblTip.MaximumSize = DpiHelper.GetScaledSize(416, 48);
            lnkFile.MaximumSize = DpiHelper.GetScaledSize(416, 96);
        }

        void OnLanguageChanged()
        {
            Text = Lang.Get("ButtonUpload");
            btnDone.CustomText = Lang.Get("ButtonOK");
            lblTip.Text = Lang.Get("UploadInWebPage");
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
            this.lblTip = new System.Windows.Forms.Label();
            this.lnkFile = new System.Windows.Forms.LinkLabel();
            this.btnDone = new Zenvitor.OnlineRecorder.Controls.RoundButton();
            this.SuspendLayout();
            // 
            // lblTip
            // 
            this.lblTip.AutoEllipsis = true;
            this.lblTip.AutoSize = true;
            this.lblTip.Location = new System.Drawing.Point(12, 36);
            this.lblTip.Name = "lblTip";
            this.lblTip.Size = new System.Drawing.Size(320, 16);
            this.lblTip.TabIndex = 0;
            this.lblTip.Text = "Please upload the video in the opened web page:";
            // 
            // lnkFile
            // 
            this.lnkFile.AutoSize = true;
            this.lnkFile.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
            this.lnkFile.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lnkFile.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkFile.Location = new System.Drawing.Point(12, 88);
            this.lnkFile.Name = "lnkFile";
            this.lnkFile.Size = new System.Drawing.Size(63, 16);
            this.lnkFile.TabIndex = 1;
            this.lnkFile.TabStop = true;
            this.lnkFile.Text = "File path";
            this.lnkFile.Click += new System.EventHandler(this.lnkFile_Click);
            this.lnkFile.MouseEnter += new System.EventHandler(this.lnkFile_MouseEnter);
            this.lnkFile.MouseLeave += new System.EventHandler(this.lnkFile_MouseLeave);
            // 
            // btnDone
            // 
            this.btnDone.AutoWidth = false;
            this.btnDone.ColorStyle = Zenvitor.OnlineRecorder.Controls.RoundButton.ColorStyles.Blue;
            this.btnDone.CustomText = "Done";
            this.btnDone.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.btnDone.Location = new System.Drawing.Point(150, 180);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(140, 32);
            this.btnDone.TabIndex = 13;
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            // 
            // UploadHintForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(440, 226);
            this.Controls.Add(this.btnDone);
            this.Controls.Add(this.lnkFile);
            this.Controls.Add(this.lblTip);
            this.Name = "UploadHintForm";
            this.Padding = new System.Windows.Forms.Padding(0, 28, 0, 0);
            this.Text = "Upload";
            this.TopMost = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblTip;
        private System.Windows.Forms.LinkLabel lnkFile;
        private Controls.RoundButton btnDone;

        #endregion Control Initializer
    }
}
