// Stand-in for the maker's Zenvitor.CommUtilities library (not available): the Feedback class of
// its Native namespace, written from its caller in part 002 (AppMainForm.cs: AddLogFile for each
// log and dump file, then SubmitFeedback). There is no feedback service here: the files are only
// listed, and SubmitFeedback sends nothing; it logs what would have gone and forgets the list.
using System.Collections.Generic;
using log4net;

namespace Zenvitor.CommUtilities.Native
{
    public static class Feedback
    {
        static readonly ILog log = LogManager.GetLogger(typeof(Feedback));
        static readonly object sync = new object();
        static readonly List<string> logFiles = new List<string>();

        /// <summary>
        /// Lists a file to go with the next feedback. deleteAfterSubmit (false from every caller)
        /// would remove the file once sent; nothing is sent here, so nothing is removed.
        /// </summary>
        public static void AddLogFile(string filePath, bool deleteAfterSubmit)
        {
            if (string.IsNullOrEmpty(filePath)) return;

            lock (sync)
            {
                if (!logFiles.Contains(filePath)) logFiles.Add(filePath);
            }
        }

        public static void SubmitFeedback()
        {
            lock (sync)
            {
                log.InfoFormat("Feedback not sent (no feedback service here); {0} log file(s) listed: {1}",
                    logFiles.Count, string.Join(", ", logFiles));
                logFiles.Clear();
            }
        }
    }
}
