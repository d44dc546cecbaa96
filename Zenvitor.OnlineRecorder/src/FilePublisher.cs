using System;
using System.IO;
using System.Windows.Forms;
using log4net;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Saves the selected range of a recording as a file named FileTitle.FileFormat in FileDir.
    /// The saving runs in the form UIFormType names: the saving dialog (Main, followed by the
    /// "file saved" dialog), the note in the corner of the screen (Status), or the newer save
    /// dialog (New). PublishFinished is raised once the file is there.
    /// <para/>
    /// The last saved file is remembered: a request that its output can serve (same source,
    /// range, watermark and format, see FilePublishInfo.Match) is served by copying that file.
    /// </summary>
    public class FilePublisher : VideoPublisher
    {
        public enum FormType
        {
            Main,
            Status,
            New
        }

        private static readonly ILog log = LogManager.GetLogger(typeof(FilePublisher));

        /// <summary>
        /// The last request whose file was written.
        /// </summary>
        private static FilePublishInfo lastPublished;

        public string FileDir { get; set; }

        public string FileTitle { get; set; }

        /// <summary>
        /// Format, which is also the extension, e.g. "MP4" or "GIF".
        /// </summary>
        public string FileFormat { get; set; }

        public bool AddWatermark { get; set; }

        public int VideoWidth { get; set; }

        public int VideoHeight { get; set; }

        public FormType UIFormType { get; set; } = FormType.Main;

        /// <summary>
        /// Path of the file being written: FileDir\FileTitle.FileFormat.
        /// </summary>
        public string NewFilePath { get; protected set; }

        /// <summary>
        /// Range start and duration in milliseconds as the saving forms take them: a duration
        /// below zero means to the end.
        /// </summary>
        private long ClipDuration
        {
            get
            {
                return SelectedRangeDuration <= 0 || SelectedRangeDuration == long.MaxValue ? -1 : SelectedRangeDuration;
            }
        }

        protected override void PublishImp()
        {
            log.InfoFormat("Publishing video to file, {0}, range start: {1}, range duration: {2}, dir: {3}, title: {4}, format: {5}, form: {6}",
                OrignalFilePath, SelectedRangeStart, SelectedRangeDuration, FileDir, FileTitle, FileFormat, UIFormType);

            if (string.IsNullOrEmpty(FileDir) || string.IsNullOrEmpty(FileTitle) || string.IsNullOrEmpty(FileFormat))
            {
                log.Error("Not publish for empty info.");
                return;
            }

            string fileName = FileTitle + "." + FileFormat.ToLower();
            NewFilePath = Path.Combine(FileDir, fileName);

            // The whole recording (the player names only the whole length after the recording) into
            // its own path: nothing to write; the saved form shows it.
            if (SelectedRangeStart == 0 && !AddWatermark && !string.IsNullOrEmpty(OrignalFilePath) &&
                string.Equals(Path.GetFullPath(NewFilePath), Path.GetFullPath(OrignalFilePath), StringComparison.OrdinalIgnoreCase))
            {
                OnPublishFinished();
                ShowSavedForm();
                return;
            }

            if (File.Exists(NewFilePath))
            {
                MessageBoxForm.Show(CallerForm, Lang.Get("RecordFileNameExist") + "\n" + NewFilePath, Lang.Get("CommError"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (!Directory.Exists(FileDir))
            {
                Directory.CreateDirectory(FileDir);
            }

            FilePublishInfo info = new FilePublishInfo(OrignalFilePath, NewFilePath, SelectedRangeStart, ClipDuration, AddWatermark);
            if (TryCopyLastPublished(info))
            {
                OnFileSaved(info);
                return;
            }

            switch (UIFormType)
            {
                case FormType.Status:
                    SaveOnStatusForm(info, fileName);
                    break;
                case FormType.New:
                    SaveOnNewForm(info);
                    break;
                default:
                    SaveOnMainForm(info, fileName);
                    break;
            }
        }

        private bool TryCopyLastPublished(FilePublishInfo info)
        {
            FilePublishInfo last = lastPublished;
            if (last == null || !last.Match(info) || !File.Exists(last.NewFilePath))
            {
                return false;
            }
            try
            {
                log.InfoFormat("Copying the file saved before, {0}, {1}.", last.NewFilePath, NewFilePath);
                File.Copy(last.NewFilePath, NewFilePath, false);
                return true;
            }
            catch (Exception ex)
            {
                log.WarnFormat("Error in copying the file saved before, {0}.", ex.Message);
                return false;
            }
        }

        private void OnFileSaved(FilePublishInfo info)
        {
            lastPublished = info;
            OnPublishFinished();
        }

        private void SaveOnMainForm(FilePublishInfo info, string fileName)
        {
            bool saved;
            using (VideoFileSavingMainForm savingForm = new VideoFileSavingMainForm(OrignalFilePath, NewFilePath,
                SelectedRangeStart, ClipDuration, AddWatermark))
            {
                savingForm.DstFileName = fileName;
                savingForm.VideoWidth = VideoWidth;
                savingForm.VideoHeight = VideoHeight;
                savingForm.StartPosition = CallerForm != null && CallerForm.Visible ?
                    FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
                saved = savingForm.ShowDialog(CallerForm) == DialogResult.OK && File.Exists(NewFilePath);
            }
            if (!saved)
            {
                return;
            }

            OnFileSaved(info);
            ShowSavedForm();
        }

        private void ShowSavedForm()
        {
            using (FileSavedVideoForm savedForm = new FileSavedVideoForm())
            {
                savedForm.FilePath = NewFilePath;
                savedForm.StartPosition = CallerForm != null && CallerForm.Visible ?
                    FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
                savedForm.ShowDialog(CallerForm);
            }
        }

        private void SaveOnStatusForm(FilePublishInfo info, string fileName)
        {
            VideoFileSavingStatusForm statusForm = new VideoFileSavingStatusForm(OrignalFilePath, NewFilePath,
                SelectedRangeStart, ClipDuration, AddWatermark);
            statusForm.DstFileName = fileName;
            statusForm.VideoWidth = VideoWidth;
            statusForm.VideoHeight = VideoHeight;
            Screen screen = CallerForm != null ? Screen.FromControl(CallerForm) : Screen.PrimaryScreen;
            statusForm.BottomRight = new System.Drawing.Point(screen.WorkingArea.Right, screen.WorkingArea.Bottom);
            statusForm.FormClosed += (s, e) =>
            {
                if (statusForm.Completed && File.Exists(NewFilePath))
                {
                    OnFileSaved(info);
                }
            };
            statusForm.Show();
        }

        /// <summary>
        /// The newer save dialog takes the recording by name from the recorder's temporary folder
        /// and writes into the output folder; it asks for the range through GetClipTime.
        /// </summary>
        private void SaveOnNewForm(FilePublishInfo info)
        {
            long start = SelectedRangeStart;
            long duration = ClipDuration;
            double seconds = duration > 0 ? duration / 1000.0 : 1.0;
            FileSaveNewForm.GetClipTime = (out long clipStart, out long clipDuration, bool all, out double time) =>
            {
                clipStart = start;
                clipDuration = duration;
                time = seconds;
            };
            FileSaveNewForm.ShowUploadVideo(CallerForm, NewFilePath, false);
            if (File.Exists(NewFilePath))
            {
                OnFileSaved(info);
            }
        }
    }
}
