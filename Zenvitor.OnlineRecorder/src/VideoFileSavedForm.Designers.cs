/*
 * Builds the form's controls with fixed design-time positions, sizes and placeholder texts, hooks
 * each clickable control's Click event to its handler, and adds the controls to the form. The
 * constructor then replaces the fonts, images and captions and restacks the rows vertically
 * through LoadVisualStyles, OnLanguageChanged and UpdateLayout.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Zenvitor.OnlineRecorder.Controls;

namespace Zenvitor.OnlineRecorder
{
    partial class VideoFileSavedForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Label lblTitle;
        private PictureBox picSave;
        private Label lblFileName;
        /// <summary>
        /// UpdateLayout stacks these five ImageLabel rows at run time and skips disabled ones, so
        /// lblCopyPath and lblEditVideo, which start disabled and hidden, take no space.
        /// </summary>
        private ImageLabel lblPlayVideo;
        private ImageLabel lblBrowseFolder;
        private ImageLabel lblCopyPath;
        private RoundButton btnDone;
        private ImageLabel lblEditVideo;
        private ImageLabel lblCloud;
        private ImageButton btnInfo;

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
            this.lblTitle = new System.Windows.Forms.Label();
            this.picSave = new System.Windows.Forms.PictureBox();
            this.lblFileName = new System.Windows.Forms.Label();
            this.lblPlayVideo = new Zenvitor.OnlineRecorder.Controls.ImageLabel();
            this.lblBrowseFolder = new Zenvitor.OnlineRecorder.Controls.ImageLabel();
            this.lblCopyPath = new Zenvitor.OnlineRecorder.Controls.ImageLabel();
            this.btnDone = new Zenvitor.OnlineRecorder.Controls.RoundButton();
            this.lblEditVideo = new Zenvitor.OnlineRecorder.Controls.ImageLabel();
            this.lblCloud = new Zenvitor.OnlineRecorder.Controls.ImageLabel();
            this.btnInfo = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            ((System.ComponentModel.ISupportInitialize)(this.picSave)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoEllipsis = true;
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new System.Drawing.Point(80, 50);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(137, 16);
            this.lblTitle.TabIndex = 3;
            this.lblTitle.Text = "Publish to Video File";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // picSave
            // 
            this.picSave.Location = new System.Drawing.Point(44, 62);
            this.picSave.Name = "picSave";
            this.picSave.Size = new System.Drawing.Size(30, 30);
            this.picSave.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picSave.TabIndex = 2;
            this.picSave.TabStop = false;
            // 
            // lblFileName
            // 
            this.lblFileName.AutoEllipsis = true;
            this.lblFileName.AutoSize = true;
            this.lblFileName.Location = new System.Drawing.Point(80, 80);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(61, 16);
            this.lblFileName.TabIndex = 4;
            this.lblFileName.Text = "filename";
            this.lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPlayVideo
            // 
            this.lblPlayVideo.CustomText = "Play video";
            this.lblPlayVideo.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.lblPlayVideo.HoverImage = null;
            this.lblPlayVideo.ImageSize = new System.Drawing.Size(30, 30);
            this.lblPlayVideo.ImageTextAlignment = Zenvitor.OnlineRecorder.Controls.ImageLabel.HorizonAlign.Left;
            this.lblPlayVideo.Location = new System.Drawing.Point(64, 162);
            this.lblPlayVideo.Name = "lblPlayVideo";
            this.lblPlayVideo.NormalImage = null;
            this.lblPlayVideo.Size = new System.Drawing.Size(256, 32);
            this.lblPlayVideo.TabIndex = 8;
            this.lblPlayVideo.Click += new System.EventHandler(this.lblPlayVideo_Click);
            // 
            // lblBrowseFolder
            // 
            this.lblBrowseFolder.CustomText = "Browse folder";
            this.lblBrowseFolder.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.lblBrowseFolder.HoverImage = null;
            this.lblBrowseFolder.ImageSize = new System.Drawing.Size(30, 30);
            this.lblBrowseFolder.ImageTextAlignment = Zenvitor.OnlineRecorder.Controls.ImageLabel.HorizonAlign.Left;
            this.lblBrowseFolder.Location = new System.Drawing.Point(64, 264);
            this.lblBrowseFolder.Name = "lblBrowseFolder";
            this.lblBrowseFolder.NormalImage = null;
            this.lblBrowseFolder.Size = new System.Drawing.Size(256, 32);
            this.lblBrowseFolder.TabIndex = 9;
            this.lblBrowseFolder.Click += new System.EventHandler(this.lblBrowseFolder_Click);
            // 
            // lblCopyPath
            // 
            this.lblCopyPath.CustomText = "Copy path";
            this.lblCopyPath.Enabled = false;
            this.lblCopyPath.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.lblCopyPath.HoverImage = null;
            this.lblCopyPath.ImageSize = new System.Drawing.Size(30, 30);
            this.lblCopyPath.ImageTextAlignment = Zenvitor.OnlineRecorder.Controls.ImageLabel.HorizonAlign.Left;
            this.lblCopyPath.Location = new System.Drawing.Point(64, 316);
            this.lblCopyPath.Name = "lblCopyPath";
            this.lblCopyPath.NormalImage = null;
            this.lblCopyPath.Size = new System.Drawing.Size(256, 32);
            this.lblCopyPath.TabIndex = 10;
            this.lblCopyPath.Visible = false;
            this.lblCopyPath.Click += new System.EventHandler(this.lblCopyPath_Click);
            // 
            // btnDone
            // 
            this.btnDone.AutoWidth = false;
            this.btnDone.ColorStyle = Zenvitor.OnlineRecorder.Controls.RoundButton.ColorStyles.Blue;
            this.btnDone.CustomText = "Done";
            this.btnDone.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.btnDone.Location = new System.Drawing.Point(100, 378);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(140, 32);
            this.btnDone.TabIndex = 12;
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            // 
            // lblEditVideo
            // 
            this.lblEditVideo.CustomText = "Edit video";
            this.lblEditVideo.Enabled = false;
            this.lblEditVideo.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.lblEditVideo.HoverImage = null;
            this.lblEditVideo.ImageSize = new System.Drawing.Size(30, 30);
            this.lblEditVideo.ImageTextAlignment = Zenvitor.OnlineRecorder.Controls.ImageLabel.HorizonAlign.Left;
            this.lblEditVideo.Location = new System.Drawing.Point(64, 212);
            this.lblEditVideo.Name = "lblEditVideo";
            this.lblEditVideo.NormalImage = null;
            this.lblEditVideo.Size = new System.Drawing.Size(256, 32);
            this.lblEditVideo.TabIndex = 14;
            this.lblEditVideo.Visible = false;
            this.lblEditVideo.Click += new System.EventHandler(this.lblEditVideo_Click);
            // 
            // lblCloud
            // 
            this.lblCloud.CustomText = "Upload to cloud";
            this.lblCloud.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.lblCloud.HoverImage = null;
            this.lblCloud.ImageSize = new System.Drawing.Size(30, 30);
            this.lblCloud.ImageTextAlignment = Zenvitor.OnlineRecorder.Controls.ImageLabel.HorizonAlign.Left;
            this.lblCloud.Location = new System.Drawing.Point(64, 120);
            this.lblCloud.Name = "lblCloud";
            this.lblCloud.NormalImage = null;
            this.lblCloud.Size = new System.Drawing.Size(256, 32);
            this.lblCloud.TabIndex = 15;
            this.lblCloud.Click += new System.EventHandler(this.lblCloud_Click);
            // 
            // btnInfo
            // 
            this.btnInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnInfo.Location = new System.Drawing.Point(230, 135);
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.Size = new System.Drawing.Size(16, 16);
            this.btnInfo.TabIndex = 16;
            this.btnInfo.TabStop = false;
            this.btnInfo.TooltipText = "";
            this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
            // 
            // VideoFileSavedForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(340, 424);
            this.Controls.Add(this.btnInfo);
            this.Controls.Add(this.lblCloud);
            this.Controls.Add(this.lblEditVideo);
            this.Controls.Add(this.btnDone);
            this.Controls.Add(this.lblCopyPath);
            this.Controls.Add(this.lblBrowseFolder);
            this.Controls.Add(this.lblPlayVideo);
            this.Controls.Add(this.lblFileName);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.picSave);
            this.Name = "VideoFileSavedForm";
            this.Text = "VideoSavedForm";
            this.TopMost = false;
            ((System.ComponentModel.ISupportInitialize)(this.picSave)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
