using Zenvitor.OnlineRecorder;
using Zenvitor.OnlineRecorder.Controls;

namespace Zenvitor.OnlineRecorder
{
    partial class RecordControlFormNew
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
            this.btnMin = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            this.btnPause = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            this.btnResume = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            this.btnEdit = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            this.lblTime = new System.Windows.Forms.Label();
            this.btnStop = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            this.SuspendLayout();
            // 
            // btnMin
            // 
            this.btnMin.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnMin.ImageSize = new System.Drawing.Size(0, 0);
            this.btnMin.Location = new System.Drawing.Point(320, 6);
            this.btnMin.Name = "btnMin";
            this.btnMin.Size = new System.Drawing.Size(20, 20);
            this.btnMin.TabIndex = 8;
            this.btnMin.TooltipText = "";
            this.btnMin.Click += new System.EventHandler(this.btnMin_Click);
            // 
            // btnPause
            // 
            this.btnPause.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnPause.ImageSize = new System.Drawing.Size(0, 0);
            this.btnPause.Location = new System.Drawing.Point(24, 8);
            this.btnPause.Name = "btnPause";
            this.btnPause.Size = new System.Drawing.Size(32, 32);
            this.btnPause.TabIndex = 9;
            this.btnPause.TooltipText = "";
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // btnResume
            // 
            this.btnResume.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnResume.ImageSize = new System.Drawing.Size(0, 0);
            this.btnResume.Location = new System.Drawing.Point(62, 8);
            this.btnResume.Name = "btnResume";
            this.btnResume.Size = new System.Drawing.Size(32, 32);
            this.btnResume.TabIndex = 10;
            this.btnResume.TooltipText = "";
            this.btnResume.Visible = false;
            this.btnResume.Click += new System.EventHandler(this.btnResume_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Checkable = true;
            this.btnEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnEdit.ImageSize = new System.Drawing.Size(0, 0);
            this.btnEdit.Location = new System.Drawing.Point(272, 8);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(32, 32);
            this.btnEdit.TabIndex = 11;
            this.btnEdit.TooltipText = "";
            this.btnEdit.CheckedChanged += new System.EventHandler(this.btnEdit_CheckedChanged);
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // lblTime
            // 
            this.lblTime.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(181)))), ((int)(((byte)(199)))));
            this.lblTime.Location = new System.Drawing.Point(108, 8);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(144, 32);
            this.lblTime.TabIndex = 12;
            this.lblTime.Text = "00:00:00";
            this.lblTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnStop
            // 
            this.btnStop.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnStop.ImageSize = new System.Drawing.Size(0, 0);
            this.btnStop.Location = new System.Drawing.Point(58, 8);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(32, 32);
            this.btnStop.TabIndex = 13;
            this.btnStop.TooltipText = "";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // RecordControlFormNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(352, 48);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnResume);
            this.Controls.Add(this.btnPause);
            this.Controls.Add(this.btnMin);
            this.DisableUserClose = true;
            this.Name = "RecordControlFormNew";
            this.Text = "Online Screen Recorder";
            this.ResumeLayout(false);

        }

        #endregion

        private Controls.ImageButton btnMin;
        private Controls.ImageButton btnPause;
        private Controls.ImageButton btnResume;
        private Controls.ImageButton btnEdit;
        private System.Windows.Forms.Label lblTime;
        private Controls.ImageButton btnStop;
    }
}
