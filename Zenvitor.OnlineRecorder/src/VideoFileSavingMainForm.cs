/*
 * Shows the progress of a video or GIF conversion as a dialog and ends with OK on success or
 * Cancel on error or user cancel. The base class runs the conversion and calls the three
 * OnVideoConvert overrides. Each override posts its UI changes through SafeBeginInvokeCallback.
 * The Cancel button stays disabled until the first progress report. After a confirmed cancel,
 * UserCanceled keeps it disabled and turns a later finish into a Cancel result.
 */
using Zenvitor.CommUtilities.Native;
using Zenvitor.OnlineRecorder.Controls;
using log4net;
using System;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder
{
    public partial class VideoFileSavingMainForm : VideoFileSavingForm
    {
        ILog log = LogManager.GetLogger(typeof(VideoFileSavingMainForm));

        /// <summary>
        /// Takes no conversion arguments and only builds the UI.
        /// </summary>
        protected VideoFileSavingMainForm()
        {
            InitializeComponent();
            LoadVisualStyles();
        }

        public VideoFileSavingMainForm(string srcFilePath, string dstFilePath,
            long clipStartTime, long clipDuration, bool addWatermark)
            : base(srcFilePath, dstFilePath, clipStartTime, clipDuration, addWatermark)
        {
            InitializeComponent();
            LoadVisualStyles();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Lang lookups run only at run time, not in the designer.
            if (!DesignMode)
            {
                OnLanguageChanged();
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Shows an empty label when no destination name is set.
            lblFileName.Text = string.IsNullOrEmpty(DstFileName) ? "" : DstFileName;
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            if (MessageBoxForm.Show(this, Lang.Get("CancelConfirm", false, false),
                Lang.Get("CommConfirm", false, false), MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            log.Info("User canceling converting.");

            // Disabling the button stops a second cancel. The progress handler also keeps it
            // disabled once UserCanceled is true.
            btnStop.Enabled = false;
            UserCanceled = true;
            DialogResult = DialogResult.Cancel;
        }

        private void lblProgress_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the percentage label right-aligned with the progress bar's right edge whenever
            // the label's size changes.
            lblProgress.Left = progressBar.Right - lblProgress.Width;
        }

        protected override void OnVideoConvertError()
        {
            base.OnVideoConvertError();

            this.SafeBeginInvokeCallback(() =>
            {
                MessageBoxForm.Show(this, Lang.Get("ConvertFailed", false, false),
                    Lang.Get("CommError", false, false), MessageBoxButtons.OK, MessageBoxIcon.Error);
                DialogResult = DialogResult.Cancel;
            });
        }

        protected override void OnVideoConvertProcessing(double curTime, double duration)
        {
            base.OnVideoConvertProcessing(curTime, duration);

            this.SafeBeginInvokeCallback(() => { btnStop.Enabled = !UserCanceled; });

            // A zero or negative duration would divide by zero, so no percentage is shown.
            if (duration <= 0)
            {
                return;
            }

            // For example, 30 of 120 seconds gives 25, shown as "25.00 %" with the bar at 25.
            var percent = curTime / duration * 100.0;

            this.SafeBeginInvokeCallback(() =>
            {
                lblProgress.Text = string.Format("{0:f2} %", percent);
                progressBar.Value = (long)percent;
            });
        }

        protected override void OnVideoConvertFinished()
        {
            base.OnVideoConvertFinished();

            this.SafeBeginInvokeCallback(() =>
            {
                btnStop.Enabled = false;

                // A finish that comes after a confirmed cancel is still reported as Cancel, not
                // OK.
                if (UserCanceled)
                {
                    DialogResult = DialogResult.Cancel;
                    return;
                }

                lblProgress.Text = "100%";
                progressBar.Value = 100L;
                DialogResult = DialogResult.OK;
            });
        }

        private void LoadVisualStyles()
        {
            Font = Fonts.Font14;
            lblTitle.Font = Fonts.Font18;
            picSave.Image = ResMgr.Table.VideoFileSaving;
        }
        private void UpdateLayout()
        {
            SuspendLayout();

            lblTitle.Size = DpiHelper.GetScaledSize(305, 28);
            // This centres the title: a 341-wide form with a 305-wide title gives a left edge of
            // 18.
            lblTitle.Left = (Width - lblTitle.Width) / 2;

            ResumeLayout();
        }
        private void OnLanguageChanged()
        {
            // Chooses the GIF or video-file title from IsGif. UpdateLayout then re-centres the
            // title.
            lblTitle.Text = IsGif ? Lang.Get("SaveAsGif", false, false) : Lang.Get("PublishToVideoFile", false, false);
            btnStop.CustomText = Lang.Get("ButtonCancel", false, false);

            UpdateLayout();
        }
    }
}
