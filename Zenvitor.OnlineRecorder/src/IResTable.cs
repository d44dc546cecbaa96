using System.Drawing;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// The images that the save, upload and sign-in windows read (FileSaveNewForm, VideoUploadingForm,
    /// VideoUploadSuccessForm, LoginReminderFormNew, PopupWindowForm) and that the interface in
    /// FreeRecorder.cs does not declare. Each is an Image in its normal, hover and down states.
    /// </summary>
    partial interface IResTable
    {
        Image Checked { get; }
        Image Uncheck { get; }

        Image FullLogo { get; }
        Image LogoPrint { get; }
        Image Vip { get; }

        Image TopIconSave { get; }
        Image TopIconUpload { get; }
        Image TopClose { get; }
        Image TopClosehover { get; }
        Image TopClosedown { get; }

        Image Saving { get; }
        Image VideoSaveOK { get; }
        Image UploadOK { get; }

        Image Upload { get; }
        Image Uploadhover { get; }
        Image Uploaddown { get; }

        Image ViewVideo { get; }
        Image ViewVideohover { get; }
        Image ViewVideodown { get; }

        Image OpenFolder { get; }
        Image OpenFolderhover { get; }
        Image OpenFolderdown { get; }

        Image SaveLocal { get; }
        Image SaveLocalhover { get; }
        Image SaveLocaldown { get; }

        Image ManagerVideo { get; }
        Image ManagerVideohover { get; }
        Image ManagerVideodown { get; }

        Image ViewCode { get; }
        Image ViewCodehover { get; }
        Image ViewCodedown { get; }
    }
}
