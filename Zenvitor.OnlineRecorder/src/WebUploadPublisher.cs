namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Uploads a finished recording to the cloud (output mode "publish to the cloud"): the upload
    /// dialog opens for a signed-in user; others get nothing.
    /// </summary>
    public class WebUploadPublisher : VideoPublisher
    {
        protected override void PublishImp()
        {
            if (!Account.IsLogined)
            {
                return;
            }
            ShowMoreUploadForm.ShowUploadVideo(CallerForm, OrignalFilePath);
            OnPublishFinished();
        }
    }
}
