using Zenvitor.OnlineRecorder.Controls;

namespace Zenvitor.OnlineRecorder
{
    partial class VideoUploadingForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoUploadingForm));
            this.lblPasswordTips = new System.Windows.Forms.Label();
            this.splitter = new System.Windows.Forms.Splitter();
            this.pnlButton = new System.Windows.Forms.Panel();
            this.btnOK = new CustomButton();
            this.btnCancel = new CustomButton();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.picUpload = new System.Windows.Forms.PictureBox();
            this.pgbUpload = new UpgradeProgressBar();
            this.txtDescription = new RoundTextBox();
            this.txtTitle = new RoundTextBox();
            this.txtPassword = new PasswordTextBox();
            this.chkNeedPassword = new CustomCheckBox();
            this.lblErrorMsg = new System.Windows.Forms.Label();
            this.pnlButton.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picUpload)).BeginInit();
            this.SuspendLayout();
            // 
            // lblPasswordTips
            // 
            this.lblPasswordTips.AutoSize = true;
            this.lblPasswordTips.Location = new System.Drawing.Point(329, 337);
            this.lblPasswordTips.MaximumSize = new System.Drawing.Size(250, 0);
            this.lblPasswordTips.Name = "lblPasswordTips";
            this.lblPasswordTips.Size = new System.Drawing.Size(95, 16);
            this.lblPasswordTips.TabIndex = 20;
            this.lblPasswordTips.Text = "PasswordTips";
            this.lblPasswordTips.Visible = false;
            // 
            // splitter
            // 
            this.splitter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.splitter.Cursor = System.Windows.Forms.Cursors.HSplit;
            this.splitter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter.Location = new System.Drawing.Point(0, 478);
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(600, 1);
            this.splitter.TabIndex = 18;
            this.splitter.TabStop = false;
            // 
            // pnlButton
            // 
            this.pnlButton.Controls.Add(this.btnOK);
            this.pnlButton.Controls.Add(this.btnCancel);
            this.pnlButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButton.Location = new System.Drawing.Point(0, 479);
            this.pnlButton.Name = "pnlButton";
            this.pnlButton.Size = new System.Drawing.Size(600, 81);
            this.pnlButton.TabIndex = 19;
            // 
            // btnOK
            // 
            this.btnOK.DownColor = System.Drawing.Color.FromArgb(((int)(((byte)(19)))), ((int)(((byte)(87)))), ((int)(((byte)(189)))));
            this.btnOK.ForeColor = System.Drawing.Color.White;
            this.btnOK.HoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(123)))), ((int)(((byte)(244)))));
            this.btnOK.IsCancel = false;
            this.btnOK.Location = new System.Drawing.Point(460, 21);
            this.btnOK.Name = "btnOK";
            this.btnOK.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(126)))), ((int)(((byte)(250)))));
            this.btnOK.Size = new System.Drawing.Size(120, 40);
            this.btnOK.TabIndex = 13;
            this.btnOK.ToolTipText = "";
            this.btnOK.UsingForeColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DownColor = System.Drawing.Color.FromArgb(((int)(((byte)(19)))), ((int)(((byte)(87)))), ((int)(((byte)(189)))));
            this.btnCancel.ForeColor = System.Drawing.Color.White;
            this.btnCancel.HoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(123)))), ((int)(((byte)(244)))));
            this.btnCancel.IsCancel = false;
            this.btnCancel.Location = new System.Drawing.Point(321, 21);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(156)))), ((int)(((byte)(255)))));
            this.btnCancel.Size = new System.Drawing.Size(120, 40);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.ToolTipText = "";
            this.btnCancel.UsingForeColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(17, 172);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(79, 16);
            this.lblDescription.TabIndex = 11;
            this.lblDescription.Text = "Description";
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new System.Drawing.Point(17, 77);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(34, 16);
            this.lblTitle.TabIndex = 6;
            this.lblTitle.Text = "Title";
            // 
            // picUpload
            // 
            this.picUpload.Location = new System.Drawing.Point(340, 102);
            this.picUpload.Name = "picUpload";
            this.picUpload.Size = new System.Drawing.Size(240, 136);
            this.picUpload.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picUpload.TabIndex = 0;
            this.picUpload.TabStop = false;
            // 
            // pgbUpload
            // 
            this.pgbUpload.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(234)))), ((int)(((byte)(234)))));
            this.pgbUpload.ForeColor = System.Drawing.Color.White;
            this.pgbUpload.Location = new System.Drawing.Point(340, 249);
            this.pgbUpload.Maximum = ((long)(100));
            this.pgbUpload.Minimum = ((long)(0));
            this.pgbUpload.Name = "pgbUpload";
            this.pgbUpload.Size = new System.Drawing.Size(240, 14);
            this.pgbUpload.TabIndex = 17;
            this.pgbUpload.Value = ((long)(0));
            // 
            // txtDescription
            // 
            this.txtDescription.BackColor = System.Drawing.Color.Transparent;
            this.txtDescription.Font = new System.Drawing.Font("Arial", 9F);
            this.txtDescription.Location = new System.Drawing.Point(17, 197);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ReadOnly = false;
            this.txtDescription.Size = new System.Drawing.Size(301, 70);
            this.txtDescription.TabIndex = 16;
            // 
            // txtTitle
            // 
            this.txtTitle.BackColor = System.Drawing.Color.Transparent;
            this.txtTitle.Font = new System.Drawing.Font("Arial", 9F);
            this.txtTitle.Location = new System.Drawing.Point(17, 102);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.ReadOnly = false;
            this.txtTitle.Size = new System.Drawing.Size(301, 40);
            this.txtTitle.TabIndex = 15;
            // 
            // txtPassword
            // 
            this.txtPassword.ButtonSize = new System.Drawing.Size(20, 20);
            this.txtPassword.Location = new System.Drawing.Point(43, 324);
            this.txtPassword.Margin = new System.Windows.Forms.Padding(4);
            this.txtPassword.MarginLeft = 10;
            this.txtPassword.MarginRight = 10;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Radiu = ((byte)(8));
            this.txtPassword.Size = new System.Drawing.Size(277, 40);
            this.txtPassword.TabIndex = 14;
            this.txtPassword.MouseEnter += new System.EventHandler(this.txtPassword_MouseEnter);
            // 
            // chkNeedPassword
            // 
            this.chkNeedPassword.BackColor = System.Drawing.Color.Transparent;
            this.chkNeedPassword.CheckImage = ((System.Drawing.Image)(resources.GetObject("chkNeedPassword.CheckImage")));
            this.chkNeedPassword.CustomText = "";
            this.chkNeedPassword.ImageSize = new System.Drawing.Size(19, 19);
            this.chkNeedPassword.IsChecked = false;
            this.chkNeedPassword.Location = new System.Drawing.Point(17, 297);
            this.chkNeedPassword.Name = "chkNeedPassword";
            this.chkNeedPassword.Size = new System.Drawing.Size(180, 18);
            this.chkNeedPassword.TabIndex = 13;
            this.chkNeedPassword.TooltipText = "";
            this.chkNeedPassword.UnCheckedHoverImage = ((System.Drawing.Image)(resources.GetObject("chkNeedPassword.UnCheckedHoverImage")));
            this.chkNeedPassword.UnCheckedImage = ((System.Drawing.Image)(resources.GetObject("chkNeedPassword.UnCheckedImage")));
            this.chkNeedPassword.IsCheckedChanged += new System.EventHandler(this.chkNeedPassword_IsCheckedChanged);
            // 
            // lblErrorMsg
            // 
            this.lblErrorMsg.AutoSize = true;
            this.lblErrorMsg.Location = new System.Drawing.Point(337, 276);
            this.lblErrorMsg.MaximumSize = new System.Drawing.Size(250, 0);
            this.lblErrorMsg.Name = "lblErrorMsg";
            this.lblErrorMsg.Size = new System.Drawing.Size(101, 16);
            this.lblErrorMsg.TabIndex = 21;
            this.lblErrorMsg.Text = "Error message";
            this.lblErrorMsg.Visible = false;
            // 
            // VideoUploadingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(600, 560);
            this.Controls.Add(this.lblErrorMsg);
            this.Controls.Add(this.lblPasswordTips);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.pnlButton);
            this.Controls.Add(this.pgbUpload);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.txtTitle);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.chkNeedPassword);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.picUpload);
            this.Name = "VideoUploadingForm";
            this.Padding = new System.Windows.Forms.Padding(0, 32, 0, 0);
            this.Text = "FileSaveNewForm";
            this.TopMost = false;
            this.pnlButton.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picUpload)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox picUpload;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblDescription;
        private CustomButton btnCancel;
        private CustomCheckBox chkNeedPassword;
        private PasswordTextBox txtPassword;
        private RoundTextBox txtTitle;
        private RoundTextBox txtDescription;
        private UpgradeProgressBar pgbUpload;
        private System.Windows.Forms.Splitter splitter;
        private System.Windows.Forms.Panel pnlButton;
        private CustomButton btnOK;
        private System.Windows.Forms.Label lblPasswordTips;
        private System.Windows.Forms.Label lblErrorMsg;
    }
}
