/*
 * Shows recording options as checkbox-and-label pairs that are read from AppConfig when the form
 * loads and written back only when OK is clicked, so Cancel leaves AppConfig untouched. OnLoad
 * fills the checkboxes first, then OnLanguageChanged sets the localized texts and ends by calling
 * UpdateLayout. Layout has to come last because the AutoSize labels only get their final sizes
 * once their text is set.
 */
using Zenvitor.CommUtilities.Native;
using Zenvitor.OnlineRecorder.Controls;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder
{
    public partial class VideoSettingForm : PopupFrameForm
    {
        public VideoSettingForm()
        {
            this.InitializeComponent();
            // Set after InitializeComponent so it replaces the font the designer assigned.
            this.Font = Fonts.Font13;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Configs are loaded before the texts, and the layout pass inside OnLanguageChanged
            // runs last.
            this.LoadConfigs();
            this.OnLanguageChanged();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.SaveConfigs();
            // When the form is shown with ShowDialog, setting DialogResult closes it. SaveConfigs
            // has already run at this point.
            this.DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Lets digits, backspace (char 8) and '.' through. Marking any other key as Handled drops
        /// it, so '2' or '.' is typed but 'a' is not.
        /// </summary>
        private void cboFrameRate_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar < '0' || e.KeyChar > '9')
            {
                if (e.KeyChar != 8 && e.KeyChar != '.')
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Same filter as the frame-rate one except that '.' is also rejected, so only whole
        /// numbers can be typed.
        /// </summary>
        private void cboBitrate_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar < '0' || e.KeyChar > '9')
            {
                if (e.KeyChar != 8)
                {
                    e.Handled = true;
                }
            }
        }

        private void LoadConfigs()
        {
            chkDisableScreenSaver.IsChecked = AppConfig.RecDisableScreenSaver;
            chkHideDesktopIcons.IsChecked = AppConfig.RecHideDesktopIcons;
            chkHideSysTaskbar.IsChecked = AppConfig.RecHideSystemTaskbar;
            chkEnableMoveRegion.IsChecked = AppConfig.RecEnableMoveRegion;
            chkCaptureBlt.IsChecked = AppConfig.RecCaptureBlt;
            chkFreeze.IsChecked = AppConfig.RecForceHDC;
            // An unsupported option is disabled and forced unchecked. SaveConfigs then writes
            // false, so a stored true is cleared when the user clicks OK.
            chkHardCoding.Enabled = Zenvitor.Utils.Record.Rec.SupportHarewareCoding;
            chkHardCoding.IsChecked =  chkHardCoding.Enabled && AppConfig.RecHardCoding;
            chkDxgi.Enabled = Program.IsWin8OrLater;
            chkDxgi.IsChecked = chkDxgi.Enabled && AppConfig.RecDXGI;
        }

        private void SaveConfigs()
        {
            AppConfig.RecDisableScreenSaver = chkDisableScreenSaver.IsChecked;
            AppConfig.RecHideDesktopIcons = chkHideDesktopIcons.IsChecked;
            AppConfig.RecHideSystemTaskbar = chkHideSysTaskbar.IsChecked;
            AppConfig.RecEnableMoveRegion = chkEnableMoveRegion.IsChecked;
            AppConfig.RecCaptureBlt = chkCaptureBlt.IsChecked;
            AppConfig.RecForceHDC = chkFreeze.IsChecked;
            AppConfig.RecHardCoding = chkHardCoding.IsChecked;
            AppConfig.RecDXGI = chkDxgi.IsChecked;
        }

        /// <summary>
        /// Runs after the texts are set because it reads the AutoSize label heights and the right
        /// edge of lblCaptureBlt.
        /// </summary>
        private void UpdateLayout()
        {
            // A MaximumSize height of 0 leaves height unlimited, so only the width is capped, and
            // only for these four labels.
            this.SuspendLayout();

            // maximum width
            lblDisableScreenSaver.MaximumSize = lblHideDesktopIcons.MaximumSize = lblHideSysTaskbar.MaximumSize = lblCaptureBlt.MaximumSize =
                DpiHelper.GetScaledSize(500, 0);

            // vertical center
            lblDisableScreenSaver.Top = chkDisableScreenSaver.Top + (chkDisableScreenSaver.Height - lblDisableScreenSaver.Height) / 2;
            // Each label is centred on its checkbox. With a checkbox height of 28 and a label
            // height of 12, the label sits (28 - 12) / 2 = 8 below the checkbox top.
            lblHideDesktopIcons.Top = chkHideDesktopIcons.Top + (chkHideDesktopIcons.Height - lblHideDesktopIcons.Height) / 2;
            lblHideSysTaskbar.Top = chkHideSysTaskbar.Top + (chkHideSysTaskbar.Height - lblHideSysTaskbar.Height) / 2;
            lblCaptureBlt.Top = chkCaptureBlt.Top + (chkCaptureBlt.Height - lblCaptureBlt.Height) / 2;
            lblFreeze.Top = chkFreeze.Top + (chkFreeze.Height - lblFreeze.Height) / 2;
            lblHardCoding.Top = chkHardCoding.Top + (chkHardCoding.Height - lblHardCoding.Height) / 2;
            lblDxgi.Top = chkDxgi.Top + (chkDxgi.Height - lblDxgi.Height) / 2;
            lblEnableMoveRegion.Top = chkEnableMoveRegion.Top + (chkEnableMoveRegion.Height - lblEnableMoveRegion.Height) / 2;

            // The form width is the larger of the scaled 506 and the right edge of lblCaptureBlt
            // plus a scaled 36. For example, 235 + 36 = 271 loses to 506.
            var minWidth = DpiHelper.GetScaledValue(506, ScaleXY.X);
            var width = lblCaptureBlt.Right + DpiHelper.GetScaledValue(36, ScaleXY.X);

            this.Width = width > minWidth ? width : minWidth;

            // Keeps the same margin on both sides of the group box. With Left 18 and a width of
            // 506, the box is 470 wide.
            gpboxOptimizeVideo.Width = this.Width - gpboxOptimizeVideo.Left * 2;

            this.ResumeLayout();
        }

        private void OnLanguageChanged()
        {
            Text = Lang.Get("OptionsAdvVideoSettings");
            gpboxOptimizeVideo.Text = Lang.Get("OptionsOptimizeVideo");
            lblDisableScreenSaver.Text = Lang.Get("OptionsDisableScreenSaver");
            lblHideDesktopIcons.Text = Lang.Get("OptionsHideDesktopIcons");
            lblHideSysTaskbar.Text = Lang.Get("OptionsHideTaskbar");
            lblCaptureBlt.Text = Lang.Get("ImproveForTranslucent");
            lblFreeze.Text = Lang.Get("PreventFrozen");
            lblHardCoding.Text = Lang.Get("UseHardCoding");
            lblEnableMoveRegion.Text = Lang.Get("EnableMoveRegion");
            lblDxgi.Text = Lang.Get("UseDXGI");
            btnOk.CustomText = Lang.Get("ButtonOK");
            btnCancel.CustomText = Lang.Get("ButtonCancel");
            UpdateLayout();
        }
    }
}
