namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// Error text handed to VideoConvertErrorEventHandler, e.g. "audio error!" or "subtitle error!".
    /// </summary>
    public class ErrorData
    {
        public string error;
    }
}
