/*
 * Builds a fixed-layout warning dialog and then swaps in Lang texts; callers read DialogResult,
 * set by either button, Enter, Escape or the frame's close button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.Controls;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Dialog shown when a clip longer than five minutes is to be saved as GIF: a GIF that long
    /// is not made. OK saves the clip as a video file instead; Cancel drops the saving.
    /// </summary>
    public class GifLimitForm : PopupFrameForm
    {
        private PictureBox picIcon;
        private Label lblMessage;
        private RoundButton btnOK;
        private RoundButton btnCancel;

        public GifLimitForm()
        {
            InitializeComponent();
            Font = Fonts.Font14;
            picIcon.Image = ResMgr.Table.MessageBoxWarn;
            // Overwrites the placeholder English texts that InitializeComponent puts on the label
            // and buttons.
            OnLanguageChanged();
        }

        protected override void OnCloseButtonClick()
        {
            // Setting DialogResult closes a modal form, so the frame's close button ends the
            // dialog as Cancel does.
            DialogResult = DialogResult.Cancel;
        }

        private void OnLanguageChanged()
        {
            Text = App.Name;
            lblMessage.Text = Lang.Get("GifLimitTip");
            btnOK.CustomText = Lang.Get("SaveAsVideo");
            btnCancel.CustomText = Lang.Get("ButtonCancel");
        }

        private void InitializeComponent()
        {
            this.picIcon = new PictureBox();
            this.lblMessage = new Label();
            this.btnOK = new RoundButton();
            this.btnCancel = new RoundButton();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // picIcon
            // 
            this.picIcon.Location = new Point(24, 56);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new Size(32, 32);
            this.picIcon.SizeMode = PictureBoxSizeMode.Zoom;
            this.picIcon.TabStop = false;
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new Point(68, 44);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(300, 60);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "A GIF can be at most 5 minutes long. Save the clip as a video file instead?";
            this.lblMessage.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnOK
            // 
            this.btnOK.AutoWidth = false;
            this.btnOK.ColorStyle = RoundButton.ColorStyles.Blue;
            this.btnOK.CustomText = "Save as video";
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(132, 124);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(120, 32);
            this.btnOK.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.AutoWidth = false;
            this.btnCancel.CustomText = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(264, 124);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(104, 32);
            this.btnCancel.TabIndex = 2;
            // 
            // GifLimitForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(392, 176);
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Name = "GifLimitForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.TopMost = false;
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
