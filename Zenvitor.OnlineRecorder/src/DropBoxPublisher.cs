namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Publishes a recording to Dropbox: opens its upload page and shows the file.
    /// </summary>
    public class DropBoxPublisher : ThirdPartyPublisher
    {
        protected override string UploadUrl
        {
            get { return "https://www.dropbox.com/home"; }
        }
    }
}
