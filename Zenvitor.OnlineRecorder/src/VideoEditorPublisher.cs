using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using log4net;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Hands a recording to the video editor that started this recorder. The editor names itself
    /// on the command line (Program.VideoEditorPath): an .ini file is answered by writing the
    /// recording's path into it, the way the editor reads it back (section Path, key
    /// RecFilePath); a program is started with the recording. Without an editor the user is told.
    /// </summary>
    public class VideoEditorPublisher : VideoPublisher
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(VideoEditorPublisher));

        protected override void PublishImp()
        {
            string editor = Program.VideoEditorPath;
            log.InfoFormat("Publishing {0} to the editor {1}.", OrignalFilePath, editor);
            if (!File.Exists(OrignalFilePath))
            {
                MessageBoxForm.Show(CallerForm, Lang.Get("RecordFileNotFound") + "\n" + OrignalFilePath,
                    Lang.Get("CommError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (!string.IsNullOrEmpty(editor) && File.Exists(editor))
            {
                if (string.Equals(Path.GetExtension(editor), ".ini", StringComparison.OrdinalIgnoreCase))
                {
                    Ini.IniFilePath = editor;
                    Ini.Write("Path", "RecFilePath", OrignalFilePath);
                }
                else
                {
                    Process.Start(new ProcessStartInfo(editor, "\"" + OrignalFilePath + "\"") { UseShellExecute = false });
                }
                OnPublishFinished();
                return;
            }

            MessageBoxForm.Show(CallerForm, Lang.Get("VideoEditorNotFound"), App.Name,
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
