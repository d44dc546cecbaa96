using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Entry to uploading a video to the cloud (ShowMore): VideoUploadingForm with the caller's
    /// file, shown modally over owner. A user who is not signed in gets nothing.
    /// </summary>
    public class ShowMoreUploadForm : VideoUploadingForm
    {
        public static void ShowUploadVideo(Form owner, string filePath)
        {
            ShowVideoUploadingForm(owner, filePath, false);
        }
    }
}
