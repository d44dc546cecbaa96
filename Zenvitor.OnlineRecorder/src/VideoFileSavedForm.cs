/*
 * Dialog that offers follow-up actions for a saved video file: upload, play, edit, open the folder
 * or copy the path. Assigning FilePath splits it into directory and name, and each click handler
 * acts on those values. The constructor must apply styles before captions, because
 * OnLanguageChanged ends by laying out the rows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenvitor.CommUtilities;
using Zenvitor.OnlineRecorder.Controls;

namespace Zenvitor.OnlineRecorder
{
    public partial class VideoFileSavedForm : PopupFrameForm
    {
        #region fields

        private log4net.ILog log = log4net.LogManager.GetLogger(typeof(VideoFileSavedForm));

        /// <summary>
        /// Only the FilePath setter fills fileDir and fileName, so both stay empty until a path is
        /// assigned.
        /// </summary>
        private string fileDir = "";
        private string fileName = "";
        private string filePath = "";
        public string FilePath
        {
            get
            {
                return filePath;
            }
            set
            {
                // The split and the label update run only when the value changes, so assigning the
                // same path again does nothing.
                if (filePath != value)
                {
                    filePath = value;
                    FileDirectoryHelper.GetFileDirAndName(filePath, out fileDir, out fileName);
                    lblFileName.Text = fileName;
                }
            }
        }
        #endregion

        public VideoFileSavedForm()
        {
            InitializeComponent();
            lblFileName.Text = "";
            LoadVisualStyles();
            // Runs after LoadVisualStyles, so UpdateLayout at its end places btnInfo using the
            // final fonts and captions.
            OnLanguageChanged();
        }

        private void lblCloud_Click(object sender, EventArgs e)
        {
            // The form is hidden before any login prompt. The second IsLogined check opens the
            // upload form only if that login succeeded. DoClose runs in every case, so a cancelled
            // login still closes the dialog.
            Hide();
            if (!Account.IsLogined)
            {
                Account.DisplayAccount(0);
            }
            if (Account.IsLogined)
            {
                ShowMoreUploadForm.ShowUploadVideo(Owner, FilePath);
            }
            DoClose();
        }

        private void lblPlayVideo_Click(object sender, EventArgs e)
        {
            // The file is checked when the user clicks. A missing file shows a localized error
            // that names the path.
            if (System.IO.File.Exists(FilePath))
            {
                FileManager.OpenFile(FilePath);
            }
            else
            {
                MessageBoxForm.Show(this, string.Format("{0}\n{1}",
                    Zenvitor.CommUtilities.Lang.Get("RecordFileNotFound"), FilePath),
                    Zenvitor.CommUtilities.Lang.Get("CommError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void lblEditVideo_Click(object sender, EventArgs e)
        {
            new VideoEditorPublisher { OrignalFilePath = this.FilePath }
.Publish(this);
        }

        private void lblBrowseFolder_Click(object sender, EventArgs e)
        {
            if (System.IO.File.Exists(FilePath))
            {
                // Uses fileDir, which the FilePath setter derived, together with the full path.
                FileDirectoryHelper.OpenDirectory(fileDir, FilePath);
            }
            else
            {
                MessageBoxForm.Show(this, string.Format("{0}\n{1}",
                    Zenvitor.CommUtilities.Lang.Get("RecordFileNotFound"), FilePath),
                    Zenvitor.CommUtilities.Lang.Get("CommError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void lblCopyPath_Click(object sender, EventArgs e)
        {
            try
            {
                // Passing true keeps the text on the clipboard after the application exits. A
                // clipboard failure is only logged, and no tip is shown.
                Clipboard.SetDataObject(FilePath, true);
            }
            catch (Exception ex)
            {
                log.InfoFormat("Error in copy file path, {0}, {1}.", FilePath, ex.Message);
                return;
            }
            if (AppConfig.OutputShowFilePathCopyTip)
            {
                // bChecked receives the message box's checkbox state. Ticking it stores false,
                // which suppresses the tip on later copies.
                bool bChecked = false;
                MessageBoxForm.Show(this, string.Format("{0}\n{1}",
                    Zenvitor.CommUtilities.Lang.Get("FilePathCopied"), FilePath), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information, true, ref bChecked);
                AppConfig.OutputShowFilePathCopyTip = !bChecked;
            }
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes a modally shown form and reports OK to the caller.
            this.DialogResult = DialogResult.OK;
        }

        private void btnInfo_Click(object sender, EventArgs e)
        {
            FileManager.OpenUrl(Urls.ShowMoreAbout);
        }

        private void LoadVisualStyles()
        {
            this.Font = Fonts.Font14;
            lblTitle.Font = Fonts.Font18;
            lblFileName.Font = Fonts.Font16;
            lblPlayVideo.Font = lblBrowseFolder.Font = lblCopyPath.Font = lblEditVideo.Font = btnDone.Font = Fonts.Font14;
            picSave.Image = ResMgr.Table.VideoFileOK;
            lblBrowseFolder.ImageSize = lblCopyPath.ImageSize = lblPlayVideo.ImageSize = lblEditVideo.ImageSize = DpiHelper.GetScaledSize(24, 24);
            lblCloud.ImageSize = DpiHelper.GetScaledSize(26, 23);

            lblCloud.SetImages(
                ResMgr.Table.VideoFileUploadToCloudNormal,
                ResMgr.Table.VideoFileUploadToCloudHover
                );
            lblPlayVideo.SetImages(
                ResMgr.Table.VideoFilePlayVideoNormal,
                ResMgr.Table.VideoFilePlayVideoHover
                );
            lblEditVideo.SetImages(
                ResMgr.Table.VideoFileEditVideoNormal,
                ResMgr.Table.VideoFileEditVideoHover
                );
            lblBrowseFolder.SetImages(
                ResMgr.Table.VideoFileBrowseFileNormal,
                ResMgr.Table.VideoFileBrowseFileHover
                );
            lblCopyPath.SetImages(
                ResMgr.Table.VideoFileCopyPathNormal,
                ResMgr.Table.VideoFileCopyPathHover
                );
            btnInfo.SetImages(ResMgr.Table.InfoTipNormal, ResMgr.Table.InfoTipHover, ResMgr.Table.InfoTipDown, null);
        }

        private void UpdateLayout()
        {
            this.SuspendLayout();
            lblTitle.Size = DpiHelper.GetScaledSize(256, 31);
            lblFileName.Size = DpiHelper.GetScaledSize(256, 28);
            // The first enabled row starts 20 scaled pixels below lblFileName, and each later row
            // starts 8 below the previous enabled row. At 100% scale, if lblFileName.Bottom is
            // 108, lblCloud gets Top 136 and lblPlayVideo gets Top 176.
            int top = lblFileName.Bottom + DpiHelper.GetScaledValue(20, ScaleXY.Y);
            int deltaTop = DpiHelper.GetScaledValue(8, ScaleXY.Y);
            foreach (ImageLabel button in new ImageLabel[] { lblCloud, lblPlayVideo, lblEditVideo, lblBrowseFolder, lblCopyPath })
            {
                button.Size = DpiHelper.GetScaledSize(256, 32);
                if (button.Enabled)
                {
                    button.Top = top + deltaTop;
                    top = button.Bottom;
                }
            }

            // Done sits 28 scaled pixels below the last enabled row, with the same margin below
            // it. Continuing the example, lblBrowseFolder ends at 248, so btnDone.Top is 276 and
            // Height is 336.
            deltaTop = DpiHelper.GetScaledValue(28, ScaleXY.Y);
            btnDone.Top = top + deltaTop;
            this.Height = btnDone.Bottom + deltaTop;

            btnInfo.Size = DpiHelper.GetScaledSize(16, 16);
            // Adding TextRight to lblCloud.Left puts btnInfo just after the cloud caption, and it
            // is centred vertically on that row.
            btnInfo.Location = new Point(lblCloud.Left + lblCloud.TextRight, lblCloud.Top + (lblCloud.Height - btnInfo.Height) / 2);
            this.ResumeLayout();
        }

        private void OnLanguageChanged()
        {
            lblTitle.Text = Zenvitor.CommUtilities.Lang.Get("PublishToVideoFile");
            lblCloud.CustomText = Zenvitor.CommUtilities.Lang.Get("UploadToCloud");
            lblPlayVideo.CustomText = Zenvitor.CommUtilities.Lang.Get("PlayVideo");
            lblEditVideo.CustomText = Zenvitor.CommUtilities.Lang.Get("RecordVideoEdit");
            lblBrowseFolder.CustomText = Zenvitor.CommUtilities.Lang.Get("ButtonOpenFolder");
            lblCopyPath.CustomText = Zenvitor.CommUtilities.Lang.Get("CopyFilePath");
            btnDone.CustomText = Zenvitor.CommUtilities.Lang.Get("Done");
            // The stored tooltip marks line breaks with [#NewLine#], which is turned into real
            // newlines here.
            btnInfo.TooltipText = Zenvitor.CommUtilities.Lang.Get("UploadToCloudTip").Replace("[#NewLine#]", "\n");
            UpdateLayout();
        }
    }
}
