namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Publishes a recording to Vimeo: opens its upload page and shows the file.
    /// </summary>
    public class VimeoPublisher : ThirdPartyPublisher
    {
        protected override string UploadUrl
        {
            get { return "https://vimeo.com/upload"; }
        }
    }
}
