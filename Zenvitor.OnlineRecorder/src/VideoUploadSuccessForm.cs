/*
 * Shows a modal dialog after a video upload finishes, offering preview, manage and, optionally,
 * save-to-local actions. ShowUploadVideo builds the form through the private constructor, which
 * first runs the parameterless one (controls and images) and then stores the path, play URL, owner
 * and save flag. On load the form subscribes to language changes and applies them at once.
 * Applying them sets every text and then re-centers the labels, because their widths follow their
 * text. Preview and manage open URLs after recording a click counter; save hands off to the save
 * form and closes this dialog.
 */
using System;
using System.Windows.Forms;
using log4net;

namespace Zenvitor.OnlineRecorder
{
    public partial class VideoUploadSuccessForm : PopupWindowForm
    {
        /// <summary>
        /// Local path of the uploaded video, used only when handing off to the save form.
        /// </summary>
        private string filePath;
        
        ILog log = LogManager.GetLogger(typeof (VideoUploadSuccessForm));
        public VideoUploadSuccessForm()
        {
            InitializeComponent();
            // Set after InitializeComponent, which assigns false, so this value is the one that
            // takes effect.
            btnClose.IsCancel = true;
            // Must follow InitializeComponent, since it writes to the controls created there.
            LoadVisualStyles();
        }
        
        /// <summary>
        /// Kept so the save form can be shown for the same owner after this dialog hides itself.
        /// </summary>
        private Form FormOwner { get; set; }

        private string PlayUrl { get; set; }

        /// <summary>
        /// When true, the Save label is shown and counted in the centering width; it also picks
        /// which counter names are recorded.
        /// </summary>
        private bool ShowSave { get; set; }

          
        /// <summary>
        /// The new modifier hides an inherited member of the same name. The dialog centers on the
        /// owner only if the owner is non-null, visible and not minimized, otherwise on the screen.
        /// </summary>
        public new static void ShowUploadVideo(Form owner, string filePath, string playUrl,
            bool showSave = false)
        {
            new VideoUploadSuccessForm(filePath, playUrl, owner, showSave)
            {
                StartPosition =
                    owner != null && owner.Visible && owner.WindowState != FormWindowState.Minimized
                    ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen,
                Owner = owner
            }.ShowDialog();
        }

        /// <summary>
        /// Chaining to this() creates and styles the controls before the fields are stored.
        /// </summary>
        private VideoUploadSuccessForm(string filePath, string playUrl, Form owner, bool showSave)
            : this()
        {
            this.filePath = filePath;
            PlayUrl = playUrl;
            FormOwner = owner;
            ShowSave = showSave;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            LanguageHelper.LanguageChanged += OnLanguageChanged;
            // Called once directly so the texts and layout are in place before the first paint;
            // the subscription covers later changes.
            OnLanguageChanged();
         }

        /// <summary>
        /// close the form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            DoClose();
        }
        
        /// <summary>
        /// manage the video uploaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblManage_Click(object sender, EventArgs e)
        {
            // The flag only changes the counter name; the opened URL is the same in both cases.
            if (ShowSave)
            {
                BehaviorStatistics.AddCount("clicks_of_manage_video_after_uploading_the_video", 1);
            }
            else
            {
                BehaviorStatistics.AddCount("clicks_of_upload_manage_video_after_saving_the_video", 1);
            }
            FileManager.OpenUrl(GetUploadManagerUrl(Urls.ShowMoreUploadManager));
        }

        private void lblSave_Click(object sender, EventArgs e)
        {
            BehaviorStatistics.AddCount("clicks_of_save_to_local_storage_after_uploading_the_video", 1);
            DoSave();
        }

        private void lblPreview_Click(object sender, EventArgs e)
        {
            if (ShowSave)
            {
                BehaviorStatistics.AddCount("clicks_of_preview_video_after_uploading_the_video", 1);
            }
            else
            {
                BehaviorStatistics.AddCount("clicks_of_upload_preview_video_after_saving_the_video", 1);
            }
            FileManager.OpenUrl(PlayUrl);
        }  

        private void DoSave()
        {
            // Hidden before the save form appears and closed only after that call returns.
            this.Hide();
            FileSaveNewForm.ShowUploadVideo(FormOwner, filePath);
            DoClose();
        }

        /// <summary>
        /// PlayUrl must contain "?uid", or IndexOf gives -1 and Substring throws. The query from
        /// "?uid" onward is appended. For example, "watch?uid=7" gives the manager URL plus
        /// "/?uid=7". Without a manager address there is nothing to open, and "" is returned.
        /// </summary>
        private string GetUploadManagerUrl(string showMoreUploadManager)
        {
            if (showMoreUploadManager == "") return "";
            const string uidKey = "?uid";
            var indexNumber = PlayUrl.IndexOf(uidKey);
            return showMoreUploadManager + "/" + PlayUrl.Substring(indexNumber, PlayUrl.Length - indexNumber);
        }

        private void LoadVisualStyles()
        {
            // The chained assignment gives all three labels the same font.
            lblPreview.Font = lblManage.Font = lblSave.Font = Fonts.Font16;
            lblPromt.Font = Fonts.Font20Bold;
            TitleIcon = ResMgr.Table.TopIconUpload;
            picUpdate.Image = ResMgr.Table.UploadOK;

            lblManage.SetImages(ResMgr.Table.ManagerVideo, ResMgr.Table.ManagerVideohover, ResMgr.Table.ManagerVideodown);
            lblPreview.SetImages(ResMgr.Table.ViewVideo, ResMgr.Table.ViewVideohover, ResMgr.Table.ViewVideodown);
            lblSave.SetImages(ResMgr.Table.SaveLocal, ResMgr.Table.SaveLocalhover, ResMgr.Table.SaveLocaldown);

            // UpdateLayout calls UpdateWidth on each label before their widths are used for
            // centering.
            lblManage.Size = lblSave.Size = lblPreview.Size = DpiHelper.GetScaledSize(28, 28);
        }

        private void UpdateLayout()
        {
            // Uses the prompt's current width, so this must run after its text is set.
            lblPromt.Left = (this.Width - lblPromt.Width) / 2;
            lblManage.UpdateWidth();
            lblSave.UpdateWidth();
            lblPreview.UpdateWidth();
            // For example, with widths 100 and 120 and a Save width of 140 when ShowSave is set,
            // maxWidth is 140, and a form 600 wide gives Left = 230. A shared Left keeps the left
            // edges aligned.
            var maxWidth = Math.Max(lblManage.Width, lblPreview.Width);
            if (ShowSave)
            {
                maxWidth = Math.Max(maxWidth, lblSave.Width);
            }
            lblManage.Left = lblSave.Left = lblPreview.Left = (this.Width - maxWidth) / 2;
             
            // Labels stack downward: Preview at a scaled 252, Manage 20 below it, Save 20 below
            // Manage, all scaled for DPI.
            lblPreview.Top = DpiHelper.GetScaledValue(252, ScaleXY.Y);
            lblManage.Top = lblPreview.Bottom + DpiHelper.GetScaledValue(20, ScaleXY.Y);
            lblSave.Top = lblManage.Bottom + DpiHelper.GetScaledValue(20, ScaleXY.Y);
            lblSave.Visible = lblSave.Visible = ShowSave;
        }

        private void OnLanguageChanged()
        {
            // Texts are set before UpdateLayout because the label widths depend on them.
            Text = LangEx.Get("ButtonUpload");
            lblPromt.Text = LangEx.Get("FinishVideoUpdate");
            lblManage.CustomText = LangEx.Get("ManageUpdateVideo");
            lblSave.CustomText = LangEx.Get("SaveToLocation");
            lblPreview.CustomText = LangEx.Get("ButtonPreview");
            btnClose.Text = LangEx.Get("ButtonClose");
            UpdateLayout();
        }
    }
}
