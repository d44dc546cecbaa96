namespace Zenvitor.OnlineRecorder
{
    partial class VideoUploadSuccessForm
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
            this.lblPromt = new System.Windows.Forms.Label();
            this.picUpdate = new System.Windows.Forms.PictureBox();
            this.btnClose = new Zenvitor.OnlineRecorder.Controls.CustomButton();
            this.lblManage = new Zenvitor.OnlineRecorder.Controls.ImageLabel();
            this.lblSave = new Zenvitor.OnlineRecorder.Controls.ImageLabel();
            this.lblPreview = new Zenvitor.OnlineRecorder.Controls.ImageLabel();
            ((System.ComponentModel.ISupportInitialize)(this.picUpdate)).BeginInit();
            this.SuspendLayout();
            // 
            // lblPromt
            // 
            this.lblPromt.AutoSize = true;
            this.lblPromt.Location = new System.Drawing.Point(239, 178);
            this.lblPromt.Name = "lblPromt";
            this.lblPromt.Size = new System.Drawing.Size(45, 16);
            this.lblPromt.TabIndex = 11;
            this.lblPromt.Text = "Promt";
            // 
            // picUpdate
            // 
            this.picUpdate.Location = new System.Drawing.Point(261, 78);
            this.picUpdate.Name = "picUpdate";
            this.picUpdate.Size = new System.Drawing.Size(81, 81);
            this.picUpdate.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picUpdate.TabIndex = 0;
            this.picUpdate.TabStop = false;
            // 
            // btnClose
            // 
            this.btnClose.DownColor = System.Drawing.Color.FromArgb(204, 79, 115, 236);
            this.btnClose.ForeColor = System.Drawing.Color.White;
            this.btnClose.HoverColor = System.Drawing.Color.FromArgb(79, 115, 236);
            this.btnClose.IsCancel = false;
            this.btnClose.Location = new System.Drawing.Point(460, 500);
            this.btnClose.Name = "btnClose";
            this.btnClose.NormalColor = System.Drawing.Color.FromArgb(0, 156, 255);
            this.btnClose.Size = new System.Drawing.Size(120, 40);
            this.btnClose.TabIndex = 12;
            this.btnClose.ToolTipText = "";
            this.btnClose.UsingForeColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblManage
            // 
            this.lblManage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblManage.CustomText = "Manage";
            this.lblManage.DownImage = null;
            this.lblManage.Font = new System.Drawing.Font("Arial", 10.5F);
            this.lblManage.HoverColor = System.Drawing.Color.FromArgb(89, 126, 250);
            this.lblManage.HoverImage = null;
            this.lblManage.ImageSize = new System.Drawing.Size(30, 30);
            this.lblManage.ImageTextAlignment = Zenvitor.OnlineRecorder.Controls.ImageLabel.HorizonAlign.Left;
            this.lblManage.Location = new System.Drawing.Point(231, 290);
            this.lblManage.Name = "lblManage";
            this.lblManage.NoHover = false;
            this.lblManage.NormalImage = null;
            this.lblManage.Size = new System.Drawing.Size(107, 32);
            this.lblManage.TabIndex = 5;
            this.lblManage.Click += new System.EventHandler(this.lblManage_Click);
            // 
            // lblSave
            // 
            this.lblSave.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSave.CustomText = "Save";
            this.lblSave.DownImage = null;
            this.lblSave.Font = new System.Drawing.Font("Arial", 10.5F);
            this.lblSave.HoverColor = System.Drawing.Color.FromArgb(89, 126, 250);
            this.lblSave.HoverImage = null;
            this.lblSave.ImageSize = new System.Drawing.Size(30, 30);
            this.lblSave.ImageTextAlignment = Zenvitor.OnlineRecorder.Controls.ImageLabel.HorizonAlign.Left;
            this.lblSave.Location = new System.Drawing.Point(231, 214);
            this.lblSave.Name = "lblSave";
            this.lblSave.NoHover = false;
            this.lblSave.NormalImage = null;
            this.lblSave.Size = new System.Drawing.Size(107, 32);
            this.lblSave.TabIndex = 4;
            this.lblSave.Click += new System.EventHandler(this.lblSave_Click);
            // 
            // lblPreview
            // 
            this.lblPreview.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblPreview.CustomText = "Preview";
            this.lblPreview.DownImage = null;
            this.lblPreview.Font = new System.Drawing.Font("Arial", 10.5F);
            this.lblPreview.HoverColor = System.Drawing.Color.FromArgb(89, 126, 250);
            this.lblPreview.HoverImage = null;
            this.lblPreview.ImageSize = new System.Drawing.Size(30, 30);
            this.lblPreview.ImageTextAlignment = Zenvitor.OnlineRecorder.Controls.ImageLabel.HorizonAlign.Left;
            this.lblPreview.Location = new System.Drawing.Point(231, 252);
            this.lblPreview.Name = "lblPreview";
            this.lblPreview.NoHover = false;
            this.lblPreview.NormalImage = null;
            this.lblPreview.Size = new System.Drawing.Size(107, 32);
            this.lblPreview.TabIndex = 1;
            this.lblPreview.Click += new System.EventHandler(this.lblPreview_Click);
            // 
            // VideoUploadSuccessForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(600, 560);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblPromt);
            this.Controls.Add(this.lblManage);
            this.Controls.Add(this.lblSave);
            this.Controls.Add(this.lblPreview);
            this.Controls.Add(this.picUpdate);
            this.Name = "VideoUploadSuccessForm";
            this.Padding = new System.Windows.Forms.Padding(0, 32, 0, 0);
            this.Text = "VideoUploadSuccessForm";
            this.TopMost = false;
            ((System.ComponentModel.ISupportInitialize)(this.picUpdate)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox picUpdate;
        private Zenvitor.OnlineRecorder.Controls.ImageLabel lblPreview;
        private Zenvitor.OnlineRecorder.Controls.ImageLabel lblSave;
        private Zenvitor.OnlineRecorder.Controls.ImageLabel lblManage;
        private System.Windows.Forms.Label lblPromt;
        private Zenvitor.OnlineRecorder.Controls.CustomButton btnClose;
    }
}
