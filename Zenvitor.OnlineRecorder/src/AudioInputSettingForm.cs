/*
 * Shows the sound source and quality settings, filled from AppConfig and written back only by OK.
 * The constructor builds the controls, fills both lists with localized text, then selects the
 * saved values. The input list holds ComboItem entries pairing shown text with the saved value, so
 * selection is matched by value rather than position. The quality list holds plain strings whose
 * positions match the Qualities array.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.Controls;
using Zenvitor.Utils.Record;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Dialog of the sound settings of a recording: the source (AppConfig.RecAudioInput: system
    /// sound, microphone, both or none; sources without a device are left out) and the quality
    /// (AppConfig.RecAudioQuality). OK saves them; Cancel leaves them.
    /// </summary>
    public class AudioInputSettingForm : PopupFrameForm
    {
        /// <summary>
        /// Inputs and InputKeys are parallel by index, and InputAvailable uses the same indices 0
        /// to 3, so reordering one array means reordering all three.
        /// </summary>
        private static readonly string[] Inputs = { "System", "Microphone", "Both", "None" };
        private static readonly string[] InputKeys = { "RecordSystemSound", "RecordMicrophone", "RecordSysSoundAndMicrophone", "RecordNone" };
        private static readonly enumAudioQuality[] Qualities = { enumAudioQuality.High, enumAudioQuality.Standard, enumAudioQuality.Low };

        private Label lblInput;
        private Label lblQuality;
        private RoundDropDownList rddInput;
        private RoundDropDownList rddQuality;
        private RoundButton btnOK;
        private RoundButton btnCancel;

        public AudioInputSettingForm()
        {
            InitializeComponent();
            // Must run before LoadConfigs, which can only select among the items this call adds.
            OnLanguageChanged();
            LoadConfigs();
        }

        protected override void OnCloseButtonClick()
        {
            // The title bar's close button counts as Cancel, so nothing is saved.
            DialogResult = DialogResult.Cancel;
        }

        private bool InputAvailable(int index)
        {
            switch (index)
            {
                case 0: return RecordEnv.HasPlaybackDevice;
                case 1: return RecordEnv.HasRecordingDevice;
                case 2: return RecordEnv.HasPlaybackDevice && RecordEnv.HasRecordingDevice;
                // Index 3 ("None") is always available, so the input list is never empty.
                default: return true;
            }
        }

        private void LoadConfigs()
        {
            ComboBox input = rddInput.ComboBox;
            string current = AppConfig.RecAudioInput;
            foreach (object item in input.Items)
            {
                if ((string)((ComboItem)item).Value == current)
                {
                    input.SelectedItem = item;
                }
            }
            // A saved source whose device is gone, such as "Microphone" with no recording device,
            // matches no item and falls back to the last one, which is always "None".
            if (input.SelectedIndex < 0)
            {
                input.SelectedIndex = input.Items.Count - 1;
            }
            // "High" gives index 0. Unparsable text becomes Standard. A parsed value missing from
            // Qualities gives -1, leaving nothing selected, and OK then keeps the saved quality.
            int quality = Array.IndexOf(Qualities, ParseQuality(AppConfig.RecAudioQuality));
            rddQuality.ComboBox.SelectedIndex = quality;
        }

        private static enumAudioQuality ParseQuality(string text)
        {
            enumAudioQuality quality;
            return Enum.TryParse(text, out quality) ? quality : enumAudioQuality.Standard;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            ComboItem input = rddInput.ComboBox.SelectedItem as ComboItem;
            if (input != null)
            {
                AppConfig.RecAudioInput = (string)input.Value;
            }
            if (rddQuality.ComboBox.SelectedIndex >= 0)
            {
                // Saves the enum name, the form ParseQuality reads back.
                AppConfig.RecAudioQuality = Qualities[rddQuality.ComboBox.SelectedIndex].ToString();
            }
            DialogResult = DialogResult.OK;
        }

        private void OnLanguageChanged()
        {
            Text = Lang.Get("OptionsAudioSettings");
            lblInput.Text = Lang.Get("RecordAudioInput");
            lblQuality.Text = Lang.Get("RecordAudioQuality");
            rddInput.ComboBox.Items.Clear();
            for (int i = 0; i < Inputs.Length; i++)
            {
                if (InputAvailable(i))
                {
                    rddInput.ComboBox.Items.Add(new ComboItem(Lang.Get(InputKeys[i]), Inputs[i]));
                }
            }
            rddQuality.ComboBox.Items.Clear();
            foreach (enumAudioQuality quality in Qualities)
            {
                // The key is built from the enum name, e.g. "RecordAudioQualityHigh". Item order
                // follows Qualities, which btnOK_Click relies on.
                rddQuality.ComboBox.Items.Add(Lang.Get("RecordAudioQuality" + quality));
            }
            btnOK.CustomText = Lang.Get("ButtonOK");
            btnCancel.CustomText = Lang.Get("ButtonCancel");
        }

        /// <summary>
        /// A choice of a drop-down: the text shown and the value saved.
        /// </summary>
        private class ComboItem
        {
            public ComboItem(string text, object value)
            {
                Text = text;
                Value = value;
            }

            public string Text { get; private set; }

            public object Value { get; private set; }

            public override string ToString()
            {
                return Text;
            }
        }

        private void InitializeComponent()
        {
            this.lblInput = new Label();
            this.lblQuality = new Label();
            this.rddInput = new RoundDropDownList();
            this.rddQuality = new RoundDropDownList();
            this.btnOK = new RoundButton();
            this.btnCancel = new RoundButton();
            this.SuspendLayout();
            // 
            // lblInput
            // 
            this.lblInput.Location = new Point(24, 52);
            this.lblInput.Name = "lblInput";
            this.lblInput.Size = new Size(120, 30);
            this.lblInput.TabIndex = 0;
            this.lblInput.Text = "Sound";
            this.lblInput.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // rddInput
            // 
            this.rddInput.Location = new Point(150, 52);
            this.rddInput.Name = "rddInput";
            this.rddInput.Size = new Size(220, 30);
            this.rddInput.TabIndex = 1;
            // 
            // lblQuality
            // 
            this.lblQuality.Location = new Point(24, 92);
            this.lblQuality.Name = "lblQuality";
            this.lblQuality.Size = new Size(120, 30);
            this.lblQuality.TabIndex = 2;
            this.lblQuality.Text = "Quality";
            this.lblQuality.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // rddQuality
            // 
            this.rddQuality.Location = new Point(150, 92);
            this.rddQuality.Name = "rddQuality";
            this.rddQuality.Size = new Size(220, 30);
            this.rddQuality.TabIndex = 3;
            // 
            // btnOK
            // 
            this.btnOK.AutoWidth = false;
            this.btnOK.ColorStyle = RoundButton.ColorStyles.Blue;
            this.btnOK.CustomText = "OK";
            this.btnOK.Location = new Point(96, 144);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(92, 32);
            this.btnOK.TabIndex = 4;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AutoWidth = false;
            this.btnCancel.CustomText = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(200, 144);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(92, 32);
            this.btnCancel.TabIndex = 5;
            // 
            // AudioInputSettingForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(396, 196);
            this.Controls.Add(this.lblInput);
            this.Controls.Add(this.rddInput);
            this.Controls.Add(this.lblQuality);
            this.Controls.Add(this.rddQuality);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Name = "AudioInputSettingForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.TopMost = false;
            this.ResumeLayout(false);
        }
    }
}
