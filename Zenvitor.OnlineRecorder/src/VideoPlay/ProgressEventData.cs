namespace Zenvitor.OnlineRecorder.VideoPlay
{
    /// <summary>
    /// Progress of a playback or processing task, handed to VideoPlayProgressEventHandler:
    /// currentTime of duration done (one unit, chosen by the sender), the times elapsed and
    /// remaining in milliseconds, and whether the task is still running.
    /// </summary>
    public class ProgressEventData
    {
        public double currentTime;
        public double duration;
        public long remaining_time;
        public long elapsed_time;
        public Taskstate taskstate;
    }
}
