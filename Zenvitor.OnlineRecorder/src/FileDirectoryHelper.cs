using System;
using System.Diagnostics;
using System.IO;
using log4net;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Splits file paths and does small things with files and folders. Paths may use either '\'
    /// or '/' as separator.
    /// </summary>
    public static class FileDirectoryHelper
    {
        private static ILog log = LogManager.GetLogger(typeof(FileDirectoryHelper));

        /// <summary>
        /// Splits a path at its last separator: "C:\Out\a.mp4" gives "C:\Out" and "a.mp4". Without
        /// a separator the directory is empty and the name is the whole path.
        /// </summary>
        public static void GetFileDirAndName(string filePath, out string fileDir, out string fileName)
        {
            fileDir = "";
            fileName = filePath ?? "";
            int sep = fileName.LastIndexOfAny(new[] { '\\', '/' });
            if (sep >= 0)
            {
                fileDir = fileName.Substring(0, sep);
                // A root such as "/" keeps its separator.
                if (fileDir.Length == 0 || fileDir.EndsWith(":"))
                {
                    fileDir += fileName[sep];
                }
                fileName = fileName.Substring(sep + 1);
            }
        }

        /// <summary>
        /// Splits a file name at its last dot: "a.b.mp4" gives "a.b" and "mp4" (the extension
        /// without the dot). Without a dot the extension is empty.
        /// </summary>
        public static void GetFileTitleAndExt(string fileName, out string fileTitle, out string fileExt)
        {
            fileTitle = fileName ?? "";
            fileExt = "";
            int dot = fileTitle.LastIndexOf('.');
            if (dot >= 0)
            {
                fileExt = fileTitle.Substring(dot + 1);
                fileTitle = fileTitle.Substring(0, dot);
            }
        }

        /// <summary>
        /// Opens a folder in the file manager, with the file selected where the system can do
        /// that. An empty fileDir means the folder of filePath.
        /// </summary>
        public static void OpenDirectory(string fileDir, string filePath)
        {
            if (string.IsNullOrEmpty(fileDir))
            {
                string name;
                GetFileDirAndName(filePath, out fileDir, out name);
            }

            if (string.IsNullOrEmpty(fileDir) || !Directory.Exists(fileDir))
            {
                log.WarnFormat("Folder to open not found: {0}.", fileDir);
                return;
            }

            if (Environment.OSVersion.Platform != PlatformID.Unix && !string.IsNullOrEmpty(filePath) && File.Exists(filePath))
            {
                try
                {
                    Process.Start("explorer.exe", "/select,\"" + filePath + "\"");
                    return;
                }
                catch (Exception ex)
                {
                    log.WarnFormat("Error in selecting {0}: {1}.", filePath, ex.Message);
                }
            }

            FileManager.Open(fileDir);
        }

        /// <summary>
        /// Deletes a file if it can; returns whether it is gone.
        /// </summary>
        public static bool TryDeleteFile(string filePath)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                return true;
            }
            catch (Exception ex)
            {
                log.WarnFormat("Error in deleting {0}: {1}.", filePath, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Clears the hidden attribute of a file (a recording kept hidden while it was a
        /// temporary file).
        /// </summary>
        public static void SetFileUnHidden(string filePath)
        {
            try
            {
                var attributes = File.GetAttributes(filePath);
                if ((attributes & FileAttributes.Hidden) != 0)
                {
                    File.SetAttributes(filePath, attributes & ~FileAttributes.Hidden);
                }
            }
            catch (Exception ex)
            {
                log.WarnFormat("Error in unhiding {0}: {1}.", filePath, ex.Message);
            }
        }
    }
}
