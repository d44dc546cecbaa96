/*
 * Supplies the recorder's default look through IResTable, grouped into text and chrome colors,
 * edit-area and player colors, control images, and window icons. Color members build their value
 * on each get, either from a literal RGB triple or from a named System.Drawing color. Image and
 * icon members return a ResourceOnline property directly, with nothing added between. No member
 * takes input or reads another member, so callers can read them in any order. Button images come
 * as Normal and Hover entries, many also with Down, and their resource names usually add _hover
 * and _down to a shared base name.
 */
using Zenvitor.Common;
using Zenvitor.OnlineRecorder.Resource;
using System.Drawing;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Default theme table: every member returns a fixed Color or an entry from ResourceOnline and
    /// holds no state, so a variant theme can implement IResTable with other values without
    /// touching the controls that read them.
    /// </summary>
    partial class NormalCustomResTable : IResTable
    {
        #region IResTable 成员字体与色彩

        /// <summary>
        /// Every FromArgb call in this class takes three arguments, so each color is fully opaque
        /// (alpha 255). Pass four arguments if a translucent color is ever needed.
        /// </summary>
        public Color ContentForeColor
        {
            // Same RGB as RecCtrlLeftBackColor. The two are kept as separate literals, so changing
            // one does not change the other.
            get { return Color.FromArgb(51,51,51); }
        }

        /// <summary>
        /// 21,148,215 (#1594D7) differs from the 11,144,211 accent by 10, 4 and 4 on the three
        /// channels. The two blues look nearly the same on screen but never compare equal, so a
        /// check against one will not match the other.
        /// </summary>
        public Color ContentHighlightForeColor
        {
            get { return Color.FromArgb(21, 148, 215); }
        }

        /// <summary>
        /// This is the named Color.Black, not FromArgb(0,0,0). The two have the same ARGB, but
        /// System.Drawing's Color == and Equals also compare known-color and name state, so
        /// Color.Black == Color.FromArgb(0,0,0) is false. Compare with ToArgb() when only the pixel
        /// value matters.
        /// </summary>
        public Color MainWinHeaderBackColor
        {
            get { return Color.Black; }
        }

        /// <summary>
        /// 214,214,214 (#D6D6D6) is the light gray drawn on the black header. The two header colors
        /// are separate literals, so making the header background light also needs this value
        /// changed.
        /// </summary>
        public Color MainWinHeaderForeColor
        {
            get { return Color.FromArgb(214, 214, 214); }
        }

        /// <summary>
        /// This returns the same named Color.Black as MainWinHeaderBackColor. Because both are
        /// known colors, they do compare equal with ==, unlike two FromArgb triples compared with a
        /// named color.
        /// </summary>
        public Color MainWinBottomBackColor
        {
            get { return Color.Black; }
        }

        /// <summary>
        /// PopupWinBackColor and RecCtrlBackColor both return the named Color.White. Together with
        /// the Black of PopupWinForeColor, this gives popup text black on white.
        /// </summary>
        public Color PopupWinBackColor
        {
            get { return Color.White; }
        }

        public Color PopupWinForeColor
        {
            get { return Color.Black; }
        }

        /// <summary>
        /// 230,245,252 (#E6F5FC) is a pale blue. It is close to white but is its own literal,
        /// separate from the white of PopupWinBackColor.
        /// </summary>
        public Color PopupBottomPanelBackColor
        {
            get { return Color.FromArgb(230, 245, 252); }
        }

        public Color RecCtrlBackColor
        {
            get { return Color.White; }
        }

        public Color RecCtrlLeftBackColor
        {
            // Shares 51,51,51 with ContentForeColor. Edit both if the dark gray is meant to stay
            // uniform.
            get { return Color.FromArgb(51,51,51); }
        }

        /// <summary>
        /// RecControlBacColor is a separate member from RecCtrlBackColor (White) and returns
        /// 242,242,242 (#F2F2F2). The names are close, so check which one a control reads before
        /// changing either.
        /// </summary>
        public Color RecControlBacColor
        {
            get { return Color.FromArgb(242, 242, 242); }
        }

        public Color CheckBoxHoverForeColor
        {
            // This blue is close to SeperatorHighlightColor and the 11,144,211 accent but not
            // equal to either, so a search for one value will not find the others.
            get { return Color.FromArgb(13, 157, 214); }
        }

        /// <summary>
        /// SeperatorColor is a neutral 221 gray (#DDDDDD). SeperatorHighlightColor below is the
        /// blue alternative, and each is read on its own.
        /// </summary>
        public Color SeperatorColor
        {
            get { return Color.FromArgb(221, 221, 221); }
        }

        public Color SeperatorHighlightColor
        {
            // 12,145,212 (#0C91D4) is one step off the 11,144,211 accent on every channel. Both ==
            // and ToArgb() treat them as different colors.
            get { return Color.FromArgb(12, 145, 212); }
        }

        #endregion

        #region IResTable 成员编辑区颜色

        /// <summary>
        /// 215,244,250 (#D7F4FA) opens the edit-area colors. Like the colors above, it is fully
        /// opaque because FromArgb gets three arguments.
        /// </summary>
        public Color EditCtrlTopPanelBackColor
        {
            get { return Color.FromArgb(215, 244, 250); }
        }

        /// <summary>
        /// 208,234,247 (#D0EAF7) differs from EditCtrlTopPanelBackColor by 7, 10 and 3 on the
        /// channels. The two are close but separate values.
        /// </summary>
        public Color EditCtrlTriangleColor
        {
            get { return Color.FromArgb(208, 234, 247); }
        }

        /// <summary>
        /// 178,193,200 (#B2C1C8) is a blue-gray, darker than both edit panel colors above.
        /// </summary>
        public Color EditCtrlSeperatorColor
        {
            get { return Color.FromArgb(178, 193, 200); }
        }

        /// <summary>
        /// ProgressBackColor and ProgressForeColor form a pair: light gray 234,234,234 (#EAEAEA)
        /// against the 11,144,211 accent.
        /// </summary>
        public Color ProgressBackColor
        {
            get { return Color.FromArgb(234, 234, 234); }
        }

        /// <summary>
        /// The accent 11,144,211 is repeated as a literal here and in SelectedRegionBorderColor,
        /// CDTextColor and PlayerProgressSelectedColor. A change to the accent must be made in all
        /// four places.
        /// </summary>
        public Color ProgressForeColor
        {
            // In hex the accent is #0B90D3. Since alpha is 255, ToArgb() gives 0xFF0B90D3.
            get { return Color.FromArgb(11, 144, 211); }
        }

        public Color SelectedRegionBorderColor
        {
            get { return Color.FromArgb(11, 144, 211); }
        }

        public Color CDTextColor
        {
            get { return Color.FromArgb(11, 144, 211); }
        }

        /// <summary>
        /// 153,153,153 (#999999) sits between the 51 gray of ContentForeColor and the 221 gray of
        /// SeperatorColor.
        /// </summary>
        public Color PlayerTotalDurationColor
        {
            get { return Color.FromArgb(153, 153, 153); }
        }

        /// <summary>
        /// The player bar colors form a dark set: background 69,69,69 (#454545), wave 106,105,110
        /// (#6A696E), selection in the accent, and current position in white.
        /// </summary>
        public Color PlayerProgressBackColor
        {
            get { return Color.FromArgb(69, 69, 69); }
        }

        /// <summary>
        /// The blue channel, 110, is 4 to 5 above red and green, so this is a slightly cool gray
        /// rather than a neutral one. A single repeated value such as 106,106,106 would not give
        /// the same color.
        /// </summary>
        public Color PlayerProgressWaveColor
        {
            get { return Color.FromArgb(106, 105, 110); }
        }

        public Color PlayerProgressSelectedColor
        {
            get { return Color.FromArgb(11, 144, 211); }
        }

        public Color PlayerProgressCurrentColor
        {
            // White marks the current playback position, so it stands out against the dark
            // PlayerProgressBackColor (69,69,69).
            get { return Color.White; }
        }

        #endregion

        #region IResTable 成员控件图片

        /// <summary>
        /// Each image getter returns the ResourceOnline property as is, with no caching, null check
        /// or try block here. Whatever that property returns or throws reaches the caller
        /// unchanged.
        /// </summary>
        public Image MainWinHeaderMinButtonNormal
        {
            get { return ResourceOnline.min; }
        }

        public Image MainWinHeaderMinButtonHover
        {
            get { return ResourceOnline.min_hover; }
        }

        public Image MainWinHeaderMinButtonDown
        {
            get { return ResourceOnline.min_down; }
        }

        /// <summary>
        /// Max and Restore are separate triples, max* and restore*. A header that shows one or the
        /// other needs both sets kept in matching style.
        /// </summary>
        public Image MainWinHeaderMaxButtonNormal
        {
            get { return ResourceOnline.max; }
        }

        public Image MainWinHeaderMaxButtonHover
        {
            get { return ResourceOnline.max_hover; }
        }

        public Image MainWinHeaderMaxButtonDown
        {
            get { return ResourceOnline.max_down; }
        }

        public Image MainWinHeaderRestoreButtonNormal
        {
            get { return ResourceOnline.restore; }
        }

        public Image MainWinHeaderRestoreButtonHover
        {
            get { return ResourceOnline.restore_hover; }
        }

        public Image MainWinHeaderRestoreButtonDown
        {
            get { return ResourceOnline.restore_down; }
        }

        /// <summary>
        /// The main window close triple reads close*, while the popup close triple reads
        /// window_close*. They are different images, so restyling one close button leaves the other
        /// as it was.
        /// </summary>
        public Image MainWinHeaderCloseButtonNormal
        {
            get { return ResourceOnline.close; }
        }

        public Image MainWinHeaderCloseButtonHover
        {
            get { return ResourceOnline.close_hover; }
        }

        public Image MainWinHeaderCloseButtonDown
        {
            get { return ResourceOnline.close_down; }
        }

        public Image PopupCloseButtonNormal
        {
            get { return ResourceOnline.window_close; }
        }

        public Image PopupCloseButtonHover
        {
            get { return ResourceOnline.window_close_hover; }
        }

        public Image PopupCloseButtonDown
        {
            get { return ResourceOnline.window_close_down; }
        }

        /// <summary>
        /// Style2 breaks the base_hover/base_down naming. Normal reads close_black_normal, while
        /// Hover and Down read close_red_hover and close_red_down, so the normal state comes from a
        /// different base name than the other two.
        /// </summary>
        public Image PopupCloseButtonStyle2Normal
        {
            get { return ResourceOnline.close_black_normal; }
        }

        public Image PopupCloseButtonStyle2Hover
        {
            get { return ResourceOnline.close_red_hover; }
        }

        public Image PopupCloseButtonStyle2Down
        {
            get { return ResourceOnline.close_red_down; }
        }

        /// <summary>
        /// The four popup tail images cover two positions, bottom and top, in two colors, white and
        /// blue. Each one is a separate resource.
        /// </summary>
        public Image PopupBottomTailWhite
        {
            get { return ResourceOnline.bottom_tail_white; }
        }

        public Image PopupBottomTailBlue
        {
            get { return ResourceOnline.bottom_tail_blue; }
        }

        public Image PopupTopTailWhite
        {
            get { return ResourceOnline.top_tail_white; }
        }

        public Image PopupTopTailBlue
        {
            get { return ResourceOnline.top_tail_blue; }
        }

        /// <summary>
        /// Returns the same resource as PopupTopTailBlue rather than an image of its own. Replacing
        /// top_tail_blue changes both the record control's left edge and the popup tail.
        /// </summary>
        public Image RecCtrlLeftArc
        {
            get { return ResourceOnline.top_tail_blue; }
        }
        /// <summary>
        /// The start triple uses the upper-case base REC. Member access in C# is case-sensitive, so
        /// REC_hover and REC_down must keep that case.
        /// </summary>
        public Image RecStartNormal
        {
            get { return ResourceOnline.REC; }
        }

        public Image RecStartHover
        {
            get { return ResourceOnline.REC_hover; }
        }

        public Image RecStartDown
        {
            get { return ResourceOnline.REC_down; }
        }

        /// <summary>
        /// This is the recording pause (pauseRec*), separate from PlayerVideoPause* further down.
        /// RecResume* and RecStop* complete this set near the end of the region.
        /// </summary>
        public Image RecPauseNormal
        {
            get { return ResourceOnline.pauseRec; }
        }

        public Image RecPauseHover
        {
            get { return ResourceOnline.pauseRec_hover; }
        }

        public Image RecPauseDown
        {
            get { return ResourceOnline.pauseRec_down; }
        }

        /// <summary>
        /// Recording type, audio and webcam choosers read select_display*, micphone_set* and
        /// webcam_set*. Each keeps the base, _hover, _down naming.
        /// </summary>
        public Image RecTypeChooseNormal
        {
            get { return ResourceOnline.select_display; }
        }

        public Image RecTypeChooseHover
        {
            get { return ResourceOnline.select_display_hover; }
        }

        public Image RecTypeChooseDown
        {
            get { return ResourceOnline.select_display_down; }
        }

        public Image RecAudioChooseNormal
        {
            get { return ResourceOnline.micphone_set; }
        }

        public Image RecAudioChooseHover
        {
            get { return ResourceOnline.micphone_set_hover; }
        }

        public Image RecAudioChooseDown
        {
            get { return ResourceOnline.micphone_set_down; }
        }

        public Image RecWebcamChooseNormal
        {
            get { return ResourceOnline.webcam_set; }
        }

        public Image RecWebcamChooseHover
        {
            get { return ResourceOnline.webcam_set_hover; }
        }

        public Image RecWebcamChooseDown
        {
            get { return ResourceOnline.webcam_set_down; }
        }

        /// <summary>
        /// The recorder's full-screen toggle uses fullscreen* and orscreen*. The player's toggle,
        /// ButtonFullscreenPlay* and ButtonUnFullscreenPlay*, reads all_screen* and screen_in*, so
        /// the two toggles can be restyled independently.
        /// </summary>
        public Image RecFullscreenNormal
        {
            get { return ResourceOnline.fullscreen; }
        }

        public Image RecFullscreenHover
        {
            get { return ResourceOnline.fullscreen_hover; }
        }

        public Image RecFullscreenDown
        {
            get { return ResourceOnline.fullscreen_down; }
        }

        public Image RecUnFullscreenNormal
        {
            get { return ResourceOnline.orscreen; }
        }

        public Image RecUnFullscreenHover
        {
            get { return ResourceOnline.orscreen_hover; }
        }

        public Image RecUnFullscreenDown
        {
            get { return ResourceOnline.orscreen_down; }
        }

        public Image RecSetNormal
        {
            get { return ResourceOnline.set; }
        }

        public Image RecSetHover
        {
            get { return ResourceOnline.set_hover; }
        }

        public Image RecSetDown
        {
            get { return ResourceOnline.set_down; }
        }

        /// <summary>
        /// Add and remove webcam read add_webcam* and none_webcam*. Show and hide below read
        /// webcam_see* and webcam_unsee*, so the four webcam actions use four separate triples.
        /// </summary>
        public Image RecAddCamNormal
        {
            get { return ResourceOnline.add_webcam; }
        }

        public Image RecAddCamHover
        {
            get { return ResourceOnline.add_webcam_hover; }
        }

        public Image RecAddCamDown
        {
            get { return ResourceOnline.add_webcam_down; }
        }

        public Image RecRemoveCamNormal
        {
            get { return ResourceOnline.none_webcam; }
        }

        public Image RecRemoveCamHover
        {
            get { return ResourceOnline.none_webcam_hover; }
        }

        public Image RecRemoveCamDown
        {
            get { return ResourceOnline.none_webcam_down; }
        }

        public Image RecShowCamNormal
        {
            get { return ResourceOnline.webcam_see; }
        }

        public Image RecShowCamHover
        {
            get { return ResourceOnline.webcam_see_hover; }
        }

        public Image RecShowCamDown
        {
            get { return ResourceOnline.webcam_see_down; }
        }

        public Image RecHideCamNormal
        {
            get { return ResourceOnline.webcam_unsee; }
        }

        public Image RecHideCamHover
        {
            get { return ResourceOnline.webcam_unsee_hover; }
        }

        public Image RecHideCamDown
        {
            get { return ResourceOnline.webcam_unsee_down; }
        }

        /// <summary>
        /// edit* here is one of three edit images. ToEditor reads edit_video* and
        /// VideoFileEditVideo reads edit_video_file*, and none of these shares a resource with the
        /// others.
        /// </summary>
        public Image RecEditNormal
        {
            get { return ResourceOnline.edit; }
        }

        public Image RecEditHover
        {
            get { return ResourceOnline.edit_hover; }
        }

        public Image RecEditDown
        {
            get { return ResourceOnline.edit_down; }
        }

        /// <summary>
        /// Cancel and Done follow the same three-state naming, cancel* and done*.
        /// </summary>
        public Image RecCancelNormal
        {
            get { return ResourceOnline.cancel; }
        }

        public Image RecCancelHover
        {
            get { return ResourceOnline.cancel_hover; }
        }

        public Image RecCancelDown
        {
            get { return ResourceOnline.cancel_down; }
        }

        public Image RecDoneNormal
        {
            get { return ResourceOnline.done; }
        }

        public Image RecDoneHover
        {
            get { return ResourceOnline.done_hover; }
        }

        public Image RecDoneDown
        {
            get { return ResourceOnline.done_down; }
        }

        public Image CboArrowNormal
        {
            get { return ResourceOnline.down_arrow; }
        }

        /// <summary>
        /// Hover returns the same image as CboArrowNormal, so the combo arrow does not change when
        /// the pointer is over it.
        /// </summary>
        public Image CboArrowHover
        {
            get { return ResourceOnline.down_arrow; }
        }

        public Image SelRegionMultiply
        {
            // Reuses window_close, the image behind PopupCloseButtonNormal. A new popup close
            // image also changes the selected-region close mark.
            get { return ResourceOnline.window_close; }
        }

        /// <summary>
        /// Display, Webcam and iOS come as Normal and Hover pairs only. This table has no Down
        /// entry for them.
        /// </summary>
        public Image DisplayNormal
        {
            get { return ResourceOnline.display; }
        }

        public Image DisplayHover
        {
            get { return ResourceOnline.display_hover; }
        }

        public Image WebcamNormal
        {
            get { return ResourceOnline.webcam; }
        }

        public Image WebcamHover
        {
            get { return ResourceOnline.webcam_hover; }
        }

        public Image iOSNormal
        {
            get { return ResourceOnline.ios; }
        }

        public Image iOSHover
        {
            get { return ResourceOnline.ios_hover; }
        }

        /// <summary>
        /// Checked reads chked and unchecked reads chk. There is no hover image for the check box
        /// here; its only hover entry is the color CheckBoxHoverForeColor.
        /// </summary>
        public Image CheckBoxChecked
        {
            get { return ResourceOnline.chked; }
        }

        public Image CheckBoxUnChecked
        {
            get { return ResourceOnline.chk; }
        }

        /// <summary>
        /// The record and general option pairs have no Down state, while OptionsSet below is a full
        /// triple over opt_set*.
        /// </summary>
        public Image OptionsRecordSetNormal
        {
            get { return ResourceOnline.video_set; }
        }

        public Image OptionsRecordSetHover
        {
            get { return ResourceOnline.video_set_hover; }
        }

        public Image OptionsGeneralSetNormal
        {
            get { return ResourceOnline.gen_set; }
        }

        public Image OptionsGeneralSetHover
        {
            get { return ResourceOnline.gen_set_hover; }
        }

        public Image OptionsSetNormal
        {
            get { return ResourceOnline.opt_set; }
        }

        public Image OptionsSetHover
        {
            get { return ResourceOnline.opt_set_hover; }
        }

        public Image OptionsSetDown
        {
            get { return ResourceOnline.opt_set_down; }
        }

        /// <summary>
        /// The annotation tools are Normal and Hover pairs. Several member names differ from their
        /// resources (Rect reads square, Highlighter reads marker_pen, Text reads font), so search
        /// by resource name when replacing an image.
        /// </summary>
        public Image EditRectNormal
        {
            get { return ResourceOnline.square; }
        }

        public Image EditRectHover
        {
            get { return ResourceOnline.square_hover; }
        }

        public Image EditEllipseNormal
        {
            get { return ResourceOnline.ellipse; }
        }

        public Image EditEllipseHover
        {
            get { return ResourceOnline.ellipse_hover; }
        }

        public Image EditLineNormal
        {
            get { return ResourceOnline.line; }
        }

        public Image EditLineHover
        {
            get { return ResourceOnline.line_hover; }
        }

        public Image EditArrowNormal
        {
            get { return ResourceOnline.arrow; }
        }

        public Image EditArrowHover
        {
            get { return ResourceOnline.arrow_hover; }
        }

        public Image EditBrushNormal
        {
            get { return ResourceOnline.brush; }
        }

        public Image EditBrushHover
        {
            get { return ResourceOnline.brush_hover; }
        }

        public Image EditHighlighterNormal
        {
            get { return ResourceOnline.marker_pen; }
        }

        public Image EditHighlighterHover
        {
            get { return ResourceOnline.marker_pen_hover; }
        }

        public Image EditTextNormal
        {
            get { return ResourceOnline.font; }
        }

        public Image EditTextHover
        {
            get { return ResourceOnline.font_hover; }
        }

        /// <summary>
        /// The redo entry maps to the "back" image. The name and the resource differ, so check the
        /// image before reusing it elsewhere.
        /// </summary>
        public Image EditRedoNormal
        {
            get { return ResourceOnline.back; }
        }

        public Image EditRedoHover
        {
            get { return ResourceOnline.back_hover; }
        }

        /// <summary>
        /// Erase reads eraser*, one of the few tool entries whose resource name follows the member
        /// name closely.
        /// </summary>
        public Image EditEraseNormal
        {
            get { return ResourceOnline.eraser; }
        }

        public Image EditEraseHover
        {
            get { return ResourceOnline.eraser_hover; }
        }

        /// <summary>
        /// The three stroke widths are single images, pen_small, pen_middle and pen_large, with no
        /// hover or down state.
        /// </summary>
        public Image EditThin
        {
            get { return ResourceOnline.pen_small; }
        }

        public Image EditMiddle
        {
            get { return ResourceOnline.pen_middle; }
        }

        public Image EditThick
        {
            get { return ResourceOnline.pen_large; }
        }

        public Image Question
        {
            get { return ResourceOnline.q; }
        }

        /// <summary>
        /// Play and PlaySel are two separate triples, video_play* and video_play_sel*. The selected
        /// look is its own image and is not drawn from the plain one.
        /// </summary>
        public Image PlayerVideoPlayNormal
        {
            get { return ResourceOnline.video_play; }
        }

        public Image PlayerVideoPlayHover
        {
            get { return ResourceOnline.video_play_hover; }
        }

        public Image PlayerVideoPlayDown
        {
            get { return ResourceOnline.video_play_down; }
        }

        public Image PlayerVideoPlaySelNormal
        {
            get { return ResourceOnline.video_play_sel; }
        }

        public Image PlayerVideoPlaySelHover
        {
            get { return ResourceOnline.video_play_sel_hover; }
        }

        public Image PlayerVideoPlaySelDown
        {
            get { return ResourceOnline.video_play_sel_down; }
        }

        /// <summary>
        /// Pause maps to the video_stop images, and the same holds for the Hover and Down states
        /// below.
        /// </summary>
        public Image PlayerVideoPauseNormal
        {
            get { return ResourceOnline.video_stop; }
        }

        public Image PlayerVideoPauseHover
        {
            get { return ResourceOnline.video_stop_hover; }
        }

        public Image PlayerVideoPauseDown
        {
            get { return ResourceOnline.video_stop_down; }
        }

        /// <summary>
        /// Three different save images exist: PlayerVideoSave reads video_save*, SaveVideoFile
        /// reads save_as*, and ButtonVideoToSave reads videoToSave*.
        /// </summary>
        public Image PlayerVideoSaveNormal
        {
            get { return ResourceOnline.video_save; }
        }

        public Image PlayerVideoSaveHover
        {
            get { return ResourceOnline.video_save_hover; }
        }

        public Image PlayerVideoSaveDown
        {
            get { return ResourceOnline.video_save_down; }
        }

        public Image SaveVideoFileNormal
        {
            get { return ResourceOnline.save_as; }
        }

        public Image SaveVideoFileHover
        {
            get { return ResourceOnline.save_as_hover; }
        }

        /// <summary>
        /// The GIF save option is a Normal and Hover pair over gif and gif_hover.
        /// </summary>
        public Image SaveGifFileNormal
        {
            get { return ResourceOnline.gif; }
        }

        public Image SaveGifFileHover
        {
            get { return ResourceOnline.gif_hover; }
        }

        public Image ToEditorNormal
        {
            get { return ResourceOnline.edit_video; }
        }

        public Image ToEditorHover
        {
            get { return ResourceOnline.edit_video_hover; }
        }

        /// <summary>
        /// Upload targets are Normal and Hover pairs. UploadToGoogleDrive reads Google* and
        /// UploadToDropox reads Dropbox*, so member and resource names do not match one to one.
        /// </summary>
        public Image UploadToShowmoreNormal
        {
            get { return ResourceOnline.showmore; }
        }

        public Image UploadToShowmoreHover
        {
            get { return ResourceOnline.showmore_hover; }
        }

        public Image UploadToYouTubeNormal
        {
            get { return ResourceOnline.YouTube; }
        }

        public Image UploadToYouTubeHover
        {
            get { return ResourceOnline.YouTube_hover; }
        }

        public Image UploadToVimeoNormal
        {
            get { return ResourceOnline.Vimeo; }
        }

        public Image UploadToVimeoHover
        {
            get { return ResourceOnline.Vimeo_hover; }
        }

        public Image UploadToGoogleDriveNormal
        {
            get { return ResourceOnline.Google; }
        }

        public Image UploadToGoogleDriveHover
        {
            get { return ResourceOnline.Google_hover; }
        }

        public Image UploadToDropoxNormal
        {
            get { return ResourceOnline.Dropbox; }
        }

        public Image UploadToDropoxHover
        {
            get { return ResourceOnline.Dropbox_hover; }
        }

        public Image UploadToQGenNormal
        {
            get { return ResourceOnline.qgen; }
        }

        public Image UploadToQGenHover
        {
            get { return ResourceOnline.qgen_hover; }
        }

        /// <summary>
        /// VideoFileSaving reads the resource named saved, while VideoFileSaved reads videoSaved.
        /// The in-progress state sits on the image named saved, so check the image content before
        /// swapping the two.
        /// </summary>
        public Image VideoFileSaving
        {
            get { return ResourceOnline.saved; }
        }

        public Image VideoFileSaved
        {
            get { return ResourceOnline.videoSaved; }
        }

        /// <summary>
        /// VideoFileOK reads ok_done, a single image with no hover state.
        /// </summary>
        public Image VideoFileOK
        {
            get { return ResourceOnline.ok_done; }
        }

        /// <summary>
        /// The member name says PlayVideo but the resource is paly_video. The resource name must be
        /// written as it is for the property to resolve.
        /// </summary>
        public Image VideoFilePlayVideoNormal
        {
            get { return ResourceOnline.paly_video; }
        }

        public Image VideoFilePlayVideoHover
        {
            get { return ResourceOnline.paly_video_hover; }
        }

        /// <summary>
        /// Upload to cloud reads videoClound2*, which is distinct from videoToCloud* used by
        /// ButtonVideoToClound and from cloudStorage.
        /// </summary>
        public Image VideoFileUploadToCloudNormal
        {
            get { return ResourceOnline.videoClound2; }
        }

        public Image VideoFileUploadToCloudHover
        {
            get { return ResourceOnline.videoClound2_hover; }
        }

        public Image VideoFileEditVideoNormal
        {
            get { return ResourceOnline.edit_video_file; }
        }

        public Image VideoFileEditVideoHover
        {
            get { return ResourceOnline.edit_video_file_hover; }
        }

        /// <summary>
        /// Browse reads open_fold*, not open_folder*. The latter belongs to ButtonOpenFolder, so
        /// the two folder buttons are separate images.
        /// </summary>
        public Image VideoFileBrowseFileNormal
        {
            get { return ResourceOnline.open_fold; }
        }

        public Image VideoFileBrowseFileHover
        {
            get { return ResourceOnline.open_fold_hover; }
        }

        public Image VideoFileCopyPathNormal
        {
            get { return ResourceOnline.copy_path; }
        }

        public Image VideoFileCopyPathHover
        {
            get { return ResourceOnline.copy_path_hover; }
        }

        public Image VideoFileViewNormal
        {
            get { return ResourceOnline.view; }
        }

        public Image VideoFileViewHover
        {
            get { return ResourceOnline.view_hover; }
        }

        /// <summary>
        /// The volume slider has four single-state parts: background volumn1, back bar volumn_bar1,
        /// fore bar volumn_bar2 and thumb volumn_control.
        /// </summary>
        public Image HVolumeBackground
        {
            get { return ResourceOnline.volumn1; }
        }

        public Image HVolumeBackBar
        {
            get { return ResourceOnline.volumn_bar1; }
        }

        public Image HVolumeForeBar
        {
            get { return ResourceOnline.volumn_bar2; }
        }

        public Image HVolumeThumb
        {
            get { return ResourceOnline.volumn_control; }
        }

        /// <summary>
        /// Region grippers map ALL to mouse_middle, WE to left_right and NS to top_bottom. The
        /// diagonals are crossed in number: NESW reads angle2 and NWSE reads angle1.
        /// </summary>
        public Image RegionSizingGripperALL
        {
            get { return ResourceOnline.mouse_middle; }
        }

        public Image RegionSizingGripperWE
        {
            get { return ResourceOnline.left_right; }
        }

        public Image RegionSizingGripperNS
        {
            get { return ResourceOnline.top_bottom; }
        }

        public Image RegionSizingGripperNESW
        {
            get { return ResourceOnline.angle2; }
        }

        public Image RegionSizingGripperNWSE
        {
            get { return ResourceOnline.angle1; }
        }

        /// <summary>
        /// Countdown uses two single images, count_down for the back and count_down_y for the eye
        /// entry.
        /// </summary>
        public Image CountDownBack
        {
            get { return ResourceOnline.count_down; }
        }

        public Image CountDownEye
        {
            get { return ResourceOnline.count_down_y; }
        }

        /// <summary>
        /// The message box symbols are returned as Image, not Icon. MessageBoxQuestion
        /// (msgbox_question) and MessageBoxQuestion2 (question2) are different images.
        /// </summary>
        public Image MessageBoxError
        {
            get { return ResourceOnline.msgbox_error; }
        }

        public Image MessageBoxQuestion
        {
            get { return ResourceOnline.msgbox_question; }
        }

        public Image MessageBoxWarn
        {
            get { return ResourceOnline.msgbox_warn; }
        }

        public Image MessageBoxInfo
        {
            get { return ResourceOnline.msgbox_info; }
        }

        public Image MessageBoxQuestion2
        {
            get { return ResourceOnline.question2; }
        }

        public Image FontLabel
        {
            get { return ResourceOnline.font_label; }
        }

        /// <summary>
        /// The start and end grippers of the player selection read left_dot* and right_dot*. Each
        /// has Normal and Hover only.
        /// </summary>
        public Image PlayerSelectGripperStartNormal
        {
            get { return ResourceOnline.left_dot; }
        }

        public Image PlayerSelectGripperStartHover
        {
            get { return ResourceOnline.left_dot_hover; }
        }

        public Image PlayerSelectGripperEndNormal
        {
            get { return ResourceOnline.right_dot; }
        }

        public Image PlayerSelectGripperEndHover
        {
            get { return ResourceOnline.right_dot_hover; }
        }

        public Image ConnectWebcam
        {
            get { return ResourceOnline.connect_webcam; }
        }

        /// <summary>
        /// Select-folder and open-folder are full triples over select_folder* and open_folder*.
        /// </summary>
        public Image ButtonSelectFolderNormal
        {
            get { return ResourceOnline.select_folder; }
        }

        public Image ButtonSelectFolderHover
        {
            get { return ResourceOnline.select_folder_hover; }
        }

        public Image ButtonSelectFolderDown
        {
            get { return ResourceOnline.select_folder_down; }
        }

        public Image ButtonOpenFolderNormal
        {
            get { return ResourceOnline.open_folder; }
        }

        public Image ButtonOpenFolderHover
        {
            get { return ResourceOnline.open_folder_hover; }
        }

        public Image ButtonOpenFolderDown
        {
            get { return ResourceOnline.open_folder_down; }
        }

        /// <summary>
        /// These cursor images (nesw, nwse, ns, we) are separate resources from the
        /// RegionSizingGripper images (angle1, angle2, top_bottom, left_right). Restyling one set
        /// leaves the other unchanged.
        /// </summary>
        public Image CursorSizeNESW
        {
            get { return ResourceOnline.nesw; }
        }

        public Image CursorSizeNWSE
        {
            get { return ResourceOnline.nwse; }
        }

        public Image CursorSizeNS
        {
            get { return ResourceOnline.ns; }
        }

        public Image CursorSizeWE
        {
            get { return ResourceOnline.we; }
        }

        /// <summary>
        /// region_moving and move are single images. They sit apart from the sizing grippers and
        /// cursor images above.
        /// </summary>
        public Image RegionMoveBack
        {
            get { return ResourceOnline.region_moving; }
        }

        public Image NoSound
        {
            get { return ResourceOnline.no_sound; }
        }

        public Image ToolFormGripper
        {
            get { return ResourceOnline.move; }
        }

        /// <summary>
        /// Tray menu images share the bar_ prefix for start, stop, pause, toolbar and exit. Support
        /// and About read support and about without it, and every one of these is a single image.
        /// </summary>
        public Image NotifyIconMenuStart
        {
            get { return ResourceOnline.bar_start; }
        }

        public Image NotifyIconMenuStop
        {
            get { return ResourceOnline.bar_stop; }
        }

        public Image NotifyIconMenuPause
        {
            get { return ResourceOnline.bar_pause; }
        }

        public Image NotifyIconMenuToolbar
        {
            get { return ResourceOnline.bar_toolbar; }
        }

        public Image NotifyIconMenuSupport
        {
            get { return ResourceOnline.support; }
        }

        public Image NotifyIconMenuAbout
        {
            get { return ResourceOnline.about; }
        }

        public Image NotifyIconMenuExit
        {
            get { return ResourceOnline.bar_exit; }
        }

        public Image ButtonFullscreenPlayNormal
        {
            get { return ResourceOnline.all_screen; }
        }

        public Image ButtonFullscreenPlayHover
        {
            get { return ResourceOnline.all_screen_hover; }
        }

        public Image ButtonFullscreenPlayDown
        {
            get { return ResourceOnline.all_screen_down; }
        }

        /// <summary>
        /// The player's leave-full-screen triple reads screen_in*, while the recorder's counterpart
        /// reads orscreen*.
        /// </summary>
        public Image ButtonUnFullscreenPlayNormal
        {
            get { return ResourceOnline.screen_in; }
        }

        public Image ButtonUnFullscreenPlayHover
        {
            get { return ResourceOnline.screen_in_hover; }
        }

        public Image ButtonUnFullscreenPlayDown
        {
            get { return ResourceOnline.screen_in_down; }
        }

        /// <summary>
        /// Help and apps are triples over help* and apps*.
        /// </summary>
        public Image ButtonHelperNormal
        {
            get { return ResourceOnline.help; }
        }

        public Image ButtonHelperHover
        {
            get { return ResourceOnline.help_hover; }
        }

        public Image ButtonHelperDown
        {
            get { return ResourceOnline.help_down; }
        }

        public Image ButtonAppsNormal
        {
            get { return ResourceOnline.apps; }
        }

        public Image ButtonAppsHover
        {
            get { return ResourceOnline.apps_hover; }
        }

        public Image ButtonAppsDown
        {
            get { return ResourceOnline.apps_down; }
        }

        /// <summary>
        /// ButtonMin reads btn_min*, a different image set from the min* triple of
        /// MainWinHeaderMinButton.
        /// </summary>
        public Image ButtonMinNormal
        {
            get { return ResourceOnline.btn_min; }
        }

        public Image ButtonMinHover
        {
            get { return ResourceOnline.btn_min_hover; }
        }

        public Image ButtonMinDown
        {
            get { return ResourceOnline.btn_min_down; }
        }

        /// <summary>
        /// HotFire reads fire, a single image.
        /// </summary>
        public Image HotFire
        {
            get { return ResourceOnline.fire; }
        }

        /// <summary>
        /// Screen capture, audio recorder, video downloader and video converter are Normal and
        /// Hover pairs. The downloader and converter resources start with Online rather than
        /// matching the member names.
        /// </summary>
        public Image FreeScreenCaptureNormal
        {
            get { return ResourceOnline.Screen_Capture; }
        }

        public Image FreeScreenCaptureHover
        {
            get { return ResourceOnline.Screen_Capture_hover; }
        }

        public Image FreeOnlineAudioRecorderNormal
        {
            get { return ResourceOnline.free_audio_recorder; }
        }

        public Image FreeOnlineAudioRecorderHover
        {
            get { return ResourceOnline.free_audio_recorder_hover; }
        }

        public Image FreeOnlineVideoDownloaderNormal
        {
            get { return ResourceOnline.Onlinevideodownload; }
        }

        public Image FreeOnlineVideoDownloaderHover
        {
            get { return ResourceOnline.Onlinevideodownload_hover; }
        }

        public Image FreeOnlineVideoConverterNormal
        {
            get { return ResourceOnline.Onlinevideoconvert; }
        }

        public Image FreeOnlineVideoConverterHover
        {
            get { return ResourceOnline.Onlinevideoconvert_hover; }
        }

        public Image PhoneManagerNormal
        {
            get { return ResourceOnline.phonemanage; }
        }

        /// <summary>
        /// PhoneManager reads phonemanage*, again a pair with no Down state.
        /// </summary>
        public Image PhoneManagerHover
        {
            get { return ResourceOnline.phonemanage_hover; }
        }

        /// <summary>
        /// LargeLogo is an Image. The application icon is the separate Icon member AppIcon at the
        /// end of this class.
        /// </summary>
        public Image LargeLogo
        {
            get { return ResourceOnline.logo128; }
        }

        /// <summary>
        /// Account, message and more are triples over account*, message* and more*.
        /// </summary>
        public Image ButtonAccountNormal
        {
            get { return ResourceOnline.account; }
        }

        public Image ButtonAccountHover
        {
            get { return ResourceOnline.account_hover; }
        }

        public Image ButtonAccountDown
        {
            get { return ResourceOnline.account_down; }
        }

        public Image ButtonMessageNormal
        {
            get { return ResourceOnline.message; }
        }

        public Image ButtonMessageHover
        {
            get { return ResourceOnline.message_hover; }
        }

        public Image ButtonMessageDown
        {
            get { return ResourceOnline.message_down; }
        }

        public Image ButtonMoreNormal
        {
            get { return ResourceOnline.more; }
        }

        public Image ButtonMoreHover
        {
            get { return ResourceOnline.more_hover; }
        }

        public Image ButtonMoreDown
        {
            get { return ResourceOnline.more_down; }
        }

        /// <summary>
        /// Settings menu item reuses the set, set_hover and set_down images of RecSetNormal,
        /// RecSetHover and RecSetDown, so both buttons change together.
        /// </summary>
        public Image MiSettingsNormal
        {
            get { return ResourceOnline.set; }
        }

        public Image MiSettingsHover
        {
            get { return ResourceOnline.set_hover; }
        }

        public Image MiSettingsDown
        {
            get { return ResourceOnline.set_down; }
        }

        /// <summary>
        /// Feedback is a triple over feedback*, alongside the settings triple that shares set* with
        /// RecSet.
        /// </summary>
        public Image MiFeedbackNormal
        {
            get { return ResourceOnline.feedback; }
        }

        public Image MiFeedbackHover
        {
            get { return ResourceOnline.feedback_hover; }
        }

        public Image MiFeedbackDown
        {
            get { return ResourceOnline.feedback_down; }
        }

        /// <summary>
        /// Resume reads resumeRec* and stop reads stopRec*. With REC* and pauseRec*, these make
        /// four separate recording triples.
        /// </summary>
        public Image RecResumeNormal
        {
            get { return ResourceOnline.resumeRec; }
        }

        public Image RecResumeHover
        {
            get { return ResourceOnline.resumeRec_hover; }
        }

        public Image RecResumeDown
        {
            get { return ResourceOnline.resumeRec_down; }
        }

        public Image RecStopNormal
        {
            get { return ResourceOnline.stopRec; }
        }

        public Image RecStopHover
        {
            get { return ResourceOnline.stopRec_hover; }
        }

        public Image RecStopDown
        {
            get { return ResourceOnline.stopRec_down; }
        }

        /// <summary>
        /// The default avatar reads cute_avatar, a single image.
        /// </summary>
        public Image AccountAvatarDefault
        {
            get { return ResourceOnline.cute_avatar; }
        }

        /// <summary>
        /// The three video-destination buttons are triples. ButtonVideoToClound* reads
        /// videoToCloud*, spelled differently from the member, and differs from videoClound2* used
        /// by VideoFileUploadToCloud.
        /// </summary>
        public Image ButtonVideoToShareNormal
        {
            get { return ResourceOnline.videoToShare; }
        }

        public Image ButtonVideoToShareHover
        {
            get { return ResourceOnline.videoToShare_hover; }
        }

        public Image ButtonVideoToShareDown
        {
            get { return ResourceOnline.videoToShare_down; }
        }

        public Image ButtonVideoToSaveNormal
        {
            get { return ResourceOnline.videoToSave; }
        }

        public Image ButtonVideoToSaveHover
        {
            get { return ResourceOnline.videoToSave_hover; }
        }

        public Image ButtonVideoToSaveDown
        {
            get { return ResourceOnline.videoToSave_down; }
        }

        public Image ButtonVideoToCloundNormal
        {
            get { return ResourceOnline.videoToCloud; }
        }

        public Image ButtonVideoToCloundHover
        {
            get { return ResourceOnline.videoToCloud_hover; }
        }

        public Image ButtonVideoToCloundDown
        {
            get { return ResourceOnline.videoToCloud_down; }
        }

        public Image AccountTip
        {
            get { return ResourceOnline.account_tip; }
        }

        /// <summary>
        /// The info tip is a triple over info*.
        /// </summary>
        public Image InfoTipNormal
        {
            get { return ResourceOnline.info; }
        }

        public Image InfoTipHover
        {
            get { return ResourceOnline.info_hover; }
        }

        public Image InfoTipDown
        {
            get { return ResourceOnline.info_down; }
        }

        /// <summary>
        /// The first player tip uses playerTipArrow and playerTipButton. The PlayerTip2 entries
        /// below use their own images: iSee, handtip, tiparrowleft, tiparrowright, tip1 and tip2.
        /// </summary>
        public Image PlayerTipArrow
        {
            get { return ResourceOnline.playerTipArrow; }
        }

        public Image PlayerTipButton
        {
            get { return ResourceOnline.playerTipButton; }
        }

        /// <summary>
        /// AccountLimit and AccountRight read account_limit and account_right, both single images.
        /// </summary>
        public Image AccountLimit
        {
            get { return ResourceOnline.account_limit; }
        }

        public Image AccountRight
        {
            get { return ResourceOnline.account_right; }
        }

        /// <summary>
        /// Despite the lock name, this returns the account_trial image.
        /// </summary>
        public Image AcoountLock
        {
            get { return ResourceOnline.account_trial; }
        }

        public Image PlayerTip2Button
        {
            get { return ResourceOnline.iSee; }
        }

        public Image PlayerTip2Hand
        {
            get { return ResourceOnline.handtip; }
        }

        public Image PlayerTip2LeftArrow
        {
            get { return ResourceOnline.tiparrowleft; }
        }

        public Image PlayerTip2RightArrow
        {
            get { return ResourceOnline.tiparrowright; }
        }

        public Image PlayerTip2One
        {
            get { return ResourceOnline.tip1; }
        }

        public Image PlayerTip2Two
        {
            get { return ResourceOnline.tip2; }
        }

        /// <summary>
        /// cloudStorage is a third cloud image, separate from videoClound2 and videoToCloud.
        /// </summary>
        public Image CloudStorage
        {
            get { return ResourceOnline.cloudStorage; }
        }

        #endregion

        #region IResTable 成员控件图标

        /// <summary>
        /// Icons are returned as Icon, not Image, so they can serve as the form and tray icons.
        /// RecordingIcon and PausedIcon are the alternatives for the recording and paused states.
        /// </summary>
        public Icon AppIcon
        {
            // In System.Drawing, Icon does not derive from Image. These members cannot be passed
            // where an Image is expected without a conversion such as Icon.ToBitmap().
            get { return ResourceOnline.ico_online_recorder; }
        }

        public Icon RecordingIcon
        {
            // RecordingIcon and PausedIcon read ico_recording and ico_paused, separate from
            // ico_online_recorder. Each state therefore has its own icon resource.
            get { return ResourceOnline.ico_recording; }
        }

        public Icon PausedIcon
        {
            get { return ResourceOnline.ico_paused; }
        }

        #endregion
    }
}
