/*
 * Shows a two-tab settings dialog on top of PopupFrameForm. Clicking an ImageLabel tab checks it,
 * and its CheckedChanged handler shows one of the two settings controls docked in pnlSets. OnPaint
 * draws a separator under the tabs, a highlight under the checked tab and a band behind the bottom
 * buttons. The constructor builds the controls, applies theme styles and then localized text,
 * which recomputes tab widths and positions. OK saves both controls and lets
 * AppMainForm.UpdateHotkeys decide whether the dialog closes; the static LoadItemsWithFix helpers
 * touch no form state.
 */
using Zenvitor.CommUtilities.Native;
using Zenvitor.OnlineRecorder.BaseForms;
using Zenvitor.OnlineRecorder.Controls;
using Zenvitor.OnlineRecorder.Core;
using Zenvitor.OnlineRecorder.Data;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder
{
    public class OptionsForm : PopupFrameForm
    {
        private IContainer components = null;
        private ImageLabel ilblRecSet;
        private ImageLabel ilblGenSet;
        private Panel pnlSets;
        private GeneralSetCtrl genSetCtrl;
        private RecordSetCtrl recSetCtrl;
        private RoundButton btnCancel;
        private RoundButton btnResetDlgWarn;
        private RoundButton btnOK;

        /// <summary>
        /// Created once, from the theme colour at the time the type is first used, and shared by
        /// every instance.
        /// </summary>
        protected static readonly Brush bottomPanelBrush = new SolidBrush(ResMgr.Table.PopupBottomPanelBackColor); 

        /// <summary>
        /// Adds one entry per dataArray element, shown as the matching showingArray string or else
        /// its ToString(), and selects the entry equal to curValue ignoring case. Returns curValue
        /// on a match, otherwise defaultValue when fix is true, otherwise curValue with nothing
        /// selected. With a non-empty dataArray, curValue must not be null since its ToString() is
        /// called.
        /// </summary>
        public static T LoadItemsWithFix<T>(ref ComboBox cboCtrl, T[] dataArray, T curValue, T defaultValue, string[] showingArray = null, bool fix = true)
        {
            cboCtrl.Items.Clear();

            // A length mismatch returns curValue at once, leaving the control empty.
            if (showingArray != null && dataArray.Length != showingArray.Length)
            {
                return curValue;
            }

            for (int i = 0; i < dataArray.Length; i++)
            {
                cboCtrl.Items.Add(showingArray != null ? showingArray[i] : dataArray[i].ToString());

                // Each match overwrites SelectedIndex, so with duplicate strings the last one
                // stays selected.
                if(dataArray[i].ToString().ToLower() == curValue.ToString().ToLower())
                {
                    cboCtrl.SelectedIndex = i;
                }
            }

            if(cboCtrl.SelectedIndex != -1)
            {
                return curValue;
            }
            else if (fix)
            {
                // Example: dataArray {"mp4", "avi"}, curValue "MKV", defaultValue "AVI" has no
                // first-pass match, so index 1 is selected and "AVI" returned. An absent
                // defaultValue is still returned, with SelectedIndex left at -1.
                for (int i = 0; i < dataArray.Length; i++)
                {
                    if (dataArray[i].ToString().ToLower() == defaultValue.ToString().ToLower())
                    {
                        cboCtrl.SelectedIndex = i;
                        break;
                    }
                }

                return defaultValue;
            }

            return curValue;
        }

        /// <summary>
        /// Same steps as the ComboBox overload, on a ListBox.
        /// </summary>
        public static T LoadItemsWithFix<T>(ref ListBox lboCtrl, T[] dataArray, T curValue, T defaultValue, string[] showingArray = null, bool fix = true)
        {
            lboCtrl.Items.Clear();

            if (showingArray != null && dataArray.Length != showingArray.Length)
            {
                return curValue;
            }

            for (int i = 0; i < dataArray.Length; i++)
            {
                lboCtrl.Items.Add(showingArray != null ? showingArray[i] : dataArray[i].ToString());

                if (dataArray[i].ToString().ToLower() == curValue.ToString().ToLower())
                {
                    lboCtrl.SelectedIndex = i;
                }
            }

            if(lboCtrl.SelectedIndex != -1)
            {
                return curValue;
            }
            else if (fix)
            {
                for (int i = 0; i < dataArray.Length; i++)
                {
                    if (dataArray[i].ToString().ToLower() == defaultValue.ToString().ToLower())
                    {
                        lboCtrl.SelectedIndex = i;
                        break;
                    }
                }

                return defaultValue;
            }

            return curValue;
        }

        public OptionsForm()
        {
            InitializeComponent();

            LoadVisualStyles();
            OnLanguageChanged();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Centres on the owner when one was given at show time, otherwise on the screen.
            StartPosition = this.Owner != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;

            // Opens on the recording tab, replacing the designer state where the general tab is
            // checked.
            recSetCtrl.Visible = ilblRecSet.Checked = true;
            genSetCtrl.Visible = ilblGenSet.Checked = false;
        }
        
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            DrawSeperators(e.Graphics);

            // A 68 px band at 96 DPI, scaled, behind the buttons placed at y=400 of the 452 px
            // client area.
            int height = DpiHelper.GetScaledValue(68, ScaleXY.Y);
            e.Graphics.FillRectangle(bottomPanelBrush, 0, this.Height - height, this.Width, height);
        }

        /// <summary>
        /// Draws a thin full-width line at scaled y=60 just under the tabs, then a 2 px line over
        /// it spanning only the checked tab.
        /// </summary>
        private void DrawSeperators(Graphics graphics)
        {
            using (Pen penSepr = new Pen(ResMgr.Table.SeperatorColor))
            using (Pen penSeprHighlight = new Pen(ResMgr.Table.SeperatorHighlightColor, 2))
            {
                int top = DpiHelper.GetScaledValue(60, ScaleXY.Y);

                graphics.DrawLine(penSepr, 0, top, this.Width - 1, top);

                if (ilblRecSet.Checked)
                {
                    graphics.DrawLine(penSeprHighlight, ilblRecSet.Left, top, ilblRecSet.Right, top);
                }
                else if (ilblGenSet.Checked)
                {
                    graphics.DrawLine(penSeprHighlight, ilblGenSet.Left, top, ilblGenSet.Right, top);
                }
            }
        }
        
        /// <summary>
        /// The other tab is unchecked first; Invalidate is needed because the underline in
        /// DrawSeperators depends on Checked.
        /// </summary>
        private void ilblRecSet_Click(object sender, EventArgs e)
        {
            ilblGenSet.Checked = false;
            ilblRecSet.Checked = true;

            this.Invalidate();
        }

        private void ilblGenSet_Click(object sender, EventArgs e)
        {
            ilblRecSet.Checked = false;
            ilblGenSet.Checked = true;

            this.Invalidate();
        }

        /// <summary>
        /// Acts only on becoming checked, so the other tab's unchecking event changes no
        /// visibility.
        /// </summary>
        private void ilblRecSet_CheckedChanged(object sender, EventArgs e)
        {
            if (ilblRecSet.Checked)
            {
                genSetCtrl.Visible = false;
                recSetCtrl.Visible = true;
            }
        }

        private void ilblGenSet_CheckedChanged(object sender, EventArgs e)
        {
            if (ilblGenSet.Checked)
            {
                recSetCtrl.Visible = false;
                genSetCtrl.Visible = true;
            }
        }

        private void btnResetDlgWarn_Click(object sender, EventArgs e)
        {
            AppConfig.RecShowHotkeyReminder = 
                AppConfig.OutputShowFilePathCopyTip =
                AppConfig.ShowPlayerTipMask = true;

            MessageBoxForm.Show(this, Lang.Get("CommResetWarnings"), App.Name, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        
        /// <summary>
        /// Both controls save before UpdateHotkeys runs. A true result keeps the dialog open on the
        /// general tab; false closes it.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            recSetCtrl.SaveConfigs();
            genSetCtrl.SaveConfigs();

            if(AppMainForm.UpdateHotkeys(this))
            {
                ilblRecSet.Checked = false;
                ilblGenSet.Checked = true;
                this.Invalidate();
            }
            else
            {
                DoClose();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DoClose();
        }

        private void LoadVisualStyles()
        {
            ilblRecSet.Font = 
                ilblGenSet.Font = Fonts.Font14Bold;

            btnResetDlgWarn.Font =
                btnOK.Font =
                btnCancel.Font =
                Fonts.Font13;
                
            ilblRecSet.ForeColor = 
                ilblGenSet.ForeColor = ResMgr.Table.ContentForeColor;

            ilblRecSet.SetImages(ResMgr.Table.OptionsRecordSetNormal, ResMgr.Table.OptionsRecordSetHover);
            ilblGenSet.SetImages(ResMgr.Table.OptionsGeneralSetNormal, ResMgr.Table.OptionsGeneralSetHover);

            // Replaces the designer colours, Transparent and Control, with the form background.
            recSetCtrl.BackColor = genSetCtrl.BackColor = this.BackColor;
        }

        /// <summary>
        /// Tab widths are updated first because the recording tab is then placed at the general
        /// tab's right edge, the general tab staying at x=0. The reset button gets a scaled minimum
        /// width of 200 before its own width update.
        /// </summary>
        private void UpdateLayout()
        {
            this.SuspendLayout();

            ilblRecSet.UpdateWidth();
            ilblGenSet.UpdateWidth();

            ilblRecSet.Left = ilblGenSet.Right;

            ilblGenSet.ImageSize = 
                ilblRecSet.ImageSize = DpiHelper.GetScaledSize(30, 30);

            btnResetDlgWarn.MinWidth = DpiHelper.GetScaledValue(200, ScaleXY.X);
            btnResetDlgWarn.UpdateWidth();

            this.ResumeLayout();
        }

        /// <summary>
        /// All strings are set before UpdateLayout so every width update runs on the new text.
        /// </summary>
        private void OnLanguageChanged()
        {
            ilblRecSet.CustomText = Lang.Get("OptionsRecording");
            ilblGenSet.CustomText = Lang.Get("OptionsGeneral");
            btnResetDlgWarn.CustomText = Lang.Get("ButtonResetWarnings");
            btnOK.CustomText = Lang.Get("ButtonOK");
            btnCancel.CustomText = Lang.Get("ButtonCancel");
            
            UpdateLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The tab and button text and fonts, the panel colours and the checked tab set here are
        /// replaced later by LoadVisualStyles, OnLanguageChanged and OnLoad.
        /// </summary>
        private void InitializeComponent()
        {
            this.ilblRecSet = new Zenvitor.OnlineRecorder.Controls.ImageLabel();
            this.ilblGenSet = new Zenvitor.OnlineRecorder.Controls.ImageLabel();
            this.pnlSets = new System.Windows.Forms.Panel();
            this.genSetCtrl = new Zenvitor.OnlineRecorder.Controls.GeneralSetCtrl();
            this.recSetCtrl = new Zenvitor.OnlineRecorder.Controls.RecordSetCtrl();
            this.btnCancel = new Zenvitor.OnlineRecorder.Controls.RoundButton();
            this.btnResetDlgWarn = new Zenvitor.OnlineRecorder.Controls.RoundButton();
            this.btnOK = new Zenvitor.OnlineRecorder.Controls.RoundButton();
            this.pnlSets.SuspendLayout();
            this.SuspendLayout();
            // 
            // ilblRecSet
            // 
            this.ilblRecSet.CustomText = "Record settings";
            this.ilblRecSet.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.ilblRecSet.HoverImage = null;
            this.ilblRecSet.ImageSize = new System.Drawing.Size(30, 30);
            this.ilblRecSet.ImageTextAlignment = Zenvitor.OnlineRecorder.Controls.ImageLabel.HorizonAlign.Center;
            this.ilblRecSet.Location = new System.Drawing.Point(172, 20);
            this.ilblRecSet.Name = "ilblRecSet";
            this.ilblRecSet.NormalImage = null;
            this.ilblRecSet.Size = new System.Drawing.Size(172, 36);
            this.ilblRecSet.TabIndex = 0;
            this.ilblRecSet.CheckedChanged += new System.EventHandler(this.ilblRecSet_CheckedChanged);
            this.ilblRecSet.Click += new System.EventHandler(this.ilblRecSet_Click);
            // 
            // ilblGenSet
            // 
            this.ilblGenSet.Checked = true;
            this.ilblGenSet.CustomText = "General settings";
            this.ilblGenSet.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.ilblGenSet.HoverImage = null;
            this.ilblGenSet.ImageSize = new System.Drawing.Size(30, 30);
            this.ilblGenSet.ImageTextAlignment = Zenvitor.OnlineRecorder.Controls.ImageLabel.HorizonAlign.Center;
            this.ilblGenSet.Location = new System.Drawing.Point(0, 20);
            this.ilblGenSet.Name = "ilblGenSet";
            this.ilblGenSet.NormalImage = null;
            this.ilblGenSet.Size = new System.Drawing.Size(172, 36);
            this.ilblGenSet.TabIndex = 1;
            this.ilblGenSet.CheckedChanged += new System.EventHandler(this.ilblGenSet_CheckedChanged);
            this.ilblGenSet.Click += new System.EventHandler(this.ilblGenSet_Click);
            // 
            // pnlSets
            // 
            this.pnlSets.Controls.Add(this.genSetCtrl);
            this.pnlSets.Controls.Add(this.recSetCtrl);
            this.pnlSets.Location = new System.Drawing.Point(12, 68);
            this.pnlSets.Name = "pnlSets";
            this.pnlSets.Size = new System.Drawing.Size(732, 300);
            this.pnlSets.TabIndex = 2;
            // 
            // genSetCtrl
            // 
            this.genSetCtrl.BackColor = System.Drawing.Color.Transparent;
            this.genSetCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.genSetCtrl.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.genSetCtrl.Location = new System.Drawing.Point(0, 0);
            this.genSetCtrl.Name = "genSetCtrl";
            this.genSetCtrl.Size = new System.Drawing.Size(732, 300);
            this.genSetCtrl.TabIndex = 1;
            // 
            // recSetCtrl
            // 
            this.recSetCtrl.BackColor = System.Drawing.SystemColors.Control;
            this.recSetCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.recSetCtrl.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.recSetCtrl.Location = new System.Drawing.Point(0, 0);
            this.recSetCtrl.Name = "recSetCtrl";
            this.recSetCtrl.Size = new System.Drawing.Size(732, 300);
            this.recSetCtrl.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.AutoWidth = false;
            this.btnCancel.CustomText = "Cancel";
            this.btnCancel.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.btnCancel.Location = new System.Drawing.Point(634, 400);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(92, 32);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnResetDlgWarn
            // 
            this.btnResetDlgWarn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnResetDlgWarn.AutoWidth = false;
            this.btnResetDlgWarn.CustomText = "Reset dialog warnnings";
            this.btnResetDlgWarn.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.btnResetDlgWarn.Location = new System.Drawing.Point(28, 400);
            this.btnResetDlgWarn.Name = "btnResetDlgWarn";
            this.btnResetDlgWarn.Size = new System.Drawing.Size(240, 32);
            this.btnResetDlgWarn.TabIndex = 4;
            this.btnResetDlgWarn.Click += new System.EventHandler(this.btnResetDlgWarn_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.AutoWidth = false;
            this.btnOK.ColorStyle = Zenvitor.OnlineRecorder.Controls.RoundButton.ColorStyles.Blue;
            this.btnOK.CustomText = "OK";
            this.btnOK.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.btnOK.Location = new System.Drawing.Point(518, 400);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(92, 32);
            this.btnOK.TabIndex = 5;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // OptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(756, 452);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnResetDlgWarn);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.pnlSets);
            this.Controls.Add(this.ilblGenSet);
            this.Controls.Add(this.ilblRecSet);
            this.DoubleBuffered = true;
            this.Name = "OptionsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "OptionsForm";
            this.pnlSets.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
