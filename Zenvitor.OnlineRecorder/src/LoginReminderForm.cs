/*
 * A single-instance modal popup that tells the user they are not signed in, lists a limit and
 * three benefits beside icons, and offers a cancel button and a login button. ShowReminder creates
 * the form, keeps it in a static field until FormClosed clears it, and shows it modally; a call
 * while one exists only brings it to front. Construction builds the controls, applies fonts and
 * images, then sets localized text and resizes the form to fit the widest label. OnPaint draws a
 * divider between the two sections.
 */
namespace Zenvitor.OnlineRecorder
{
    using Zenvitor.CommUtilities.Native;
    using Zenvitor.OnlineRecorder.Controls;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class LoginReminderForm : PopupFrameForm
    {
        private Zenvitor.OnlineRecorder.Controls.RoundButton btnTry;
        private Zenvitor.OnlineRecorder.Controls.RoundButton btnLogin;
        private PictureBox picLimit1;
        private Label lblLimit1;
        private Label lblLimitTitle;
        private PictureBox picTick3;
        private PictureBox picTick2;
        private PictureBox picTick1;
        private Label lblBenefit3;
        private Label lblBenefit2;
        private Label lblBenefit1;
        private Label lblBenefitTitle;
        private PictureBox picIcon;
        private Label lblRemid;
        /// <summary>
        /// Static, so every instance's OnPaint shares this one pen for the divider.
        /// </summary>
        private static readonly Pen seperatorPen = new Pen(Color.FromArgb(0xe5, 0xea, 0xed));
        /// <summary>
        /// The form currently shown, or null when none; set in ShowReminder and reset by its
        /// FormClosed handler.
        /// </summary>
        private static LoginReminderForm instance;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Order matters: fonts are set before text, and UpdateLayout runs last because AutoSize
        /// label widths depend on both.
        /// </summary>
        private LoginReminderForm()
        {
            this.InitializeComponent();
            this.LoadVisualStyles();
            this.OnLanguageChanged();
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            // Hides the reminder before Account.DisplayAccount(0) runs and closes it only after
            // that call returns.
            base.Hide();
            Account.DisplayAccount(0);
            base.DoClose();
        }

        private void btnTry_Click(object sender, EventArgs e)
        {
            base.DoClose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnTry = new Zenvitor.OnlineRecorder.Controls.RoundButton();
            this.btnLogin = new Zenvitor.OnlineRecorder.Controls.RoundButton();
            this.picLimit1 = new System.Windows.Forms.PictureBox();
            this.lblLimit1 = new System.Windows.Forms.Label();
            this.lblLimitTitle = new System.Windows.Forms.Label();
            this.picTick3 = new System.Windows.Forms.PictureBox();
            this.picTick2 = new System.Windows.Forms.PictureBox();
            this.picTick1 = new System.Windows.Forms.PictureBox();
            this.lblBenefit3 = new System.Windows.Forms.Label();
            this.lblBenefit2 = new System.Windows.Forms.Label();
            this.lblBenefit1 = new System.Windows.Forms.Label();
            this.lblBenefitTitle = new System.Windows.Forms.Label();
            this.picIcon = new System.Windows.Forms.PictureBox();
            this.lblRemid = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picLimit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTick3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTick2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTick1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // btnTry
            // 
            this.btnTry.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
            this.btnTry.AutoWidth = false;
            this.btnTry.CustomText = "Cancel";
            this.btnTry.Font = new Font("Microsoft YaHei UI", 9F);
            this.btnTry.Location = new Point(28, 0x1c8);
            this.btnTry.Name = "btnTry";
            this.btnTry.Size = new Size(0x5c, 0x20);
            this.btnTry.TabIndex = 3;
            this.btnTry.Click += new EventHandler(this.btnTry_Click);
            // 
            // btnLogin
            // 
            this.btnLogin.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
            this.btnLogin.AutoWidth = false;
            this.btnLogin.ColorStyle = RoundButton.ColorStyles.Blue;
            this.btnLogin.CustomText = "Login&Register";
            this.btnLogin.Font = new Font("Microsoft YaHei UI", 9F);
            this.btnLogin.Location = new Point(0x23e, 0x1c8);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new Size(120, 0x20);
            this.btnLogin.TabIndex = 5;
            this.btnLogin.Click += new EventHandler(this.btnLogin_Click);
            // 
            // picLimit1
            // 
            this.picLimit1.Location = new Point(0x76, 0xdc);
            this.picLimit1.Margin = new Padding(2);
            this.picLimit1.Name = "picLimit1";
            this.picLimit1.Size = new Size(20, 20);
            this.picLimit1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picLimit1.TabIndex = 0x23;
            this.picLimit1.TabStop = false;
            // 
            // lblLimit1
            // 
            this.lblLimit1.AutoSize = true;
            this.lblLimit1.Location = new Point(0x9a, 0xdc);
            this.lblLimit1.Margin = new Padding(2, 0, 2, 0);
            this.lblLimit1.Name = "lblLimit1";
            this.lblLimit1.Size = new Size(0x17, 0x10);
            this.lblLimit1.TabIndex = 0x1a;
            this.lblLimit1.Text = "tip";
            // 
            // lblLimitTitle
            // 
            this.lblLimitTitle.AutoSize = true;
            this.lblLimitTitle.ForeColor = Color.Black;
            this.lblLimitTitle.Location = new Point(0x76, 180);
            this.lblLimitTitle.Margin = new Padding(2, 0, 2, 0);
            this.lblLimitTitle.Name = "lblLimitTitle";
            this.lblLimitTitle.Size = new Size(0x25, 0x10);
            this.lblLimitTitle.TabIndex = 0x19;
            this.lblLimitTitle.Text = "Note";
            // 
            // picTick3
            // 
            this.picTick3.Location = new Point(0x76, 0x188);
            this.picTick3.Margin = new Padding(2);
            this.picTick3.Name = "picTick3";
            this.picTick3.Size = new Size(20, 20);
            this.picTick3.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picTick3.TabIndex = 0x22;
            this.picTick3.TabStop = false;
            // 
            // picTick2
            // 
            this.picTick2.Location = new Point(0x76, 0x168);
            this.picTick2.Margin = new Padding(2);
            this.picTick2.Name = "picTick2";
            this.picTick2.Size = new Size(20, 20);
            this.picTick2.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picTick2.TabIndex = 0x21;
            this.picTick2.TabStop = false;
            // 
            // picTick1
            // 
            this.picTick1.Location = new Point(0x76, 0x148);
            this.picTick1.Margin = new Padding(2);
            this.picTick1.Name = "picTick1";
            this.picTick1.Size = new Size(20, 20);
            this.picTick1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picTick1.TabIndex = 0x20;
            this.picTick1.TabStop = false;
            // 
            // lblBenefit3
            // 
            this.lblBenefit3.AutoSize = true;
            this.lblBenefit3.Location = new Point(0x9a, 0x188);
            this.lblBenefit3.Margin = new Padding(2, 0, 2, 0);
            this.lblBenefit3.Name = "lblBenefit3";
            this.lblBenefit3.Size = new Size(0x17, 0x10);
            this.lblBenefit3.TabIndex = 0x1f;
            this.lblBenefit3.Text = "tip";
            // 
            // lblBenefit2
            // 
            this.lblBenefit2.AutoSize = true;
            this.lblBenefit2.Location = new Point(0x9a, 360);
            this.lblBenefit2.Margin = new Padding(2, 0, 2, 0);
            this.lblBenefit2.Name = "lblBenefit2";
            this.lblBenefit2.Size = new Size(0x17, 0x10);
            this.lblBenefit2.TabIndex = 30;
            this.lblBenefit2.Text = "tip";
            // 
            // lblBenefit1
            // 
            this.lblBenefit1.AutoSize = true;
            this.lblBenefit1.Location = new Point(0x9a, 0x148);
            this.lblBenefit1.Margin = new Padding(2, 0, 2, 0);
            this.lblBenefit1.Name = "lblBenefit1";
            this.lblBenefit1.Size = new Size(0x17, 0x10);
            this.lblBenefit1.TabIndex = 0x1d;
            this.lblBenefit1.Text = "tip";
            // 
            // lblBenefitTitle
            // 
            this.lblBenefitTitle.AutoSize = true;
            this.lblBenefitTitle.ForeColor = Color.Black;
            this.lblBenefitTitle.Location = new Point(0x76, 0x120);
            this.lblBenefitTitle.Margin = new Padding(2, 0, 2, 0);
            this.lblBenefitTitle.Name = "lblBenefitTitle";
            this.lblBenefitTitle.Size = new Size(0x25, 0x10);
            this.lblBenefitTitle.TabIndex = 0x1c;
            this.lblBenefitTitle.Text = "Note";
            // 
            // picIcon
            // 
            this.picIcon.Location = new Point(0x76, 0x34);
            this.picIcon.Margin = new Padding(2);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new Size(100, 100);
            this.picIcon.SizeMode = PictureBoxSizeMode.Zoom;
            this.picIcon.TabIndex = 0x18;
            this.picIcon.TabStop = false;
            // 
            // lblRemid
            // 
            this.lblRemid.AutoSize = true;
            this.lblRemid.BackColor = Color.White;
            this.lblRemid.Cursor = Cursors.Arrow;
            this.lblRemid.ForeColor = Color.FromArgb(0xf5, 0x67, 0x58);
            this.lblRemid.Location = new Point(0xea, 0x34);
            this.lblRemid.Margin = new Padding(2);
            this.lblRemid.Name = "lblRemid";
            this.lblRemid.Size = new Size(0xa9, 0x10);
            this.lblRemid.TabIndex = 0x16;
            this.lblRemid.Text = "Your have not logined yet";
            this.lblRemid.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // LoginReminderForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            base.ClientSize = new Size(0x2d2, 0x200);
            base.Controls.Add(this.picLimit1);
            base.Controls.Add(this.lblLimit1);
            base.Controls.Add(this.lblLimitTitle);
            base.Controls.Add(this.picTick3);
            base.Controls.Add(this.picTick2);
            base.Controls.Add(this.picTick1);
            base.Controls.Add(this.lblBenefit3);
            base.Controls.Add(this.lblBenefit2);
            base.Controls.Add(this.lblBenefit1);
            base.Controls.Add(this.lblBenefitTitle);
            base.Controls.Add(this.picIcon);
            base.Controls.Add(this.lblRemid);
            base.Controls.Add(this.btnLogin);
            base.Controls.Add(this.btnTry);
            base.Name = "LoginReminderForm";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "LoginReminderForm";
            ((System.ComponentModel.ISupportInitialize)(this.picLimit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTick3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTick2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTick1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void LoadVisualStyles()
        {
            this.lblLimitTitle.Font = this.lblBenefitTitle.Font = Fonts.Font14Bold;
            this.lblLimit1.Font = this.lblBenefit1.Font = this.lblBenefit2.Font = this.lblBenefit3.Font = Fonts.Font14;
            this.picIcon.Image = Zenvitor.OnlineRecorder.ResMgr.Table.AcoountLock;
            this.picLimit1.Image = Zenvitor.OnlineRecorder.ResMgr.Table.AccountLimit;
            this.picTick1.Image = this.picTick2.Image = this.picTick3.Image = Zenvitor.OnlineRecorder.ResMgr.Table.AccountRight;
        }

        private void OnLanguageChanged()
        {
            // Localized strings replace the designer placeholders such as "tip" and "Note".
            this.lblRemid.Text = Lang.Get("NotSignedIn", false, false);
            this.lblLimitTitle.Text = Lang.Get("EvaluateWithLimits", false, false);
            this.lblLimit1.Text = Lang.Get("RegisterLimits1", false, false);
            this.lblBenefitTitle.Text = Lang.Get("LoginPriliges", false, false);
            this.lblBenefit1.Text = Lang.Get("Benefits2", false, false);
            this.lblBenefit2.Text = Lang.Get("Benefits3", false, false);
            this.lblBenefit3.Text = Lang.Get("Benefits4", false, false);
            this.btnLogin.CustomText = Lang.Get("RegisterLogin", false, false);
            this.btnTry.CustomText = Lang.Get("ButtonEvaluate", false, false);
            this.UpdateLayout();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Inset 20 px from each side at y 264, both DPI-scaled, placing the line between the
            // limit row (y 220) and the benefit title (y 288).
            int x = DpiHelper.GetScaledValue(20, ScaleXY.X);
            int y = DpiHelper.GetScaledValue(0x108, ScaleXY.Y);
            e.Graphics.DrawLine(seperatorPen, x, y, base.Width - x, y);
        }

        public static void ShowReminder(Form caller)
        {
            if (instance != null)
            {
                instance.BringToFront();
            }
            else
            {
                instance = new LoginReminderForm();
                instance.Owner = caller;
                // Centers on the caller only when it is visible and not minimized; otherwise
                // centers on screen.
                instance.StartPosition = ((caller != null) && (caller.Visible && (caller.WindowState != FormWindowState.Minimized))) ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
                // ShowDialog blocks until close, after which this reset lets the next call build a
                // fresh form.
                instance.FormClosed += (o, e) => instance = null;
                instance.ShowDialog();
            }
        }

        private void UpdateLayout()
        {
            base.SuspendLayout();
            // Centers the label vertically on the icon: icon height 100, label height 16 gives Top
            // = icon.Top + 42.
            this.lblRemid.Top = this.picIcon.Top + ((this.picIcon.Height - this.lblRemid.Height) / 2);
            this.btnLogin.MinWidth = DpiHelper.GetScaledValue(120, ScaleXY.X);
            this.btnLogin.UpdateWidth();
            int x = this.lblRemid.Right;
            x = Math.Max(x, this.lblLimitTitle.Right);
            x = Math.Max(x, this.lblLimit1.Right);
            x = Math.Max(x, this.lblBenefitTitle.Right);
            x = Math.Max(x, this.lblBenefit1.Right);
            x = Math.Max(x, this.lblBenefit2.Right);
            x = Math.Max(x, this.lblBenefit3.Right);
            // Right margin mirrors the icon's left inset: widest right edge 500 with icon left 118
            // gives width 618.
            base.Width = x + this.picIcon.Left;
            // Mirrors btnTry's left inset on the right: width 618, btnTry.Left 28, btnLogin width
            // 120 gives Left 470.
            this.btnLogin.Left = base.Width - this.btnTry.Left - this.btnLogin.Width;
            base.ResumeLayout();
        }
    }
}
