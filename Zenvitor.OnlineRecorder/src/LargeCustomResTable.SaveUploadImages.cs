/*
 * Fills in the high-resolution side of the IResTable image members declared in IResTable.cs: each
 * property forwards to one ResourceOnline getter, read again on every access, with hover and down
 * states as separate properties.
 */
using System.Drawing;
using Zenvitor.OnlineRecorder.Resource;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// The IResTable images of the save, upload and sign-in windows (see IResTable.cs), at high resolution.
    /// LogoPrint has no high-resolution entry, so both tables return logoPrint.
    /// </summary>
    partial class LargeCustomResTable
    {
        /// <summary>
        /// Check-box images for the checked and unchecked states.
        /// </summary>
        public Image Checked { get { return ResourceOnline.checked_2x; } }
        public Image Uncheck { get { return ResourceOnline.uncheck_2x; } }

        public Image FullLogo { get { return ResourceOnline.showmoreLogo_2x; } }
        /// <summary>
        /// Unlike its neighbours this one returns the entry without the _2x suffix.
        /// </summary>
        public Image LogoPrint { get { return ResourceOnline.logoPrint; } }
        public Image Vip { get { return ResourceOnline.vip_2x; } }

        /// <summary>
        /// Title-bar icons for the save and upload windows, then the close button in its normal,
        /// hover and down states.
        /// </summary>
        public Image TopIconSave { get { return ResourceOnline.topIconSave_2x; } }
        public Image TopIconUpload { get { return ResourceOnline.topIconUpload_2x; } }
        public Image TopClose { get { return ResourceOnline.topClose_2x; } }
        public Image TopClosehover { get { return ResourceOnline.topClose_hover_2x; } }
        public Image TopClosedown { get { return ResourceOnline.topClose_down_2x; } }

        /// <summary>
        /// Single-state pictures for saving under way and for a finished save or upload.
        /// </summary>
        public Image Saving { get { return ResourceOnline.saving_2x; } }
        public Image VideoSaveOK { get { return ResourceOnline.videoSaveOK_2x; } }
        public Image UploadOK { get { return ResourceOnline.uploadOK_2x; } }

        /// <summary>
        /// From here each button image comes as a triple of normal, hover and down properties; a
        /// new button needs all three declared in IResTable and returned here.
        /// </summary>
        public Image Upload { get { return ResourceOnline.upload_2x; } }
        public Image Uploadhover { get { return ResourceOnline.upload_hover_2x; } }
        public Image Uploaddown { get { return ResourceOnline.upload_down_2x; } }

        /// <summary>
        /// Button images for viewing the video and opening its folder, each in three states.
        /// </summary>
        public Image ViewVideo { get { return ResourceOnline.viewVideo_2x; } }
        public Image ViewVideohover { get { return ResourceOnline.viewVideo_hover_2x; } }
        public Image ViewVideodown { get { return ResourceOnline.viewVideo_down_2x; } }

        public Image OpenFolder { get { return ResourceOnline.openFolder_2x; } }
        public Image OpenFolderhover { get { return ResourceOnline.openFolder_hover_2x; } }
        public Image OpenFolderdown { get { return ResourceOnline.openFolder_down_2x; } }

        public Image SaveLocal { get { return ResourceOnline.saveLocal_2x; } }
        public Image SaveLocalhover { get { return ResourceOnline.saveLocal_hover_2x; } }
        public Image SaveLocaldown { get { return ResourceOnline.saveLocal_down_2x; } }

        public Image ManagerVideo { get { return ResourceOnline.managerVideo_2x; } }
        public Image ManagerVideohover { get { return ResourceOnline.managerVideo_hover_2x; } }
        public Image ManagerVideodown { get { return ResourceOnline.managerVideo_down_2x; } }

        public Image ViewCode { get { return ResourceOnline.viewCode_2x; } }
        public Image ViewCodehover { get { return ResourceOnline.viewCode_hover_2x; } }
        public Image ViewCodedown { get { return ResourceOnline.viewCode_down_2x; } }
    }
}
