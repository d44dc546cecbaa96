using System;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Popup of the older toolbar that picks what to record: the screen or the webcam.
    /// RecModeSelected is raised with SelectedMode set, and the popup closes.
    /// </summary>
    public class RecordSelectForm : PopupListForm
    {
        public RecordSelectForm()
        {
            Text = "RecordSelectForm";
            AddItem(Lang.Get("RecordScreen"), ResMgr.Table.DisplayNormal, ResMgr.Table.DisplayHover,
                (s, e) => Select(RecordMode.Screen));
            AddItem(Lang.Get("RecordWebCamera"), ResMgr.Table.WebcamNormal, ResMgr.Table.WebcamHover,
                (s, e) => Select(RecordMode.Webcam)).Enabled = RecordEnv.WebCamDevices.Length > 0;
            BottomTail = true;
        }

        public RecordMode SelectedMode { get; private set; } = RecordMode.None;

        public event EventHandler RecModeSelected = delegate { };

        private void Select(RecordMode mode)
        {
            SelectedMode = mode;
            Hide();
            RecModeSelected(this, EventArgs.Empty);
            DoClose();
        }
    }
}
