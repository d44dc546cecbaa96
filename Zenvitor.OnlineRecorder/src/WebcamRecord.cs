using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Records the webcam: the picture of the camera preview window (CameraForm), which shows
    /// its own recording toolbar for the time of the recording.
    /// </summary>
    class WebcamRecord : RecordBase
    {
        /// <summary>
        /// The preview window of the camera to record; it must be shown.
        /// </summary>
        public WebcamPreviewForm CameraForm { get; set; }

        /// <summary>
        /// The preview window is the interface and the toolbar sits under it.
        /// </summary>
        public override bool ToolbarVisible
        {
            get { return CameraForm != null && !CameraForm.IsDisposed && CameraForm.Visible; }
        }

        public override bool DoRecording()
        {
            if (CameraForm == null || CameraForm.IsDisposed || CameraForm.SelectedWebCamDevice == null)
            {
                log.Error("No camera preview to record.");
                return false;
            }

            PrepareOptions();
            ScreenDevice = CameraForm.SelectedWebCamDevice.Name;

            if (!CameraForm.Visible)
            {
                CameraForm.Show();
            }
            // The picture area of the preview, in screen coordinates.
            RecOptions.RecordRect = CameraForm.RectangleToScreen(CameraForm.ClientRectangle);

            CameraForm.PrepareForRecord();
            return StartEngine();
        }

        /// <summary>
        /// The preview window with its toolbar is shown or hidden (it leaves the picture while
        /// hidden).
        /// </summary>
        public override void ShowToolbar(bool show)
        {
            var form = CameraForm;
            if (form == null || form.IsDisposed)
            {
                return;
            }

            MethodInvoker change = () => form.Visible = show;
            if (form.InvokeRequired)
            {
                form.BeginInvoke(change);
            }
            else
            {
                change();
            }
        }
    }
}
