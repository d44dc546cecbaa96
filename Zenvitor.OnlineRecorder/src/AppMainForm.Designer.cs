namespace Zenvitor.OnlineRecorder
{
    partial class AppMainForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.notifyIconMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiShowMain = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiPauseRec = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiStopRec = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiShowRecToolbar = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiLang = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSupport = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiExit = new System.Windows.Forms.ToolStripMenuItem();
            this.notifyIconMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon
            // 
            this.notifyIcon.ContextMenuStrip = this.notifyIconMenu;
            this.notifyIcon.Text = @"Online recorder";
            this.notifyIcon.Visible = true;
            this.notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseClick);
            // 
            // notifyIconMenu
            // 
            this.notifyIconMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiShowMain,
            this.toolStripSeparator1,
            this.tsmiPauseRec,
            this.tsmiStopRec,
            this.tsmiShowRecToolbar,
            this.toolStripSeparator2,
            this.tsmiLang,
            this.tsmiSupport,
            this.tsmiAbout,
            this.toolStripSeparator3,
            this.tsmiExit});
            this.notifyIconMenu.Name = "notifyIconMenu";
            this.notifyIconMenu.Size = new System.Drawing.Size(239, 220);
            // 
            // tsmiShowMain
            // 
            this.tsmiShowMain.Name = "tsmiShowMain";
            this.tsmiShowMain.Size = new System.Drawing.Size(238, 22);
            this.tsmiShowMain.Text = @"Open Free Screen Recorder";
            this.tsmiShowMain.Click += new System.EventHandler(this.tsmiShowMain_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(212, 6);
            // 
            // tsmiPauseRec
            // 
            this.tsmiPauseRec.Enabled = false;
            this.tsmiPauseRec.Name = "tsmiPauseRec";
            this.tsmiPauseRec.Size = new System.Drawing.Size(215, 22);
            this.tsmiPauseRec.Text = @"Pause recording";
            this.tsmiPauseRec.Click += new System.EventHandler(this.tsmiPauseRec_Click);
            // 
            // tsmiStopRec
            // 
            this.tsmiStopRec.Enabled = false;
            this.tsmiStopRec.Name = "tsmiStopRec";
            this.tsmiStopRec.Size = new System.Drawing.Size(215, 22);
            this.tsmiStopRec.Text = @"Stop recording";
            this.tsmiStopRec.Click += new System.EventHandler(this.tsmiStopRec_Click);
            // 
            // tsmiShowRecToolbar
            // 
            this.tsmiShowRecToolbar.Enabled = false;
            this.tsmiShowRecToolbar.Name = "tsmiShowRecToolbar";
            this.tsmiShowRecToolbar.Size = new System.Drawing.Size(215, 22);
            this.tsmiShowRecToolbar.Text = @"Show recording toolbar";
            this.tsmiShowRecToolbar.Click += new System.EventHandler(this.tsmiShowRecToolbar_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(212, 6);
            // 
            // tsmiLang
            // 
            this.tsmiLang.Name = "tsmiLang";
            this.tsmiLang.Size = new System.Drawing.Size(215, 22);
            this.tsmiLang.Text = @"Language";
            this.tsmiLang.Visible = false;
            // 
            // tsmiSupport
            // 
            this.tsmiSupport.Name = "tsmiSupport";
            this.tsmiSupport.Size = new System.Drawing.Size(215, 22);
            this.tsmiSupport.Text = @"Support";
            this.tsmiSupport.Click += new System.EventHandler(this.tsmiSupport_Click);
            // 
            // tsmiAbout
            // 
            this.tsmiAbout.Name = "tsmiAbout";
            this.tsmiAbout.Size = new System.Drawing.Size(215, 22);
            this.tsmiAbout.Text = @"About";
            this.tsmiAbout.Click += new System.EventHandler(this.tsmiAbout_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(212, 6);
            // 
            // tsmiExit
            // 
            this.tsmiExit.Name = "tsmiExit";
            this.tsmiExit.Size = new System.Drawing.Size(215, 22);
            this.tsmiExit.Text = @"Exit";
            this.tsmiExit.Click += new System.EventHandler(this.tsmiExit_Click);
            // 
            // AppMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.DisableUserClose = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AppMainForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = @"Online recorder";
            this.TopMost = true;
            this.notifyIconMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.ContextMenuStrip notifyIconMenu;
        private System.Windows.Forms.ToolStripMenuItem tsmiPauseRec;
        private System.Windows.Forms.ToolStripMenuItem tsmiStopRec;
        private System.Windows.Forms.ToolStripMenuItem tsmiShowRecToolbar;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsmiExit;
        private System.Windows.Forms.ToolStripMenuItem tsmiSupport;
        private System.Windows.Forms.ToolStripMenuItem tsmiLang;
        private System.Windows.Forms.ToolStripMenuItem tsmiAbout;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem tsmiShowMain;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    }
}
