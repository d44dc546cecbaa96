using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Surface the webcam preview is drawn on: its window handle is handed to the webcam device
    /// (WebcamPreviewForm.PlayerWindow), which paints the frames into it. The control paints
    /// only its background, so it never draws over the frames.
    /// </summary>
    public class UCWebcamPlayer : UserControl
    {
        public UCWebcamPlayer()
        {
            SetStyle(ControlStyles.Selectable, false);
            Name = "UCWebcamPlayer";
        }
    }
}
