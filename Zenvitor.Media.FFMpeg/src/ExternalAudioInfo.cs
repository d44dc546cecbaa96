namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// An audio file that replaces the audio of the input; duration is in microseconds like
    /// ConvertTask.duration.
    /// </summary>
    public class ExternalAudioInfo
    {
        public string audio_path;
        public long duration;
    }
}
