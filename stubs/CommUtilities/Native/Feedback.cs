// Stand-in for the maker's Zenvitor.CommUtilities library (not available): the Feedback class of
// its Native namespace, written from its caller in the recorder (AppMainForm.cs: AddLogFile for each
// log and dump file, then SubmitFeedback). There is no feedback service here: like the upload
// stand-in, SubmitFeedback keeps the listed files locally, copying them into a folder of its own
// (Zenvitor/Feedback/<date-time> under the user's local application data), and logs where.
using System;
using System.Collections.Generic;
using System.IO;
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
        /// would remove the file once sent; the stand-in keeps a copy and removes nothing.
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
                string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "Zenvitor", "Feedback", DateTime.Now.ToString("yyyyMMdd_HHmmss"));
                try
                {
                    Directory.CreateDirectory(dir);
                    foreach (string file in logFiles)
                    {
                        File.Copy(file, Path.Combine(dir, Path.GetFileName(file)), true);
                    }
                    log.InfoFormat("Feedback kept in {0}: {1} file(s), {2}", dir, logFiles.Count, string.Join(", ", logFiles));
                }
                catch (Exception ex)
                {
                    log.Error("Feedback could not be kept in " + dir, ex);
                }
                logFiles.Clear();
            }
        }
    }
}
