/*
 * Runs one video upload per modal dialog. The upload starts as soon as the form is shown, and the
 * user then edits the title, description and password and sends them to the server.
 * ShowVideoUploadingForm builds the form only for a logged-in account. OnLoad fills
 * uploader.TaskInfo and starts thumbnail extraction in the background, and OnShown starts the
 * upload with progress and completion callbacks. The callbacks marshal onto the UI thread and set
 * the shared state field. btnOK_Click does nothing until that field is Finished; it then copies
 * the edited fields into TaskInfo and calls UpdateInfo, whose result opens the success form or
 * shows an error.
 */
using System;
using System.Windows.Forms;
using Zenvitor.CommUtilities;
using System.Drawing;
using System.Threading.Tasks;
using System.IO;
using System.Net;
using log4net;
using Zenvitor.Net.Upload;
using Zenvitor.OnlineRecorder.Properties;
using Newtonsoft.Json.Linq;
using Zenvitor.Net.Http;
using Zenvitor.CommUtilities.Showmore;
using Newtonsoft.Json;
using Zenvitor.OnlineRecorder.WXFFMPEG;


namespace Zenvitor.OnlineRecorder
{
    public partial class VideoUploadingForm : PopupWindowForm
    {
        /// <summary>
        /// Upload lifecycle. OnShown sets Uploading, and the completion handlers set Finished or
        /// Failed. It stays None when the file does not exist, so OK never acts.
        /// </summary>
        private enum UploadState
        {
            None,
            Uploading,
            Finished,
            Failed
        }

        /// <summary>
        /// Localized placeholder text. GetVideoInfoSet compares the description box against it so
        /// that the placeholder itself is never sent as a description.
        /// </summary>
        private string DefaultDescText
        {
            get { return LangEx.Get("Description"); }
        }

        /// <summary>
        /// Set to true only by SetUploadResult(true). ShowVideoUploadSuccessForm reads it to decide
        /// whether to open the success form.
        /// </summary>
        private bool VideoUploadSuccess { get; set; }

        /// <summary>
        /// Owner passed to the follow-up forms that open after this dialog hides itself.
        /// </summary>
        private Form FormOwner { get; set; }
        
        private bool ShowSave { get; set; }

        private string filePath;
        /// <summary>
        /// Taken from the completion arguments on both success and failure, and handed to the
        /// upgrade form or the success form.
        /// </summary>
        private string videoPlayUrl;
        private string videoShareUrl;

        private UploadState state;

        /// <summary>
        /// One uploader per dialog. The callbacks compare their sender against this instance and
        /// ignore events from any other instance.
        /// </summary>
        private ShowmoreUploader uploader = new ShowmoreUploader();

        private ILog log = LogManager.GetLogger(typeof(VideoUploadingForm));


        /// <summary>
        /// Replaces the placeholder image that LoadVisualStyles set. CreateThumb calls it on the UI
        /// thread.
        /// </summary>
        public void SetThumbnail(string thumbnailFilePath)
        {
            this.picUpload.Image = ImageHelper.ImageFromFile(thumbnailFilePath);
        }

        public VideoUploadingForm()
        {
            InitializeComponent();

            // Set here because the designer writes IsCancel = false for this button, and this line
            // must come after InitializeComponent to override it.
            btnCancel.IsCancel = true;

            // Runs after InitializeComponent so that the scaled sizes, fonts and resource images
            // replace the designer values.
            LoadVisualStyles();
        }

        private VideoUploadingForm(string filePath, Form owner, bool showSave)
            : this()
        {
            this.filePath = filePath;
            this.FormOwner = owner;
            this.ShowSave = showSave;

            string dir, name;
            FileDirectoryHelper.GetFileDirAndName(filePath, out dir, out name);
            string title, ext;
            FileDirectoryHelper.GetFileTitleAndExt(name, out title, out ext);
            // Pre-fills the title with the name part of the file, without its extension.
            txtTitle.Text = title;

            lblErrorMsg.Text = "";
            // Caps the error label at a DPI-scaled width of 240 so that long server messages wrap
            // under the progress bar.
            lblErrorMsg.MaximumSize = DpiHelper.GetScaledSize(240,0);

        }

        public static void ShowVideoUploadingForm(Form owner, string filePath, bool showSave = false)
        {
            // Returns silently when no account is logged in; no form is created.
            if (!Account.IsLogined) return;

            var frm = new VideoUploadingForm(filePath, owner, showSave);
            // Centers on the owner only when the owner is visible and not minimized; otherwise the
            // form centers on the screen.
            frm.StartPosition = (owner != null && owner.Visible && owner.WindowState != FormWindowState.Minimized) ?
                FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
            frm.Owner = owner;
            frm.ShowDialog();

        }


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            LanguageHelper.LanguageChanged += OnLanguageChanged;
            // Applies the current language once now; the subscription above handles later changes.
            OnLanguageChanged();
            
            // Restores the password placeholder when the inner box is left empty.
            txtPassword.TextBox.Leave += PasswordLeave;

            // For this build the uploader uses different API endpoints. This must happen before
            // OnShown calls StartUpload.
            if (App.IsRecCloudVersion)
            {
                uploader.API_BASEURL_CLIENT = "https://api.videohost.example/api/client";
                uploader.API_BASEURL_USER = "https://api.videohost.example/api/user?action=video-edit";
            }
            
            // Initial task: public permission, empty password, and a title taken from the file
            // name. SetUploaderTaskInfo overwrites these after the upload when OK is pressed.
            uploader.TaskInfo = new TaskInfo()
            {
                FileName = filePath,
                Title = Path.GetFileNameWithoutExtension(filePath),
                Category = null,
                Description = "",
                Password = "",
                Permission = enumVideoPermission.Public,
                ManualPublish = true
            };

            // The password box starts hidden and disabled unless the checkbox is ticked, using the
            // same rule as chkNeedPassword_IsCheckedChanged.
            this.txtPassword.Visible = this.chkNeedPassword.IsChecked;
            this.txtPassword.Enabled = this.chkNeedPassword.IsChecked;
            this.txtPassword.TextBox.Visible = this.txtPassword.Enabled;
            // Clears the "uploading" text that OnLanguageChanged just set, so the bar starts with
            // no text.
            this.pgbUpload.Text = "";

            CreateThumb();
            
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The upload starts here rather than in OnLoad, so the dialog is already on screen
            // while it runs.
            if (File.Exists(filePath))
            {
                state = UploadState.Uploading;
                log.InfoFormat("Uploading starting: {0}.", GetUploaderTaskDetails(uploader.TaskInfo));

                uploader.StartUpload(OnTaskCreated, OnProgressChanged, OnCompleted);
            }
        }

        protected override void OnCloseButtonClick()
        {
            // Closing from the title bar also cancels a running upload.
            uploader.CancelUpload();
            base.OnCloseButtonClick();
        }

        private void OnTaskCreated(ShowmoreUploader sender, TaskCreatedEventArgs e)
        {
        }

        private void OnProgressChanged(ShowmoreUploader sender, UploadProgressChangedEventArgs e)
        {
            if (sender != uploader)
            {
                return;
            }

            // The value is captured before the call; BeginInvoke posts the bar update without
            // blocking the uploader thread.
            long percent = e.ProgressPercentage;
            this.SafeBeginInvokeCallback(() =>
            {
                pgbUpload.Value = percent;
            });
        }

        private void OnCompleted(ShowmoreUploader sender, UploadCompletedEventArgs e)
        {
            if (sender != uploader)
            {
                return;
            }

            // Completion runs synchronously on the UI thread and branches on whether Error is
            // null.
            this.SafeInvokeCallback(() =>
            {
                if (e.Error == null)
                {
                    OnUploadSuccessCompleted(e);
                }
                else
                {
                    OnUploadErrorCompleted(e);
                }
            });
        }

        private void OnUploadSuccessCompleted(UploadCompletedEventArgs e)
        {
            // Finished is the only state in which btnOK_Click acts.
            state = UploadState.Finished;
            SetUploadResult(true);
            this.videoShareUrl = e.ShareUrl;
            this.videoPlayUrl = e.PlayUrl;
            log.InfoFormat("Uploading successed: {0}, {1}.", filePath, e.VideoUrl);
        }
        private void OnUploadErrorCompleted(UploadCompletedEventArgs e)
        {
            // Failed leaves OK inert. The code marks the bar as failed first, then tries to add
            // the server's reason.
            state = UploadState.Failed;
            SetUploadResult(false);

            this.videoPlayUrl = e.PlayUrl;
            log.InfoFormat("Uploading failed: {0}, {1}.", filePath, e.Error.ToString());
            ShowErrorInfoToUser(e);
        }

        /// <summary>
        /// Expects the error text to contain JSON with info and data.error_code. On success the
        /// label reads, for example, "Quota exceeded， -101". Any parse failure, including an empty
        /// filtered string, is caught and logged, and only the generic failed text remains.
        /// </summary>
        private void ShowErrorInfoToUser(UploadCompletedEventArgs e)
        {
            try
            {

                JObject obj = (JObject)JsonConvert.DeserializeObject(FilterJsonString(e.Error.ToString()));
                string error_code = obj["data"]["error_code"].ToString();
                string info = obj["info"].ToString();
                SetUploadResult(false, info + "， " + error_code);
                ShowUploadSpaceNotEnoughForm(error_code);
            }
            catch (Exception ex)
            {
                log.InfoFormat("Uploading Error_code Exception: {0}.", ex.Message);
            }
        }

        private void ShowUploadSpaceNotEnoughForm(string error_code)
        {
            // For either code this dialog hides, the upgrade form opens with the play URL, and
            // this dialog then closes.
            if (error_code == "-101" || error_code == "-103")
            {
                this.Hide();
                FileUplaodUpgradeForm.ShowUploadVideo(FormOwner, videoPlayUrl);
                this.DoClose();
            }
        }

        /// <summary>
        /// Returns the text from three characters before the first "status" through to the end. For
        /// example, in `Error: {"status"...` "status" sits at index 9, so the result starts at
        /// index 6: ` {"status"...`. The leading space is harmless to the JSON parser. The method
        /// returns "" when "status" is absent. An index below 3 makes Substring throw, and the
        /// caller's catch absorbs that.
        /// </summary>
        private string FilterJsonString(string v)
        {
            string str = "";
            int at =v.IndexOf("status");
            if(at != -1)
            {
                str =  v.Substring(at - 3, v.Length - at + 3);
            }

            return str;
        }

        private void SetUploadResult(bool completed, string errorMsg = "")
        {
            // Success sets the text and the flag. Failure turns the text red and shows errorMsg in
            // the label, which may be empty.
            if (completed)
            {
                pgbUpload.Text = Zenvitor.CommUtilities.Lang.Get("UploadSuccessful", false, false);
                this.VideoUploadSuccess = completed;
            }
            else
            {
                pgbUpload.ForeColor = Color.Red;
                pgbUpload.Text = Zenvitor.CommUtilities.Lang.Get("UploadFailed", false, false);
                lblErrorMsg.Text = errorMsg;
                lblErrorMsg.Visible = true;
            }

            // The custom bar draws its own text, so it is repainted explicitly.
            pgbUpload.Invalidate();
        }

        private void CreateThumb()
        {
            if (File.Exists(filePath))
            {
                // VideoInfo initialization runs on the thread pool to keep the UI responsive. If
                // no thumbnail file results, the placeholder image stays.
                Task.Factory.StartNew(() =>
                {
                    VideoInfo inf = new VideoInfo(filePath);
                    inf.Initialize();
                    string thumbFilePath = inf.GetFirstImage();
                    if (File.Exists(thumbFilePath))
                    {
                        this.SafeBeginInvokeCallback(() =>
                        {
                            SetThumbnail(thumbFilePath);
                        });
                    }
                });
            }
        }

        private void PasswordLeave(object sender, EventArgs e)
        {
            // Hides the empty inner box and puts the placeholder on the outer control;
            // txtPassword_MouseEnter shows the inner box again.
            if (txtPassword.TextBox.Text == "")
            {
                this.txtPassword.TextBox.Visible = false;
                txtPassword.Text = LangEx.Get("UplaodInputPassword");
            }
        }

        private string GetUploaderTaskDetails(TaskInfo tinfo)
        {
            if (tinfo == null) return "";

            // The password is logged only as a true or false value, never as text.
            return string.Format("FileName: {0}, Title: {1}, Desc: {2}, Category: {3}, Permission: {4}, Password: {5}",
                tinfo.FileName, tinfo.Title, tinfo.Description, tinfo.Category, tinfo.Permission, !string.IsNullOrEmpty(tinfo.Password));
        }

        private void btnOK_Click(object sender, EventArgs e)
        {

            //保存信息
            if (state != UploadState.Finished)
            {
                return;
            }

            string title, desc, password;
            int privacyIndex;
            // Fails only on an empty title, and then returns without any message.
            if (!GetVideoInfoSet(out title, out desc, out privacyIndex, out password))
            {
                return;
            }

            // A ticked checkbox with an empty password shows the tip next to the box and stops
            // before anything is sent.
            if (password == "" && this.chkNeedPassword.IsChecked)
            {
                this.lblPasswordTips.Visible = true;
                return;
            }


            SetUploaderTaskInfo(title, desc, password, privacyIndex);

            // OnUpdateInfoResult handles the result; the dialog stays open until then.
            uploader.UpdateInfo(OnUpdateInfoResult);
        }

        private void SetUploaderTaskInfo(string title, string desc, string password, int privacyIndex)
        {
            uploader.TaskInfo.Title = title;
            uploader.TaskInfo.Description = desc;
            uploader.TaskInfo.Permission = GetPermission(privacyIndex);
            // The password is kept only for the Password permission. An unticked checkbox gives
            // privacyIndex 1, which maps to User with an empty password.
            uploader.TaskInfo.Password = uploader.TaskInfo.Permission == enumVideoPermission.Password ? password : "";


            log.InfoFormat("Video updating: {0}.", GetUploaderTaskDetails(uploader.TaskInfo));
        }


        private void btnCancel_Click(object sender, EventArgs e)
        {
            uploader.CancelUpload();
            DoClose();
        }

        private void chkNeedPassword_IsCheckedChanged(object sender, EventArgs e)
        {
            this.txtPassword.Visible = this.chkNeedPassword.IsChecked;
            this.txtPassword.Enabled = this.chkNeedPassword.IsChecked;
            this.txtPassword.TextBox.Visible = this.txtPassword.Enabled;
            // The tip is hidden when the box is unticked; ticking the box does not show it again
            // by itself.
            if (!this.chkNeedPassword.IsChecked)
            {
                this.lblPasswordTips.Visible = false;
            }
        }

        private void txtPassword_MouseEnter(object sender, EventArgs e)
        {
            this.txtPassword.TextBox.Visible = true;
        }

        private enumVideoPermission GetPermission(int privacyIndex)
        {
            // 0→Password, 1→User, 2→Unlisted, and any other value→Public.
            switch (privacyIndex)
            {
                case 0:
                    return enumVideoPermission.Password;
                case 1:
                    return enumVideoPermission.User;
                case 2:
                    return enumVideoPermission.Unlisted;
                case 3:
                default:
                    return enumVideoPermission.Public;
            }
        }

        public bool GetVideoInfoSet(out string title, out string desc, out int privacyIndex, out string password)
        {

            title = txtTitle.Text;
            // The description becomes empty when the box is empty or still shows the placeholder.
            desc = (!string.IsNullOrEmpty(txtDescription.Text) && txtDescription.Text != DefaultDescText) ? txtDescription.Text : "";
            privacyIndex = chkNeedPassword.IsChecked ? 0 : 1;
            // Reads the inner TextBox, because the outer control's Text holds the placeholder.
            password = this.txtPassword.TextBox.Text;
            bool isForbidNext = false;
            if (String.IsNullOrEmpty(title))
            {
                isForbidNext = true;
            }

            return !isForbidNext;
        }

        private void OnUpdateInfoResult(bool ret, Exception e)
        {
            // The callback may arrive off the UI thread. On failure the dialog stays open, so OK
            // can be pressed again to retry.
            this.SafeBeginInvokeCallback(() =>
            {
                if (ret)
                {
                    ShowVideoUploadSuccessForm();
                }
                else
                {
                    MessageBoxForm.Show(this, string.Format("{0}\n{1}", Lang.Get("VideoInfoSaveFailed", false, false), e != null ? e.Message : ""), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    log.ErrorFormat("Update info failed: {0}.", e != null ? e.ToString() : "");
                }
            });

        }

        /// <summary>
        /// 显示上传成功页面
        /// </summary>
        private void ShowVideoUploadSuccessForm()
        {
            log.Info("Video info updated.");
            this.Hide();
            if (VideoUploadSuccess)
            {
                // The success form opens only when the upload itself succeeded; the dialog closes
                // either way.
                VideoUploadSuccessForm.ShowUploadVideo(this.FormOwner, filePath, videoPlayUrl, ShowSave);                
            }

            this.DoClose();
        }

        private void LoadVisualStyles()
        {
            this.txtDescription.Font = this.txtTitle.Font = this.txtPassword.Font = this.chkNeedPassword.Font = this.lblPasswordTips.Font = this.lblDescription.Font = this.lblTitle.Font = Fonts.Font14;
            this.btnCancel.Font = this.btnOK.Font = Fonts.Font16;
            this.pgbUpload.Font = Fonts.Font12;
            this.lblErrorMsg.Font = Fonts.Font11;
            this.lblPasswordTips.ForeColor = Color.Red;
            TitleIcon = ResMgr.Table.TopIconUpload;
            this.picUpload.Image = ResMgr.Table.UploadOK;
            this.txtPassword.SetImages(ResMgr.Table.ViewCode, ResMgr.Table.ViewCodehover, ResMgr.Table.ViewCodedown);
            this.txtPassword.ButtonSize = DpiHelper.GetScaledSize(20, 20);
            // The checkbox sizes are DPI-scaled here, replacing the fixed designer pixel values.
            this.chkNeedPassword.Size = DpiHelper.GetScaledSize(380, 18);
            this.chkNeedPassword.ImageSize = DpiHelper.GetScaledSize(16, 16);
            this.chkNeedPassword.CheckImage = ResMgr.Table.Checked;
            this.chkNeedPassword.UnCheckedImage = ResMgr.Table.Uncheck;
            this.chkNeedPassword.UnCheckedHoverImage = ResMgr.Table.Uncheck;
        }


        private void OnLanguageChanged()
        {
            this.Text = LangEx.Get("ButtonUpload");
            this.lblDescription.Text = LangEx.Get("Description");
            this.lblTitle.Text = LangEx.Get("UploadOptionalTitle");
            this.btnCancel.Text = LangEx.Get("ButtonCancel");
            this.btnOK.Text = LangEx.Get("Done");
            this.chkNeedPassword.CustomText = LangEx.Get("UploadNeedPasswordWatch");
            this.txtPassword.Text = LangEx.Get("UplaodInputPassword");
            this.lblPasswordTips.Text = LangEx.Get("UploadPasswordNotBlank");
            this.pgbUpload.Text = LangEx.Get("UploadUploading");
            // Text changes can change the tip label's wrapped height, so the layout is recomputed
            // after each language change.
            UpdateLayout();
        }

        /// <summary>
        /// Centers the tips label vertically on the password box. For example, a box 40 high and a
        /// label 16 high give Top = box.Top + 12.
        /// </summary>
        private void UpdateLayout()
        {
            //实现垂直居中效果
            lblPasswordTips.Top = this.txtPassword.Top + (this.txtPassword.Height - lblPasswordTips.Height) / 2;
        }
    }
}
