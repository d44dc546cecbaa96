using System;
using System.ComponentModel;
using Zenvitor.OnlineRecorder.Controls;
using Zenvitor.Utils.Record;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Popup listing the webcams; the current one is checked. Picking one sets SelectedWebCam,
    /// raises SelectedWebCamChanged and closes the popup. Setting SelectedWebCam from code (or
    /// SelectWebcamItem) only moves the check.
    /// </summary>
    public class CameraSelectForm : PopupListForm
    {
        private WebCamDevice selectedWebCam;

        public CameraSelectForm()
        {
            Text = "CameraSelectForm";
            foreach (WebCamDevice device in RecordEnv.WebCamDevices)
            {
                WebCamDevice dev = device;
                ImageLabel item = AddItem(string.IsNullOrEmpty(dev.Name) ? Lang.Get("RecordWebCamera") : dev.Name,
                    CheckImage(false), null, (s, e) => OnItemPicked(dev));
                item.Tag = dev;
            }
            UpdateChecks();
        }

        [Browsable(false)]
        public WebCamDevice SelectedWebCam
        {
            get { return selectedWebCam; }
            set
            {
                selectedWebCam = value;
                UpdateChecks();
            }
        }

        public event EventHandler SelectedWebCamChanged = delegate { };

        /// <summary>
        /// Checks the item of device (none for null or an unknown device).
        /// </summary>
        public void SelectWebcamItem(WebCamDevice device)
        {
            SelectedWebCam = device;
        }

        private void OnItemPicked(WebCamDevice device)
        {
            bool changed = selectedWebCam != device;
            SelectedWebCam = device;
            Hide();
            if (changed)
            {
                SelectedWebCamChanged(this, EventArgs.Empty);
            }
            DoClose();
        }

        private void UpdateChecks()
        {
            foreach (ImageLabel item in Items)
            {
                bool isChecked = item.Tag != null && item.Tag == selectedWebCam;
                item.SetImages(CheckImage(isChecked));
                item.Checked = isChecked;
            }
        }
    }
}
