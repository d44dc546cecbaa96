/*
 * Keeps the path of a saved file split into folder and name, and gives subclasses three actions on
 * it: opening the file, showing it in its folder and copying its path to the clipboard. Setting
 * FilePath refreshes FileDir and FileName before calling OnFilePathChanged, so a subclass sees
 * both parts already updated. Opening and showing first check that the file still exists; copying
 * the path does not.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using log4net;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Base of the dialogs shown once a file has been saved (FileSavedVideoForm). It keeps the
    /// file's path and offers the actions on it: open it, show it in its folder, copy its path.
    /// A missing file is reported instead of acted on.
    /// </summary>
    public class FileSavedForm : PopupFrameForm
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(FileSavedForm));

        private string filePath = "";
        private string fileDir = "";
        private string fileName = "";

        public FileSavedForm()
        {
        }

        [Browsable(false)]
        public string FilePath
        {
            get { return filePath; }
            set
            {
                // Setting the same path again does nothing; null is stored as an empty path.
                if (filePath != value)
                {
                    filePath = value ?? "";
                    // "C:\Out\a.mp4" gives FileDir "C:\Out" and FileName "a.mp4"; "C:\a.mp4" gives
                    // FileDir "C:\", keeping the root's separator.
                    FileDirectoryHelper.GetFileDirAndName(filePath, out fileDir, out fileName);
                    OnFilePathChanged();
                }
            }
        }

        [Browsable(false)]
        public string FileName
        {
            get { return fileName; }
        }

        [Browsable(false)]
        public string FileDir
        {
            get { return fileDir; }
        }

        protected virtual void OnFilePathChanged()
        {
        }

        private bool CheckFileExists()
        {
            if (File.Exists(FilePath))
            {
                return true;
            }
            MessageBoxForm.Show(this, string.Format("{0}\n{1}", Lang.Get("RecordFileNotFound"), FilePath),
                Lang.Get("CommError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        protected void ViewFile()
        {
            if (CheckFileExists())
            {
                FileManager.OpenFile(FilePath);
            }
        }

        protected void OpenFolder()
        {
            if (CheckFileExists())
            {
                // The stored folder is passed so the path is not split again; FilePath is still
                // needed to select the file.
                FileDirectoryHelper.OpenDirectory(fileDir, FilePath);
            }
        }

        protected void CopyPath()
        {
            try
            {
                // The true argument keeps the text on the clipboard after the program exits.
                Clipboard.SetDataObject(FilePath, true);
            }
            catch (Exception ex)
            {
                log.InfoFormat("Error in copy file path, {0}, {1}.", FilePath, ex.Message);
                // A failed copy is only logged, and no tip is shown.
                return;
            }
            if (AppConfig.OutputShowFilePathCopyTip)
            {
                bool bChecked = false;
                MessageBoxForm.Show(this, string.Format("{0}\n{1}", Lang.Get("FilePathCopied"), FilePath), "",
                    MessageBoxButtons.OK, MessageBoxIcon.Information, true, ref bChecked);
                // Ticking the box in the message turns the tip off for later copies.
                AppConfig.OutputShowFilePathCopyTip = !bChecked;
            }
        }
    }
}
