using System;
using Zenvitor.OnlineRecorder.Controls;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Popup of the older toolbar that picks the sound to record: the system sound, the
    /// microphone, both or none (AppConfig.RecAudioInput). Sources without a device are disabled.
    /// The popup closes after a pick.
    /// </summary>
    public class AudioSelectForm : PopupListForm
    {
        private static readonly string[] Inputs = { "System", "Microphone", "Both", "None" };

        public AudioSelectForm()
        {
            Text = "AudioSelectForm";
            string[] keys = { "RecordSystemSound", "RecordMicrophone", "RecordSysSoundAndMicrophone", "RecordNone" };
            bool[] enabled =
            {
                RecordEnv.HasPlaybackDevice,
                RecordEnv.HasRecordingDevice,
                RecordEnv.HasPlaybackDevice && RecordEnv.HasRecordingDevice,
                true
            };
            for (int i = 0; i < Inputs.Length; i++)
            {
                string input = Inputs[i];
                ImageLabel item = AddItem(Lang.Get(keys[i]), CheckImage(false), null, (s, e) => OnItemPicked(input));
                item.Tag = input;
                item.Enabled = enabled[i];
            }
            UpdateChecks();
        }

        private void OnItemPicked(string input)
        {
            AppConfig.RecAudioInput = input;
            // A source picked here is recorded even if sound had been switched off.
            if (input != "None")
            {
                AppConfig.RecDisableAudio = false;
            }
            UpdateChecks();
            DoClose();
        }

        private void UpdateChecks()
        {
            string current = AppConfig.RecDisableAudio ? "None" : AppConfig.RecAudioInput;
            foreach (ImageLabel item in Items)
            {
                bool isChecked = (string)item.Tag == current;
                item.SetImages(CheckImage(isChecked));
                item.Checked = isChecked;
            }
        }
    }
}
