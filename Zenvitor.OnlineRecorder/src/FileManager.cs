using System;
using System.Diagnostics;
using System.IO;
using log4net;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Opens files and web pages with the programs the system has for them.
    /// </summary>
    public static class FileManager
    {
        private static ILog log = LogManager.GetLogger(typeof(FileManager));

        /// <summary>
        /// Opens a web page in the default browser; an empty address opens nothing.
        /// </summary>
        public static void OpenUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                log.Warn("No address to open.");
                return;
            }

            Open(url);
        }

        /// <summary>
        /// Opens a file with its default program; a missing file opens nothing.
        /// </summary>
        public static void OpenFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                log.WarnFormat("File to open not found: {0}.", filePath ?? "null");
                return;
            }

            Open(filePath);
        }

        /// <summary>
        /// Hands a file, folder or address to the system's shell (xdg-open where there is no
        /// Windows shell).
        /// </summary>
        internal static void Open(string target)
        {
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    Process.Start(new ProcessStartInfo("xdg-open", Quote(target)) { UseShellExecute = false });
                }
                else
                {
                    Process.Start(new ProcessStartInfo(target) { UseShellExecute = true });
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Error in opening {0}: {1}.", target, ex.Message);
            }
        }

        private static string Quote(string s)
        {
            return "\"" + s.Replace("\"", "\\\"") + "\"";
        }
    }
}
