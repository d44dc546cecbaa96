namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Publishes a recording to Google Drive: opens its upload page and shows the file.
    /// </summary>
    public class GoogleDrivePublisher : ThirdPartyPublisher
    {
        protected override string UploadUrl
        {
            get { return "https://drive.google.com/drive/my-drive"; }
        }
    }
}
