namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Publishes a recording to YouTube: opens its upload page and shows the file.
    /// </summary>
    public class YouTubePublisher : ThirdPartyPublisher
    {
        protected override string UploadUrl
        {
            get { return "https://www.youtube.com/upload"; }
        }
    }
}
