namespace Zenvitor.OnlineRecorder {
    partial class VideoFileSavingStatusForm {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.lblProgress = new System.Windows.Forms.Label();
            this.lblFileName = new System.Windows.Forms.Label();
            this.progressBar = new Zenvitor.OnlineRecorder.Controls.CustomProgressBar();
            this.SuspendLayout();
            // 
            // lblProgress
            // 
            this.lblProgress.AutoSize = true;
            this.lblProgress.Location = new System.Drawing.Point(297, 46);
            this.lblProgress.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(28, 16);
            this.lblProgress.TabIndex = 7;
            this.lblProgress.Text = "0%";
            this.lblProgress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblProgress.SizeChanged += new System.EventHandler(this.lblProgress_SizeChanged);
            // 
            // lblFileName
            // 
            this.lblFileName.AutoEllipsis = true;
            this.lblFileName.AutoSize = true;
            this.lblFileName.Location = new System.Drawing.Point(25, 46);
            this.lblFileName.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(92, 16);
            this.lblFileName.TabIndex = 6;
            this.lblFileName.Text = "filename.mp4";
            this.lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // progressBar
            // 
            this.progressBar.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            this.progressBar.ForeColor = System.Drawing.Color.FromArgb(12, 145, 212);
            this.progressBar.Location = new System.Drawing.Point(25, 33);
            this.progressBar.Margin = new System.Windows.Forms.Padding(6);
            this.progressBar.Maximum = 100L;
            this.progressBar.Minimum = 0L;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(300, 4);
            this.progressBar.TabIndex = 5;
            this.progressBar.Value = 0L;
            // 
            // VideoFileSavingStatusForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(350, 84);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.lblFileName);
            this.Controls.Add(this.progressBar);
            this.Name = "VideoFileSavingStatusForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "VideoFileSavingBaseForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblProgress;
        private System.Windows.Forms.Label lblFileName;
        private Zenvitor.OnlineRecorder.Controls.CustomProgressBar progressBar;
    }
}
