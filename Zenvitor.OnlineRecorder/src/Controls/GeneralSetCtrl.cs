/*
 * Builds its controls in code. On load, outside the designer, it first fills the labels and the
 * action list in the current language, then copies AppConfig values into the controls; SaveConfigs
 * copies them back. The four hotkey boxes are read-only, take their text from key presses, and are
 * enabled only while the hotkey check box is checked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// "General" page of the options: where recordings are saved, what happens when a recording
    /// is done (AppConfig.RecCompleteAction: 0 record again, 1 open the file, 2 open its folder,
    /// 3 edit it, 4 quit) and the hotkeys. The page shows the settings when loaded and writes
    /// them back in SaveConfigs; the hotkeys are registered again by the options dialog.
    /// </summary>
    public class GeneralSetCtrl : UserControl
    {
        /// <summary>
        /// The index of each key is the stored RecCompleteAction value, because the combo's
        /// SelectedIndex is saved as is.
        /// </summary>
        private static readonly string[] CompleteActionKeys =
            { "OptionsActionNewRecording", "OptionsActionOpenFile", "OptionsActionOpenFolder", "OptionsActionEdit", "OptionsActionExit" };

        private Label lblOutputDir;
        private RoundTextBox txtOutputDir;
        private RoundButton btnBrowse;
        private Label lblCompleteAction;
        private RoundDropDownList rddCompleteAction;
        private CustomCheckBox chkHotkeyEnabled;
        private Label[] lblHotkeys;
        private TextBox[] txtHotkeys;

        public GeneralSetCtrl()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!DesignMode)
            {
                // Languages come first: the combo needs its items before LoadConfigs can select
                // one.
                OnLanguageChanged();
                LoadConfigs();
            }
        }

        public void SaveConfigs()
        {
            // An empty folder or no selected action leaves the stored value untouched. Hotkey
            // texts are always written, so an empty box clears that hotkey.
            if (!string.IsNullOrEmpty(txtOutputDir.Text))
            {
                AppConfig.OutputAutoSaveDir = txtOutputDir.Text;
            }
            if (rddCompleteAction.ComboBox.SelectedIndex >= 0)
            {
                AppConfig.RecCompleteAction = rddCompleteAction.ComboBox.SelectedIndex;
            }
            AppConfig.HotkeyEnabled = chkHotkeyEnabled.IsChecked;
            // Box order is start, stop, pause/resume, toolbar. It must match LoadConfigs and
            // hotkeyKeys in OnLanguageChanged.
            AppConfig.HotkeyRecStart = txtHotkeys[0].Text;
            AppConfig.HotkeyRecStop = txtHotkeys[1].Text;
            AppConfig.HotkeyRecPauseResume = txtHotkeys[2].Text;
            AppConfig.HotkeyRecToolbarShowHide = txtHotkeys[3].Text;
        }

        private void LoadConfigs()
        {
            txtOutputDir.Text = AppConfig.OutputAutoSaveDir;
            int action = AppConfig.RecCompleteAction;
            // A stored value outside the list, for example 7, leaves nothing selected, and
            // SaveConfigs then keeps the 7.
            rddCompleteAction.ComboBox.SelectedIndex =
                action >= 0 && action < rddCompleteAction.ComboBox.Items.Count ? action : -1;
            chkHotkeyEnabled.IsChecked = AppConfig.HotkeyEnabled;
            txtHotkeys[0].Text = AppConfig.HotkeyRecStart;
            txtHotkeys[1].Text = AppConfig.HotkeyRecStop;
            txtHotkeys[2].Text = AppConfig.HotkeyRecPauseResume;
            txtHotkeys[3].Text = AppConfig.HotkeyRecToolbarShowHide;
            // This call is needed because IsCheckedChanged does not fire when the loaded value
            // equals the current one, and the boxes would then keep their initial enabled state.
            UpdateHotkeysEnabled();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                // The browser opens at the current folder. Cancelling keeps the old text.
                dlg.SelectedPath = txtOutputDir.Text;
                if (dlg.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    txtOutputDir.Text = dlg.SelectedPath;
                }
            }
        }

        private void UpdateHotkeysEnabled()
        {
            foreach (TextBox txt in txtHotkeys)
            {
                txt.Enabled = chkHotkeyEnabled.IsChecked;
            }
        }

        /// <summary>
        /// A hotkey box takes the pressed combination as text ("Ctrl+Alt+R"); Delete or Back
        /// clears it.
        /// </summary>
        private void OnHotkeyKeyDown(object sender, KeyEventArgs e)
        {
            TextBox txt = (TextBox)sender;
            // The keystroke is swallowed, so the box shows only the built combination and never
            // the typed character.
            e.SuppressKeyPress = true;
            e.Handled = true;
            Keys key = e.KeyCode;
            // Delete or Back clear the box only when pressed alone; with modifiers they become a
            // combination such as "Ctrl+Back".
            if ((key == Keys.Delete || key == Keys.Back) && e.Modifiers == Keys.None)
            {
                txt.Text = "";
                return;
            }
            // A lone modifier (Menu is Alt) changes nothing, so the previous text stays until a
            // non-modifier key arrives. The Windows keys never appear in the text.
            if (key == Keys.ControlKey || key == Keys.Menu || key == Keys.ShiftKey || key == Keys.LWin || key == Keys.RWin)
            {
                return;
            }
            string text = "";
            if (e.Control) { text += "Ctrl+"; }
            if (e.Alt) { text += "Alt+"; }
            if (e.Shift) { text += "Shift+"; }
            // Prefixes always come in Ctrl, Alt, Shift order, followed by the Keys name;
            // Ctrl+Shift+F9 gives "Ctrl+Shift+F9".
            txt.Text = text + key;
        }

        private void OnLanguageChanged()
        {
            lblOutputDir.Text = Lang.Get("OptionsOutputFolder");
            btnBrowse.CustomText = Lang.Get("ButtonBrowse");
            lblCompleteAction.Text = Lang.Get("OptionsAfterRecording");
            // Clearing the items drops the selection, so the index is restored afterwards; on
            // first load that index is -1.
            int selected = rddCompleteAction.ComboBox.SelectedIndex;
            rddCompleteAction.ComboBox.Items.Clear();
            foreach (string key in CompleteActionKeys)
            {
                rddCompleteAction.ComboBox.Items.Add(Lang.Get(key));
            }
            rddCompleteAction.ComboBox.SelectedIndex = selected;
            chkHotkeyEnabled.CustomText = Lang.Get("OptionsEnableHotkeys");
            string[] hotkeyKeys = { "RecordStart", "RecordStop", "OptionsHotkeyPauseResume", "RecordShowToolbar" };
            // This loop assumes four labels, one for each entry of hotkeyKeys.
            for (int i = 0; i < lblHotkeys.Length; i++)
            {
                lblHotkeys[i].Text = Lang.Get(hotkeyKeys[i]);
            }
        }

        /// <summary>
        /// The hotkey grid has two columns 340 apart and rows 40 apart, so i = 3 sits at x 364, y
        /// 186. Tab indexes alternate label, box.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblOutputDir = new Label();
            this.txtOutputDir = new RoundTextBox();
            this.btnBrowse = new RoundButton();
            this.lblCompleteAction = new Label();
            this.rddCompleteAction = new RoundDropDownList();
            this.chkHotkeyEnabled = new CustomCheckBox();
            this.lblHotkeys = new Label[4];
            this.txtHotkeys = new TextBox[4];
            this.SuspendLayout();
            // 
            // lblOutputDir
            // 
            this.lblOutputDir.Location = new Point(24, 20);
            this.lblOutputDir.Name = "lblOutputDir";
            this.lblOutputDir.Size = new Size(160, 30);
            this.lblOutputDir.TabIndex = 0;
            this.lblOutputDir.Text = "Output folder";
            this.lblOutputDir.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtOutputDir
            // 
            this.txtOutputDir.Location = new Point(190, 20);
            this.txtOutputDir.Name = "txtOutputDir";
            this.txtOutputDir.ReadOnly = true;
            this.txtOutputDir.Size = new Size(380, 30);
            this.txtOutputDir.TabIndex = 1;
            // 
            // btnBrowse
            // 
            this.btnBrowse.AutoWidth = false;
            this.btnBrowse.CustomText = "Browse";
            this.btnBrowse.Location = new Point(582, 19);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(100, 32);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // lblCompleteAction
            // 
            this.lblCompleteAction.Location = new Point(24, 64);
            this.lblCompleteAction.Name = "lblCompleteAction";
            this.lblCompleteAction.Size = new Size(160, 30);
            this.lblCompleteAction.TabIndex = 3;
            this.lblCompleteAction.Text = "After recording";
            this.lblCompleteAction.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // rddCompleteAction
            // 
            this.rddCompleteAction.Location = new Point(190, 64);
            this.rddCompleteAction.Name = "rddCompleteAction";
            this.rddCompleteAction.Size = new Size(260, 30);
            this.rddCompleteAction.TabIndex = 4;
            // 
            // chkHotkeyEnabled
            // 
            this.chkHotkeyEnabled.CustomText = "Enable hotkeys";
            this.chkHotkeyEnabled.Location = new Point(24, 108);
            this.chkHotkeyEnabled.Name = "chkHotkeyEnabled";
            this.chkHotkeyEnabled.Size = new Size(300, 28);
            this.chkHotkeyEnabled.TabIndex = 5;
            this.chkHotkeyEnabled.IsCheckedChanged += (s, e) => UpdateHotkeysEnabled();
            // 
            // lblHotkeys, txtHotkeys
            // 
            for (int i = 0; i < 4; i++)
            {
                int x = 24 + (i % 2) * 340;
                int y = 146 + (i / 2) * 40;
                this.lblHotkeys[i] = new Label
                {
                    Location = new Point(x, y),
                    Name = "lblHotkey" + i,
                    Size = new Size(150, 28),
                    TabIndex = 6 + i * 2,
                    TextAlign = ContentAlignment.MiddleLeft
                };
                this.txtHotkeys[i] = new TextBox
                {
                    Location = new Point(x + 156, y + 2),
                    Name = "txtHotkey" + i,
                    ReadOnly = true,
                    BackColor = Color.White,
                    Size = new Size(160, 24),
                    TabIndex = 7 + i * 2
                };
                this.txtHotkeys[i].KeyDown += OnHotkeyKeyDown;
                this.Controls.Add(this.lblHotkeys[i]);
                this.Controls.Add(this.txtHotkeys[i]);
            }
            // 
            // GeneralSetCtrl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.lblOutputDir);
            this.Controls.Add(this.txtOutputDir);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.lblCompleteAction);
            this.Controls.Add(this.rddCompleteAction);
            this.Controls.Add(this.chkHotkeyEnabled);
            this.Name = "GeneralSetCtrl";
            this.Size = new Size(732, 300);
            this.ResumeLayout(false);
        }
    }
}
