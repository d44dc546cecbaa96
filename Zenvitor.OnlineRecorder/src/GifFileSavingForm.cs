namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Dialog that saves a clip of a recording as a GIF file: VideoFileSavingMainForm with a GIF
    /// target (its title then reads "save as GIF") and never a watermark.
    /// </summary>
    public class GifFileSavingForm : VideoFileSavingMainForm
    {
        public GifFileSavingForm(string srcFilePath, string dstFilePath, long clipStartTime, long clipDuration)
            : base(srcFilePath, dstFilePath, clipStartTime, clipDuration, false)
        {
            Name = "GifFileSavingForm";
        }
    }
}
