namespace Zenvitor.OnlineRecorder
{
    partial class VideoToFileForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Controls.RoundButton btnBack;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblFolder;
        private Controls.RoundDropDownList rddFormats;
        private Controls.RoundTextBox rtxtName;
        private Controls.RoundTextBox rtxtFolder;
        private Controls.RoundButton btnSave;
        private Controls.ImageButton btnBrowse;
        private System.Windows.Forms.ToolTip toolTip;
        private Controls.RoundTextBox rtxtFixedFormat;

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
            this.components = new System.ComponentModel.Container();
            this.btnSave = new Zenvitor.OnlineRecorder.Controls.RoundButton();
            this.btnBack = new Zenvitor.OnlineRecorder.Controls.RoundButton();
            this.lblType = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.lblFolder = new System.Windows.Forms.Label();
            this.rddFormats = new Zenvitor.OnlineRecorder.Controls.RoundDropDownList();
            this.rtxtName = new Zenvitor.OnlineRecorder.Controls.RoundTextBox();
            this.rtxtFolder = new Zenvitor.OnlineRecorder.Controls.RoundTextBox();
            this.btnBrowse = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.rtxtFixedFormat = new Zenvitor.OnlineRecorder.Controls.RoundTextBox();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.AutoWidth = false;
            this.btnSave.ColorStyle = Zenvitor.OnlineRecorder.Controls.RoundButton.ColorStyles.Blue;
            this.btnSave.CustomText = "Save";
            this.btnSave.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.btnSave.Location = new System.Drawing.Point(164, 200);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(100, 32);
            this.btnSave.TabIndex = 0;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnBack
            // 
            this.btnBack.AutoWidth = false;
            this.btnBack.CustomText = "Back";
            this.btnBack.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.btnBack.Location = new System.Drawing.Point(40, 200);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(100, 32);
            this.btnBack.TabIndex = 1;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // lblType
            // 
            this.lblType.AutoEllipsis = true;
            this.lblType.Location = new System.Drawing.Point(16, 40);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(80, 28);
            this.lblType.TabIndex = 2;
            this.lblType.Text = "Type";
            this.lblType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblName
            // 
            this.lblName.AutoEllipsis = true;
            this.lblName.Location = new System.Drawing.Point(16, 83);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(80, 28);
            this.lblName.TabIndex = 3;
            this.lblName.Text = "Name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFolder
            // 
            this.lblFolder.AutoEllipsis = true;
            this.lblFolder.Location = new System.Drawing.Point(16, 130);
            this.lblFolder.Name = "lblFolder";
            this.lblFolder.Size = new System.Drawing.Size(80, 28);
            this.lblFolder.TabIndex = 4;
            this.lblFolder.Text = "Folder";
            this.lblFolder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // rddFormats
            // 
            this.rddFormats.BackColor = System.Drawing.Color.White;
            this.rddFormats.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.rddFormats.Location = new System.Drawing.Point(108, 40);
            this.rddFormats.Name = "rddFormats";
            this.rddFormats.Size = new System.Drawing.Size(144, 28);
            this.rddFormats.TabIndex = 5;
            // 
            // rtxtName
            // 
            this.rtxtName.AutoToolTip = true;
            this.rtxtName.BackColor = System.Drawing.Color.Transparent;
            this.rtxtName.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.rtxtName.Location = new System.Drawing.Point(108, 83);
            this.rtxtName.Name = "rtxtName";
            this.rtxtName.ReadOnly = false;
            this.rtxtName.Size = new System.Drawing.Size(144, 28);
            this.rtxtName.TabIndex = 6;
            // 
            // rtxtFolder
            // 
            this.rtxtFolder.AutoToolTip = true;
            this.rtxtFolder.BackColor = System.Drawing.Color.Transparent;
            this.rtxtFolder.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.rtxtFolder.Location = new System.Drawing.Point(108, 130);
            this.rtxtFolder.Name = "rtxtFolder";
            this.rtxtFolder.ReadOnly = true;
            this.rtxtFolder.Size = new System.Drawing.Size(144, 28);
            this.rtxtFolder.TabIndex = 7;
            // 
            // btnBrowse
            // 
            this.btnBrowse.BackColor = System.Drawing.Color.Transparent;
            this.btnBrowse.Location = new System.Drawing.Point(260, 131);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(26, 26);
            this.btnBrowse.TabIndex = 15;
            this.btnBrowse.TooltipText = "";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // rtxtFixedFormat
            // 
            this.rtxtFixedFormat.BackColor = System.Drawing.Color.Transparent;
            this.rtxtFixedFormat.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.rtxtFixedFormat.Location = new System.Drawing.Point(148, 63);
            this.rtxtFixedFormat.Name = "rtxtFixedFormat";
            this.rtxtFixedFormat.ReadOnly = false;
            this.rtxtFixedFormat.Size = new System.Drawing.Size(144, 28);
            this.rtxtFixedFormat.TabIndex = 16;
            this.rtxtFixedFormat.Visible = false;
            // 
            // VideoToFileForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BottomPanelHeight = 48;
            this.BottomTail = true;
            this.BottomTailColor = Zenvitor.OnlineRecorder.NoActivePopupFrameForm.TailColor.Blue;
            this.ClientSize = new System.Drawing.Size(304, 240);
            this.Controls.Add(this.rtxtFixedFormat);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.rtxtFolder);
            this.Controls.Add(this.rtxtName);
            this.Controls.Add(this.rddFormats);
            this.Controls.Add(this.lblFolder);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnSave);
            this.Name = "VideoToFileForm";
            this.ShowBottomPanel = true;
            this.Text = "VideoPublishForm";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
