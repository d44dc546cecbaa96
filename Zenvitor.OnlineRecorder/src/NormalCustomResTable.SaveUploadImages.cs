/*
 * Each property is a getter with no logic of its own that returns the matching ResourceOnline
 * image. This part therefore holds no state and needs no order of calls, and changing a picture
 * means changing the resource, not this code. The button images come in sets of three, plain,
 * hover and down, one per mouse state of the same button.
 */
using System.Drawing;
using Zenvitor.OnlineRecorder.Resource;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// The IResTable images of the save, upload and sign-in windows (see IResTable.cs), at normal resolution.
    /// </summary>
    partial class NormalCustomResTable
    {
        /// <summary>
        /// Checked and Uncheck are the two states of a check mark. The resource behind Checked
        /// starts with an underscore because checked is a C# keyword.
        /// </summary>
        public Image Checked
        {
            get { return ResourceOnline._checked; }
        }

        public Image Uncheck
        {
            get { return ResourceOnline.uncheck; }
        }

        /// <summary>
        /// FullLogo reads the resource named showmoreLogo. Because the property and the resource
        /// have different names, a search by either name finds only one side.
        /// </summary>
        public Image FullLogo
        {
            get { return ResourceOnline.showmoreLogo; }
        }

        public Image LogoPrint
        {
            get { return ResourceOnline.logoPrint; }
        }

        public Image Vip
        {
            get { return ResourceOnline.vip; }
        }

        public Image TopIconSave
        {
            get { return ResourceOnline.topIconSave; }
        }

        public Image TopIconUpload
        {
            get { return ResourceOnline.topIconUpload; }
        }

        /// <summary>
        /// This is the close button's set: the idle image, then the hover and pressed ones. The
        /// property names end in lower-case hover and down, while the resource names use _hover and
        /// _down.
        /// </summary>
        public Image TopClose
        {
            get { return ResourceOnline.topClose; }
        }

        public Image TopClosehover
        {
            get { return ResourceOnline.topClose_hover; }
        }

        public Image TopClosedown
        {
            get { return ResourceOnline.topClose_down; }
        }

        /// <summary>
        /// Saving, VideoSaveOK and UploadOK are single images, and this table gives them no hover
        /// or down variants.
        /// </summary>
        public Image Saving
        {
            get { return ResourceOnline.saving; }
        }

        public Image VideoSaveOK
        {
            get { return ResourceOnline.videoSaveOK; }
        }

        public Image UploadOK
        {
            get { return ResourceOnline.uploadOK; }
        }

        /// <summary>
        /// From here to the end, each button has three properties in the order plain, hover, down.
        /// Their resources share one name and differ only by the _hover and _down suffixes.
        /// </summary>
        public Image Upload
        {
            get { return ResourceOnline.upload; }
        }

        public Image Uploadhover
        {
            get { return ResourceOnline.upload_hover; }
        }

        public Image Uploaddown
        {
            get { return ResourceOnline.upload_down; }
        }

        public Image ViewVideo
        {
            get { return ResourceOnline.viewVideo; }
        }

        public Image ViewVideohover
        {
            get { return ResourceOnline.viewVideo_hover; }
        }

        public Image ViewVideodown
        {
            get { return ResourceOnline.viewVideo_down; }
        }

        public Image OpenFolder
        {
            get { return ResourceOnline.openFolder; }
        }

        public Image OpenFolderhover
        {
            get { return ResourceOnline.openFolder_hover; }
        }

        public Image OpenFolderdown
        {
            get { return ResourceOnline.openFolder_down; }
        }

        public Image SaveLocal
        {
            get { return ResourceOnline.saveLocal; }
        }

        public Image SaveLocalhover
        {
            get { return ResourceOnline.saveLocal_hover; }
        }

        public Image SaveLocaldown
        {
            get { return ResourceOnline.saveLocal_down; }
        }

        public Image ManagerVideo
        {
            get { return ResourceOnline.managerVideo; }
        }

        public Image ManagerVideohover
        {
            get { return ResourceOnline.managerVideo_hover; }
        }

        public Image ManagerVideodown
        {
            get { return ResourceOnline.managerVideo_down; }
        }

        public Image ViewCode
        {
            get { return ResourceOnline.viewCode; }
        }

        public Image ViewCodehover
        {
            get { return ResourceOnline.viewCode_hover; }
        }

        public Image ViewCodedown
        {
            get { return ResourceOnline.viewCode_down; }
        }
    }
}
