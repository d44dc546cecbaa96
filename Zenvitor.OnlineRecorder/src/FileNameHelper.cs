using System;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Makes the title (the name without extension) of a new recording or saved video.
    /// </summary>
    public static class FileNameHelper
    {
        /// <summary>
        /// Datetime (the rule the program uses) gives the time of the call, e.g.
        /// "20240131_174502"; Simple gives "Recording". The other rules need a folder to number
        /// or a pattern, neither of which is given here, so they fall back to Datetime.
        /// </summary>
        public static string GenerateFileName(FileNameRule rule)
        {
            if (rule == FileNameRule.Simple)
            {
                return "Recording";
            }

            return DateTime.Now.ToString("yyyyMMdd_HHmmss");
        }
    }
}
