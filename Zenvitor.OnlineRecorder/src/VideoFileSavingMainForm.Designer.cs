namespace Zenvitor.OnlineRecorder
{
    partial class VideoFileSavingMainForm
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
            this.lblTitle = new System.Windows.Forms.Label();
            this.progressBar = new Zenvitor.OnlineRecorder.Controls.CustomProgressBar();
            this.lblFileName = new System.Windows.Forms.Label();
            this.lblProgress = new System.Windows.Forms.Label();
            this.btnStop = new Zenvitor.OnlineRecorder.Controls.RoundButton();
            this.picSave = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picSave)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoEllipsis = true;
            this.lblTitle.Location = new System.Drawing.Point(18, 76);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(305, 28);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.Text = "Publish to Video File";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // progressBar
            // 
            this.progressBar.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            this.progressBar.ForeColor = System.Drawing.Color.FromArgb(12, 145, 212);
            this.progressBar.Location = new System.Drawing.Point(18, 116);
            this.progressBar.Maximum = 100L;
            this.progressBar.Minimum = 0L;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(305, 4);
            this.progressBar.TabIndex = 2;
            this.progressBar.Value = 0L;
            // 
            // lblFileName
            // 
            this.lblFileName.AutoEllipsis = true;
            this.lblFileName.Location = new System.Drawing.Point(16, 132);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(232, 28);
            this.lblFileName.TabIndex = 3;
            this.lblFileName.Text = "filename.mp4";
            this.lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblProgress
            // 
            this.lblProgress.Location = new System.Drawing.Point(261, 132);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(60, 28);
            this.lblProgress.TabIndex = 4;
            this.lblProgress.Text = "0%";
            this.lblProgress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblProgress.SizeChanged += new System.EventHandler(this.lblProgress_SizeChanged);
            // 
            // btnStop
            // 
            this.btnStop.AutoWidth = false;
            this.btnStop.ColorStyle = Zenvitor.OnlineRecorder.Controls.RoundButton.ColorStyles.Red;
            this.btnStop.CustomText = "Cancel";
            this.btnStop.Enabled = false;
            this.btnStop.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.btnStop.Location = new System.Drawing.Point(113, 184);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(112, 32);
            this.btnStop.TabIndex = 5;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // picSave
            // 
            this.picSave.Location = new System.Drawing.Point(156, 32);
            this.picSave.Name = "picSave";
            this.picSave.Size = new System.Drawing.Size(29, 29);
            this.picSave.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picSave.TabIndex = 0;
            this.picSave.TabStop = false;
            // 
            // VideoFileSavingMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(341, 232);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.lblFileName);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.picSave);
            this.Margin = new System.Windows.Forms.Padding(48);
            this.Name = "VideoFileSavingMainForm";
            this.ShowCloseButton = false;
            this.TopMost = false;
            ((System.ComponentModel.ISupportInitialize)(this.picSave)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox picSave;
        private System.Windows.Forms.Label lblTitle;
        private Zenvitor.OnlineRecorder.Controls.CustomProgressBar progressBar;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.Label lblProgress;
        private Zenvitor.OnlineRecorder.Controls.RoundButton btnStop;
    }
}
