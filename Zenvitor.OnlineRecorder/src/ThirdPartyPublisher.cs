using System.IO;
using System.Windows.Forms;
using log4net;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Base of the publishers to video and storage sites. The program holds no account of the
    /// site, so publishing opens the site's upload page in the browser and tells the user (UploadHintForm)
    /// which file to upload there; its link shows the file in its folder.
    /// </summary>
    public abstract class ThirdPartyPublisher : VideoPublisher
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ThirdPartyPublisher));

        /// <summary>
        /// Address of the site's upload page.
        /// </summary>
        protected abstract string UploadUrl { get; }

        protected override void PublishImp()
        {
            log.InfoFormat("Publishing {0} to {1}.", OrignalFilePath, UploadUrl);
            if (!File.Exists(OrignalFilePath))
            {
                MessageBoxForm.Show(CallerForm, Lang.Get("RecordFileNotFound") + "\n" + OrignalFilePath,
                    Lang.Get("CommError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            FileManager.OpenUrl(UploadUrl);
            using (UploadHintForm hint = new UploadHintForm { FilePath = OrignalFilePath })
            {
                hint.StartPosition = CallerForm != null && CallerForm.Visible ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
                hint.ShowDialog(CallerForm);
            }
            PublishFinishedState = UploadUrl;
            OnPublishFinished();
        }
    }
}
