namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Turns durations into the texts the time labels show.
    /// </summary>
    public static class TimeHelper
    {
        /// <summary>
        /// Splits milliseconds into whole hours, minutes and seconds: 3723500 gives 1, 2, 3.
        /// </summary>
        public static void MillisecondToHourMinSec(long millisecond, out long hour, out long min, out long sec)
        {
            long totalSeconds = millisecond < 0 ? 0 : millisecond / 1000;
            hour = totalSeconds / 3600;
            min = totalSeconds / 60 % 60;
            sec = totalSeconds % 60;
        }

        /// <summary>
        /// "hh:mm:ss" (with showHour) or "mm:ss", e.g. 3723 gives "01:02:03"; without the hour,
        /// the minutes count on past 59.
        /// </summary>
        public static string SecondToFormattedTime(long second, bool showHour)
        {
            if (second < 0)
            {
                second = 0;
            }

            if (showHour)
            {
                return string.Format("{0:d2}:{1:d2}:{2:d2}", second / 3600, second / 60 % 60, second % 60);
            }

            return string.Format("{0:d2}:{1:d2}", second / 60, second % 60);
        }
    }
}
