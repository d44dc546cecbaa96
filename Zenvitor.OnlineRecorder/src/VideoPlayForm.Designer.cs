namespace Zenvitor.OnlineRecorder
{
    partial class VideoPlayForm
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
            this.components = new System.ComponentModel.Container();
            this.btnPlay = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            this.progressBar = new Zenvitor.OnlineRecorder.Controls.PlayerProgressBar();
            this.picPlayer = new System.Windows.Forms.PictureBox();
            this.pnlBottom = new Zenvitor.OnlineRecorder.Controls.AutoHidePanel();
            this.lblTotalTime = new System.Windows.Forms.Label();
            this.lblCurTime = new System.Windows.Forms.Label();
            this.btnVideoToShare = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            this.btnVideoToClound = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            this.btnVideoToSave = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            this.pnlPlayer = new System.Windows.Forms.Panel();
            this.timerTopmost = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.picPlayer)).BeginInit();
            this.pnlBottom.SuspendLayout();
            this.pnlPlayer.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnPlay
            // 
            this.btnPlay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnPlay.BackColor = System.Drawing.SystemColors.Control;
            this.btnPlay.ImageSize = new System.Drawing.Size(0, 0);
            this.btnPlay.Location = new System.Drawing.Point(12, 18);
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Size = new System.Drawing.Size(28, 28);
            this.btnPlay.TabIndex = 0;
            this.btnPlay.TooltipText = "";
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.progressBar.BackColor = System.Drawing.Color.Transparent;
            this.progressBar.Location = new System.Drawing.Point(55, 1);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(740, 64);
            this.progressBar.TabIndex = 3;
            this.progressBar.WaveSamples = null;
            this.progressBar.ProcessScroll += new Zenvitor.OnlineRecorder.Controls.PlayerProgressBar.ScrollEventHandler(this.progressBar_ProcessScroll);
            // 
            // picPlayer
            // 
            this.picPlayer.Location = new System.Drawing.Point(94, 66);
            this.picPlayer.Name = "picPlayer";
            this.picPlayer.Size = new System.Drawing.Size(426, 201);
            this.picPlayer.TabIndex = 5;
            this.picPlayer.TabStop = false;
            this.picPlayer.DoubleClick += new System.EventHandler(this.picPlayer_DoubleClick);
            this.picPlayer.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picPlayer_MouseMove);
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.lblTotalTime);
            this.pnlBottom.Controls.Add(this.lblCurTime);
            this.pnlBottom.Controls.Add(this.btnVideoToShare);
            this.pnlBottom.Controls.Add(this.btnVideoToClound);
            this.pnlBottom.Controls.Add(this.btnVideoToSave);
            this.pnlBottom.Controls.Add(this.progressBar);
            this.pnlBottom.Controls.Add(this.btnPlay);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 560);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(944, 66);
            this.pnlBottom.TabIndex = 6;
            // 
            // lblTotalTime
            // 
            this.lblTotalTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTotalTime.AutoSize = true;
            this.lblTotalTime.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.lblTotalTime.Location = new System.Drawing.Point(749, 24);
            this.lblTotalTime.Name = "lblTotalTime";
            this.lblTotalTime.Size = new System.Drawing.Size(55, 15);
            this.lblTotalTime.TabIndex = 11;
            this.lblTotalTime.Text = "00:00:00";
            // 
            // lblCurTime
            // 
            this.lblCurTime.AutoSize = true;
            this.lblCurTime.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.lblCurTime.Location = new System.Drawing.Point(52, 24);
            this.lblCurTime.Name = "lblCurTime";
            this.lblCurTime.Size = new System.Drawing.Size(55, 15);
            this.lblCurTime.TabIndex = 10;
            this.lblCurTime.Text = "00:00:00";
            // 
            // btnVideoToShare
            // 
            this.btnVideoToShare.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnVideoToShare.BackColor = System.Drawing.SystemColors.Control;
            this.btnVideoToShare.Checkable = true;
            this.btnVideoToShare.ImageSize = new System.Drawing.Size(0, 0);
            this.btnVideoToShare.Location = new System.Drawing.Point(898, 18);
            this.btnVideoToShare.Name = "btnVideoToShare";
            this.btnVideoToShare.Size = new System.Drawing.Size(28, 28);
            this.btnVideoToShare.TabIndex = 9;
            this.btnVideoToShare.TooltipText = "";
            this.btnVideoToShare.CheckedChanged += new System.EventHandler(this.btnVideoToShare_CheckedChanged);
            this.btnVideoToShare.Click += new System.EventHandler(this.btnVideoToShare_Click);
            // 
            // btnVideoToClound
            // 
            this.btnVideoToClound.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnVideoToClound.BackColor = System.Drawing.SystemColors.Control;
            this.btnVideoToClound.Checkable = true;
            this.btnVideoToClound.ImageSize = new System.Drawing.Size(0, 0);
            this.btnVideoToClound.Location = new System.Drawing.Point(854, 18);
            this.btnVideoToClound.Name = "btnVideoToClound";
            this.btnVideoToClound.Size = new System.Drawing.Size(28, 28);
            this.btnVideoToClound.TabIndex = 8;
            this.btnVideoToClound.TooltipText = "";
            this.btnVideoToClound.Click += new System.EventHandler(this.btnVideoToClound_Click);
            // 
            // btnVideoToSave
            // 
            this.btnVideoToSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnVideoToSave.BackColor = System.Drawing.SystemColors.Control;
            this.btnVideoToSave.Checkable = true;
            this.btnVideoToSave.ImageSize = new System.Drawing.Size(0, 0);
            this.btnVideoToSave.Location = new System.Drawing.Point(811, 18);
            this.btnVideoToSave.Name = "btnVideoToSave";
            this.btnVideoToSave.Size = new System.Drawing.Size(28, 28);
            this.btnVideoToSave.TabIndex = 7;
            this.btnVideoToSave.TooltipText = "";
            this.btnVideoToSave.CheckedChanged += new System.EventHandler(this.btnVideoToSave_CheckedChanged);
            this.btnVideoToSave.Click += new System.EventHandler(this.btnVideoToSave_Click);
            // 
            // pnlPlayer
            // 
            this.pnlPlayer.Controls.Add(this.picPlayer);
            this.pnlPlayer.Location = new System.Drawing.Point(137, 187);
            this.pnlPlayer.Name = "pnlPlayer";
            this.pnlPlayer.Size = new System.Drawing.Size(666, 327);
            this.pnlPlayer.TabIndex = 7;
            this.pnlPlayer.DoubleClick += new System.EventHandler(this.pnlPlayer_DoubleClick);
            this.pnlPlayer.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlPlayer_MouseMove);
            // 
            // timerTopmost
            // 
            this.timerTopmost.Interval = 1000;
            this.timerTopmost.Tick += new System.EventHandler(this.timerTopmost_Tick);
            // 
            // VideoPlayForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(944, 626);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.pnlPlayer);
            this.MinimumSize = new System.Drawing.Size(480, 396);
            this.Name = "VideoPlayForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Video Player";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.VideoPlayForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.picPlayer)).EndInit();
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottom.PerformLayout();
            this.pnlPlayer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private Zenvitor.OnlineRecorder.Controls.ImageButton btnPlay;
        private Zenvitor.OnlineRecorder.Controls.PlayerProgressBar progressBar;
        private System.Windows.Forms.PictureBox picPlayer;
        private Zenvitor.OnlineRecorder.Controls.AutoHidePanel pnlBottom;
        private System.Windows.Forms.Panel pnlPlayer;
        private Zenvitor.OnlineRecorder.Controls.ImageButton btnVideoToShare;
        private Zenvitor.OnlineRecorder.Controls.ImageButton btnVideoToClound;
        private Zenvitor.OnlineRecorder.Controls.ImageButton btnVideoToSave;
        private System.Windows.Forms.Label lblTotalTime;
        private System.Windows.Forms.Label lblCurTime;
        private System.Windows.Forms.Timer timerTopmost;
    }
}
