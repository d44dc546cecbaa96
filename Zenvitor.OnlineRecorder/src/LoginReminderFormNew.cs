/*
 * Shows a single-instance modal popup with three side-by-side panels for the visitor, free and VIP
 * account types, plus register, buy and login actions. ShowReminder creates the form only when
 * none is open and clears the static reference when it closes. The constructor and OnLoad set
 * localized texts and colors through OnLanguageChanged and then UpdateLayout. LoadVisualStyles
 * then sets fonts and vertical positions, and OnShown hides the register and login controls for a
 * logged-in account. Each action hides the form, runs its account or purchase step, and then calls
 * DoClose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.Controls;

namespace Zenvitor.OnlineRecorder
{
    public class LoginReminderFormNew : PopupFrameForm
    {
        /// <summary>
        /// Colour of the horizontal separator line that OnPaint draws across the form.
        /// </summary>
        static readonly Pen seperatorPen = new Pen(Color.FromArgb(229, 234, 237));

        /// <summary>
        /// The reminder that is currently open, or null when none is. The FormClosed handler set in
        /// ShowReminder resets it.
        /// </summary>
        private static LoginReminderFormNew instance;

        private CustomButton btnRegister;
        private System.ComponentModel.IContainer components;
        private CustomPanel pnlVisitor;
        private CustomPanel pnlFreeUser;
        private CustomPanel pnlVIPUser;
        private CustomButton btnBuyNow;
        private Label lblRegisted;
        private Label lblLogin;
        private PictureBox picVIP;
        private PictureBox picIcon;

        /// <summary>
        /// If a reminder is already open it is only brought forward. Otherwise a new one is created
        /// and owned by caller. ShowDialog blocks until it closes, and closing resets instance so
        /// the next call builds a new form.
        /// </summary>
        public static void ShowReminder(Form caller)
        {
            if (instance != null)
            {
                instance.BringToFront();
            }
            else
            {
                instance = new LoginReminderFormNew();
                instance.SetFormShowLocation(caller);
                instance.Owner = caller;
                instance.FormClosed += (o, e) =>
                {
                    instance = null;
                };
                instance.ShowDialog();
            }
        }

        /// <summary>
        /// A main-form caller makes the popup TopMost and centred on the screen. Any other caller
        /// gives a non-topmost popup, centred on that caller only if it is visible and not
        /// minimized. For example, a minimized owner gives CenterScreen.
        /// </summary>
        private void SetFormShowLocation(Form caller)
        {
            if (caller is AppMainForm)
            {
                instance.TopMost = true;
                // Dropping the reference makes the condition below choose CenterScreen.
                caller = null;
            }
            else
            {
                instance.TopMost = false;
            }
            instance.StartPosition = caller != null && caller.Visible && caller.WindowState != FormWindowState.Minimized ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
        }

        private LoginReminderFormNew()
        {
            this.InitializeComponent();
            OnLanguageChanged();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!this.DesignMode)
            {
                // OnLanguageChanged already ran in the constructor. It runs again here outside
                // design mode, and LoadVisualStyles follows to apply fonts and vertical placement.
                OnLanguageChanged();
            }
            LoadVisualStyles();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // The register button and the login prompt appear only when no account is logged in.
            if (Account.IsLogined)
            {
                btnRegister.Visible = lblLogin.Visible = lblRegisted.Visible = false;
            }
            else
            {
                btnRegister.Visible = lblLogin.Visible = lblRegisted.Visible = true;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The separator is drawn at scaled height 264 and inset by the scaled 20 px on both
            // sides.
            var sep = DpiHelper.GetScaledValue(20, ScaleXY.X);
            var y = DpiHelper.GetScaledValue(264, ScaleXY.Y);
            e.Graphics.DrawLine(seperatorPen,  sep, y, this.Width -  sep, y);
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            // The reminder is hidden while the account dialog runs and is closed only after it
            // returns.
            this.Hide();
            // The register handler passes 1 to DisplayAccount and the login handler passes 0.
            Account.DisplayAccount(1); 
            DoClose();
        }

        private void btnBuyNow_Click(object sender, EventArgs e)
        {
            this.Hide();
            FileManager.OpenUrl(Urls.Purchase);
            DoClose();
        }

        private void lblLogin_Click(object sender, EventArgs e)
        {
            this.Hide();
            Account.DisplayAccount(0);
            DoClose();
        }

        private void LoadVisualStyles()
        {
            pnlVisitor.Font = pnlVIPUser.Font =  pnlFreeUser.Font =  Fonts.Font14;
            btnBuyNow.Font = btnRegister.Font = Fonts.Font14Bold;
            lblRegisted.Font = lblLogin.Font = Fonts.Font14;
            pnlVisitor.Type = UserType.Visitor;
            pnlVIPUser.Type = UserType.VIPUser;
            pnlFreeUser.Type = UserType.FreeUser;
            
            // btnRegister sits in pnlFreeUser and btnBuyNow in pnlVIPUser. Giving both the VIP
            // panel's ButtonTop puts them at the same height.
            btnBuyNow.Top = btnRegister.Top =pnlVIPUser.ButtonTop;
            // The login line sits a scaled 27 px below the visitor panel, and the form height ends
            // a scaled 28 px below that line.
            lblLogin.Top = lblRegisted.Top = pnlVisitor.Bottom + DpiHelper.GetScaledValue(27,ScaleXY.Y);
            this.Height = lblLogin.Bottom + DpiHelper.GetScaledValue(28, ScaleXY.Y);
            picVIP.Image = ResMgr.Table.Vip;
            picIcon.Image = ResMgr.Table.FullLogo;
        }

        private void UpdateLayout()
        {
            this.SuspendLayout();
            // New brushes are created on every call and handed to the panels for their title and
            // text colours.
            pnlVisitor.TitleBrush = new SolidBrush(Color.FromArgb(243, 243, 243));
            pnlVisitor.TextBrush = new SolidBrush(Color.FromArgb(51, 51, 51));

            pnlFreeUser.TitleBrush = new SolidBrush(Color.FromArgb(248, 251, 255));
            pnlFreeUser.TextBrush = new SolidBrush(Color.FromArgb(89, 126, 250));

            pnlVIPUser.TitleBrush = new SolidBrush(Color.FromArgb(255, 251, 240));
            pnlVIPUser.TextBrush = new SolidBrush(Color.FromArgb(231, 150, 62));
            
            
            btnBuyNow.NormalColor = Color.FromArgb(41,185,33);
            btnBuyNow.ForeColor = Color.White;

            // Unlike the green buy button, the register button takes these flags and draws its
            // text in the blue ForeColor.
            btnRegister.IsCancel = true;
            btnRegister.UsingForeColor = true;
            btnRegister.ForeColor = Color.FromArgb(89, 126, 250);
            
            // The login label is right-aligned a scaled 30 px from the form's right edge, and the
            // "registered" label sits directly to its left so the two read as one line.
            lblLogin.Left = this.Width - lblLogin.Width - DpiHelper.GetScaledValue(30, ScaleXY.X);
            lblRegisted.Left = lblLogin.Left - lblRegisted.Width;
            this.ResumeLayout();
        }

        private void OnLanguageChanged()
        {
            // The panel texts, button texts and label texts come from the localized string table,
            // and each panel is also told its user type. UpdateLayout runs last because the label
            // positions depend on the widths of the new auto-sized texts.
            this.Text = App.Name;
            this.pnlVisitor.Text = Zenvitor.CommUtilities.Lang.Get("LimitFormVisitor");
            this.pnlFreeUser.Text = Zenvitor.CommUtilities.Lang.Get("LimitFormFreeUser");
            this.pnlVIPUser.Text = Zenvitor.CommUtilities.Lang.Get("LimitFormVIPUser");
            this.btnRegister.Text = Zenvitor.CommUtilities.Lang.Get("ButtonRegister");
            this.btnBuyNow.Text = Zenvitor.CommUtilities.Lang.Get("ButtonBuyNow");
            this.lblRegisted.Text = Zenvitor.CommUtilities.Lang.Get("LabelRegisted");
            this.lblLogin.Text = Zenvitor.CommUtilities.Lang.Get("LabelPleaseLogin");
            this.pnlVisitor.OnLanguageChanged(UserType.Visitor);
            this.pnlVIPUser.OnLanguageChanged(UserType.VIPUser);
            this.pnlFreeUser.OnLanguageChanged(UserType.FreeUser);
            UpdateLayout();
        }

        /// <summary>
        /// Dispose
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
            this.btnRegister = new Zenvitor.OnlineRecorder.Controls.CustomButton();
            this.pnlVisitor = new Zenvitor.OnlineRecorder.Controls.CustomPanel();
            this.pnlFreeUser = new Zenvitor.OnlineRecorder.Controls.CustomPanel();
            this.pnlVIPUser = new Zenvitor.OnlineRecorder.Controls.CustomPanel();
            this.btnBuyNow = new Zenvitor.OnlineRecorder.Controls.CustomButton();
            this.picVIP = new System.Windows.Forms.PictureBox();
            this.lblRegisted = new System.Windows.Forms.Label();
            this.lblLogin = new System.Windows.Forms.Label();
            this.picIcon = new System.Windows.Forms.PictureBox();
            this.pnlFreeUser.SuspendLayout();
            this.pnlVIPUser.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picVIP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // btnRegister
            // 
            this.btnRegister.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRegister.DownColor = System.Drawing.Color.FromArgb(((int)(((byte)(19)))), ((int)(((byte)(87)))), ((int)(((byte)(189)))));
            this.btnRegister.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.btnRegister.ForeColor = System.Drawing.Color.White;
            this.btnRegister.HoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(123)))), ((int)(((byte)(244)))));
            this.btnRegister.IsCancel = false;
            this.btnRegister.Location = new System.Drawing.Point(71, 356);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(125)))), ((int)(((byte)(255)))));
            this.btnRegister.Size = new System.Drawing.Size(129, 35);
            this.btnRegister.TabIndex = 5;
            this.btnRegister.ToolTipText = "";
            this.btnRegister.UsingForeColor = false;
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // pnlVisitor
            // 
            this.pnlVisitor.Location = new System.Drawing.Point(30, 65);
            this.pnlVisitor.Name = "pnlVisitor";
            this.pnlVisitor.Size = new System.Drawing.Size(270, 401);
            this.pnlVisitor.TabIndex = 36;
            this.pnlVisitor.TextBrush = null;
            this.pnlVisitor.TitleBrush = null;
            this.pnlVisitor.Type = Zenvitor.OnlineRecorder.Controls.UserType.None;
            // 
            // pnlFreeUser
            // 
            this.pnlFreeUser.Controls.Add(this.btnRegister);
            this.pnlFreeUser.Location = new System.Drawing.Point(330, 65);
            this.pnlFreeUser.Name = "pnlFreeUser";
            this.pnlFreeUser.Size = new System.Drawing.Size(270, 401);
            this.pnlFreeUser.TabIndex = 37;
            this.pnlFreeUser.TextBrush = null;
            this.pnlFreeUser.TitleBrush = null;
            this.pnlFreeUser.Type = Zenvitor.OnlineRecorder.Controls.UserType.None;
            // 
            // pnlVIPUser
            // 
            this.pnlVIPUser.Controls.Add(this.btnBuyNow);
            this.pnlVIPUser.Location = new System.Drawing.Point(630, 65);
            this.pnlVIPUser.Name = "pnlVIPUser";
            this.pnlVIPUser.Size = new System.Drawing.Size(270, 401);
            this.pnlVIPUser.TabIndex = 38;
            this.pnlVIPUser.TextBrush = null;
            this.pnlVIPUser.TitleBrush = null;
            this.pnlVIPUser.Type = Zenvitor.OnlineRecorder.Controls.UserType.None;
            // 
            // btnBuyNow
            // 
            this.btnBuyNow.DownColor = System.Drawing.Color.FromArgb(((int)(((byte)(19)))), ((int)(((byte)(87)))), ((int)(((byte)(189)))));
            this.btnBuyNow.ForeColor = System.Drawing.Color.White;
            this.btnBuyNow.HoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(123)))), ((int)(((byte)(244)))));
            this.btnBuyNow.IsCancel = false;
            this.btnBuyNow.Location = new System.Drawing.Point(71, 356);
            this.btnBuyNow.Name = "btnBuyNow";
            this.btnBuyNow.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(125)))), ((int)(((byte)(255)))));
            this.btnBuyNow.Size = new System.Drawing.Size(129, 35);
            this.btnBuyNow.TabIndex = 37;
            this.btnBuyNow.Text = "BuyNow";
            this.btnBuyNow.ToolTipText = "";
            this.btnBuyNow.UseVisualStyleBackColor = true;
            this.btnBuyNow.UsingForeColor = false;
            this.btnBuyNow.Click += new System.EventHandler(this.btnBuyNow_Click);
            // 
            // picVIP
            // 
            this.picVIP.Location = new System.Drawing.Point(743, 33);
            this.picVIP.Name = "picVIP";
            this.picVIP.Size = new System.Drawing.Size(42, 41);
            this.picVIP.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picVIP.TabIndex = 41;
            this.picVIP.TabStop = false;
            // 
            // lblRegisted
            // 
            this.lblRegisted.AutoSize = true;
            this.lblRegisted.Location = new System.Drawing.Point(788, 516);
            this.lblRegisted.Name = "lblRegisted";
            this.lblRegisted.Size = new System.Drawing.Size(64, 16);
            this.lblRegisted.TabIndex = 39;
            this.lblRegisted.Text = "Registed";
            // 
            // lblLogin
            // 
            this.lblLogin.AutoSize = true;
            this.lblLogin.BackColor = System.Drawing.Color.White;
            this.lblLogin.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(126)))), ((int)(((byte)(250)))));
            this.lblLogin.Location = new System.Drawing.Point(828, 516);
            this.lblLogin.Name = "lblLogin";
            this.lblLogin.Size = new System.Drawing.Size(43, 16);
            this.lblLogin.TabIndex = 40;
            this.lblLogin.Text = "Login";
            this.lblLogin.Click += new System.EventHandler(this.lblLogin_Click);
            // 
            // picIcon
            // 
            this.picIcon.Location = new System.Drawing.Point(20, 20);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(100, 24);
            this.picIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picIcon.TabIndex = 42;
            this.picIcon.TabStop = false;
            // 
            // LoginReminderFormNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(931, 561);
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.picVIP);
            this.Controls.Add(this.lblLogin);
            this.Controls.Add(this.lblRegisted);
            this.Controls.Add(this.pnlVIPUser);
            this.Controls.Add(this.pnlFreeUser);
            this.Controls.Add(this.pnlVisitor);
            this.Name = "LoginReminderFormNew";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LoginReminderForm";
            this.pnlFreeUser.ResumeLayout(false);
            this.pnlFreeUser.PerformLayout();
            this.pnlVIPUser.ResumeLayout(false);
            this.pnlVIPUser.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picVIP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
