/*
 * Shows a small popup with the progress of saving a video file, on top of the conversion work done
 * by the base VideoFileSavingForm. The base class reports error, progress and finish through the
 * overridden hooks, and each hook first calls the base version. Each hook then sends its UI work
 * through SafeBeginInvokeCallback. The form is placed so its bottom-right corner sits at
 * BottomRight, and it closes itself once conversion fails or finishes.
 */
using Zenvitor.CommUtilities.Native;
using Zenvitor.Utils.Record;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using log4net;

namespace Zenvitor.OnlineRecorder {
    public partial class VideoFileSavingStatusForm : VideoFileSavingForm {
        private ILog log = LogManager.GetLogger(typeof(VideoFileSavingStatusForm));

        /// <summary>
        /// 界面右下角坐标
        /// </summary>
        [Browsable(false)]
        public Point BottomRight { get; set; } = new Point(1024, 768);
        
        public VideoFileSavingStatusForm() {
            InitializeComponent();
        }

        /// <summary>
        /// Passes the clip range and watermark flag to the base class, then applies the font and
        /// the localized title.
        /// </summary>
        public VideoFileSavingStatusForm(string srcFilePath, string dstFilePath,
            long clipStartTime, long clipDuration, bool addWatermark)
            : base(srcFilePath, dstFilePath, clipStartTime, clipDuration, addWatermark) {
            InitializeComponent();

            this.LoadVisualStyles();
            this.OnLanguageChanged();
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);

            // Example: with the default (1024, 768) and a 350x84 form, Location becomes (674,
            // 684).
            Location = new Point(BottomRight.X - this.Width, BottomRight.Y - this.Height);
        }

        protected override void OnShown(EventArgs e) {
            base.OnShown(e);

            lblFileName.Text = string.IsNullOrEmpty(DstFileName) ? "" : DstFileName;
        }

        private void lblProgress_SizeChanged(object sender, EventArgs e) {
            // lblProgress is AutoSize, so longer text widens it; moving Left keeps its right edge
            // aligned with the progress bar's right edge.
            lblProgress.Left = progressBar.Right - lblProgress.Width;
        }

        protected override void OnVideoConvertError() {
            base.OnVideoConvertError();
            // Hides the form before the modal error box so the popup is not left showing behind
            // it, then closes once the box is dismissed.
            this.SafeBeginInvokeCallback(() => {
                this.Hide();
                MessageBoxForm.Show(null, Lang.Get("ConvertFailed"), Lang.Get("CommError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                DoClose();
            });
        }

        protected override void OnVideoConvertProcessing(double curTime, double duration) {
            base.OnVideoConvertProcessing(curTime, duration);

            // Avoids dividing by zero or by a negative length.
            if (duration <= 0) {
                return;
            }
            // Example: curTime 30 and duration 120 give 25, shown as "25.00 %", with the bar set
            // to 25.
            var percent = curTime / duration * 100;
            this.SafeBeginInvokeCallback(() => {
                lblProgress.Text = string.Format("{0:f2} %", percent);
                progressBar.Value = (long)percent;
            });
        }

        protected override void OnVideoConvertFinished() {
            base.OnVideoConvertFinished();
            this.SafeBeginInvokeCallback(() => {
                if (this.UserCanceled) {
                    this.lblProgress.Text = "100%";
                    this.progressBar.Value = 100;
                }
                DoClose();
            });
        }
        
        private void LoadVisualStyles() {
            this.Font = Fonts.Font14;
        }

        private void UpdateLayout() {
            this.SuspendLayout();
            this.ResumeLayout();
        }

        private void OnLanguageChanged() {
            this.Text = Lang.Get("Saving");
            UpdateLayout();
        }
    }
}
