using System.IO;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Publishes the selected range for QGenLearning (the "qgen" build): the range is saved as a
    /// video file in the output folder, named by date and time, and the file is then shown in its
    /// folder for the learning platform to take.
    /// </summary>
    public class QGenPublisher : FilePublisher
    {
        public QGenPublisher()
        {
            FileDir = AppConfig.OutputAutoSaveDir;
            FileFormat = AppConfig.OutputVideoFileFormat;
            FileTitle = FileNameHelper.GenerateFileName(FileNameRule.Datetime);
            AddWatermark = false;
            UIFormType = FormType.Status;
        }

        protected override void OnPublishFinished()
        {
            FileDirectoryHelper.OpenDirectory(Path.GetDirectoryName(NewFilePath), NewFilePath);
            base.OnPublishFinished();
        }
    }
}
