/*
 * Declares types shared across the recorder: two delegate types, five enums, the read-only
 * resource table IResTable, the contracts between the edit surface and the elements drawn on it,
 * and the IRecord contract a recorder exposes to the program. Nothing here holds state or runs
 * code; every member is a declaration that implementers must fill in. The edit contracts form a
 * memento-style undo model. An element locks its parent while it is being edited, is added or
 * removed with a per-call undo flag, and can hand the parent IEditMemto objects whose Restore is
 * later called to undo or redo a change.
 */
using System;
using Zenvitor.OnlineRecorder.BaseForms;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.Render;
using System.Drawing;
using Zenvitor.Utils.Screenshot;
using System.Windows;
using Zenvitor.OnlineRecorder.VideoPlay;
using log4net;
using Zenvitor.Utils.Notifications;
using Zenvitor.Common.Messages;
using Zenvitor.Utils;
using Zenvitor.Common.FileNames;
using Zenvitor.Utils.Strs;
using Zenvitor.Utils.Files;
using Zenvitor.Utils.MouseHook;
using Zenvitor.OnlineRecorder.Edit;
using System.Windows.Interop;
using Zenvitor.Utils.Dpis;
using Zenvitor.Common.HotKeys;
using Zenvitor.Utils.ScreenshotLight;
using System.Drawing.Imaging;
using Zenvitor.CommUtilities.Win32.PInvoke;
using Zenvitor.Common.ExceptionHandle;
using Zenvitor.Utils.OS;
using Zenvitor.Utils.Hook;
using Zenvitor.Utils.Network;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Controls;
using Zenvitor.OnlineRecorder.Properties;
using Zenvitor.Utils.Record;
using Zenvitor.Utils.Record.EncodeWriter;
using Zenvitor.CommUtilities;
using System.ComponentModel;
using Zenvitor.Utils.Media;
using Zenvitor.Utils.Memv;
using Zenvitor.AccountManager.Model.Trial;
using Zenvitor.OnlineRecorder.WXFFMPEG;
using Zenvitor.Net.Upload;
using Zenvitor.AccountManager.Services;
using Zenvitor.AccountManager.ViewModels;
using Zenvitor.OnlineRecorder.Properties.Labels;

namespace Zenvitor.OnlineRecorder
{
    using Matrix = System.Drawing.Drawing2D.Matrix;
    using Rectangle = System.Drawing.Rectangle;
    using Point = System.Drawing.Point;
    using Size = System.Drawing.Size;
    using Color = System.Drawing.Color;
    using Image = System.Drawing.Image;
    


    #region Delegate
    /// <summary>
    /// Takes no parameters and returns nothing, so any void M() method can be attached, and the
    /// callback itself carries no data about which hotkey fired it.
    /// </summary>
    public delegate void HotKeyHandler();
    /// <summary>
    /// Follows the (sender, args) shape of .NET events, with SelectedWebcamChangedEventArgs in
    /// place of EventArgs, so only methods with exactly that parameter list can subscribe.
    /// </summary>
    public delegate void SelectedWebcamChangedEventHandler(object sender,SelectedWebcamChangedEventArgs args);

    #endregion

    #region Enum

    /// <summary>
    /// Members take the implicit values 0 to 3, so default(RecordMode) is None. Inserting a member
    /// before iOS would renumber it and change the meaning of any integer already stored for a
    /// mode.
    /// </summary>
    public enum RecordMode
    {
        None,
        Screen,
        Webcam,
        /// <summary>
        /// iOS is the last member, with value 3.
        /// </summary>
        iOS
    }

    /// <summary>
    /// Simple is 0, so an unset FileNameRule reads as Simple. Datetime, Number and Pattern follow
    /// as 1, 2 and 3.
    /// </summary>
    public enum FileNameRule
    {
        Simple,
        Datetime,
        Number,
        Pattern
    }

    /// <summary>
    /// All ten values are implicit, running from None = 0 to QGen = 9. Their order therefore
    /// matters wherever a PublishType is cast to or from an integer.
    /// </summary>
    public enum PublishType
    {
        None,
        VideoFile,
        Showmore,
        YouTube,
        Vimeo,
        GoogleDrive,
        Dropbox,
        /// <summary>
        /// GifFile is 7, after the five upload targets, and Editor and QGen follow as 8 and 9.
        /// </summary>
        GifFile,
        Editor,
        QGen
    }

    /// <summary>
    /// The nine values run row by row over a 3x3 grid. For example, MiddleRight is 5: its row is 5
    /// / 3 = 1 and its column is 5 % 3 = 2, so the row and column of any position follow from its
    /// integer value.
    /// </summary>
    public enum SizingPosition
    {
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        /// <summary>
        /// MiddleCenter is 4, the centre cell of the grid and the only position that touches no
        /// edge.
        /// </summary>
        MiddleCenter,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }

    /// <summary>
    /// Two values naming an axis, X = 0 and Y = 1, so a default ScaleXY is X.
    /// </summary>
    public enum ScaleXY
    {
        X,
        Y
    }

    #endregion Enum

    #region Interface

    partial interface IResTable
    {
        #region Primitive

        /// <summary>
        /// The interface has no access modifier, so it is internal to the assembly. It is declared
        /// partial, so other partial declarations in the assembly can add members, and an
        /// implementer must supply all of them. Every member is get-only, so consumers can read
        /// resources but cannot replace them through this interface.
        /// </summary>
        Color ContentForeColor { get; }

        Color ContentHighlightForeColor { get; }

        ///////////////////////////////////MainWindow/////////////////////////////////////
        Color MainWinHeaderBackColor { get; }
        /// <summary>
        /// Color means System.Drawing.Color through the alias at the top of the namespace, not the
        /// System.Windows.Media.Color that is also imported, so implementers return GDI+ colors
        /// here.
        /// </summary>
        Color MainWinHeaderForeColor { get; }

        Color MainWinBottomBackColor { get; }

        ///////////////////////////////////PopupWnd/////////////////////////////////////

        Color PopupWinBackColor { get; }
        Color PopupWinForeColor { get; }

        Color PopupBottomPanelBackColor { get; }

        Color RecCtrlBackColor { get; }
        Color RecCtrlLeftBackColor { get; }


        ///////////////////////////////////RecControl/////////////////////////////////////

        Color RecControlBacColor { get; }


        Color CheckBoxHoverForeColor { get; }

        Color SeperatorColor { get; }
        /// <summary>
        /// SeperatorColor and SeperatorHighlightColor form a plain and highlighted pair, the same
        /// way ContentForeColor and ContentHighlightForeColor do.
        /// </summary>
        Color SeperatorHighlightColor { get; }


        ///////////////////////////////////EditControl/////////////////////////////////////

        Color EditCtrlTopPanelBackColor { get; }
        Color EditCtrlSeperatorColor { get; }
        Color EditCtrlTriangleColor { get; }

        //////////////////////////////////ProgressForm/////////////////////////////////////
        Color ProgressBackColor { get; }
        Color ProgressForeColor { get; }

        /////////////////////////////////RecoringProgress///////////////////////////////////
        Color SelectedRegionBorderColor { get; }

        ///////////////////////////////////CountDown/////////////////////////////////////
        Color CDTextColor { get; }


        ///////////////////////////////////PlayerControl/////////////////////////////////////

        Color PlayerTotalDurationColor { get; }
        Color PlayerProgressBackColor { get; }
        Color PlayerProgressWaveColor { get; }
        Color PlayerProgressSelectedColor { get; }
        /// <summary>
        /// The four player progress colors are separate members, so each can be themed on its own
        /// without affecting the others.
        /// </summary>
        Color PlayerProgressCurrentColor { get; }
        #endregion

        #region Image

        //////////////////////////////////MainWindow/////////////////////////////////////

        Image MainWinHeaderMinButtonNormal { get; }
        /// <summary>
        /// Image means System.Drawing.Image through the alias, not the
        /// System.Windows.Controls.Image also imported. Most buttons come in Normal, Hover and Down
        /// variants, so a caller can pick one image per pointer state.
        /// </summary>
        Image MainWinHeaderMinButtonHover { get; }
        Image MainWinHeaderMinButtonDown { get; }

        Image MainWinHeaderMaxButtonNormal { get; }
        Image MainWinHeaderMaxButtonHover { get; }
        Image MainWinHeaderMaxButtonDown { get; }

        Image MainWinHeaderRestoreButtonNormal { get; }
        Image MainWinHeaderRestoreButtonHover { get; }
        Image MainWinHeaderRestoreButtonDown { get; }

        Image MainWinHeaderCloseButtonNormal { get; }
        Image MainWinHeaderCloseButtonHover { get; }
        Image MainWinHeaderCloseButtonDown { get; }


        ///////////////////////////////////PopupWind/////////////////////////////////////

        Image PopupCloseButtonNormal { get; }
        Image PopupCloseButtonHover { get; }
        Image PopupCloseButtonDown { get; }

        Image PopupCloseButtonStyle2Normal { get; }
        Image PopupCloseButtonStyle2Hover { get; }
        Image PopupCloseButtonStyle2Down { get; }

        Image PopupBottomTailWhite { get; }
        Image PopupBottomTailBlue { get; }
        Image PopupTopTailWhite { get; }
        Image PopupTopTailBlue { get; }


        ///////////////////////////////////RecControl/////////////////////////////////////

        Image RecCtrlLeftArc { get; }
        /// <summary>
        /// RecStart and RecPause each have the full Normal, Hover and Down set, as do RecResume and
        /// RecStop further down.
        /// </summary>
        Image RecStartNormal { get; }
        Image RecStartHover { get; }
        Image RecStartDown { get; }
        Image RecPauseNormal { get; }
        Image RecPauseHover { get; }
        Image RecPauseDown { get; }


        Image RecTypeChooseNormal { get; }
        Image RecTypeChooseHover { get; }
        Image RecTypeChooseDown { get; }

        Image RecAudioChooseNormal { get; }
        Image RecAudioChooseHover { get; }
        Image RecAudioChooseDown { get; }

        Image RecWebcamChooseNormal { get; }
        Image RecWebcamChooseHover { get; }
        Image RecWebcamChooseDown { get; }

        Image RecFullscreenNormal { get; }
        Image RecFullscreenHover { get; }
        Image RecFullscreenDown { get; }

        Image RecUnFullscreenNormal { get; }
        Image RecUnFullscreenHover { get; }
        Image RecUnFullscreenDown { get; }

        Image RecSetNormal { get; }
        Image RecSetHover { get; }
        Image RecSetDown { get; }

        Image RecAddCamNormal { get; }
        Image RecAddCamHover { get; }
        Image RecAddCamDown { get; }

        Image RecRemoveCamNormal { get; }
        Image RecRemoveCamHover { get; }
        Image RecRemoveCamDown { get; }

        Image RecShowCamNormal { get; }
        Image RecShowCamHover { get; }
        Image RecShowCamDown { get; }

        Image RecHideCamNormal { get; }
        Image RecHideCamHover { get; }
        Image RecHideCamDown { get; }

        Image RecEditNormal { get; }
        Image RecEditHover { get; }
        Image RecEditDown { get; }

        Image RecCancelNormal { get; }
        Image RecCancelHover { get; }
        Image RecCancelDown { get; }

        Image RecDoneNormal { get; }
        Image RecDoneHover { get; }
        Image RecDoneDown { get; }

        /// <summary>
        /// The combo arrow has only Normal and Hover images, so no Down image exists for it in this
        /// table.
        /// </summary>
        Image CboArrowNormal { get; }
        Image CboArrowHover { get; }

        Image SelRegionMultiply { get; }

        Image DisplayNormal { get; }
        Image DisplayHover { get; }

        Image WebcamNormal { get; }
        Image WebcamHover { get; }

        Image iOSNormal { get; }
        Image iOSHover { get; }

        /// <summary>
        /// These two images stand for checked and unchecked states rather than pointer states, so
        /// they are chosen by the check value, not by hover or press.
        /// </summary>
        Image CheckBoxChecked { get; }
        Image CheckBoxUnChecked { get; }

        ///////////////////////////////////Options/////////////////////////////////////

        Image OptionsRecordSetNormal { get; }
        Image OptionsRecordSetHover { get; }
        Image OptionsGeneralSetNormal { get; }
        Image OptionsGeneralSetHover { get; }

        Image OptionsSetNormal { get; }
        Image OptionsSetHover { get; }
        Image OptionsSetDown { get; }


        ///////////////////////////////////EditControl/////////////////////////////////////
        Image EditRectNormal { get; }
        /// <summary>
        /// Each edit tool has a Normal and Hover pair with no Down image. Rect, Ellipse, Line,
        /// Arrow, Brush, Highlighter and Text match the drawing members of EditMode, apart from
        /// None.
        /// </summary>
        Image EditRectHover { get; }

        Image EditEllipseNormal { get; }
        Image EditEllipseHover { get; }

        Image EditLineNormal { get; }
        Image EditLineHover { get; }

        Image EditArrowNormal { get; }
        Image EditArrowHover { get; }

        Image EditBrushNormal { get; }
        Image EditBrushHover { get; }

        Image EditHighlighterNormal { get; }
        Image EditHighlighterHover { get; }

        Image EditTextNormal { get; }
        Image EditTextHover { get; }


        Image EditRedoNormal { get; }
        Image EditRedoHover { get; }

        Image EditEraseNormal { get; }
        Image EditEraseHover { get; }


        /// <summary>
        /// Thin, Middle and Thick are three single images with no hover variants.
        /// </summary>
        Image EditThin { get; }
        Image EditMiddle { get; }
        Image EditThick { get; }


        //Alert
        Image Question { get; }


        ///////////////////////////////////PlayerControl/////////////////////////////////////
        Image PlayerVideoPlayNormal { get; }
        Image PlayerVideoPlayHover { get; }
        Image PlayerVideoPlayDown { get; }

        Image PlayerVideoPlaySelNormal { get; }
        Image PlayerVideoPlaySelHover { get; }
        Image PlayerVideoPlaySelDown { get; }


        Image PlayerVideoPauseNormal { get; }
        Image PlayerVideoPauseHover { get; }
        Image PlayerVideoPauseDown { get; }

        Image PlayerVideoSaveNormal { get; }
        Image PlayerVideoSaveHover { get; }
        Image PlayerVideoSaveDown { get; }

        Image SaveVideoFileNormal { get; }
        Image SaveVideoFileHover { get; }

        Image SaveGifFileNormal { get; }
        Image SaveGifFileHover { get; }

        Image ToEditorNormal { get; }
        Image ToEditorHover { get; }

        Image UploadToShowmoreNormal { get; }
        Image UploadToShowmoreHover { get; }

        Image UploadToYouTubeNormal { get; }
        Image UploadToYouTubeHover { get; }

        Image UploadToVimeoNormal { get; }
        Image UploadToVimeoHover { get; }

        Image UploadToGoogleDriveNormal { get; }
        Image UploadToGoogleDriveHover { get; }

        Image UploadToDropoxNormal { get; }
        Image UploadToDropoxHover { get; }

        Image UploadToQGenNormal { get; }
        Image UploadToQGenHover { get; }

        Image VideoFileSaving { get; }
        Image VideoFileSaved { get; }
        Image VideoFileOK { get; }
        Image VideoFilePlayVideoNormal { get; }
        Image VideoFilePlayVideoHover { get; }

        Image VideoFileUploadToCloudNormal { get; }
        Image VideoFileUploadToCloudHover { get; }

        Image VideoFileEditVideoNormal { get; }
        Image VideoFileEditVideoHover { get; }

        Image VideoFileBrowseFileNormal { get; }
        Image VideoFileBrowseFileHover { get; }

        Image VideoFileCopyPathNormal { get; }
        Image VideoFileCopyPathHover { get; }

        Image VideoFileViewNormal { get; }
        Image VideoFileViewHover { get; }

        Image HVolumeBackground { get; }
        Image HVolumeBackBar { get; }
        Image HVolumeForeBar { get; }
        /// <summary>
        /// The horizontal volume control is made of four separate pieces: background, back bar,
        /// fore bar and thumb.
        /// </summary>
        Image HVolumeThumb { get; }
        ////////////////////////////////SelectedControl///////////////////////////////////
        Image RegionSizingGripperALL { get; }
        /// <summary>
        /// The WE, NS, NESW and NWSE suffixes match the Windows Forms resize cursors SizeWE,
        /// SizeNS, SizeNESW and SizeNWSE, and ALL matches SizeAll.
        /// </summary>
        Image RegionSizingGripperWE { get; }
        Image RegionSizingGripperNS { get; }
        Image RegionSizingGripperNESW { get; }
        Image RegionSizingGripperNWSE { get; }

        Image CountDownBack { get; }

        ///////////////////////////////////MessageBox/////////////////////////////////////
        Image MessageBoxError { get; }
        Image MessageBoxQuestion { get; }
        Image MessageBoxWarn { get; }
        Image MessageBoxInfo { get; }
        Image MessageBoxQuestion2 { get; }

        Image CountDownEye { get; }
        Image FontLabel { get; }

        Image PlayerSelectGripperStartNormal { get; }
        Image PlayerSelectGripperStartHover { get; }
        Image PlayerSelectGripperEndNormal { get; }
        Image PlayerSelectGripperEndHover { get; }

        Image ConnectWebcam { get; }

        Image ButtonSelectFolderNormal { get; }
        Image ButtonSelectFolderHover { get; }
        Image ButtonSelectFolderDown { get; }

        Image ButtonOpenFolderNormal { get; }
        Image ButtonOpenFolderHover { get; }
        Image ButtonOpenFolderDown { get; }

        /// <summary>
        /// These cursor images reuse the same four direction suffixes as the sizing grippers above.
        /// </summary>
        Image CursorSizeNESW { get; }
        Image CursorSizeNWSE { get; }
        Image CursorSizeNS { get; }
        Image CursorSizeWE { get; }

        Image RegionMoveBack { get; }

        Image NoSound { get; }

        Image ToolFormGripper { get; }

        /// <summary>
        /// The notify-icon menu images are single images with no hover or down variants.
        /// </summary>
        Image NotifyIconMenuStart { get; }
        Image NotifyIconMenuStop { get; }
        Image NotifyIconMenuPause { get; }
        Image NotifyIconMenuToolbar { get; }
        Image NotifyIconMenuSupport { get; }
        Image NotifyIconMenuAbout { get; }
        Image NotifyIconMenuExit { get; }
        
        /// <summary>
        /// The fullscreen-play and un-fullscreen-play buttons each have the full three-state set.
        /// </summary>
        Image ButtonFullscreenPlayNormal { get; }
        Image ButtonFullscreenPlayHover { get; }
        Image ButtonFullscreenPlayDown { get; }

        Image ButtonUnFullscreenPlayNormal { get; }
        Image ButtonUnFullscreenPlayHover { get; }
        Image ButtonUnFullscreenPlayDown { get; }

        Image ButtonHelperNormal { get; }
        Image ButtonHelperHover { get; }
        Image ButtonHelperDown { get; }

        Image ButtonAppsNormal { get; }
        Image ButtonAppsHover { get; }
        Image ButtonAppsDown { get; }

        Image ButtonMinNormal { get; }
        Image ButtonMinHover { get; }
        Image ButtonMinDown { get; }

        /// <summary>
        /// 火圈
        /// </summary>
        Image HotFire { get; }

        Image FreeScreenCaptureNormal { get; }
        Image FreeScreenCaptureHover { get; }
        Image FreeOnlineAudioRecorderNormal { get; }
        Image FreeOnlineAudioRecorderHover { get; }
        Image FreeOnlineVideoDownloaderNormal { get; }
        Image FreeOnlineVideoDownloaderHover { get; }
        Image FreeOnlineVideoConverterNormal { get; }
        Image FreeOnlineVideoConverterHover { get; }
        Image PhoneManagerNormal { get; }
        Image PhoneManagerHover { get; }
        Image LargeLogo { get; }

        Image ButtonAccountNormal { get; }
        Image ButtonAccountHover { get; }
        Image ButtonAccountDown { get; }

        Image ButtonMessageNormal { get; }
        Image ButtonMessageHover { get; }
        Image ButtonMessageDown { get; }

        Image ButtonMoreNormal { get; }
        Image ButtonMoreHover { get; }
        Image ButtonMoreDown { get; }

        Image MiSettingsNormal { get; }
        Image MiSettingsHover { get; }
        Image MiSettingsDown { get; }

        Image MiFeedbackNormal { get; }
        Image MiFeedbackHover { get; }
        Image MiFeedbackDown { get; }

        Image RecResumeNormal { get; }
        Image RecResumeHover { get; }
        Image RecResumeDown { get; }

        Image RecStopNormal { get; }
        Image RecStopHover { get; }
        Image RecStopDown { get; }

        /// <summary>
        /// A single default avatar image, with no state variants.
        /// </summary>
        Image AccountAvatarDefault { get; }


        Image ButtonVideoToShareNormal { get; }
        Image ButtonVideoToShareHover { get; }
        Image ButtonVideoToShareDown { get; }

        Image ButtonVideoToSaveNormal { get; }
        Image ButtonVideoToSaveHover { get; }
        Image ButtonVideoToSaveDown { get; }

        Image ButtonVideoToCloundNormal { get; }
        Image ButtonVideoToCloundHover { get; }
        Image ButtonVideoToCloundDown { get; }

        Image AccountTip { get; }

        Image InfoTipNormal { get; }
        Image InfoTipHover { get; }
        Image InfoTipDown { get; }

        Image PlayerTipArrow { get; }
        Image PlayerTipButton { get; }

        Image AccountLimit { get; }
        Image AccountRight { get; }
        Image AcoountLock { get; }

        /// <summary>
        /// The PlayerTip2 images are separate pieces (button, hand, two arrows and the two
        /// numerals), so each one can be positioned on its own.
        /// </summary>
        Image PlayerTip2Button { get; }
        Image PlayerTip2Hand { get; }
        Image PlayerTip2LeftArrow { get; }
        Image PlayerTip2RightArrow { get; }
        Image PlayerTip2One { get; }
        Image PlayerTip2Two { get; }

        Image CloudStorage { get; }
        #endregion
        #region Icon
        //////////////////////////////////Icon/////////////////////////////////////
        Icon AppIcon { get; }
        /// <summary>
        /// RecordingIcon and PausedIcon, like AppIcon, are System.Drawing.Icon rather than Image,
        /// so they can be assigned directly to Form.Icon or NotifyIcon.Icon in Windows Forms.
        /// </summary>
        Icon RecordingIcon { get; }
        Icon PausedIcon { get; }
        #endregion
    }

    namespace Edit
    {
        //represents the element that belongs to the EditControl
        //the IEditElementParent will provide the essential services for that element
        public interface IEditElementParent
        {
            /// <summary>
            /// event will be raised when the EditMode changed
            /// </summary>
            event EventHandler EditModeChanged;
            //another edit element is editing, so the interaction on this element is locked
            bool ElementLock { get; }

            /// <summary>
            /// CanUndo and CanRedo are read-only here. The element can query them, but this
            /// interface gives it no way to set them directly.
            /// </summary>
            bool CanUndo { get; }
            bool CanRedo { get; }

            /// <summary>
            /// edit region all in screen coordinate
            /// </summary>
            Rectangle EditRegion { get; }


            /// <summary>
            /// control region of the EditControl first editing point in screen coordinate
            /// </summary>
            Rectangle ControlRegion1 { get; }

            /// <summary>
            /// control region of the EditControl second editing point in screen coordinate
            /// </summary>
            Rectangle ControlRegion2 { get; }


            /// <summary>
            /// update the element display
            /// </summary>
            void UpdateShow();

            /// <summary>
            /// The element claiming the lock is passed in, so the parent knows which element holds
            /// it. CancelElementLock takes no argument, so the lock is released without naming its
            /// holder.
            /// </summary>
            void SetElementLock(EditElement lockingElement);

            void CancelElementLock();

            /// <summary>
            /// The canUndo flag is chosen per call, so the same method serves both additions that
            /// should enter the undo history and those that should not.
            /// </summary>
            void AddElement(EditElement element,bool canUndo);

            /// <summary>
            /// Mirrors AddElement and takes the same per-call canUndo flag.
            /// </summary>
            void RemoveElement(EditElement element,bool canUndo);

            /// <summary>
            /// remove all elements
            /// </summary>
            void RemoveAllElements(bool canUndo);

            /// <summary>
            /// Hands the parent a memento for a change that did not come through AddElement or
            /// RemoveElement. The parent can later call Restore on it to undo or redo that change.
            /// </summary>
            void MakeUndoable(IEditMemto memto);

            /// <summary>
            /// Takes no argument, so it drops the whole undo and redo history at once rather than
            /// single steps.
            /// </summary>
            void ClearUndoRedoState();

            /// <summary>
            /// Point means System.Drawing.Point through the alias, not the System.Windows.Point
            /// also imported. The result is in screen coordinates, like EditRegion and both control
            /// regions, so an element can compare its own points with them directly.
            /// </summary>
            Point PointToScreen(Point pt);
        }

        //represents the action that could be Undo-Redo
        public interface IEditMemto
        {
            /// <summary>
            /// Restore returns another IEditMemto, so restoring one state can hand back a memento
            /// that reverses it, letting undo and redo alternate on the same action.
            /// </summary>
            IEditMemto Restore();
        }
    }

    #endregion

    /// <summary>
    /// Has no access modifier, so it is internal to the assembly. It mixes read-only capability
    /// flags, settable options that shape what happens when recording finishes, and a few commands.
    /// </summary>
    interface IRecord
    {
        /// <summary>
        /// Get options of IRecord
        /// </summary>
        Rec.Option RecOptions { get; }

        /// <summary>
        /// Show or hide the toolbar
        /// </summary>
        bool HasToolbar { get; set; }

        /// <summary>
        /// Whether the IRecord has the moving gripper
        /// </summary>
        /// <remarks>
        /// If the IRecord need the user to drap the unsharp region to position it and then record, this 
        /// flag should be true, otherwise need to set it false.
        /// <para/>
        /// 如果IRecord需要用户拖动选中区域来定位后录制，此标志需要设置成True，否则需要设置成False
        /// </remarks>
        bool HasMovingGripper { get; }

        /// <summary>
        /// Whether the toolbar visible
        /// </summary>
        bool ToolbarVisible { get; }

        /// <summary>
        /// Whether bepress this interface, in the IRecord, if true,then hide its own toolbar, otherwise show toolbar and hide this interface
        /// </summary>
        bool IntersectInterface { get; }

        /// <summary>
        /// flag that need to show hotkey reminder
        /// </summary>
        bool NeedShowHotkeyReminder { get; }

        /// <summary>
        /// The only command here that reports an outcome; ShowToolbar, HideMovingGripper and
        /// MoveRecRegionToLocation all return nothing.
        /// </summary>
        bool DoRecording(); 
        /// <summary>
        /// Takes the desired visibility, so one method both shows and hides; ToolbarVisible reads
        /// the state back.
        /// </summary>
        void ShowToolbar(bool show);
        /// <summary>
        /// HasMovingGripper is get-only, so this call is the only change to the gripper that the
        /// interface offers.
        /// </summary>
        void HideMovingGripper();
        /// <summary>
        /// RunInBackground and ResotoreInterface both take effect when recording finishes, so they
        /// need to be set before then.
        /// </summary>
        bool RunInBackground { get; set; }            //Whether Run in the Background when finish recording
        bool ResotoreInterface { get; set; }           //Whether show this interface when finish recording
        /// <summary>
        /// A plain string rather than an enum, so any value can be assigned through this property.
        /// </summary>
        string FileFormat { get; set; }               //Specify the format of output file
        string ScreenDevice { get; set; } //screen record use screen device, webcam record use webcam short name
        /// <summary>
        /// An untyped object slot: whoever stores a value must know its type to cast it back.
        /// </summary>
        object Tag { get; set; }
        /// <summary>
        /// Takes separate x and y integers rather than a Point, and moves the record region to that
        /// location.
        /// </summary>
        void MoveRecRegionToLocation(int x, int y);
    }
}
