// Stand-in for the maker's Zenvitor.CommUtilities library (not available): the
// FileUplaodUpgradeForm of its Showmore namespace, written from its caller in the recorder
// (VideoUploadingForm.cs: ShowUploadVideo(owner, videoPlayUrl) when the server says the account's
// upload space is used up; the dialog offers to buy more). Purchase is a plain stand-in here: there
// is nothing to buy, so no dialog is shown and the call returns at once.
using System.Windows.Forms;
using log4net;

namespace Zenvitor.CommUtilities.Showmore
{
    public static class FileUplaodUpgradeForm
    {
        static readonly ILog log = LogManager.GetLogger(typeof(FileUplaodUpgradeForm));

        public static void ShowUploadVideo(Form owner, string videoPlayUrl)
        {
            log.InfoFormat("Upload space upgrade not offered (no purchase here); video: {0}", videoPlayUrl);
        }
    }
}
