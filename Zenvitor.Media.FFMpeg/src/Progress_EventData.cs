namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// Progress of a conversion or of playback, handed to VideoConvertProgressEventHandler.
    /// currentTime and duration share one unit chosen by the sender (the converter reports
    /// microseconds, the player seconds); remaining_time and elapsed_time are in milliseconds.
    /// </summary>
    public class Progress_EventData
    {
        public double currentTime;
        public double duration;
        public long remaining_time;
        public long elapsed_time;
        public Taskstate taskstate;
    }
}
