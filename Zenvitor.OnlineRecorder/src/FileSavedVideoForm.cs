/*
 * Builds the dialog shown after a video file is saved and routes each action on it to shared
 * helpers: cloud upload, playback, editing, opening the folder and copying the path. The
 * constructor runs in a fixed order: it builds the controls, applies fonts and images, then sets
 * the localized texts, and setting the texts ends by running the layout. The file-name label is
 * cleared at start and then follows the inherited file path through OnFilePathChanged. The layout
 * stacks only the enabled action rows and sizes the form's height to fit them.
 */
using Zenvitor.CommUtilities.Native;
using Zenvitor.OnlineRecorder.Controls;
using System;
using System.IO;
using System.Windows.Forms;
using Lang = Zenvitor.CommUtilities.Native.Lang;

namespace Zenvitor.OnlineRecorder
{
    public class FileSavedVideoForm : FileSavedForm
    {
        #region Fields

        log4net.ILog log = log4net.LogManager.GetLogger(typeof(FileSavedVideoForm));

        #endregion Fields

        public FileSavedVideoForm()
        {
            InitializeComponent();
            lblFileName.Text = "";
            LoadVisualStyles();
            OnLanguageChanged();
        }

        #region Protected Methods

        /// <summary>
        /// The base call runs first, so FileName is read only after the base class has handled the
        /// new path.
        /// </summary>
        protected override void OnFilePathChanged()
        {
            base.OnFilePathChanged();
            lblFileName.Text = FileName;
        }

        protected override void Dispose(bool disposing)
        {
            // components stays null unless the designer adds container-owned parts, so the null
            // check is required.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Protected Methods

        #region Event Handlers

        /// <summary>
        /// The form hides before any account prompt so it does not sit in front of it. IsLogined is
        /// checked a second time because the prompt may have signed the user in. If it did not, no
        /// upload starts, and the form closes either way.
        /// </summary>
        private void lblCloud_Click(object sender, EventArgs e)
        {
            Hide();

            if (!Account.IsLogined)
            {
                Account.DisplayAccount(0);
            }

            if (Account.IsLogined)
            {
                ShowMoreUploadForm.ShowUploadVideo(this.Owner, FilePath);
            }

            DoClose();
        }

        private void lblPlayVideo_Click(object sender, EventArgs e)
        {
            ViewFile();
        }

        private void lblEditVideo_Click(object sender, EventArgs e)
        {
            VideoEditorPublisher publisher = new VideoEditorPublisher
            {
                OrignalFilePath = FilePath,
            };
            publisher.Publish(this);
        }

        private void lblBrowseFolder_Click(object sender, EventArgs e)
        {
            OpenFolder();
        }

        private void lblCopyPath_Click(object sender, EventArgs e)
        {
            CopyPath();
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            // If the form was shown with ShowDialog, setting DialogResult closes it and returns OK
            // to the caller.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void btnInfo_Click(object sender, EventArgs e)
        {
            FileManager.OpenUrl(Urls.RecCloudAbout);
        }

        #endregion Event Handlers

        #region Private Methods

        void LoadVisualStyles()
        {
            this.Font = Fonts.Font14;
            lblTitle.Font = Fonts.Font18;
            lblFileName.Font = Fonts.Font16;
            // One chained assignment gives all four action rows and the Done button the same font.
            lblPlayVideo.Font = lblBrowseFolder.Font = lblCopyPath.Font = lblEditVideo.Font = btnDone.Font = Fonts.Font14;

            picSave.Image = ResMgr.Table.VideoFileOK;

            // Every action row except the cloud row gets a 24×24 icon box scaled for DPI; the
            // cloud icon is 26×23.
            lblBrowseFolder.ImageSize =
                lblCopyPath.ImageSize =
                lblEditVideo.ImageSize =
                lblPlayVideo.ImageSize = DpiHelper.GetScaledSize(24, 24);
            lblCloud.ImageSize = DpiHelper.GetScaledSize(26, 23);

            lblCloud.SetImages(ResMgr.Table.VideoFileUploadToCloudNormal, ResMgr.Table.VideoFileUploadToCloudHover);
            lblPlayVideo.SetImages(ResMgr.Table.VideoFilePlayVideoNormal, ResMgr.Table.VideoFilePlayVideoHover);
            lblEditVideo.SetImages(ResMgr.Table.VideoFileEditVideoNormal, ResMgr.Table.VideoFileEditVideoHover);
            lblBrowseFolder.SetImages(ResMgr.Table.VideoFileBrowseFileNormal, ResMgr.Table.VideoFileBrowseFileHover);
            lblCopyPath.SetImages(ResMgr.Table.VideoFileCopyPathNormal, ResMgr.Table.VideoFileCopyPathHover);
            btnInfo.SetImages(ResMgr.Table.InfoTipNormal, ResMgr.Table.InfoTipHover, ResMgr.Table.InfoTipDown);
        }

        /// <summary>
        /// The rows are stacked from the top, just below the file name. A disabled row is resized
        /// but skipped, so it takes no vertical space and keeps its designer position. With no
        /// scaling and the file name's bottom edge at B, the three enabled rows get tops B+28, B+68
        /// and B+108. Done's top is B+168, and the form's height is B+228.
        /// </summary>
        void UpdateLayout()
        {
            this.SuspendLayout();

            lblTitle.Size = DpiHelper.GetScaledSize(256, 31);
            lblFileName.Size = DpiHelper.GetScaledSize(256, 28);
            ImageLabel[] items = new ImageLabel[] {
                lblCloud,
                lblPlayVideo,
                lblEditVideo,
                lblBrowseFolder,
                lblCopyPath
            };

            int top = lblFileName.Bottom + DpiHelper.GetScaledValue(20, ScaleXY.Y);
            int y = DpiHelper.GetScaledValue(8, ScaleXY.Y);
            foreach (var item in items)
            {
                item.Size = DpiHelper.GetScaledSize(256, 32);
                // The row is resized before the Enabled check, so even a skipped row has the
                // standard size.
                if (!item.Enabled) continue;

                item.Top = top + y;
                top = item.Bottom;
            }

            // The same 28-pixel gap goes above Done and below it, which keeps the bottom margin
            // even.
            y = DpiHelper.GetScaledValue(28, ScaleXY.Y);
            btnDone.Top = top + y;
            this.Height = btnDone.Bottom + y;

            btnInfo.Size = DpiHelper.GetScaledSize(16, 16);
            // btnInfo sits just after the end of the cloud caption and is centred vertically on
            // that row. For example, a 32-pixel row with a 16-pixel button puts the button 8
            // pixels below the row's top.
            btnInfo.Location = new System.Drawing.Point(lblCloud.Left + lblCloud.TextRight, lblCloud.Top + (lblCloud.Height - btnInfo.Height) / 2);

            this.ResumeLayout();
        }

        void OnLanguageChanged()
        {
            lblTitle.Text = Lang.Get("PublishToVideoFile");
            lblCloud.CustomText = Lang.Get("UploadToCloud");
            lblPlayVideo.CustomText = Lang.Get("PlayVideo");
            lblEditVideo.CustomText = Lang.Get("RecordVideoEdit");
            lblBrowseFolder.CustomText = Lang.Get("ButtonOpenFolder");
            lblCopyPath.CustomText = Lang.Get("CopyFilePath");
            btnDone.CustomText = Lang.Get("Done");
            // The localized tooltip marks line breaks with the token [#NewLine#], which is turned
            // into real newlines here.
            btnInfo.TooltipText = Lang.Get("UploadToCloudTip").Replace("[#NewLine#]", "\n");
            // The layout runs after every caption is set, so btnInfo is placed against the
            // localized cloud text rather than the designer text.
            UpdateLayout();
        }

        #endregion Private Methods

        #region Control Initializer

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Edit video and Copy path are created disabled and hidden, so UpdateLayout leaves them
        /// out of the stack.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.picSave = new System.Windows.Forms.PictureBox();
            this.lblFileName = new System.Windows.Forms.Label();
            this.lblPlayVideo = new Zenvitor.OnlineRecorder.Controls.ImageLabel();
            this.lblBrowseFolder = new Zenvitor.OnlineRecorder.Controls.ImageLabel();
            this.lblCopyPath = new Zenvitor.OnlineRecorder.Controls.ImageLabel();
            this.btnDone = new Zenvitor.OnlineRecorder.Controls.RoundButton();
            this.lblEditVideo = new Zenvitor.OnlineRecorder.Controls.ImageLabel();
            this.lblCloud = new Zenvitor.OnlineRecorder.Controls.ImageLabel();
            this.btnInfo = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            ((System.ComponentModel.ISupportInitialize)(this.picSave)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoEllipsis = true;
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new System.Drawing.Point(80, 50);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(137, 16);
            this.lblTitle.TabIndex = 3;
            this.lblTitle.Text = "Publish to Video File";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // picSave
            // 
            this.picSave.Location = new System.Drawing.Point(44, 62);
            this.picSave.Name = "picSave";
            this.picSave.Size = new System.Drawing.Size(30, 30);
            this.picSave.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picSave.TabIndex = 2;
            this.picSave.TabStop = false;
            // 
            // lblFileName
            // 
            this.lblFileName.AutoEllipsis = true;
            this.lblFileName.AutoSize = true;
            this.lblFileName.Location = new System.Drawing.Point(80, 80);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(61, 16);
            this.lblFileName.TabIndex = 4;
            this.lblFileName.Text = "filename";
            this.lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPlayVideo
            // 
            this.lblPlayVideo.CustomText = "Play video";
            this.lblPlayVideo.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.lblPlayVideo.HoverImage = null;
            this.lblPlayVideo.ImageSize = new System.Drawing.Size(30, 30);
            this.lblPlayVideo.ImageTextAlignment = ImageLabel.HorizonAlign.Left;
            this.lblPlayVideo.Location = new System.Drawing.Point(64, 162);
            this.lblPlayVideo.Name = "lblPlayVideo";
            this.lblPlayVideo.NormalImage = null;
            this.lblPlayVideo.Size = new System.Drawing.Size(256, 32);
            this.lblPlayVideo.TabIndex = 8;
            this.lblPlayVideo.Click += new System.EventHandler(this.lblPlayVideo_Click);
            // 
            // lblBrowseFolder
            // 
            this.lblBrowseFolder.CustomText = "Browse folder";
            this.lblBrowseFolder.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.lblBrowseFolder.HoverImage = null;
            this.lblBrowseFolder.ImageSize = new System.Drawing.Size(30, 30);
            this.lblBrowseFolder.ImageTextAlignment = ImageLabel.HorizonAlign.Left;
            this.lblBrowseFolder.Location = new System.Drawing.Point(64, 264);
            this.lblBrowseFolder.Name = "lblBrowseFolder";
            this.lblBrowseFolder.NormalImage = null;
            this.lblBrowseFolder.Size = new System.Drawing.Size(256, 32);
            this.lblBrowseFolder.TabIndex = 9;
            this.lblBrowseFolder.Click += new System.EventHandler(this.lblBrowseFolder_Click);
            // 
            // lblCopyPath
            // 
            this.lblCopyPath.CustomText = "Copy path";
            this.lblCopyPath.Enabled = false;
            this.lblCopyPath.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.lblCopyPath.HoverImage = null;
            this.lblCopyPath.ImageSize = new System.Drawing.Size(30, 30);
            this.lblCopyPath.ImageTextAlignment = ImageLabel.HorizonAlign.Left;
            this.lblCopyPath.Location = new System.Drawing.Point(64, 316);
            this.lblCopyPath.Name = "lblCopyPath";
            this.lblCopyPath.NormalImage = null;
            this.lblCopyPath.Size = new System.Drawing.Size(256, 32);
            this.lblCopyPath.TabIndex = 10;
            this.lblCopyPath.Visible = false;
            this.lblCopyPath.Click += new System.EventHandler(this.lblCopyPath_Click);
            // 
            // btnDone
            // 
            this.btnDone.AutoWidth = false;
            this.btnDone.ColorStyle = RoundButton.ColorStyles.Blue;
            this.btnDone.CustomText = "Done";
            this.btnDone.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.btnDone.Location = new System.Drawing.Point(100, 378);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(140, 32);
            this.btnDone.TabIndex = 12;
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            // 
            // lblEditVideo
            // 
            this.lblEditVideo.CustomText = "Edit video";
            this.lblEditVideo.Enabled = false;
            this.lblEditVideo.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.lblEditVideo.HoverImage = null;
            this.lblEditVideo.ImageSize = new System.Drawing.Size(30, 30);
            this.lblEditVideo.ImageTextAlignment = ImageLabel.HorizonAlign.Left;
            this.lblEditVideo.Location = new System.Drawing.Point(64, 212);
            this.lblEditVideo.Name = "lblEditVideo";
            this.lblEditVideo.NormalImage = null;
            this.lblEditVideo.Size = new System.Drawing.Size(256, 32);
            this.lblEditVideo.TabIndex = 14;
            this.lblEditVideo.Visible = false;
            this.lblEditVideo.Click += new System.EventHandler(this.lblEditVideo_Click);
            // 
            // lblCloud
            // 
            this.lblCloud.CustomText = "Upload to cloud";
            this.lblCloud.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.lblCloud.HoverImage = null;
            this.lblCloud.ImageSize = new System.Drawing.Size(30, 30);
            this.lblCloud.ImageTextAlignment = ImageLabel.HorizonAlign.Left;
            this.lblCloud.Location = new System.Drawing.Point(64, 120);
            this.lblCloud.Name = "lblCloud";
            this.lblCloud.NormalImage = null;
            this.lblCloud.Size = new System.Drawing.Size(256, 32);
            this.lblCloud.TabIndex = 15;
            this.lblCloud.Click += new System.EventHandler(this.lblCloud_Click);
            // 
            // btnInfo
            // 
            this.btnInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnInfo.Location = new System.Drawing.Point(230, 135);
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.Size = new System.Drawing.Size(16, 16);
            this.btnInfo.TabIndex = 16;
            this.btnInfo.TabStop = false;
            this.btnInfo.TooltipText = "";
            this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
            // 
            // FileSavedVideoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(340, 424);
            this.Controls.Add(this.btnInfo);
            this.Controls.Add(this.lblCloud);
            this.Controls.Add(this.lblEditVideo);
            this.Controls.Add(this.btnDone);
            this.Controls.Add(this.lblCopyPath);
            this.Controls.Add(this.lblBrowseFolder);
            this.Controls.Add(this.lblPlayVideo);
            this.Controls.Add(this.lblFileName);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.picSave);
            this.Name = "VideoFileSavedForm";
            this.Text = "VideoSavedForm";
            this.TopMost = false;
            ((System.ComponentModel.ISupportInitialize)(this.picSave)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picSave;
        private System.Windows.Forms.Label lblFileName;
        private Zenvitor.OnlineRecorder.Controls.ImageLabel lblPlayVideo;
        private Zenvitor.OnlineRecorder.Controls.ImageLabel lblBrowseFolder;
        private Zenvitor.OnlineRecorder.Controls.ImageLabel lblCopyPath;
        private Controls.RoundButton btnDone;
        private Controls.ImageLabel lblEditVideo;
        private Controls.ImageLabel lblCloud;
        private Controls.ImageButton btnInfo;

        #endregion Control Initializer
    }
}
