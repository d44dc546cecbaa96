/*
 * Supplies one fixed set of drawing colors and images through the IResTable members, so code
 * holding an IResTable reads its look from it instead of naming resources directly. Every member
 * is a get-only property with no backing field. Each color is built with Color.FromArgb, or taken
 * from a named Color, on every read. Each image or icon is whatever the matching ResourceOnline
 * member returns at that moment. The class keeps no state and needs no setup, so its members can
 * be read in any order, and several members return the same value.
 */
using System.Drawing;
using Zenvitor.OnlineRecorder.Resource;

namespace Zenvitor.OnlineRecorder
{
    partial class LargeCustomResTable : IResTable
    {
        /// <summary>
        /// Color.FromArgb with three arguments sets alpha to 255, so every three-argument color
        /// here is fully opaque. Equal channels of 51 give the gray 0xFF333333, the same value
        /// RecCtrlLeftBackColor returns, so the two must be edited together to stay matched.
        /// </summary>
        public Color ContentForeColor { get { return Color.FromArgb(51, 51, 51); } }
        /// <summary>
        /// Highlight text uses (21, 148, 215), or 0xFF1594D7. That is a blue close to, but not
        /// equal to, the (11, 144, 211) used by the progress, selection and countdown members
        /// further down, so any comparison by value treats them as different colors.
        /// </summary>
        public Color ContentHighlightForeColor { get { return Color.FromArgb(21, 148, 215); } }
        /// <summary>
        /// The main window header and the main window bottom both return the named Color.Black, so
        /// the window's top and bottom edges share one color unless one of the two getters is
        /// changed.
        /// </summary>
        public Color MainWinHeaderBackColor { get { return Color.Black; } }
        /// <summary>
        /// Header text is a light gray of 214 per channel, set against the black header background;
        /// lowering these channels toward 0 would shrink the contrast between the two.
        /// </summary>
        public Color MainWinHeaderForeColor { get { return Color.FromArgb(214, 214, 214); } }
        public Color MainWinBottomBackColor { get { return Color.Black; } }
        /// <summary>
        /// Popups pair a White background with Black text, the opposite arrangement to the main
        /// window header, whose light gray text sits on black.
        /// </summary>
        public Color PopupWinBackColor { get { return Color.White; } }
        public Color PopupWinForeColor { get { return Color.Black; } }
        /// <summary>
        /// The popup bottom panel's (230, 245, 252), or 0xFFE6F5FC, is a pale tint that differs
        /// from the plain White popup background by 25, 10 and 3 in red, green and blue.
        /// </summary>
        public Color PopupBottomPanelBackColor { get { return Color.FromArgb(230, 245, 252); } }
        /// <summary>
        /// The recording control returns White. Its left part uses the same (51, 51, 51) as
        /// ContentForeColor, and RecControlBacColor is a near-white 242 per channel, so the three
        /// surfaces stay distinct values.
        /// </summary>
        public System.Drawing.Color RecCtrlBackColor { get { return Color.White; } }
        public System.Drawing.Color RecCtrlLeftBackColor { get { return Color.FromArgb(51, 51, 51); } }
        public System.Drawing.Color RecControlBacColor { get { return Color.FromArgb(242, 242, 242); } }
        /// <summary>
        /// The checkbox hover color (13, 157, 214) is a near match of the shared blue (11, 144,
        /// 211), differing by 2, 13 and 3 in red, green and blue.
        /// </summary>
        public System.Drawing.Color CheckBoxHoverForeColor { get { return Color.FromArgb(13, 157, 214); } }
        /// <summary>
        /// Separators use 221 per channel normally and (12, 145, 212) when highlighted. The
        /// highlighted value is one step above the shared blue in each channel: 12 versus 11, 145
        /// versus 144, 212 versus 211.
        /// </summary>
        public System.Drawing.Color SeperatorColor { get { return Color.FromArgb(221, 221, 221); } }
        public System.Drawing.Color SeperatorHighlightColor { get { return Color.FromArgb(12, 145, 212); } }
        /// <summary>
        /// The edit control's top panel, triangle and separator colors are three pale blue-grays
        /// that no other member here returns, so they can be retuned without touching the recording
        /// or player colors.
        /// </summary>
        public Color EditCtrlTopPanelBackColor { get { return Color.FromArgb(215, 244, 250); } }
        public Color EditCtrlTriangleColor { get { return Color.FromArgb(208, 234, 247); } }
        public Color EditCtrlSeperatorColor { get { return Color.FromArgb(178, 193, 200); } }
        /// <summary>
        /// The progress track is 234 per channel, against a fill of (11, 144, 211).
        /// ProgressForeColor, SelectedRegionBorderColor, CDTextColor and
        /// PlayerProgressSelectedColor each build that same blue from their own three numbers
        /// rather than from a shared field, so changing the shade means editing all four.
        /// </summary>
        public System.Drawing.Color ProgressBackColor { get { return Color.FromArgb(234, 234, 234); } }
        public System.Drawing.Color ProgressForeColor { get { return Color.FromArgb(11, 144, 211); } }
        public System.Drawing.Color SelectedRegionBorderColor { get { return Color.FromArgb(11, 144, 211); } }
        public System.Drawing.Color CDTextColor { get { return Color.FromArgb(11, 144, 211); } }
        /// <summary>
        /// Total duration text is a mid gray of 153 per channel, or 0xFF999999, which is lighter
        /// than the 51-per-channel content text.
        /// </summary>
        public System.Drawing.Color PlayerTotalDurationColor { get { return Color.FromArgb(153, 153, 153); } }

        /// <summary>
        /// The player progress bar pairs a dark background of 69 per channel with a wave color of
        /// (106, 105, 110), only slightly lighter. The selected span uses the shared blue, and the
        /// current position uses White, the lightest of the four.
        /// </summary>
        public System.Drawing.Color PlayerProgressBackColor { get { return Color.FromArgb(69, 69, 69); } }
        public System.Drawing.Color PlayerProgressWaveColor { get { return Color.FromArgb(106, 105, 110); } }
        public System.Drawing.Color PlayerProgressSelectedColor { get { return Color.FromArgb(11, 144, 211); } }
        public System.Drawing.Color PlayerProgressCurrentColor { get { return Color.White; } }
        /// <summary>
        /// The members from here on return images. Each title bar button has Normal, Hover and Down
        /// getters mapped one-to-one onto ResourceOnline members sharing a min, max, restore or
        /// close stem, so a rename of a resource must be applied to all three states.
        /// </summary>
        public Image MainWinHeaderMinButtonNormal { get { return ResourceOnline.min_x2; } }
        public Image MainWinHeaderMinButtonHover { get { return ResourceOnline.min_hover_x2; } }
        public Image MainWinHeaderMinButtonDown { get { return ResourceOnline.min_down_x2; } }
        public Image MainWinHeaderMaxButtonNormal { get { return ResourceOnline.max_x2; } }
        public Image MainWinHeaderMaxButtonHover { get { return ResourceOnline.max_hover_x2; } }
        public Image MainWinHeaderMaxButtonDown { get { return ResourceOnline.max_down_x2; } }
        public Image MainWinHeaderRestoreButtonNormal { get { return ResourceOnline.restore_x2; } }
        public Image MainWinHeaderRestoreButtonHover { get { return ResourceOnline.restore_hover_x2; } }
        public Image MainWinHeaderRestoreButtonDown { get { return ResourceOnline.restore_down_x2; } }
        public Image MainWinHeaderCloseButtonNormal { get { return ResourceOnline.close_x2; } }
        public Image MainWinHeaderCloseButtonHover { get { return ResourceOnline.close_hover_x2; } }
        public Image MainWinHeaderCloseButtonDown { get { return ResourceOnline.close_down_x2; } }
        /// <summary>
        /// Popups get two close-button styles. Style2 takes its Normal image from
        /// close_black_normal and its Hover and Down images from close_red resources, so its
        /// resting image comes from a different resource family than its pointed and pressed ones.
        /// </summary>
        public Image PopupCloseButtonNormal { get { return ResourceOnline.window_close_x2; } }
        public Image PopupCloseButtonHover { get { return ResourceOnline.window_close_hover_x2; } }
        public Image PopupCloseButtonDown { get { return ResourceOnline.window_close_down_x2; } }
        public Image PopupCloseButtonStyle2Normal { get { return ResourceOnline.close_black_normal; } }
        public Image PopupCloseButtonStyle2Hover { get { return ResourceOnline.close_red_hover; } }
        public Image PopupCloseButtonStyle2Down { get { return ResourceOnline.close_red_down; } }
        /// <summary>
        /// Four tail images cover the bottom and top edges in white and blue, and each reads its
        /// own ResourceOnline entry with no image reused among the four.
        /// </summary>
        public Image PopupBottomTailWhite { get { return ResourceOnline.bottom_tail_white; } }
        public Image PopupBottomTailBlue { get { return ResourceOnline.bottom_tail_blue; } }
        public Image PopupTopTailWhite { get { return ResourceOnline.top_tail_white; } }
        public Image PopupTopTailBlue { get { return ResourceOnline.top_tail_blue; } }
        /// <summary>
        /// Reads the same top_tail_blue resource as PopupTopTailBlue, so replacing that resource
        /// changes both members.
        /// </summary>
        public System.Drawing.Image RecCtrlLeftArc { get { return ResourceOnline.top_tail_blue; } }
        /// <summary>
        /// Recording buttons follow the three-state pattern, with a triple each for start, pause,
        /// resume and stop. Start reads resources ending in _x2, while pause, resume and stop read
        /// resources ending in _2x, so the suffix must be copied exactly when adding a state.
        /// </summary>
        public Image RecStartNormal { get { return ResourceOnline.REC_x2; } }
        public Image RecStartHover { get { return ResourceOnline.REC_hover_x2; } }
        public Image RecStartDown { get { return ResourceOnline.REC_down_x2; } }
        public Image RecPauseNormal { get { return ResourceOnline.pauseRec_2x; } }
        public Image RecPauseHover { get { return ResourceOnline.pauseRec_hover_2x; } }
        public Image RecPauseDown { get { return ResourceOnline.pauseRec_down_2x; } }
        /// <summary>
        /// The type, audio and webcam choosers name their resources directly, so each spelling here
        /// must match a ResourceOnline member exactly; a mismatch fails at compile time, not at run
        /// time.
        /// </summary>
        public Image RecTypeChooseNormal { get { return ResourceOnline.select_display_x2; } }
        public Image RecTypeChooseHover { get { return ResourceOnline.select_display_hover_x2; } }
        public Image RecTypeChooseDown { get { return ResourceOnline.select_display_down_x2; } }
        public Image RecAudioChooseNormal { get { return ResourceOnline.micphone_set_x2; } }
        public Image RecAudioChooseHover { get { return ResourceOnline.micphone_set_hover_x2; } }
        public Image RecAudioChooseDown { get { return ResourceOnline.micphone_set_down_x2; } }
        public Image RecWebcamChooseNormal { get { return ResourceOnline.webcam_set_x2; } }
        public Image RecWebcamChooseHover { get { return ResourceOnline.webcam_set_hover_x2; } }
        public Image RecWebcamChooseDown { get { return ResourceOnline.webcam_set_down_x2; } }
        /// <summary>
        /// Entering and leaving fullscreen are separate triples, backed by fullscreen and orscreen
        /// resources, rather than one image reused for both modes.
        /// </summary>
        public Image RecFullscreenNormal { get { return ResourceOnline.fullscreen_x2; } }
        public Image RecFullscreenHover { get { return ResourceOnline.fullscreen_hover_x2; } }
        public Image RecFullscreenDown { get { return ResourceOnline.fullscreen_down_x2; } }
        public Image RecUnFullscreenNormal { get { return ResourceOnline.orscreen_x2; } }
        public Image RecUnFullscreenHover { get { return ResourceOnline.orscreen_hover_x2; } }
        public Image RecUnFullscreenDown { get { return ResourceOnline.orscreen_down_x2; } }
        /// <summary>
        /// Reads set_x2, set_hover_x2 and set_down_x2, the same three resources that
        /// MiSettingsNormal, MiSettingsHover and MiSettingsDown return further down, so the two
        /// settings buttons always show identical images.
        /// </summary>
        public Image RecSetNormal { get { return ResourceOnline.set_x2; } }
        public Image RecSetHover { get { return ResourceOnline.set_hover_x2; } }
        public Image RecSetDown { get { return ResourceOnline.set_down_x2; } }
        /// <summary>
        /// Adding, removing, showing and hiding the webcam are four separate triples, twelve
        /// getters in all, each pointing at its own resource.
        /// </summary>
        public Image RecAddCamNormal { get { return ResourceOnline.add_webcam_x2; } }
        public Image RecAddCamHover { get { return ResourceOnline.add_webcam_hover_x2; } }
        public Image RecAddCamDown { get { return ResourceOnline.add_webcam_down_x2; } }
        public Image RecRemoveCamNormal { get { return ResourceOnline.none_webcam_x2; } }
        public Image RecRemoveCamHover { get { return ResourceOnline.none_webcam_hover_x2; } }
        public Image RecRemoveCamDown { get { return ResourceOnline.none_webcam_down_x2; } }
        public Image RecShowCamNormal { get { return ResourceOnline.webcam_see_x2; } }
        public Image RecShowCamHover { get { return ResourceOnline.webcam_see_hover_x2; } }
        public Image RecShowCamDown { get { return ResourceOnline.webcam_see_down_x2; } }
        public Image RecHideCamNormal { get { return ResourceOnline.webcam_unsee_x2; } }
        public Image RecHideCamHover { get { return ResourceOnline.webcam_unsee_hover_x2; } }
        public Image RecHideCamDown { get { return ResourceOnline.webcam_unsee_down_x2; } }
        /// <summary>
        /// Edit, cancel and done complete the recording-control triples. Each follows the name,
        /// name_hover, name_down stem pattern with an _x2 ending.
        /// </summary>
        public Image RecEditNormal { get { return ResourceOnline.edit_x2; } }
        public Image RecEditHover { get { return ResourceOnline.edit_hover_x2; } }
        public Image RecEditDown { get { return ResourceOnline.edit_down_x2; } }
        public Image RecCancelNormal { get { return ResourceOnline.cancel_x2; } }
        public Image RecCancelHover { get { return ResourceOnline.cancel_hover_x2; } }
        public Image RecCancelDown { get { return ResourceOnline.cancel_down_x2; } }
        public Image RecDoneNormal { get { return ResourceOnline.done_x2; } }
        public Image RecDoneHover { get { return ResourceOnline.done_hover_x2; } }
        public Image RecDoneDown { get { return ResourceOnline.done_down_x2; } }
        /// <summary>
        /// The combo box arrow has only Normal and Hover members, and both return down_arrow_x2, so
        /// the arrow image is identical in the two states.
        /// </summary>
        public Image CboArrowNormal { get { return ResourceOnline.down_arrow_x2; } }
        public Image CboArrowHover { get { return ResourceOnline.down_arrow_x2; } }
        /// <summary>
        /// Reuses window_close_x2, the same image PopupCloseButtonNormal returns.
        /// </summary>
        public Image SelRegionMultiply { get { return ResourceOnline.window_close_x2; } }
        /// <summary>
        /// The display, webcam and iOS pickers have Normal and Hover images only, with no Down
        /// state, unlike the title bar and recording buttons.
        /// </summary>
        public Image DisplayNormal { get { return ResourceOnline.display_x2; } }
        public Image DisplayHover { get { return ResourceOnline.display_hover_x2; } }
        public Image WebcamNormal { get { return ResourceOnline.webcam_x2; } }
        public Image WebcamHover { get { return ResourceOnline.webcam_hover_x2; } }
        public Image iOSNormal { get { return ResourceOnline.ios_x2; } }
        public Image iOSHover { get { return ResourceOnline.ios_hover_x2; } }
        /// <summary>
        /// Checkbox images are chosen by checked state alone. This class has no hover image for
        /// checkboxes; the only hover member for them is CheckBoxHoverForeColor.
        /// </summary>
        public Image CheckBoxChecked { get { return ResourceOnline.chked_x2; } }
        public Image CheckBoxUnChecked { get { return ResourceOnline.chk_x2; } }
        /// <summary>
        /// The record and general option tabs have Normal and Hover only, while OptionsSet adds a
        /// Down image, making it the only three-state member of this group.
        /// </summary>
        public Image OptionsRecordSetNormal { get { return ResourceOnline.video_set_x2; } }
        public Image OptionsRecordSetHover { get { return ResourceOnline.video_set_hover_x2; } }
        public Image OptionsGeneralSetNormal { get { return ResourceOnline.gen_set_x2; } }
        public Image OptionsGeneralSetHover { get { return ResourceOnline.gen_set_hover_x2; } }
        public Image OptionsSetNormal { get { return ResourceOnline.opt_set_x2; } }
        public Image OptionsSetHover { get { return ResourceOnline.opt_set_hover_x2; } }
        public Image OptionsSetDown { get { return ResourceOnline.opt_set_down_x2; } }
        /// <summary>
        /// Editing tools come as Normal and Hover pairs. Several resource stems differ from their
        /// member names, such as square for Rect, marker_pen for Highlighter and font for Text, so
        /// trace a tool's image by member name rather than by resource name.
        /// </summary>
        public Image EditRectNormal { get { return ResourceOnline.square_x2; } }
        public Image EditRectHover { get { return ResourceOnline.square_hover_x2; } }
        public Image EditEllipseNormal { get { return ResourceOnline.ellipse_x2; } }
        public Image EditEllipseHover { get { return ResourceOnline.ellipse_hover_x2; } }
        public Image EditLineNormal { get { return ResourceOnline.line_x2; } }
        public Image EditLineHover { get { return ResourceOnline.line_hover_x2; } }
        public Image EditArrowNormal { get { return ResourceOnline.arrow_x2; } }
        public Image EditArrowHover { get { return ResourceOnline.arrow_hover_x2; } }
        public Image EditBrushNormal { get { return ResourceOnline.brush_x2; } }
        public Image EditBrushHover { get { return ResourceOnline.brush_hover_x2; } }
        public Image EditHighlighterNormal { get { return ResourceOnline.marker_pen_x2; } }
        public Image EditHighlighterHover { get { return ResourceOnline.marker_pen_hover_x2; } }
        public Image EditTextNormal { get { return ResourceOnline.font_x2; } }
        public Image EditTextHover { get { return ResourceOnline.font_hover_x2; } }
        public Image EditRedoNormal { get { return ResourceOnline.back_x2; } }
        public Image EditRedoHover { get { return ResourceOnline.back_hover_x2; } }
        public Image EditEraseNormal { get { return ResourceOnline.eraser_x2; } }
        public Image EditEraseHover { get { return ResourceOnline.eraser_hover_x2; } }
        /// <summary>
        /// The pen widths have one image each with no hover state, mapping the small, middle and
        /// large pen resources to Thin, Middle and Thick.
        /// </summary>
        public Image EditThin { get { return ResourceOnline.pen_small_x2; } }
        public Image EditMiddle { get { return ResourceOnline.pen_middle_x2; } }
        public Image EditThick { get { return ResourceOnline.pen_large_x2; } }
        public Image Question { get { return ResourceOnline.q_x2; } }
        /// <summary>
        /// The player's play button has two triples, plain and Sel, plus a pause triple read from
        /// video_stop resources. The class tracks no play or selection state, so the caller chooses
        /// which triple to read.
        /// </summary>
        public Image PlayerVideoPlayNormal { get { return ResourceOnline.video_play_x2; } }
        public Image PlayerVideoPlayHover { get { return ResourceOnline.video_play_hover_x2; } }
        public Image PlayerVideoPlayDown { get { return ResourceOnline.video_play_down_x2; } }
        public Image PlayerVideoPlaySelNormal { get { return ResourceOnline.video_play_sel_x2; } }
        public Image PlayerVideoPlaySelHover { get { return ResourceOnline.video_play_sel_hover_x2; } }
        public Image PlayerVideoPlaySelDown { get { return ResourceOnline.video_play_sel_down_x2; } }
        public Image PlayerVideoPauseNormal { get { return ResourceOnline.video_stop_x2; } }
        public Image PlayerVideoPauseHover { get { return ResourceOnline.video_stop_hover_x2; } }
        public Image PlayerVideoPauseDown { get { return ResourceOnline.video_stop_down_x2; } }
        public Image PlayerVideoSaveNormal { get { return ResourceOnline.video_save_x2; } }
        public Image PlayerVideoSaveHover { get { return ResourceOnline.video_save_hover_x2; } }
        public Image PlayerVideoSaveDown { get { return ResourceOnline.video_save_down_x2; } }
        public Image SaveVideoFileNormal { get { return ResourceOnline.save_as_x2; } }
        public Image SaveVideoFileHover { get { return ResourceOnline.save_as_hover_x2; } }
        public Image SaveGifFileNormal { get { return ResourceOnline.gif_x2; } }
        public Image SaveGifFileHover { get { return ResourceOnline.gif_hover_x2; } }
        public Image ToEditorNormal { get { return ResourceOnline.edit_video_x2; } }
        public Image ToEditorHover { get { return ResourceOnline.edit_video_hover_x2; } }
        public Image UploadToShowmoreNormal { get { return ResourceOnline.showmore_x2; } }
        public Image UploadToShowmoreHover { get { return ResourceOnline.showmore_hover_x2; } }
        public Image UploadToYouTubeNormal { get { return ResourceOnline.YouTube_x2; } }
        public Image UploadToYouTubeHover { get { return ResourceOnline.YouTube_hover_x2; } }
        public Image UploadToVimeoNormal { get { return ResourceOnline.Vimeo_x2; } }
        public Image UploadToVimeoHover { get { return ResourceOnline.Vimeo_hover_x2; } }
        public Image UploadToGoogleDriveNormal { get { return ResourceOnline.Google_x2; } }
        public Image UploadToGoogleDriveHover { get { return ResourceOnline.Google_hover_x2; } }
        public Image UploadToDropoxNormal { get { return ResourceOnline.Dropbox_x2; } }
        public Image UploadToDropoxHover { get { return ResourceOnline.Dropbox_hover_x2; } }
        public Image UploadToQGenNormal { get { return ResourceOnline.qgen_x2; } }
        public Image UploadToQGenHover { get { return ResourceOnline.qgen_hover_x2; } }
        /// <summary>
        /// The saving, saved and OK status images are single images with no hover or down variant,
        /// unlike the file actions that follow, which are Normal and Hover pairs.
        /// </summary>
        public Image VideoFileSaving { get { return ResourceOnline.saved_x2; } }
        public Image VideoFileSaved { get { return ResourceOnline.videoSaved_2x; } }
        public Image VideoFileOK { get { return ResourceOnline.ok_done_x2; } }
        public Image VideoFilePlayVideoNormal { get { return ResourceOnline.paly_video_x2; } }
        public Image VideoFilePlayVideoHover { get { return ResourceOnline.paly_video_hover_x2; } }
        public Image VideoFileUploadToCloudNormal { get { return ResourceOnline.videoClound2_2x; } }
        public Image VideoFileUploadToCloudHover { get { return ResourceOnline.videoClound2_hover_2x; } }
        public Image VideoFileEditVideoNormal { get { return ResourceOnline.edit_video_file_x2; } }
        public Image VideoFileEditVideoHover { get { return ResourceOnline.edit_video_file_hover_x2; } }
        public Image VideoFileBrowseFileNormal { get { return ResourceOnline.open_fold_x2; } }
        public Image VideoFileBrowseFileHover { get { return ResourceOnline.open_fold_hover_x2; } }
        public Image VideoFileCopyPathNormal { get { return ResourceOnline.copy_path_x2; } }
        public Image VideoFileCopyPathHover { get { return ResourceOnline.copy_path_hover_x2; } }
        public Image VideoFileViewNormal { get { return ResourceOnline.view_x2; } }
        public Image VideoFileViewHover { get { return ResourceOnline.view_hover_x2; } }
        /// <summary>
        /// The horizontal volume slider draws on four single images, a background, a back bar, a
        /// fore bar and a thumb, none of which has a hover variant.
        /// </summary>
        public Image HVolumeBackground { get { return ResourceOnline.volumn1_x2; } }
        public Image HVolumeBackBar { get { return ResourceOnline.volumn_bar1_x2; } }
        public Image HVolumeForeBar { get { return ResourceOnline.volumn_bar2_x2; } }
        public Image HVolumeThumb { get { return ResourceOnline.volumn_control_x2; } }
        /// <summary>
        /// The region sizing grippers use the compass names of the standard resize cursors, ALL,
        /// WE, NS, NESW and NWSE. NESW reads angle2 and NWSE reads angle1, so the numbers in the
        /// resource names run opposite to the member order.
        /// </summary>
        public Image RegionSizingGripperALL { get { return ResourceOnline.mouse_middle_x2; } }
        public Image RegionSizingGripperWE { get { return ResourceOnline.left_right_x2; } }
        public Image RegionSizingGripperNS { get { return ResourceOnline.top_bottom_x2; } }
        public Image RegionSizingGripperNESW { get { return ResourceOnline.angle2_x2; } }
        public Image RegionSizingGripperNWSE { get { return ResourceOnline.angle1_x2; } }
        public Image CountDownBack { get { return ResourceOnline.count_down_x2; } }
        public Image CountDownEye { get { return ResourceOnline.count_down_y_x2; } }
        /// <summary>
        /// The message box images cover error, question, warning and info. MessageBoxQuestion2 adds
        /// a second question image read from a resource ending in _2x rather than _x2.
        /// </summary>
        public Image MessageBoxError { get { return ResourceOnline.msgbox_error_x2; } }
        public Image MessageBoxQuestion { get { return ResourceOnline.msgbox_question_x2; } }
        public Image MessageBoxWarn { get { return ResourceOnline.msgbox_warn_x2; } }
        public Image MessageBoxInfo { get { return ResourceOnline.msgbox_info_x2; } }
        public Image MessageBoxQuestion2 { get { return ResourceOnline.question2_2x; } }
        public Image FontLabel { get { return ResourceOnline.font_label_x2; } }
        /// <summary>
        /// The player selection grippers have Normal and Hover images for the start and end ends,
        /// read from left_dot and right_dot resources.
        /// </summary>
        public Image PlayerSelectGripperStartNormal { get { return ResourceOnline.left_dot_2x; } }
        public Image PlayerSelectGripperStartHover { get { return ResourceOnline.left_dot_hover_2x; } }
        public Image PlayerSelectGripperEndNormal { get { return ResourceOnline.right_dot_2x; } }
        public Image PlayerSelectGripperEndHover { get { return ResourceOnline.right_dot_hover_2x; } }
        public Image ConnectWebcam { get { return ResourceOnline.connect_webcam_x2; } }
        public Image ButtonSelectFolderNormal { get { return ResourceOnline.select_folder_x2; } }
        public Image ButtonSelectFolderHover { get { return ResourceOnline.select_folder_hover_x2; } }
        public Image ButtonSelectFolderDown { get { return ResourceOnline.select_folder_down_x2; } }
        public Image ButtonOpenFolderNormal { get { return ResourceOnline.open_folder_x2; } }
        public Image ButtonOpenFolderHover { get { return ResourceOnline.open_folder_hover_x2; } }
        public Image ButtonOpenFolderDown { get { return ResourceOnline.open_folder_down_x2; } }
        /// <summary>
        /// The cursor images read resources named only nesw, nwse, ns and we, with no suffix. They
        /// are separate images from the RegionSizingGripper members above, which cover the same
        /// four directions from _x2 resources.
        /// </summary>
        public Image CursorSizeNESW { get { return ResourceOnline.nesw; } }
        public Image CursorSizeNWSE { get { return ResourceOnline.nwse; } }
        public Image CursorSizeNS { get { return ResourceOnline.ns; } }
        public Image CursorSizeWE { get { return ResourceOnline.we; } }
        public Image RegionMoveBack { get { return ResourceOnline.region_moving; } }
        public Image NoSound { get { return ResourceOnline.no_sound_x2; } }
        public Image ToolFormGripper { get { return ResourceOnline.move_x2; } }
        #region ---- 任务栏图标 ----
        /// <summary>
        /// The notify icon menu has one image per item, with no hover or down states. The support
        /// and about items read resources without the bar_ prefix that the other five use.
        /// </summary>
        public Image NotifyIconMenuStart { get { return ResourceOnline.bar_start_x2; } }
        public Image NotifyIconMenuStop { get { return ResourceOnline.bar_stop_x2; } }
        public Image NotifyIconMenuPause { get { return ResourceOnline.bar_pause_x2; } }
        public Image NotifyIconMenuToolbar { get { return ResourceOnline.bar_toolbar_x2; } }
        public Image NotifyIconMenuSupport { get { return ResourceOnline.support_x2; } }
        public Image NotifyIconMenuAbout { get { return ResourceOnline.about_x2; } }
        public Image NotifyIconMenuExit { get { return ResourceOnline.bar_exit_x2; } }
        #endregion
        /// <summary>
        /// The player's fullscreen toggles use all_screen and screen_in triples, separate from the
        /// recording bar's fullscreen and orscreen triples, so either set can be restyled without
        /// touching the other.
        /// </summary>
        public Image ButtonFullscreenPlayNormal { get { return ResourceOnline.all_screen_x2; } }
        public Image ButtonFullscreenPlayHover { get { return ResourceOnline.all_screen_hover_x2; } }
        public Image ButtonFullscreenPlayDown { get { return ResourceOnline.all_screen_down_x2; } }
        public Image ButtonUnFullscreenPlayNormal { get { return ResourceOnline.screen_in_x2; } }
        public Image ButtonUnFullscreenPlayHover { get { return ResourceOnline.screen_in_hover_x2; } }
        public Image ButtonUnFullscreenPlayDown { get { return ResourceOnline.screen_in_down_x2; } }
        public Image ButtonHelperNormal { get { return ResourceOnline.help_x2; } }
        public Image ButtonHelperHover { get { return ResourceOnline.help_hover_x2; } }
        public Image ButtonHelperDown { get { return ResourceOnline.help_down_x2; } }
        public Image ButtonAppsNormal { get { return ResourceOnline.apps_x2; } }
        public Image ButtonAppsHover { get { return ResourceOnline.apps_hover_x2; } }
        public Image ButtonAppsDown { get { return ResourceOnline.apps_down_x2; } }
        /// <summary>
        /// Reads btn_min resources, which are distinct from the min resources behind
        /// MainWinHeaderMinButton, so the two minimize buttons share no images.
        /// </summary>
        public Image ButtonMinNormal { get { return ResourceOnline.btn_min_x2; } }
        public Image ButtonMinHover { get { return ResourceOnline.btn_min_hover_x2; } }
        public Image ButtonMinDown { get { return ResourceOnline.btn_min_down_x2; } }
        public Image HotFire { get { return ResourceOnline.fire_x2; } }
        /// <summary>
        /// Five Normal and Hover pairs run from FreeScreenCapture to PhoneManager, and each pair
        /// reads its own resources.
        /// </summary>
        public Image FreeScreenCaptureNormal { get { return ResourceOnline.Screen_Capture_x2; } }
        public Image FreeScreenCaptureHover { get { return ResourceOnline.Screen_Capture_hover_x2; } }
        public Image FreeOnlineAudioRecorderNormal { get { return ResourceOnline.free_audio_recorder_x2; } }
        public Image FreeOnlineAudioRecorderHover { get { return ResourceOnline.free_audio_recorder_hover_x2; } }
        public Image FreeOnlineVideoDownloaderNormal { get { return ResourceOnline.Onlinevideodownload_x2; } }
        public Image FreeOnlineVideoDownloaderHover { get { return ResourceOnline.Onlinevideodownload_hover_x2; } }
        public Image FreeOnlineVideoConverterNormal { get { return ResourceOnline.Onlinevideoconvert_x2; } }
        public Image FreeOnlineVideoConverterHover { get { return ResourceOnline.Onlinevideoconvert_hover_x2; } }
        public Image PhoneManagerNormal { get { return ResourceOnline.phonemanage_x2; } }
        public Image PhoneManagerHover { get { return ResourceOnline.phonemanage_hover_x2; } }
        /// <summary>
        /// Like the cursor and tail images, this reads a resource with neither an _x2 nor a _2x
        /// suffix.
        /// </summary>
        public Image LargeLogo { get { return ResourceOnline.logo256; } }

        /// <summary>
        /// The account, message and more buttons are three-state triples built on resources ending
        /// in _2x.
        /// </summary>
        public Image ButtonAccountNormal { get { return ResourceOnline.account_2x; } }
        public Image ButtonAccountHover { get { return ResourceOnline.account_hover_2x; } }
        public Image ButtonAccountDown { get { return ResourceOnline.account_down_2x; } }
        public Image ButtonMessageNormal { get { return ResourceOnline.message_2x; } }
        public Image ButtonMessageHover { get { return ResourceOnline.message_hover_2x; } }
        public Image ButtonMessageDown { get { return ResourceOnline.message_down_2x; } }
        public Image ButtonMoreNormal { get { return ResourceOnline.more_2x; } }
        public Image ButtonMoreHover { get { return ResourceOnline.more_hover_2x; } }
        public Image ButtonMoreDown { get { return ResourceOnline.more_down_2x; } }
        public Image MiSettingsNormal { get { return ResourceOnline.set_x2; } }
        public Image MiSettingsHover { get { return ResourceOnline.set_hover_x2; } }
        public Image MiSettingsDown { get { return ResourceOnline.set_down_x2; } }
        public Image MiFeedbackNormal { get { return ResourceOnline.feedback_2x; } }
        public Image MiFeedbackHover { get { return ResourceOnline.feedback_hover_2x; } }
        public Image MiFeedbackDown { get { return ResourceOnline.feedback_down_2x; } }

        public Image RecResumeNormal { get { return ResourceOnline.resumeRec_2x; } }
        public Image RecResumeHover { get { return ResourceOnline.resumeRec_hover_2x; } }
        public Image RecResumeDown { get { return ResourceOnline.resumeRec_down_2x; } }

        public Image RecStopNormal { get { return ResourceOnline.stopRec_2x; } }
        public Image RecStopHover { get { return ResourceOnline.stopRec_hover_2x; } }
        public Image RecStopDown { get { return ResourceOnline.stopRec_down_2x; } }

        public Image AccountAvatarDefault { get { return ResourceOnline.cute_avatar_2x; } }

        /// <summary>
        /// Share, save and cloud are three-state triples. The cloud members spell Clound while
        /// their resources read videoToCloud, so a text search for one spelling misses the other.
        /// </summary>
        public Image ButtonVideoToShareNormal { get { return ResourceOnline.videoToShare_2x; } }
        public Image ButtonVideoToShareHover { get { return ResourceOnline.videoToShare_hover_2x; } }
        public Image ButtonVideoToShareDown { get { return ResourceOnline.videoToShare_down_2x; } }
        public Image ButtonVideoToSaveNormal { get { return ResourceOnline.videoToSave_2x; } }
        public Image ButtonVideoToSaveHover { get { return ResourceOnline.videoToSave_hover_2x; } }
        public Image ButtonVideoToSaveDown { get { return ResourceOnline.videoToSave_down_2x; } }
        public Image ButtonVideoToCloundNormal { get { return ResourceOnline.videoToCloud_2x; } }
        public Image ButtonVideoToCloundHover { get { return ResourceOnline.videoToCloud_hover_2x; } }
        public Image ButtonVideoToCloundDown { get { return ResourceOnline.videoToCloud_down_2x; } }

        public Image AccountTip { get { return ResourceOnline.account_tip_2x; } }
        /// <summary>
        /// InfoTip is the only three-state group among the tip members; the account and player tip
        /// images around it are all single images.
        /// </summary>
        public Image InfoTipNormal { get { return ResourceOnline.info_2x; } }
        public Image InfoTipHover { get { return ResourceOnline.info_hover_2x; } }
        public Image InfoTipDown { get { return ResourceOnline.info_down_2x; } }

        public Image PlayerTipArrow { get { return ResourceOnline.playerTipArrow_2x; } }
        public Image PlayerTipButton { get { return ResourceOnline.playerTipButton_2x; } }
        public Image AccountLimit { get { return ResourceOnline.account_limit_2x; } }
        public Image AccountRight { get { return ResourceOnline.account_right_2x; } }
        /// <summary>
        /// Reads account_trial_2x, so the member name and the resource stem differ, and tracing
        /// this image needs both names.
        /// </summary>
        public Image AcoountLock { get { return ResourceOnline.account_trial_2x; } }
        /// <summary>
        /// The second player tip set is six single images: a button, a hand, left and right arrows,
        /// and two numbered tips.
        /// </summary>
        public Image PlayerTip2Button { get { return ResourceOnline.iSee_2x; } }
        public Image PlayerTip2Hand { get { return ResourceOnline.handtip_2x; } }
        public Image PlayerTip2LeftArrow { get { return ResourceOnline.tiparrowleft_2x; } }
        public Image PlayerTip2RightArrow { get { return ResourceOnline.tiparrowright_2x; } }
        public Image PlayerTip2One { get { return ResourceOnline.tip1_2x; } }
        public Image PlayerTip2Two { get { return ResourceOnline.tip2_2x; } }

        public Image CloudStorage { get { return ResourceOnline.cloudStorage_2x; } }

        /// <summary>
        /// The last three members return Icon rather than Image. These are distinct System.Drawing
        /// types, so these members cannot be swapped with the Image members above without a
        /// conversion.
        /// </summary>
        public Icon AppIcon { get { return ResourceOnline.ico_online_recorder; } }
        public Icon RecordingIcon { get { return ResourceOnline.ico_recording; } }
        public Icon PausedIcon { get { return ResourceOnline.ico_paused; } }
    }
}
