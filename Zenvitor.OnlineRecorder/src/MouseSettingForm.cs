/*
 * The check boxes are filled from AppConfig in the constructor, and only btnOK_Click writes them
 * back. The close button, the Cancel button and the Escape key (through CancelButton) all end the
 * dialog with DialogResult.Cancel and leave the configuration as it was.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.Controls;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Dialog of the cursor settings of a recording: whether the cursor is recorded
    /// (AppConfig.RecIncludeMouse) and whether it is highlighted (AppConfig.RecHotspotEnabled).
    /// OK saves them; Cancel leaves them.
    /// </summary>
    public class MouseSettingForm : PopupFrameForm
    {
        private CustomCheckBox chkIncludeMouse;
        private CustomCheckBox chkHotspot;
        private RoundButton btnOK;
        private RoundButton btnCancel;

        public MouseSettingForm()
        {
            InitializeComponent();
            chkIncludeMouse.IsChecked = AppConfig.RecIncludeMouse;
            chkHotspot.IsChecked = AppConfig.RecHotspotEnabled;
            // This runs after InitializeComponent, so the current language's strings replace the
            // designer's English texts.
            OnLanguageChanged();
        }

        protected override void OnCloseButtonClick()
        {
            // Setting DialogResult closes a modal form, so the title-bar close button acts exactly
            // like Cancel.
            DialogResult = DialogResult.Cancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Both flags are stored before DialogResult is set, so a caller that sees OK can read
            // the new values at once.
            AppConfig.RecIncludeMouse = chkIncludeMouse.IsChecked;
            AppConfig.RecHotspotEnabled = chkHotspot.IsChecked;
            DialogResult = DialogResult.OK;
        }

        private void OnLanguageChanged()
        {
            Text = Lang.Get("OptionsMouseSettings");
            chkIncludeMouse.CustomText = Lang.Get("RecordIncludeCursor");
            chkHotspot.CustomText = Lang.Get("RecordHighlightCursor");
            btnOK.CustomText = Lang.Get("ButtonOK");
            btnCancel.CustomText = Lang.Get("ButtonCancel");
        }

        private void InitializeComponent()
        {
            this.chkIncludeMouse = new CustomCheckBox();
            this.chkHotspot = new CustomCheckBox();
            this.btnOK = new RoundButton();
            this.btnCancel = new RoundButton();
            this.SuspendLayout();
            // 
            // chkIncludeMouse
            // 
            this.chkIncludeMouse.CustomText = "Record the cursor";
            this.chkIncludeMouse.Location = new Point(24, 52);
            this.chkIncludeMouse.Name = "chkIncludeMouse";
            this.chkIncludeMouse.Size = new Size(300, 28);
            this.chkIncludeMouse.TabIndex = 0;
            // 
            // chkHotspot
            // 
            this.chkHotspot.CustomText = "Highlight the cursor";
            this.chkHotspot.Location = new Point(24, 88);
            this.chkHotspot.Name = "chkHotspot";
            this.chkHotspot.Size = new Size(300, 28);
            this.chkHotspot.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.AutoWidth = false;
            this.btnOK.ColorStyle = RoundButton.ColorStyles.Blue;
            this.btnOK.CustomText = "OK";
            this.btnOK.Location = new Point(80, 140);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(92, 32);
            this.btnOK.TabIndex = 2;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AutoWidth = false;
            this.btnCancel.CustomText = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(184, 140);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(92, 32);
            this.btnCancel.TabIndex = 3;
            // 
            // MouseSettingForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(356, 192);
            this.Controls.Add(this.chkIncludeMouse);
            this.Controls.Add(this.chkHotspot);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Name = "MouseSettingForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.TopMost = false;
            this.ResumeLayout(false);
        }
    }
}
