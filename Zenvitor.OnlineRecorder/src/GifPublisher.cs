/*
 * Publishes a recording as a GIF file whose path comes from FileDir, FileTitle and FileFormat.
 * PublishImp checks those fields, builds NewFilePath and runs the conversion in a modal
 * GifFileSavingForm, then OnPublishFinished opens the new file before the base finish logic runs.
 */
using ScreenCaptureImage;
using System.IO;
using System.Windows.Forms;
using Zenvitor.CommUtilities;

namespace Zenvitor.OnlineRecorder
{
    public class GifPublisher : FilePublisher
    {
        log4net.ILog log = log4net.LogManager.GetLogger(typeof(GifPublisher));

        protected override void PublishImp()
        {
            log.InfoFormat("Publishing video to file, {0}, range start: {1}, range end: {2}, dir: {3}, title: {4}, format: {5}"
                , OrignalFilePath, SelectedRangeStart, SelectedRangeDuration, FileDir, FileTitle, FileFormat);

            if (string.IsNullOrEmpty(FileDir) || string.IsNullOrEmpty(FileTitle) || string.IsNullOrEmpty(FileFormat))
            {
                this.log.Error("Not publish for empty info.");
                return;
            }

            string fileName = FileTitle + "." + FileFormat;
            NewFilePath = Path.Combine(FileDir, fileName);

            // With start 0, no positive duration and the target equal to the source, nothing needs
            // converting, so the existing file counts as published.
            if (SelectedRangeStart == 0 && SelectedRangeDuration <= 0 && NewFilePath == OrignalFilePath)
            {
                OnPublishFinished();
                return;
            }

            // An existing target is not overwritten; the user is told and publishing stops without
            // finishing.
            if (File.Exists(NewFilePath))
            {
                MessageBoxForm.Show(CallerForm, Lang.Get("RecordFileNameExist") + "\n" + NewFilePath, Lang.Get("CommError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            using (GifFileSavingForm convertForm = new GifFileSavingForm(OrignalFilePath, NewFilePath, SelectedRangeStart, SelectedRangeDuration))
            {
                convertForm.DstFileName = fileName;
                // Only an OK result finishes publishing, so a cancelled dialog leaves the file
                // unopened.
                if (convertForm.ShowDialog(CallerForm) == DialogResult.OK)
                {
                    OnPublishFinished();
                }
            }
        }

        protected override void OnPublishFinished()
        {   
            FileManager.OpenFile(NewFilePath);
            base.OnPublishFinished();
        }
    }
}
