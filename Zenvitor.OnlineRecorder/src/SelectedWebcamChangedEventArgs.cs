using System;
using Zenvitor.Utils.Record;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Carries the webcam that was selected before the change and the one selected now; either
    /// may be null (no webcam).
    /// </summary>
    public class SelectedWebcamChangedEventArgs : EventArgs
    {
        public WebCamDevice OldDevice { get; private set; }

        public WebCamDevice NewDevice { get; private set; }

        public SelectedWebcamChangedEventArgs(WebCamDevice oldDevice, WebCamDevice newDevice)
        {
            this.OldDevice = oldDevice;
            this.NewDevice = newDevice;
        }
    }
}
