/*
 * Shows a pre-recording confirmation dialog that reports whether a watermark applies, whether
 * microphone input is on and which recording hotkeys are set, and returns OK or Cancel through
 * DialogResult. The constructor sets fonts, fills in localized text, then positions the labels
 * from their measured sizes. While the form is open it listens for register-status changes to
 * refresh the watermark row. The "don't show again" box writes straight to AppConfig.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenvitor.CommUtilities.Native;
using Zenvitor.CommUtilities.WinForm;
using Zenvitor.OnlineRecorder.Controls;
using Zenvitor.Utils.Record;

namespace Zenvitor.OnlineRecorder
{
    public partial class RecConfirmForm : PopupFrameForm
    {
        public RecConfirmForm()
        {
            InitializeComponent();
            MinimumSize = DpiHelper.GetScaledSize(492, 262);

            // Fonts go on before the text so that the auto-sized labels already have their final
            // widths when UpdateLayout measures them.
            LoadVisualStyle();
            OnLanguageChanged();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Hotkey rows are greyed out, not hidden, when hotkeys are disabled in the config.
            lblHotkeyTitle.Enabled = lblHotkeyDetail.Enabled = AppConfig.HotkeyEnabled;
            Account.RegisterStatusMightChanged += OnRegisterStatusMightChanged;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            // The handler is removed only when closing goes ahead; a cancelled close keeps the
            // form open, and it still needs the updates.
            if (!e.Cancel)
            {
                Account.RegisterStatusMightChanged -= OnRegisterStatusMightChanged;
            }
        }

        private void btnBack_Click(object sender, EventArgs e)
		{
			// Under ShowDialog, assigning DialogResult closes the form and returns this value to
			// the caller.
			DialogResult = DialogResult.Cancel;
		}
		
		private void btnOk_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

        private void btnInfo_Click(object sender, EventArgs e)
        {
            if (!Account.IsLogined)
            {
                Account.DisplayAccount(0);
            }
        }

		private void chkNotShowAgain_CheckedChanged(object sender, EventArgs e)
		{
            // The setting is the inverse of the box: checked turns the reminder off.
            AppConfig.RecShowHotkeyReminder = !chkNotShowAgain.Checked;
		}

        private void OnRegisterStatusMightChanged()
        {
            bool trial = RegisterMgr.IsTrialLimited;
            // A trial-limited register state means a watermark is applied, so it shows "Yes" in
            // red with the info button visible.
            lblWatermarkDetail.Text = trial ? Lang.Get("ButtonYes") : Lang.Get("ButtonNo");
            lblWatermarkDetail.ForeColor = trial ? Color.Red : Color.Black;
            btnInfo.Visible = trial;
        }

		private void LoadVisualStyle()
        {
            lblWatermarkTitle.Font = lblHotkeyTitle.Font = lblMicrophoneTitle.Font = Fonts.Font14Bold;
            lblWatermarkDetail.Font = lblHotkeyDetail.Font = lblMicrophoneDetail.Font = Fonts.Font14;
			lblReady.Font = Fonts.Font20Bold;

            btnInfo.Size = DpiHelper.GetScaledSize(16, 16);
            btnInfo.SetImages(ResMgr.Table.InfoTipNormal, ResMgr.Table.InfoTipHover, ResMgr.Table.InfoTipDown);

            lblWatermarkDetail.ForeColor = RegisterMgr.IsTrialLimited ? Color.Red : Color.Black;
        }

		private void UpdateLayout()
        {
            SuspendLayout();

            int space = DpiHelper.GetScaledValue(20);
            int titleWidth = Math.Max(lblHotkeyTitle.Right, Math.Max(lblWatermarkTitle.Right, lblMicrophoneTitle.Right));
            // Detail labels start 20 scaled pixels past the widest title. With the designer sizes,
            // the title right edges are 102, 78 and 96, so the details start at 122 at 96 DPI.
            lblMicrophoneDetail.Left = lblHotkeyDetail.Left = lblWatermarkDetail.Left = titleWidth + space;
            btnInfo.Location = new Point(lblWatermarkDetail.Right, lblWatermarkDetail.Top + (lblWatermarkDetail.Height - btnInfo.Height) / 2);
            btnInfo.Visible = RegisterMgr.IsTrialLimited;

            // The MinimumSize set in the constructor keeps this computed size at least the scaled
            // 492x262.
            Size = new Size(lblHotkeyDetail.Right + space, lblHotkeyDetail.Bottom + space + pnlButtons.Height);
            // PreferredWidth centres the heading using its text width at the current font.
            lblReady.Left = (Width - lblReady.PreferredWidth) / 2;

            ResumeLayout();
        }

        private string GetHotkeyDetailText()
        {
            // Each hotkey with a non-empty key string adds one line. If every key string is empty,
            // the result is empty.
            var sb = new System.Text.StringBuilder();
            if (AppConfig.HotkeyRecPauseResume != "")
            {
                sb.Append(Lang.Get("OptionsHotkeyPauseRecording"));
                sb.Append(" ");
                sb.Append(AppConfig.HotkeyRecPauseResume);
                sb.Append("\n");
            }
            if (AppConfig.HotkeyRecStop != "")
            {
                sb.Append(Lang.Get("OptionsHotkeyStopRecording"));
                sb.Append(" ");
                sb.Append(AppConfig.HotkeyRecStop);
                sb.Append("\n");
            }
            if (AppConfig.HotkeyRecToolbarShowHide != "")
            {
                sb.Append(Lang.Get("OptionsHotkeyShowRecToolbar"));
                sb.Append(" ");
                sb.Append(AppConfig.HotkeyRecToolbarShowHide);
            }
            return sb.ToString();
        }

        private void OnLanguageChanged()
		{
            Text = App.Name;

            lblReady.Text = Lang.Get("AreYouReady");
            lblWatermarkTitle.Text = Lang.Get("Watermark") + ":";
            lblWatermarkDetail.Text = RegisterMgr.IsTrialLimited ? Lang.Get("ButtonYes") : Lang.Get("ButtonNo");
			lblMicrophoneTitle.Text = Lang.Get("RecordMicrophone") + ":";
            // Only AudioInput and MixerInput count as ON; any other input mode shows OFF.
            lblMicrophoneDetail.Text = RecordEnv.UsingAudioInput == enumAudioInput.AudioInput
                || RecordEnv.UsingAudioInput == enumAudioInput.MixerInput ? Lang.Get("ON") : Lang.Get("OFF");
            lblHotkeyTitle.Text = Lang.Get("Hotkey") + ":";
            lblHotkeyDetail.Text = GetHotkeyDetailText();

            chkNotShowAgain.Text = Lang.Get("CommDontShowAgain");
			btnOk.CustomText = Lang.Get("ButtonOK");
            btnBack.CustomText = Lang.Get("Back");
            toolTipWatermark.ToolTipTitle = Lang.Get("SignUpPriliges");
            toolTipWatermark.SetToolTip(btnInfo, string.Format("{0}\n{1}", Lang.Get("SaveWithoutWatermark"), Lang.Get("FreeCloudStorage")));

            // The layout runs last because it measures the texts set above.
            UpdateLayout();
        }
	}
}
