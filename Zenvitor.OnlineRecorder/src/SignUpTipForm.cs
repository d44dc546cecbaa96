/*
 * A sign-up prompt that records which button was pressed in SelectedAct. Both buttons end the
 * dialog with DialogResult.OK, so callers must read SelectedAct rather than the result. The
 * constructor applies fonts and the info button's images. On load, outside the designer, localized
 * texts are set first and layout follows, because label sizes depend on the final text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Zenvitor.CommUtilities.Helpers;
using Zenvitor.CommUtilities.Native;
using Zenvitor.CommUtilities.Up;
using Zenvitor.OnlineRecorder.BaseForms;
using Zenvitor.OnlineRecorder.Controls;

using log4net;

using Newtonsoft.Json.Linq;
namespace Zenvitor.OnlineRecorder
{
    public partial class SignUpTipForm : PopupFrameForm
    {
        // ReSharper disable once InconsistentNaming
        ILog log = LogManager.GetLogger(typeof(SignUpTipForm));
        
        /// <summary>
        /// SelectedAct stays None when the form is closed without using either button.
        /// </summary>
        public Act SelectedAct { get; private set; }

        public enum Act
        {
            None,
            SignUp,
            NextTime,
        }

        public SignUpTipForm()
        {
            InitializeComponent();
            LoadVisualStyles();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!this.InDesigner)
            {
                this.OnLanguageChanged();
            }
        }

        private void btnSignUp_Click(object sender, EventArgs e)
        {
            // The prompt is hidden before Account.DisplayAccount runs; setting DialogResult
            // afterwards ends a modal ShowDialog.
            this.Hide();
            this.SelectedAct = Act.SignUp;
            Account.DisplayAccount(1);
            this.DialogResult = DialogResult.OK;
        }

        private void btnInfo_Click(object sender, EventArgs e)
        {
            FileManager.OpenUrl(Urls.RecCloudAbout);  //打开会员信息
        }

        private void btnNextTime_Click(object sender, EventArgs e)
        {
            this.SelectedAct = Act.NextTime;
            this.DialogResult = DialogResult.OK;
        }

        private void LoadVisualStyles()
        {
            this.Font = Fonts.Font14;
            this.lblTitle.Font = this.btnSignUp.Font = this.btnNextTime.Font = Fonts.Font16Bold;
            this.btnInfo.SetImages(ResMgr.Table.InfoTipNormal, ResMgr.Table.InfoTipHover, ResMgr.Table.InfoTipDown, null);
        }

        private void UpdateLayout()
        {
            this.SuspendLayout();
            // The icon's 25x25 design size is rescaled for the current DPI each time layout runs.
            this.picAccount.Size = DpiHelper.GetScaledSize(25, 25);
            this.picAccount.Image = ResMgr.Table.AccountTip;
            
            // Labels may wrap within the form width minus the title's left margin on both sides; a
            // height of 0 leaves height unlimited.
            Size maxSize = new Size(this.Width - this.lblTitle.Left * 2, 0);
            lblTitle.MaximumSize = lblItem1.MaximumSize = lblItem2.MaximumSize = maxSize;

            // Items are stacked from the actual bottoms of the labels above them, so wrapped text
            // pushes later rows down.
            lblItem1.Top = lblTitle.Bottom + DpiHelper.GetScaledValue(8, ScaleXY.Y);
            lblItem2.Top = lblItem1.Bottom + DpiHelper.GetScaledValue(4, ScaleXY.Y);
            btnInfo.Size = DpiHelper.GetScaledSize(16, 16);
            // The info icon sits just right of the second item's text and is centered on its
            // preferred height; a 20-pixel line and a 16-pixel icon give a top offset of 2.
            btnInfo.Location = new Point(lblItem2.Right, lblItem2.Top + (lblItem2.PreferredHeight - btnInfo.Height) / 2);
            this.ResumeLayout();
        }

        private void OnLanguageChanged()
        {
            this.lblTitle.Text = Lang.Get("SignUpPriliges");
            this.lblItem1.Text = Lang.Get("SaveWithoutWatermark");
            this.lblItem2.Text = Lang.Get("FreeCloudStorage");
            // The localized text marks line breaks with a placeholder token, which is replaced
            // with a real newline for the tooltip.
            this.btnInfo.TooltipText = Lang.Get("UploadToCloudTip").Replace("[#NewLine#]", "\n");
            this.btnSignUp.CustomText = Lang.Get("SignUp");
            this.btnNextTime.CustomText = Lang.Get("NextTime");
            // Layout runs last because label positions depend on the new text sizes.
            UpdateLayout();
        }
    }
}
