namespace Zenvitor.OnlineRecorder
{
    partial class RecConfirmForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.chkNotShowAgain = new System.Windows.Forms.CheckBox();
            this.btnBack = new Zenvitor.OnlineRecorder.Controls.RoundButton();
            this.btnOk = new Zenvitor.OnlineRecorder.Controls.RoundButton();
            this.lblMicrophoneTitle = new System.Windows.Forms.Label();
            this.lblMicrophoneDetail = new System.Windows.Forms.Label();
            this.lblReady = new System.Windows.Forms.Label();
            this.lblHotkeyTitle = new System.Windows.Forms.Label();
            this.lblHotkeyDetail = new System.Windows.Forms.Label();
            this.lblWatermarkTitle = new System.Windows.Forms.Label();
            this.lblWatermarkDetail = new System.Windows.Forms.Label();
            this.btnInfo = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            this.toolTipWatermark = new System.Windows.Forms.ToolTip(this.components);
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlButtons
            // 
            this.pnlButtons.BackColor = System.Drawing.Color.White;
            this.pnlButtons.Controls.Add(this.chkNotShowAgain);
            this.pnlButtons.Controls.Add(this.btnBack);
            this.pnlButtons.Controls.Add(this.btnOk);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 214);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(492, 48);
            this.pnlButtons.TabIndex = 9;
            // 
            // chkNotShowAgain
            // 
            this.chkNotShowAgain.AutoSize = true;
            this.chkNotShowAgain.BackColor = System.Drawing.Color.Transparent;
            this.chkNotShowAgain.Location = new System.Drawing.Point(20, 12);
            this.chkNotShowAgain.Name = "chkNotShowAgain";
            this.chkNotShowAgain.Size = new System.Drawing.Size(135, 20);
            this.chkNotShowAgain.TabIndex = 8;
            this.chkNotShowAgain.Text = "Don't show again";
            this.chkNotShowAgain.UseVisualStyleBackColor = false;
            this.chkNotShowAgain.CheckedChanged += new System.EventHandler(this.chkNotShowAgain_CheckedChanged);
            // 
            // btnBack
            // 
            this.btnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBack.AutoSize = true;
            this.btnBack.AutoWidth = false;
            this.btnBack.CustomText = "Back";
            this.btnBack.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.btnBack.Location = new System.Drawing.Point(296, 8);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(80, 28);
            this.btnBack.TabIndex = 7;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.AutoSize = true;
            this.btnOk.AutoWidth = false;
            this.btnOk.ColorStyle = Zenvitor.OnlineRecorder.Controls.RoundButton.ColorStyles.Blue;
            this.btnOk.CustomText = "OK";
            this.btnOk.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btnOk.Location = new System.Drawing.Point(396, 8);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(80, 28);
            this.btnOk.TabIndex = 6;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // lblMicrophoneTitle
            // 
            this.lblMicrophoneTitle.AutoSize = true;
            this.lblMicrophoneTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblMicrophoneTitle.Location = new System.Drawing.Point(20, 97);
            this.lblMicrophoneTitle.Name = "lblMicrophoneTitle";
            this.lblMicrophoneTitle.Size = new System.Drawing.Size(82, 16);
            this.lblMicrophoneTitle.TabIndex = 14;
            this.lblMicrophoneTitle.Text = "Microphone";
            // 
            // lblMicrophoneDetail
            // 
            this.lblMicrophoneDetail.AutoSize = true;
            this.lblMicrophoneDetail.BackColor = System.Drawing.Color.Transparent;
            this.lblMicrophoneDetail.Location = new System.Drawing.Point(76, 97);
            this.lblMicrophoneDetail.Name = "lblMicrophoneDetail";
            this.lblMicrophoneDetail.Size = new System.Drawing.Size(91, 16);
            this.lblMicrophoneDetail.TabIndex = 13;
            this.lblMicrophoneDetail.Text = "Message text";
            // 
            // lblReady
            // 
            this.lblReady.AutoSize = true;
            this.lblReady.BackColor = System.Drawing.Color.Transparent;
            this.lblReady.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(145)))), ((int)(((byte)(211)))));
            this.lblReady.Location = new System.Drawing.Point(191, 20);
            this.lblReady.Name = "lblReady";
            this.lblReady.Size = new System.Drawing.Size(105, 16);
            this.lblReady.TabIndex = 12;
            this.lblReady.Text = "Are you ready?";
            this.lblReady.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblHotkeyTitle
            // 
            this.lblHotkeyTitle.AutoSize = true;
            this.lblHotkeyTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblHotkeyTitle.Location = new System.Drawing.Point(20, 129);
            this.lblHotkeyTitle.Name = "lblHotkeyTitle";
            this.lblHotkeyTitle.Size = new System.Drawing.Size(58, 16);
            this.lblHotkeyTitle.TabIndex = 11;
            this.lblHotkeyTitle.Text = "Hotkeys";
            // 
            // lblHotkeyDetail
            // 
            this.lblHotkeyDetail.AutoSize = true;
            this.lblHotkeyDetail.BackColor = System.Drawing.Color.Transparent;
            this.lblHotkeyDetail.Location = new System.Drawing.Point(76, 129);
            this.lblHotkeyDetail.Name = "lblHotkeyDetail";
            this.lblHotkeyDetail.Size = new System.Drawing.Size(91, 16);
            this.lblHotkeyDetail.TabIndex = 10;
            this.lblHotkeyDetail.Text = "Message text";
            // 
            // lblWatermarkTitle
            // 
            this.lblWatermarkTitle.AutoSize = true;
            this.lblWatermarkTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblWatermarkTitle.Location = new System.Drawing.Point(20, 65);
            this.lblWatermarkTitle.Name = "lblWatermarkTitle";
            this.lblWatermarkTitle.Size = new System.Drawing.Size(76, 16);
            this.lblWatermarkTitle.TabIndex = 16;
            this.lblWatermarkTitle.Text = "Wateramrk";
            // 
            // lblWatermarkDetail
            // 
            this.lblWatermarkDetail.AutoSize = true;
            this.lblWatermarkDetail.BackColor = System.Drawing.Color.Transparent;
            this.lblWatermarkDetail.Location = new System.Drawing.Point(76, 65);
            this.lblWatermarkDetail.Name = "lblWatermarkDetail";
            this.lblWatermarkDetail.Size = new System.Drawing.Size(91, 16);
            this.lblWatermarkDetail.TabIndex = 15;
            this.lblWatermarkDetail.Text = "Message text";
            // 
            // btnInfo
            // 
            this.btnInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnInfo.Location = new System.Drawing.Point(173, 65);
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.Size = new System.Drawing.Size(16, 16);
            this.btnInfo.TabIndex = 18;
            this.btnInfo.TabStop = false;
            this.btnInfo.TooltipText = "";
            this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
            // 
            // toolTipWatermark
            // 
            this.toolTipWatermark.ShowAlways = true;
            // 
            // RecConfirmForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(492, 262);
            this.Controls.Add(this.btnInfo);
            this.Controls.Add(this.lblWatermarkTitle);
            this.Controls.Add(this.lblWatermarkDetail);
            this.Controls.Add(this.lblMicrophoneTitle);
            this.Controls.Add(this.lblMicrophoneDetail);
            this.Controls.Add(this.lblReady);
            this.Controls.Add(this.lblHotkeyTitle);
            this.Controls.Add(this.lblHotkeyDetail);
            this.Controls.Add(this.pnlButtons);
            this.DisableUserClose = true;
            this.Name = "RecConfirmForm";
            this.ShowCloseButton = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "RecConfirmForm";
            this.pnlButtons.ResumeLayout(false);
            this.pnlButtons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.CheckBox chkNotShowAgain;
        private Zenvitor.OnlineRecorder.Controls.RoundButton btnBack;
        private Zenvitor.OnlineRecorder.Controls.RoundButton btnOk;
        private System.Windows.Forms.Label lblMicrophoneTitle;
        private System.Windows.Forms.Label lblMicrophoneDetail;
        private System.Windows.Forms.Label lblReady;
        private System.Windows.Forms.Label lblHotkeyTitle;
        private System.Windows.Forms.Label lblHotkeyDetail;
        private System.Windows.Forms.Label lblWatermarkTitle;
        private System.Windows.Forms.Label lblWatermarkDetail;
        private Zenvitor.OnlineRecorder.Controls.ImageButton btnInfo;
        private System.Windows.Forms.ToolTip toolTipWatermark;
    }
}
