namespace Zenvitor.OnlineRecorder
{
	partial class VipReminderForm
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

		#region Designer generated code

		private void InitializeComponent()
		{
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblBasic = new System.Windows.Forms.Label();
			this.lblPlus = new System.Windows.Forms.Label();
			this.lblPro = new System.Windows.Forms.Label();
			this.lblBasicFlow = new System.Windows.Forms.Label();
			this.lblBasicStorage = new System.Windows.Forms.Label();
			this.lblBasicTeamWork = new System.Windows.Forms.Label();
			this.lblPlusFlow = new System.Windows.Forms.Label();
			this.lblPlusStorage = new System.Windows.Forms.Label();
			this.lblPlusTeamWork = new System.Windows.Forms.Label();
			this.lblProFlow = new System.Windows.Forms.Label();
			this.lblProStorage = new System.Windows.Forms.Label();
			this.lblProTeamWork = new System.Windows.Forms.Label();
			this.lblBasicPriceText1 = new System.Windows.Forms.Label();
			this.lblBasicPrice = new System.Windows.Forms.Label();
			this.lblBasicPriceText2 = new System.Windows.Forms.Label();
			this.lblPlusPriceText2 = new System.Windows.Forms.Label();
			this.lblPlusPrice = new System.Windows.Forms.Label();
			this.lblPlusPriceText1 = new System.Windows.Forms.Label();
			this.lblProPriceText2 = new System.Windows.Forms.Label();
			this.lblProPrice = new System.Windows.Forms.Label();
			this.lblProPriceText1 = new System.Windows.Forms.Label();
			this.lblBasicBill = new System.Windows.Forms.Label();
			this.lblPlusBill = new System.Windows.Forms.Label();
			this.lblProBill = new System.Windows.Forms.Label();
			this.btnBasic = new Zenvitor.OnlineRecorder.Controls.RoundButton2();
			this.btnPlus = new Zenvitor.OnlineRecorder.Controls.RoundButton2();
			this.btnPro = new Zenvitor.OnlineRecorder.Controls.RoundButton2();
			this.lblBenefitText1 = new System.Windows.Forms.Label();
			this.lblBenefitText2 = new System.Windows.Forms.Label();
			this.picHot = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.picHot)).BeginInit();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.AutoSize = true;
			this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
			this.lblTitle.Location = new System.Drawing.Point(272, 48);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(250, 16);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Enjoy More Benefits Than Ever Before";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblBasic
			// 
			this.lblBasic.AutoSize = true;
			this.lblBasic.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
			this.lblBasic.Location = new System.Drawing.Point(145, 112);
			this.lblBasic.Name = "lblBasic";
			this.lblBasic.Size = new System.Drawing.Size(42, 16);
			this.lblBasic.TabIndex = 1;
			this.lblBasic.Text = "Basic";
			this.lblBasic.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblPlus
			// 
			this.lblPlus.AutoSize = true;
			this.lblPlus.ForeColor = System.Drawing.Color.Black;
			this.lblPlus.Location = new System.Drawing.Point(367, 112);
			this.lblPlus.Name = "lblPlus";
			this.lblPlus.Size = new System.Drawing.Size(35, 16);
			this.lblPlus.TabIndex = 2;
			this.lblPlus.Text = "Plus";
			this.lblPlus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblPro
			// 
			this.lblPro.AutoSize = true;
			this.lblPro.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
			this.lblPro.Location = new System.Drawing.Point(582, 112);
			this.lblPro.Name = "lblPro";
			this.lblPro.Size = new System.Drawing.Size(30, 16);
			this.lblPro.TabIndex = 3;
			this.lblPro.Text = "Pro";
			this.lblPro.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblBasicFlow
			// 
			this.lblBasicFlow.AutoSize = true;
			this.lblBasicFlow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
			this.lblBasicFlow.Location = new System.Drawing.Point(141, 154);
			this.lblBasicFlow.Name = "lblBasicFlow";
			this.lblBasicFlow.Size = new System.Drawing.Size(76, 16);
			this.lblBasicFlow.TabIndex = 4;
			this.lblBasicFlow.Text = "5 GB/week";
			this.lblBasicFlow.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblBasicStorage
			// 
			this.lblBasicStorage.AutoSize = true;
			this.lblBasicStorage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
			this.lblBasicStorage.Location = new System.Drawing.Point(141, 194);
			this.lblBasicStorage.Name = "lblBasicStorage";
			this.lblBasicStorage.Size = new System.Drawing.Size(216, 16);
			this.lblBasicStorage.TabIndex = 5;
			this.lblBasicStorage.Text = "50 GB storage for hosting videos";
			this.lblBasicStorage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblBasicTeamWork
			// 
			this.lblBasicTeamWork.AutoSize = true;
			this.lblBasicTeamWork.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
			this.lblBasicTeamWork.Location = new System.Drawing.Point(141, 234);
			this.lblBasicTeamWork.Name = "lblBasicTeamWork";
			this.lblBasicTeamWork.Size = new System.Drawing.Size(116, 16);
			this.lblBasicTeamWork.TabIndex = 6;
			this.lblBasicTeamWork.Text = "0 Team members";
			this.lblBasicTeamWork.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblPlusFlow
			// 
			this.lblPlusFlow.AutoSize = true;
			this.lblPlusFlow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
			this.lblPlusFlow.Location = new System.Drawing.Point(356, 154);
			this.lblPlusFlow.Name = "lblPlusFlow";
			this.lblPlusFlow.Size = new System.Drawing.Size(84, 16);
			this.lblPlusFlow.TabIndex = 7;
			this.lblPlusFlow.Text = "20 GB/week";
			this.lblPlusFlow.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblPlusStorage
			// 
			this.lblPlusStorage.AutoSize = true;
			this.lblPlusStorage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
			this.lblPlusStorage.Location = new System.Drawing.Point(356, 194);
			this.lblPlusStorage.Name = "lblPlusStorage";
			this.lblPlusStorage.Size = new System.Drawing.Size(224, 16);
			this.lblPlusStorage.TabIndex = 8;
			this.lblPlusStorage.Text = "150 GB storage for hosting videos";
			this.lblPlusStorage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblPlusTeamWork
			// 
			this.lblPlusTeamWork.AutoSize = true;
			this.lblPlusTeamWork.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
			this.lblPlusTeamWork.Location = new System.Drawing.Point(356, 234);
			this.lblPlusTeamWork.Name = "lblPlusTeamWork";
			this.lblPlusTeamWork.Size = new System.Drawing.Size(116, 16);
			this.lblPlusTeamWork.TabIndex = 9;
			this.lblPlusTeamWork.Text = "3 Team members";
			this.lblPlusTeamWork.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblProFlow
			// 
			this.lblProFlow.AutoSize = true;
			this.lblProFlow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
			this.lblProFlow.Location = new System.Drawing.Point(566, 154);
			this.lblProFlow.Name = "lblProFlow";
			this.lblProFlow.Size = new System.Drawing.Size(92, 16);
			this.lblProFlow.TabIndex = 10;
			this.lblProFlow.Text = "100 GB/week";
			this.lblProFlow.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblProStorage
			// 
			this.lblProStorage.AutoSize = true;
			this.lblProStorage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
			this.lblProStorage.Location = new System.Drawing.Point(566, 194);
			this.lblProStorage.Name = "lblProStorage";
			this.lblProStorage.Size = new System.Drawing.Size(224, 16);
			this.lblProStorage.TabIndex = 11;
			this.lblProStorage.Text = "500 GB storage for hosting videos";
			this.lblProStorage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblProTeamWork
			// 
			this.lblProTeamWork.AutoSize = true;
			this.lblProTeamWork.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
			this.lblProTeamWork.Location = new System.Drawing.Point(566, 234);
			this.lblProTeamWork.Name = "lblProTeamWork";
			this.lblProTeamWork.Size = new System.Drawing.Size(124, 16);
			this.lblProTeamWork.TabIndex = 12;
			this.lblProTeamWork.Text = "10 Team members";
			this.lblProTeamWork.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblBasicPriceText1
			// 
			this.lblBasicPriceText1.AutoSize = true;
			this.lblBasicPriceText1.BackColor = System.Drawing.Color.Transparent;
			this.lblBasicPriceText1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(89)))), ((int)(((byte)(91)))));
			this.lblBasicPriceText1.Location = new System.Drawing.Point(141, 297);
			this.lblBasicPriceText1.Margin = new System.Windows.Forms.Padding(0);
			this.lblBasicPriceText1.Name = "lblBasicPriceText1";
			this.lblBasicPriceText1.Size = new System.Drawing.Size(16, 16);
			this.lblBasicPriceText1.TabIndex = 13;
			this.lblBasicPriceText1.Text = "$";
			this.lblBasicPriceText1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblBasicPrice
			// 
			this.lblBasicPrice.AutoSize = true;
			this.lblBasicPrice.BackColor = System.Drawing.Color.Transparent;
			this.lblBasicPrice.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(89)))), ((int)(((byte)(91)))));
			this.lblBasicPrice.Location = new System.Drawing.Point(163, 297);
			this.lblBasicPrice.Margin = new System.Windows.Forms.Padding(0);
			this.lblBasicPrice.Name = "lblBasicPrice";
			this.lblBasicPrice.Size = new System.Drawing.Size(36, 16);
			this.lblBasicPrice.TabIndex = 14;
			this.lblBasicPrice.Text = "4.99";
			this.lblBasicPrice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblBasicPriceText2
			// 
			this.lblBasicPriceText2.AutoSize = true;
			this.lblBasicPriceText2.BackColor = System.Drawing.Color.Transparent;
			this.lblBasicPriceText2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(89)))), ((int)(((byte)(91)))));
			this.lblBasicPriceText2.Location = new System.Drawing.Point(205, 297);
			this.lblBasicPriceText2.Margin = new System.Windows.Forms.Padding(0);
			this.lblBasicPriceText2.Name = "lblBasicPriceText2";
			this.lblBasicPriceText2.Size = new System.Drawing.Size(31, 16);
			this.lblBasicPriceText2.TabIndex = 15;
			this.lblBasicPriceText2.Text = "/mo";
			this.lblBasicPriceText2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblPlusPriceText2
			// 
			this.lblPlusPriceText2.AutoSize = true;
			this.lblPlusPriceText2.BackColor = System.Drawing.Color.Transparent;
			this.lblPlusPriceText2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(89)))), ((int)(((byte)(91)))));
			this.lblPlusPriceText2.Location = new System.Drawing.Point(423, 297);
			this.lblPlusPriceText2.Margin = new System.Windows.Forms.Padding(0);
			this.lblPlusPriceText2.Name = "lblPlusPriceText2";
			this.lblPlusPriceText2.Size = new System.Drawing.Size(31, 16);
			this.lblPlusPriceText2.TabIndex = 18;
			this.lblPlusPriceText2.Text = "/mo";
			this.lblPlusPriceText2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblPlusPrice
			// 
			this.lblPlusPrice.AutoSize = true;
			this.lblPlusPrice.BackColor = System.Drawing.Color.Transparent;
			this.lblPlusPrice.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(89)))), ((int)(((byte)(91)))));
			this.lblPlusPrice.Location = new System.Drawing.Point(381, 297);
			this.lblPlusPrice.Margin = new System.Windows.Forms.Padding(0);
			this.lblPlusPrice.Name = "lblPlusPrice";
			this.lblPlusPrice.Size = new System.Drawing.Size(36, 16);
			this.lblPlusPrice.TabIndex = 17;
			this.lblPlusPrice.Text = "5.99";
			this.lblPlusPrice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblPlusPriceText1
			// 
			this.lblPlusPriceText1.AutoSize = true;
			this.lblPlusPriceText1.BackColor = System.Drawing.Color.Transparent;
			this.lblPlusPriceText1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(89)))), ((int)(((byte)(91)))));
			this.lblPlusPriceText1.Location = new System.Drawing.Point(359, 297);
			this.lblPlusPriceText1.Margin = new System.Windows.Forms.Padding(0);
			this.lblPlusPriceText1.Name = "lblPlusPriceText1";
			this.lblPlusPriceText1.Size = new System.Drawing.Size(16, 16);
			this.lblPlusPriceText1.TabIndex = 16;
			this.lblPlusPriceText1.Text = "$";
			this.lblPlusPriceText1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblProPriceText2
			// 
			this.lblProPriceText2.AutoSize = true;
			this.lblProPriceText2.BackColor = System.Drawing.Color.Transparent;
			this.lblProPriceText2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(89)))), ((int)(((byte)(91)))));
			this.lblProPriceText2.Location = new System.Drawing.Point(636, 297);
			this.lblProPriceText2.Margin = new System.Windows.Forms.Padding(0);
			this.lblProPriceText2.Name = "lblProPriceText2";
			this.lblProPriceText2.Size = new System.Drawing.Size(31, 16);
			this.lblProPriceText2.TabIndex = 21;
			this.lblProPriceText2.Text = "/mo";
			this.lblProPriceText2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblProPrice
			// 
			this.lblProPrice.AutoSize = true;
			this.lblProPrice.BackColor = System.Drawing.Color.Transparent;
			this.lblProPrice.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(89)))), ((int)(((byte)(91)))));
			this.lblProPrice.Location = new System.Drawing.Point(594, 297);
			this.lblProPrice.Margin = new System.Windows.Forms.Padding(0);
			this.lblProPrice.Name = "lblProPrice";
			this.lblProPrice.Size = new System.Drawing.Size(36, 16);
			this.lblProPrice.TabIndex = 20;
			this.lblProPrice.Text = "9.99";
			this.lblProPrice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblProPriceText1
			// 
			this.lblProPriceText1.AutoSize = true;
			this.lblProPriceText1.BackColor = System.Drawing.Color.Transparent;
			this.lblProPriceText1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(89)))), ((int)(((byte)(91)))));
			this.lblProPriceText1.Location = new System.Drawing.Point(572, 297);
			this.lblProPriceText1.Margin = new System.Windows.Forms.Padding(0);
			this.lblProPriceText1.Name = "lblProPriceText1";
			this.lblProPriceText1.Size = new System.Drawing.Size(16, 16);
			this.lblProPriceText1.TabIndex = 19;
			this.lblProPriceText1.Text = "$";
			this.lblProPriceText1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblBasicBill
			// 
			this.lblBasicBill.AutoSize = true;
			this.lblBasicBill.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
			this.lblBasicBill.Location = new System.Drawing.Point(163, 332);
			this.lblBasicBill.Name = "lblBasicBill";
			this.lblBasicBill.Size = new System.Drawing.Size(98, 16);
			this.lblBasicBill.TabIndex = 22;
			this.lblBasicBill.Text = "billed annually";
			this.lblBasicBill.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblPlusBill
			// 
			this.lblPlusBill.AutoSize = true;
			this.lblPlusBill.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
			this.lblPlusBill.Location = new System.Drawing.Point(381, 332);
			this.lblPlusBill.Name = "lblPlusBill";
			this.lblPlusBill.Size = new System.Drawing.Size(98, 16);
			this.lblPlusBill.TabIndex = 23;
			this.lblPlusBill.Text = "billed annually";
			this.lblPlusBill.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblProBill
			// 
			this.lblProBill.AutoSize = true;
			this.lblProBill.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
			this.lblProBill.Location = new System.Drawing.Point(594, 332);
			this.lblProBill.Name = "lblProBill";
			this.lblProBill.Size = new System.Drawing.Size(98, 16);
			this.lblProBill.TabIndex = 24;
			this.lblProBill.Text = "billed annually";
			this.lblProBill.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnBasic
			// 
			this.btnBasic.AutoWidth = false;
			this.btnBasic.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnBasic.CustomText = "Get Basic";
			this.btnBasic.Font = new System.Drawing.Font("Arial", 9F);
			this.btnBasic.Location = new System.Drawing.Point(166, 360);
			this.btnBasic.Name = "btnBasic";
			this.btnBasic.Size = new System.Drawing.Size(88, 40);
			this.btnBasic.SpecialDownBackColor = System.Drawing.Color.Empty;
			this.btnBasic.SpecialForeColor = System.Drawing.Color.Empty;
			this.btnBasic.SpecialHoverBackColor = System.Drawing.Color.Empty;
			this.btnBasic.SpecialNormalBackColor = System.Drawing.Color.Empty;
			this.btnBasic.TabIndex = 25;
			this.btnBasic.Click += new System.EventHandler(this.btnBasic_Click);
			// 
			// btnPlus
			// 
			this.btnPlus.AutoWidth = false;
			this.btnPlus.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnPlus.CustomText = "Get Plus";
			this.btnPlus.Font = new System.Drawing.Font("Arial", 9F);
			this.btnPlus.Location = new System.Drawing.Point(370, 360);
			this.btnPlus.Name = "btnPlus";
			this.btnPlus.Size = new System.Drawing.Size(88, 40);
			this.btnPlus.SpecialDownBackColor = System.Drawing.Color.Empty;
			this.btnPlus.SpecialForeColor = System.Drawing.Color.Empty;
			this.btnPlus.SpecialHoverBackColor = System.Drawing.Color.Empty;
			this.btnPlus.SpecialNormalBackColor = System.Drawing.Color.Empty;
			this.btnPlus.TabIndex = 26;
			this.btnPlus.Click += new System.EventHandler(this.btnPlus_Click);
			// 
			// btnPro
			// 
			this.btnPro.AutoWidth = false;
			this.btnPro.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnPro.CustomText = "Get Pro";
			this.btnPro.Font = new System.Drawing.Font("Arial", 9F);
			this.btnPro.Location = new System.Drawing.Point(585, 360);
			this.btnPro.Name = "btnPro";
			this.btnPro.Size = new System.Drawing.Size(88, 40);
			this.btnPro.SpecialDownBackColor = System.Drawing.Color.Empty;
			this.btnPro.SpecialForeColor = System.Drawing.Color.Empty;
			this.btnPro.SpecialHoverBackColor = System.Drawing.Color.Empty;
			this.btnPro.SpecialNormalBackColor = System.Drawing.Color.Empty;
			this.btnPro.TabIndex = 27;
			this.btnPro.Click += new System.EventHandler(this.btnPro_Click);
			// 
			// lblBenefitText1
			// 
			this.lblBenefitText1.AutoSize = true;
			this.lblBenefitText1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
			this.lblBenefitText1.Location = new System.Drawing.Point(118, 426);
			this.lblBenefitText1.Name = "lblBenefitText1";
			this.lblBenefitText1.Size = new System.Drawing.Size(276, 16);
			this.lblBenefitText1.TabIndex = 28;
			this.lblBenefitText1.Text = "Unlimited recording time and no watermark";
			this.lblBenefitText1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblBenefitText2
			// 
			this.lblBenefitText2.AutoSize = true;
			this.lblBenefitText2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
			this.lblBenefitText2.Location = new System.Drawing.Point(423, 426);
			this.lblBenefitText2.Name = "lblBenefitText2";
			this.lblBenefitText2.Size = new System.Drawing.Size(250, 16);
			this.lblBenefitText2.TabIndex = 29;
			this.lblBenefitText2.Text = "Save, upload and download {0} videos";
			this.lblBenefitText2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// picHot
			// 
			this.picHot.BackColor = System.Drawing.Color.Transparent;
			this.picHot.Location = new System.Drawing.Point(397, 100);
			this.picHot.Name = "picHot";
			this.picHot.Size = new System.Drawing.Size(20, 28);
			this.picHot.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.picHot.TabIndex = 30;
			this.picHot.TabStop = false;
			// 
			// VipReminderForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(804, 516);
			this.Controls.Add(this.picHot);
			this.Controls.Add(this.lblBenefitText2);
			this.Controls.Add(this.lblBenefitText1);
			this.Controls.Add(this.btnPro);
			this.Controls.Add(this.btnPlus);
			this.Controls.Add(this.btnBasic);
			this.Controls.Add(this.lblProBill);
			this.Controls.Add(this.lblPlusBill);
			this.Controls.Add(this.lblBasicBill);
			this.Controls.Add(this.lblProPriceText2);
			this.Controls.Add(this.lblProPriceText1);
			this.Controls.Add(this.lblPlusPriceText2);
			this.Controls.Add(this.lblPlusPriceText1);
			this.Controls.Add(this.lblBasicPriceText2);
			this.Controls.Add(this.lblBasicPriceText1);
			this.Controls.Add(this.lblProTeamWork);
			this.Controls.Add(this.lblProStorage);
			this.Controls.Add(this.lblProFlow);
			this.Controls.Add(this.lblPlusTeamWork);
			this.Controls.Add(this.lblPlusStorage);
			this.Controls.Add(this.lblPlusFlow);
			this.Controls.Add(this.lblBasicTeamWork);
			this.Controls.Add(this.lblBasicStorage);
			this.Controls.Add(this.lblBasicFlow);
			this.Controls.Add(this.lblPro);
			this.Controls.Add(this.lblPlus);
			this.Controls.Add(this.lblBasic);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.lblProPrice);
			this.Controls.Add(this.lblPlusPrice);
			this.Controls.Add(this.lblBasicPrice);
			this.DoubleBuffered = true;
			this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
			this.Margin = new System.Windows.Forms.Padding(16);
			this.Name = "VipReminderForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "LoginReminderForm";
			this.TopMost = false;
			((System.ComponentModel.ISupportInitialize)(this.picHot)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblBasic;
		private System.Windows.Forms.Label lblPlus;
		private System.Windows.Forms.Label lblPro;
		private System.Windows.Forms.Label lblBasicFlow;
		private System.Windows.Forms.Label lblBasicStorage;
		private System.Windows.Forms.Label lblBasicTeamWork;
		private System.Windows.Forms.Label lblPlusFlow;
		private System.Windows.Forms.Label lblPlusStorage;
		private System.Windows.Forms.Label lblPlusTeamWork;
		private System.Windows.Forms.Label lblProFlow;
		private System.Windows.Forms.Label lblProStorage;
		private System.Windows.Forms.Label lblProTeamWork;
		private System.Windows.Forms.Label lblBasicPriceText1;
		private System.Windows.Forms.Label lblBasicPrice;
		private System.Windows.Forms.Label lblBasicPriceText2;
		private System.Windows.Forms.Label lblPlusPriceText2;
		private System.Windows.Forms.Label lblPlusPrice;
		private System.Windows.Forms.Label lblPlusPriceText1;
		private System.Windows.Forms.Label lblProPriceText2;
		private System.Windows.Forms.Label lblProPrice;
		private System.Windows.Forms.Label lblProPriceText1;
		private System.Windows.Forms.Label lblBasicBill;
		private System.Windows.Forms.Label lblPlusBill;
		private System.Windows.Forms.Label lblProBill;
		private Zenvitor.OnlineRecorder.Controls.RoundButton2 btnBasic;
		private Zenvitor.OnlineRecorder.Controls.RoundButton2 btnPlus;
		private Zenvitor.OnlineRecorder.Controls.RoundButton2 btnPro;
		private System.Windows.Forms.Label lblBenefitText1;
		private System.Windows.Forms.Label lblBenefitText2;
		private System.Windows.Forms.PictureBox picHot;
	}
}
