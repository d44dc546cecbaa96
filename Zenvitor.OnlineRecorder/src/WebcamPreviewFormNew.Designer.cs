namespace Zenvitor.OnlineRecorder
{
    partial class WebcamPreviewFormNew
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.picShow = new System.Windows.Forms.PictureBox();
            this.btnClose2 = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            this.btnClose1 = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            ((System.ComponentModel.ISupportInitialize)(this.picShow)).BeginInit();
            this.picShow.SuspendLayout();
            this.SuspendLayout();
            // 
            // picShow
            // 
            this.picShow.BackColor = System.Drawing.Color.Black;
            this.picShow.Controls.Add(this.btnClose2);
            this.picShow.Cursor = System.Windows.Forms.Cursors.Default;
            this.picShow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picShow.Location = new System.Drawing.Point(0, 0);
            this.picShow.Name = "picShow";
            this.picShow.Size = new System.Drawing.Size(960, 540);
            this.picShow.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picShow.TabIndex = 0;
            this.picShow.TabStop = false;
            this.picShow.Paint += new System.Windows.Forms.PaintEventHandler(this.picShow_Paint);
            // 
            // btnClose2
            // 
            this.btnClose2.BackColor = System.Drawing.Color.Transparent;
            this.btnClose2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnClose2.ImageSize = new System.Drawing.Size(0, 0);
            this.btnClose2.Location = new System.Drawing.Point(924, 12);
            this.btnClose2.Name = "btnClose2";
            this.btnClose2.Size = new System.Drawing.Size(24, 24);
            this.btnClose2.TabIndex = 1;
            this.btnClose2.TooltipText = "";
            this.btnClose2.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnClose1
            // 
            this.btnClose1.BackColor = System.Drawing.Color.Transparent;
            this.btnClose1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnClose1.ImageSize = new System.Drawing.Size(0, 0);
            this.btnClose1.Location = new System.Drawing.Point(915, 54);
            this.btnClose1.Name = "btnClose1";
            this.btnClose1.Size = new System.Drawing.Size(24, 24);
            this.btnClose1.TabIndex = 2;
            this.btnClose1.TooltipText = "";
            this.btnClose1.Visible = false;
            this.btnClose1.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // WebcamPreviewFormNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(960, 540);
            this.Controls.Add(this.btnClose1);
            this.Controls.Add(this.picShow);
            this.Cursor = System.Windows.Forms.Cursors.SizeAll;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "WebcamPreviewFormNew";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.picShow)).EndInit();
            this.picShow.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.PictureBox picShow;
        private Zenvitor.OnlineRecorder.Controls.ImageButton btnClose2;
        private Zenvitor.OnlineRecorder.Controls.ImageButton btnClose1;
    }
}
