/*
 * Acts as a floating toolbar that prepares and starts screen-region, full-screen or webcam
 * recordings. It drives two helper forms assigned from outside: a region selection form and a
 * webcam preview form. It keeps itself placed next to whichever helper is active, and keeps the
 * width and height boxes, the preset-size list and the full-screen toggle in step with the
 * selected region. Four checkable buttons each open a popup that is created on demand, and
 * CheckOperButton keeps at most one of them checked; unchecking a button closes its popup.
 * Starting a recording hides the toolbar, builds an IRecord for the current mode and hands it to
 * RecordHelper, and the toolbar is shown again if nothing started.
 */
using Zenvitor.CommUtilities;
using Zenvitor.CommUtilities.Native;
using Zenvitor.OnlineRecorder.BaseForms;
using Zenvitor.OnlineRecorder.Controls;
using Zenvitor.Utils.Record;
using log4net;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Screen = System.Windows.Forms.Screen;

namespace Zenvitor.OnlineRecorder
{
    public class RecordPrepareForm : MovableToolForm
    {
        /// <summary>
        /// Scaled vertical room kept free for popups when the toolbar is placed above a target;
        /// UpdatePrepareFormLocation compares against it.
        /// </summary>
        private static readonly int MaxChildHeight = DpiHelper.GetScaledValue(500, ScaleXY.Y);
        /// <summary>
        /// Drawing objects are static, so every instance of the form shares them and they are
        /// created once.
        /// </summary>
        private static Brush leftBackBrush = new SolidBrush(ResMgr.Table.RecCtrlLeftBackColor);
        private static Pen leftBorderPen = new Pen(ResMgr.Table.RecCtrlLeftBackColor);
        /// <summary>
        /// Separator pen is one scaled pixel wide, in a fixed light grey.
        /// </summary>
        private static Pen seperatorPen = new Pen(Color.FromArgb(229, 229, 229), DpiHelper.GetScaledValue(1.0f, ScaleXY.X));
        /// <summary>
        /// Fixed positions in the preset combo: RefreshPresetSizes always adds Custom first and the
        /// full-screen entry second, and the code relies on this order.
        /// </summary>
        private static readonly int CUSTOM_ITEM_INDEX = 0;
        private static readonly int FULL_SCREEN_INDEX = 1;

        #region Fields

        /// <summary>
        /// Backing field for RecMode; assign through the property so the mode-change layout and
        /// subscription logic runs.
        /// </summary>
        private RecordMode recMode;
        private bool settingsEnabled = true;
        /// <summary>
        /// Backing field for FullScreenSelected; the property setter runs
        /// OnFullScreenSelectedChanged only on a real change.
        /// </summary>
        private bool fullScreenSelected;
        /// <summary>
        /// Region to restore when full screen is turned off; Rectangle.Empty means none has been
        /// remembered yet.
        /// </summary>
        private Rectangle regionBeforeFullscreen = Rectangle.Empty;
        /// <summary>
        /// Screen captured when full screen was switched on, and later passed as the record's Tag.
        /// </summary>
        private Screen selectedScreen;

        /// <summary>
        /// Each popup field stays null until its button opens it, and the popup's FormClosed
        /// handler sets it back to null, so a non-null value means that popup is open.
        /// </summary>
        private RecordSelectForm recordSelFrm;
        private CameraSelectForm cameraSelFrm;
        private AudioSelectForm audioSelFrm;
        private MoreForm moreFrm;
        /// <summary>
        /// Ensures the "still running" balloon tip appears at most once for each instance of this
        /// form.
        /// </summary>
        private bool minBallonTipShowed = false;

        // Preset sizes
        private Dictionary<string, Size> presetSizes = new Dictionary<string, Size>();

        private log4net.ILog log = LogManager.GetLogger(typeof(RecordPrepareForm));

        #endregion

        #region Properties

        /// <summary>
        /// Assigned from outside; most members check for null before use, so the toolbar can run
        /// without a region form.
        /// </summary>
        public RegionSelectForm RelatedRegionSelForm { get; set; }

        /// <summary>
        /// Assigned from outside; it is used only in webcam mode, and OnRecModeChanged attaches and
        /// detaches its events.
        /// </summary>
        public WebcamPreviewForm RelatedWebcamPreviewForm { get; set; }

        /// <summary>
        /// Switching mode re-runs layout, visibility and event wiring through OnRecModeChanged.
        /// </summary>
        public RecordMode RecMode
        {
            get { return recMode; }
            set
            {
                // Assigning the mode that is already set does nothing, so the layout and the event
                // subscriptions are not repeated.
                if (recMode != value)
                {
                    recMode = value;
                    OnRecModeChanged();
                }
            }
        }

        /// <summary>
        /// The toggle between full-screen and region recording; changing it swaps the button images
        /// and moves the region form's selection.
        /// </summary>
        private bool FullScreenSelected
        {
            get => fullScreenSelected;
            set
            {
                // This equality guard also stops recursion when OnSelectedRegionChanged sets the
                // flag back while the change handler is still running.
                if (fullScreenSelected != value)
                {
                    fullScreenSelected = value;
                    OnFullScreenSelectedChanged();
                }
            }
        }

        /// <summary>
        /// Forwarded to the More popup's settings entry; webcam mode keeps it off until a device
        /// reports ready.
        /// </summary>
        private bool SettingsEnabled
        {
            get => settingsEnabled;
            set
            {
                if (settingsEnabled != value)
                {
                    settingsEnabled = value;
                    OnSettingsEnabledChanged();
                }
            }
        }

        /// <summary>
        /// Ads are hidden for the "qgen" app type, or whenever the configuration turns them off.
        /// </summary>
        private bool ShowAdvisedApps => AppConfig.AppType != "qgen" && AppConfig.AppUiShowAds;
        private bool ShowHelpButton => AppConfig.AppUiShowHelp;

        /// <summary>
        /// Unscaled form width in design pixels; UpdateLayout scales it and uses it to place the
        /// right-edge buttons.
        /// </summary>
        private int FormWidth
        {
            get
            {
                // Examples: screen mode with ads and help gives 798; without ads it gives 756;
                // webcam mode without both gives 682 - 84 = 598.
                int w = (RecMode == RecordMode.Screen) ? 798 : 682;
                if (!ShowAdvisedApps) w -= 42;
                if (!ShowHelpButton) w -= 42;
                return w;
            }
        }

        #endregion

        /// <summary>
        /// InitializeComponent must run first so the buttons exist before LoadVisualStyles assigns
        /// their images.
        /// </summary>
        public RecordPrepareForm()
        {
            InitializeComponent();
            SetDoubleBuffer(true);
            RoundStyle = BaseForms.RoundStyle.All;
            LoadVisualStyles();
        }

        #region Public Methods

        public void SelectFullScreen()
        {
            // Popups are closed only while the toolbar is on screen; a hidden toolbar has already
            // unchecked them in OnVisibleChanged.
            if (Visible)
            {
                CheckOperButton(null);
            }
            // If fullscreen not selected, check it and record the original rect.
            // Else, do nothing
            FullScreenSelected = true;
        }

        /// <summary>
        /// Applies a region chosen elsewhere; in full-screen mode the rectangle is stored as the
        /// region to restore rather than applied directly.
        /// </summary>
        public void SelectRegion(Rectangle rect)
        {
            if (Visible)
            {
                CheckOperButton(null);
            }
            // Clearing the flag runs OnFullScreenSelectedChanged, which applies
            // regionBeforeFullscreen only when the preset combo is on the full-screen entry.
            if (FullScreenSelected)
            {
                regionBeforeFullscreen = rect;
                FullScreenSelected = false;
            }
            else
            {
                RelatedRegionSelForm.SelectedRegion = rect;
            }
        }

        /// <summary>
        /// The helper form for the current mode is shown first, then the toolbar is raised above
        /// it; showSubForm false shows the toolbar alone.
        /// </summary>
        public void ShowForm(bool showSubForm)
        {
            if (RecMode == RecordMode.Screen && RelatedRegionSelForm != null && showSubForm)
            {
                RelatedRegionSelForm.Show();
            }
            else if (RecMode == RecordMode.Webcam && RelatedWebcamPreviewForm != null && showSubForm)
            {
                // Show webcam preview window.
                RelatedWebcamPreviewForm.Show();
                // Showing the preview window alone does not start the camera; the device preview
                // is started into its player window here.
                RecordHelper.StartWebcamDevicePreview(RelatedWebcamPreviewForm.SelectedWebCamDevice, RelatedWebcamPreviewForm.PlayerWindow);
            }
            // base.Show is called directly; BringToFront and Refresh then put the toolbar on top
            // and repaint it at once.
            base.Show();
            BringToFront();
            Refresh();
        }

        /// <summary>
        /// Entry point handed to RecordHelper in OnLoad so recording can be started without a
        /// click; it follows the same path as the start button.
        /// </summary>
        public void StartRec()
        {
            UIStartRec();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Runs the language handler once before subscribing, so the preset list and layout are
        /// built for the current language.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            OnLanguageChanged();

            LanguageHelper.LanguageChanged += OnLanguageChanged;
            rddCamReso.ComboBox.SelectedIndexChanged += OnCamResoSelectedIndexChanged;
            // Register direct start record handler.
            RecordHelper.OnStartRecordingDirect = StartRec;
            RecordHelper.StartingRec += OnRecordHelperStartingRec;

            // Width and height limits span the combined bounds of all screens; the per-screen
            // limit is applied later in the NumValueChanged handlers.
            var cs = ScreenHelper.GetAllScreenBounds().Size;
            // Minimum 2 matches the even-value rule enforced in the width and height handlers.
            txtSelectedWidth.MinValue = txtSelectedHeight.MinValue = 2;
            txtSelectedWidth.MaxValue = cs.Width;
            txtSelectedHeight.MaxValue = cs.Height;

            // Both account events and the direct call refresh the avatar, so it is right at load
            // time and after any login or avatar change.
            Account.RegisterStatusMightChanged += () =>
            {
                UpdateUserAvatar();
            };
            UpdateUserAvatar();
            Account.UserAvatarChanged += () =>
            {
                UpdateUserAvatar();
            };
        }

        /// <summary>
        /// Lets the main form show this toolbar again, then applies a full-screen preference from
        /// the configuration on first display.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            AppMainForm.PrepareFormShowable = true;

            if (AppConfig.RecPreferedType == "Fullscreen")
            {
                SelectFullScreen();
            }
        }

        /// <summary>
        /// On hide, every popup button is unchecked, which closes its popup; on show, only the
        /// helper form for the current mode is made visible.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (!Visible)
            {
                CheckOperButton(null);
                // Returning here skips the tooltip update, so the tooltip is refreshed only when
                // the toolbar becomes visible.
                return;
            }
            else
            {
                if (RelatedRegionSelForm != null)
                    RelatedRegionSelForm.Visible = RecMode == RecordMode.Screen;
                if (RelatedWebcamPreviewForm != null)
                    RelatedWebcamPreviewForm.Visible = RecMode == RecordMode.Webcam;
            }

            // The tooltip names the action the button will do next: region while full screen is
            // on, full screen otherwise.
            btnFullscreen.TooltipText = FullScreenSelected ? Lang.Get("CommRegion") : Lang.Get("CommRegionFullScreen");
        }

        /// <summary>
        /// LanguageChanged is a static event, so removing the handler lets a closed form stop
        /// receiving language updates.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            LanguageHelper.LanguageChanged -= OnLanguageChanged;
        }

        /// <summary>
        /// Paints the left panel with a curved right edge, then a vertical separator near the right
        /// side and the gripper.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Draw Background
            using (GraphicsPath gp = new GraphicsPath())
            {
                // The webcam layout has a wider left panel: 226 versus 178 design pixels.
                int leftPanelWidth = DpiHelper.GetScaledValue((RecMode == RecordMode.Webcam) ? 226 : 178, ScaleXY.X);
                int radius = DpiHelper.GetScaledValue(12, ScaleXY.X);
                // Example at 100% scale in screen mode: pos1 = 178 - 12 = 166, where the straight
                // top and bottom edges end.
                int pos1 = leftPanelWidth - radius;

                gp.AddLine(0, 0, pos1, 0);
                // Four points form one cubic Bézier; with both ends at pos1 and both control
                // points at leftPanelWidth, it bulges to 166 + 0.75 * 12 = 175 at mid-height.
                gp.AddBeziers(new[] {
                    new PointF(pos1, 0),
                    new PointF(leftPanelWidth, Height / 3),
                    new PointF(leftPanelWidth, Height * 2 / 3),
                    new PointF(pos1, Height) });
                // The bottom and left edges close the outline, so the path can be both filled as a
                // region and stroked.
                gp.AddLine(pos1, Height, 0, Height);
                gp.AddLine(0, Height, 0, 0);
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

                using (Region r = new Region(gp))
                {
                    e.Graphics.FillRegion(leftBackBrush, r);
                }
                e.Graphics.DrawPath(leftBorderPen, gp);
            }

            // The separator sits 104 scaled pixels from the right edge, next to the minimize and
            // cancel buttons.
            int x = Width - DpiHelper.GetScaledValue(104, ScaleXY.X);
            e.Graphics.DrawLine(seperatorPen, x, 0, x, Height);

            DrawGripper(e.Graphics);
        }

        // Re-count, otherwise the displayed value is wrong.
        protected override void OnMouseDownGripperChanged()
        {
            base.OnMouseDownGripperChanged();
            // After a drag ends, the toolbar may be on another monitor, so the full-screen item
            // text is rebuilt with that screen's size.
            if (!MouseDownGripper)
            {
                var cs = ScreenHelper.GetCurrentScreenBounds(this).Size;
                // The count check avoids indexing an empty or one-item combo before
                // RefreshPresetSizes has filled it.
                if (rddPresetSizes.ComboBox.Items.Count > FULL_SCREEN_INDEX) rddPresetSizes.ComboBox.Items[FULL_SCREEN_INDEX] = $"{Lang.Get("CommRegionFullScreen")}({cs.Width}x{cs.Height})";
            }
            else
            {
                // Pressing the gripper closes any open popup so it is not left behind while the
                // toolbar moves.
                CheckOperButton(null);
            }
        }

        #endregion

        #region Events

        #region Buttons

        private void btnStartRec_Click(object sender, EventArgs e)
        {
            UIStartRec();
        }

        /// <summary>
        /// Shared popup-button pattern: an unchecked click creates the popup if needed, shows it
        /// and checks only this button; a click on a checked button unchecks it, and the
        /// CheckedChanged handler then closes the popup.
        /// </summary>
        private void btnSelRecType_Click(object sender, EventArgs e)
        {
            if (btnSelRecType.Checked == false)
            {
                if (recordSelFrm == null)
                {
                    recordSelFrm = new RecordSelectForm();
                    // Choosing a mode in the popup goes through RecMode, so the layout and event
                    // wiring switch immediately.
                    recordSelFrm.RecModeSelected += (b, h) =>
                    {
                        RecMode = recordSelFrm.SelectedMode;
                    };
                    // Resets the field and the button when the popup closes by any route, so the
                    // next click creates a new popup.
                    recordSelFrm.FormClosed += (b, h) =>
                    {
                        recordSelFrm = null;
                        btnSelRecType.Checked = false;
                    };
                }
                // Anchor point is the button's horizontal centre just above its top edge,
                // converted to screen coordinates for ShowAt.
                Point pos = new Point(btnSelRecType.Width / 2, -1);
                pos = btnSelRecType.PointToScreen(pos);
                recordSelFrm.ShowAt(BaseForms.NoActiveShadowedForm.LocationReference.BottomCenter, pos, this);

                // Checking this button also unchecks the other three, which closes their popups
                // through their CheckedChanged handlers.
                CheckOperButton(btnSelRecType);
            }
            else
            {
                btnSelRecType.Checked = false;
            }
        }

        /// <summary>
        /// Unchecking from anywhere, including CheckOperButton, closes the popup; its FormClosed
        /// handler then sets the field back to null.
        /// </summary>
        private void btnSelRecType_CheckedChanged(object sender, EventArgs e)
        {
            if (!btnSelRecType.Checked)
            {
                if (recordSelFrm != null)
                    recordSelFrm.DoClose();
            }
        }

        /// <summary>
        /// Same popup pattern as the record-type button, for picking a webcam device.
        /// </summary>
        private void btnSelWebcam_Click(object sender, EventArgs e)
        {
            if (!btnSelWebcam.Checked)
            {
                if (cameraSelFrm == null)
                {
                    cameraSelFrm = new CameraSelectForm();
                    cameraSelFrm.BottomTail = true;
                    // A device picked in the popup goes straight to the preview form, which owns
                    // the active device.
                    cameraSelFrm.SelectedWebCamChanged += (b, h) =>
                    {
                        if (RelatedWebcamPreviewForm != null)
                            RelatedWebcamPreviewForm.SelectedWebCamDevice = cameraSelFrm.SelectedWebCam;
                    };
                    cameraSelFrm.FormClosed += (b, h) =>
                    {
                        cameraSelFrm = null;
                        btnSelWebcam.Checked = false;
                    };
                }

                // In screen mode no device is highlighted; in webcam mode the preview form's
                // current device is highlighted.
                if (RecMode == RecordMode.Screen)
                {
                    cameraSelFrm.SelectedWebCam = null;
                }
                else if (RecMode == RecordMode.Webcam)
                {
                    if (RelatedWebcamPreviewForm != null)
                    {
                        cameraSelFrm.SelectWebcamItem(RelatedWebcamPreviewForm.SelectedWebCamDevice);
                    }
                }
                Point pos = new Point(btnSelWebcam.Width / 2, -1);
                pos = btnSelWebcam.PointToScreen(pos);
                cameraSelFrm.ShowAt(BaseForms.NoActiveShadowedForm.LocationReference.BottomCenter, pos, this);

                CheckOperButton(btnSelWebcam);
            }
            else
            {
                btnSelWebcam.Checked = false;
            }
        }

        private void btnSelWebcam_CheckedChanged(object sender, EventArgs e)
        {
            if (!btnSelWebcam.Checked)
            {
                if (cameraSelFrm != null)
                    cameraSelFrm.DoClose();
            }
        }

        /// <summary>
        /// Same popup pattern for audio; the audio popup has no selection callback here.
        /// </summary>
        private void btnSelAudio_Click(object sender, EventArgs e)
        {
            if (!btnSelAudio.Checked)
            {
                if (audioSelFrm == null)
                {
                    audioSelFrm = new AudioSelectForm();
                    audioSelFrm.BottomTail = true;
                    audioSelFrm.FormClosed += (b, h) =>
                    {
                        audioSelFrm = null;
                        btnSelAudio.Checked = false;
                    };
                }
                Point pos = new Point(btnSelAudio.Width / 2, -1);
                pos = btnSelAudio.PointToScreen(pos);
                audioSelFrm.ShowAt(BaseForms.NoActiveShadowedForm.LocationReference.BottomCenter, pos, this);

                CheckOperButton(btnSelAudio);
            }
            else
            {
                btnSelAudio.Checked = false;
            }
        }

        private void btnSelAudio_CheckedChanged(object sender, EventArgs e)
        {
            if (!btnSelAudio.Checked)
            {
                if (audioSelFrm != null)
                    audioSelFrm.DoClose();
            }
        }

        /// <summary>
        /// Closes popups first, then flips the mode; the flag's change handler moves the region and
        /// swaps the images.
        /// </summary>
        private void btnFullscreen_Click(object sender, EventArgs e)
        {
            CheckOperButton(null);
            FullScreenSelected = !FullScreenSelected;
        }

        /// <summary>
        /// Cancel closes the application's main form instance, not just this toolbar.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            AppMainForm.Instance.DoClose();
        }

        private void btnMinimize_Click(object sender, EventArgs e)
        {
            MinimizeToTray();
        }

        #endregion

        #region TextBox

        /// <summary>
        /// Keeps the width even and within 2 up to the current screen's width. Example: 7 becomes
        /// 8; 0 becomes 2; -3 also becomes 2, because -3 % 2 is -1 in C#, so the odd branch does
        /// not catch it.
        /// </summary>
        private void txtSelectedWidth_NumValueChanged(object sender, EventArgs e)
        {
            // After correcting the value the handler returns without resizing, so the corrected
            // value reaches the region only if setting NumValue raises this event again.
            if (txtSelectedWidth.NumValue % 2 == 1)
            {
                txtSelectedWidth.NumValue = txtSelectedWidth.NumValue + 1;
                return;
            }
            else if (txtSelectedWidth.NumValue < 2)
            {
                txtSelectedWidth.NumValue = 2;
                return;
            }
            else
            {
                // The upper limit is the screen holding this toolbar, narrower than the all-screen
                // MaxValue set in OnLoad.
                Size currentSize = Screen.FromHandle(Handle).Bounds.Size;
                if (txtSelectedWidth.NumValue > currentSize.Width)
                {
                    txtSelectedWidth.NumValue = currentSize.Width;
                    return;
                }
            }
            // Only the width changes; the height is taken from the current selection, and
            // SetSelectedRegionBySize keeps the region centred.
            if (RelatedRegionSelForm != null)
            {
                SetSelectedRegionBySize(new Size(txtSelectedWidth.NumValue, RelatedRegionSelForm.SelectedRegion.Height));
            }
        }

        /// <summary>
        /// Mirror of the width handler for height: even, at least 2, at most the current screen's
        /// height.
        /// </summary>
        private void txtSelectedHeight_NumValueChanged(object sender, EventArgs e)
        {
            if (txtSelectedHeight.NumValue % 2 == 1)
            {
                txtSelectedHeight.NumValue = txtSelectedHeight.NumValue + 1;
                return;
            }
            else if (txtSelectedHeight.NumValue < 2)
            {
                txtSelectedHeight.NumValue = 2;
                return;
            }
            else
            {
                Size currentSize = Screen.FromHandle(Handle).Bounds.Size;
                if (txtSelectedHeight.NumValue > currentSize.Height)
                {
                    txtSelectedHeight.NumValue = currentSize.Height;
                    return;
                }
            }
            if (RelatedRegionSelForm != null)
            {
                SetSelectedRegionBySize(new Size(RelatedRegionSelForm.SelectedRegion.Width, txtSelectedHeight.NumValue));
            }
        }

        #endregion

        private void btnAccount_SizeChanged(object sender, EventArgs e)
        {
            // Centres the account button vertically on the message button. Example: message top 14
            // and height 26, avatar 30 high: 14 + (26 - 30) / 2 = 12.
            btnAccount.Top = btnMessage.Top + (btnMessage.Height - btnAccount.Height)/2;
        }

        private void btnAccount_Click(object sender, EventArgs e)
        {
            Account.DisplayAccount(0);
        }

        private void btnMessage_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Same popup pattern for the More menu, whose entries are handled in the OnMoreItem
        /// callback.
        /// </summary>
        private void btnMore_Click(object sender, EventArgs e)
        {
            if (!btnMore.Checked)
            {
                if (moreFrm == null)
                {
                    moreFrm = new MoreForm();
                    moreFrm.OnMoreItem += (met) =>
                    {
                        switch (met)
                        {
                            // Settings means different things per mode: the webcam device's
                            // property page, or the application options dialog.
                            case MoreForm.MoreEventType.Settings:
                                // Show VFW webcam setting form.
                                if (RecMode == RecordMode.Webcam)
                                {
                                    if (RelatedWebcamPreviewForm != null && RelatedWebcamPreviewForm.SelectedWebCamDevice != null)
                                    {
                                        // The page is opened only if a device is selected; this
                                        // form's handle is passed as the parent window.
                                        RelatedWebcamPreviewForm.SelectedWebCamDevice.DisplayPropertyPage(Handle);
                                    }
                                }
                                else
                                {
                                    // The options dialog is modal and owned by this toolbar.
                                    var options = new OptionsForm();
                                    options.ShowDialog(this);
                                }
                                break;
                            case MoreForm.MoreEventType.Feedback:
                                AppMainForm.ShowFeedback(this);
                                break;
                            default:
                                break;
                        }
                    };
                    moreFrm.FormClosed += (b, h) =>
                    {
                        moreFrm = null;
                        btnMore.Checked = false;
                    };
                }
                Point pos = new Point(btnMore.Width / 2, -1);
                pos = btnMore.PointToScreen(pos);
                moreFrm.ShowAt(BaseForms.NoActiveShadowedForm.LocationReference.BottomCenter, pos, this);

                CheckOperButton(btnMore);
            }
            else
            {
                btnMore.Checked = false;
            }
        }

        private void btnMore_CheckedChanged(object sender, EventArgs e)
        {
            if (!btnMore.Checked)
            {
                if (moreFrm != null)
                    moreFrm.DoClose();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Starts from the UI: closes popups, does nothing if already recording, and hides the
        /// toolbar and region frame before starting.
        /// </summary>
        private void UIStartRec()
        {
            // Close command buttons
            CheckOperButton(null);

            if (RecordHelper.IsRecording)
            {
                return;
            }
            // Hiding happens before InterStartRecord, so both windows are already off screen when
            // the recording starts.
            Hide();
            if (RelatedRegionSelForm != null)
            {
                RelatedRegionSelForm.Hide();
            }

            // The toolbar comes back only if starting failed and nothing is recording; a recording
            // started by other means keeps it hidden.
            if (!InterStartRecord() && !RecordHelper.IsRecording)
            {
                // InterStartRecord cleared this flag, so it is set again when the toolbar returns.
                AppMainForm.PrepareFormShowable = true;
                if (RelatedRegionSelForm != null)
                {
                    RelatedRegionSelForm.Show();
                }
                Show();
            }
        }

        /// <summary>
        /// Builds and starts the record for the current mode; returns RecordHelper's result, or
        /// false when the mode is neither screen nor webcam.
        /// </summary>
        private bool InterStartRecord()
        {
            // Cleared before the attempt so the main form does not bring the toolbar back while
            // recording starts.
            AppMainForm.PrepareFormShowable = false;
            if (RecMode == RecordMode.Screen)
            {
                if (FullScreenSelected == false)
                    return RecordRegion();
                else
                    return RecordFullscreen();
            }
            else if (RecMode == RecordMode.Webcam)
            {
                return RecordWebcam();
            }
            log.ErrorFormat("Inter start record failed.");
            return false;
        }

        /// <summary>
        /// Records the region form's current selection; fails at once without a region form or
        /// while another recording runs.
        /// </summary>
        private bool RecordRegion()
        {
            if (RecordHelper.IsRecording || RelatedRegionSelForm == null)
            {
                return false;
            }
            IRecord record = RecordFactory.CreateRecord(enumRecType.RegionRec);
            record.FileFormat = AppConfig.OutputVideoFileFormat;
            // The rectangle is the selection as shown, already corrected to even sizes when typed
            // into the boxes.
            record.RecOptions.RecordRect = RelatedRegionSelForm.SelectedRegion;
            record.RecOptions.OutputFile = RecordHelper.GetDefaultOutputFilePath();
            return RecordHelper.StartRecording(record);
        }

        private bool RecordFullscreen()
        {
            if (RecordHelper.IsRecording)
            {
                return false;
            }
            IRecord record = RecordFactory.CreateRecord(enumRecType.FullscreenRec);
            record.FileFormat = AppConfig.OutputVideoFileFormat;
            // Tag holds the screen remembered when full screen was switched on, falling back to
            // the screen holding this form.
            record.Tag = (selectedScreen != null) ? selectedScreen : ScreenHelper.GetCurrentScreen(this);
            // RecordRect is the bounds of the screen holding this form's handle, taken at start
            // time.
            record.RecOptions.RecordRect = Screen.FromHandle(Handle).Bounds;
            record.RecOptions.OutputFile = RecordHelper.GetDefaultOutputFilePath();
            return RecordHelper.StartRecording(record);
        }

        /// <summary>
        /// Webcam recording gets no rectangle; the preview form is attached when the factory
        /// returns a WebcamRecord.
        /// </summary>
        private bool RecordWebcam()
        {
            if (RecordHelper.IsRecording)
            {
                return false;
            }
            IRecord record = RecordFactory.CreateRecord(enumRecType.WebcamRec);
            // The cast uses 'as', so a record of another type is still started, just without a
            // camera form.
            var wcRec = record as WebcamRecord;
            if (wcRec != null) wcRec.CameraForm = RelatedWebcamPreviewForm;
            record.FileFormat = AppConfig.OutputVideoFileFormat;
            record.RecOptions.OutputFile = RecordHelper.GetDefaultOutputFilePath();
            return RecordHelper.StartRecording(record);
        }

        /// <summary>
        /// Hides the helper forms and the toolbar; it does nothing if the toolbar is already
        /// hidden.
        /// </summary>
        private void MinimizeToTray()
        {
            if (Visible)
            {
                if (RelatedRegionSelForm != null)
                {
                    RelatedRegionSelForm.Visible = false;
                }
                if (RelatedWebcamPreviewForm != null)
                {
                    RelatedWebcamPreviewForm.Visible = false;
                }
                // Hiding runs OnVisibleChanged, which unchecks the popup buttons and so closes any
                // open popup.
                Visible = false;
                if (!minBallonTipShowed)
                {
                    // The localised text has its [#AppName#] placeholder replaced by the
                    // application name.
                    AppMainForm.ShowBallonTip($@"{Lang.Get("CommIsStillRunning").Replace("[#AppName#]", App.Name)}");
                    minBallonTipShowed = true;
                }
            }
        }

        #region State Changing Handler

        /// <summary>
        /// Applies the full-screen toggle: saves the region and fills the current screen when
        /// turned on, and when turned off may restore the saved region.
        /// </summary>
        private void OnFullScreenSelectedChanged()
        {
            if (FullScreenSelected)
            {
                btnFullscreen.SetImages(ResMgr.Table.RecUnFullscreenNormal, ResMgr.Table.RecUnFullscreenHover, ResMgr.Table.RecUnFullscreenDown);
                btnFullscreen.TooltipText = Lang.Get("CommRegion");
                // The screen is recorded at switch-on time so that RecordFullscreen can use it
                // even if the toolbar moves later.
                selectedScreen = ScreenHelper.GetCurrentScreen(this);
                if (RelatedRegionSelForm != null)
                {
                    // Saves the region first; writing SelectedRegion next may raise
                    // SelectedRegionChanged, and the flag's equality guard stops that from
                    // recursing.
                    regionBeforeFullscreen = RelatedRegionSelForm.SelectedRegion;
                    RelatedRegionSelForm.SelectedRegion = selectedScreen.Bounds;
                }
            }
            else
            {
                btnFullscreen.SetImages(ResMgr.Table.RecFullscreenNormal, ResMgr.Table.RecFullscreenHover, ResMgr.Table.RecFullscreenDown);
                btnFullscreen.TooltipText = Lang.Get("CommRegionFullScreen");
                // Without a saved region, the default is the centred half of the current screen.
                if (regionBeforeFullscreen.IsEmpty)
                {
                    // Select the current screen's half area.
                    regionBeforeFullscreen = ScreenHelper.GetCurScreenHalfCenterRegion(this);
                }
                // The saved region is applied only when the preset combo still shows full screen;
                // choosing a preset sets the new size before clearing the flag, and this check
                // keeps that size.
                if (RelatedRegionSelForm != null && regionBeforeFullscreen.Width > 0 && regionBeforeFullscreen.Height > 0 && rddPresetSizes.ComboBox.SelectedIndex == FULL_SCREEN_INDEX)
                {
                    RelatedRegionSelForm.SelectedRegion = regionBeforeFullscreen;
                }
            }
        }

        private void OnSettingsEnabledChanged()
        {
            if (moreFrm != null)
            {
                moreFrm.EnableSettings(SettingsEnabled);
            }
        }

        /// <summary>
        /// Mode switch: both branches set control visibility and layout, then move event
        /// subscriptions and visibility between the region form and the preview form.
        /// </summary>
        private void OnRecModeChanged()
        {
            if (RecMode == RecordMode.Screen)
            {
                // Clearing the owner in screen mode releases the tie to the webcam preview window.
                Owner = null;
                btnStartRec.Enabled = true;
                // Setting Checked to false also closes an open camera popup through its
                // CheckedChanged handler.
                btnSelWebcam.Enabled = btnSelWebcam.Checked = btnSelWebcam.Visible = false;
                rddCamReso.Visible = false;
                btnFullscreen.Visible = rddPresetSizes.Visible = txtSelectedWidth.Visible = lblMultiply.Visible = txtSelectedHeight.Visible = true;
                UpdateLayout();
                if (RelatedWebcamPreviewForm != null)
                {
                    RecordHelper.StopWebcamDevicePreview(RelatedWebcamPreviewForm.SelectedWebCamDevice);
                    RelatedWebcamPreviewForm.Hide();
                    RelatedWebcamPreviewForm.WebcamDeviceReady -= OnWebcamDeviceReady;
                    RelatedWebcamPreviewForm.LocationChanged -= OnWebcamPreviewLocationChanged;
                }
                if (RelatedRegionSelForm != null)
                {
                    // The region events are attached on entering screen mode and detached on
                    // entering webcam mode; the RecMode guard keeps this from running twice in a
                    // row.
                    RelatedRegionSelForm.SelectedRegionChanged += OnSelectedRegionChanged;
                    RelatedRegionSelForm.ManualResizableChanged += OnRegionManualResizableChanged;
                    if (Visible)
                    {
                        RelatedRegionSelForm.Show();
                    }
                    // Places the toolbar below the current selection straight away rather than
                    // waiting for a region change.
                    UpdatePrepareFormLocation(RelatedRegionSelForm.SelectedRegion);
                }
            }
            else if (RecMode == RecordMode.Webcam)
            {
                Owner = null;
                // Start and settings stay disabled in webcam mode until OnWebcamDeviceReady
                // enables them.
                btnStartRec.Enabled = false;
                btnSelWebcam.Checked = false;
                // The camera picker is enabled only when at least one webcam device exists.
                btnSelWebcam.Enabled = (RecordEnv.WebCamDevices.Length != 0);
                btnSelWebcam.Visible = true;
                SettingsEnabled = false;
                btnFullscreen.Visible = rddPresetSizes.Visible = txtSelectedWidth.Visible = lblMultiply.Visible = txtSelectedHeight.Visible = false;
                rddCamReso.Visible = true;
                UpdateLayout();
                if (RelatedRegionSelForm != null)
                {
                    RelatedRegionSelForm.Hide();
                    RelatedRegionSelForm.SelectedRegionChanged -= OnSelectedRegionChanged;
                    RelatedRegionSelForm.ManualResizableChanged -= OnRegionManualResizableChanged;
                }
                if (RelatedWebcamPreviewForm != null)
                {
                    if (RelatedWebcamPreviewForm.SelectedWebCamDevice == null && RecordEnv.WebCamDevices.Length > 0)
                    {
                        // Without a chosen device, the first detected device is used.
                        RelatedWebcamPreviewForm.SelectedWebCamDevice = RecordEnv.WebCamDevices[0];
                    }
                    // Making the preview form the owner keeps this toolbar above it, since an
                    // owned form stays in front of its owner.
                    Owner = RelatedWebcamPreviewForm;
                    RelatedWebcamPreviewForm.WebcamDeviceReady += OnWebcamDeviceReady;
                    RelatedWebcamPreviewForm.LocationChanged += OnWebcamPreviewLocationChanged;
                    // Update WebcamPreviewForm's position.
                    RelatedWebcamPreviewForm.OperRegionHeight = Height + DpiHelper.GetScaledValue(8, ScaleXY.Y);
                    // The preview is shown only if the toolbar is visible, but the device preview
                    // below starts in both cases.
                    if (Visible)
                    {
                        RelatedWebcamPreviewForm.Show();
                    }
                    RecordHelper.StartWebcamDevicePreview(RelatedWebcamPreviewForm.SelectedWebCamDevice, RelatedWebcamPreviewForm.PlayerWindow);
                    // Places the toolbar below the preview window now; afterwards
                    // OnWebcamPreviewLocationChanged keeps it there.
                    UpdatePrepareFormLocation(RelatedWebcamPreviewForm.Bounds);
                }
            }
        }

        /// <summary>
        /// When the device reports ready in webcam mode, enables settings and start and fills the
        /// resolution list.
        /// </summary>
        private void OnWebcamDeviceReady(object sender, EventArgs e)
        {
            if (RecMode == RecordMode.Webcam)
            {
                this.SafeInvokeCallback(() =>
                {
                    SettingsEnabled = true;
                    // The device that raised the event is kept in the combo's Tag.
                    if (rddCamReso.Tag != sender)
                    {
                        rddCamReso.Tag = sender;
                    }
                    UpdateResolutionList();
                    btnStartRec.Enabled = true;
                });
            }
        }

        /// <summary>
        /// Follows the preview window as it moves.
        /// </summary>
        private void OnWebcamPreviewLocationChanged(object sender, EventArgs e)
        {
            UpdatePrepareFormLocation(RelatedWebcamPreviewForm.Bounds);
        }

        /// <summary>
        /// Hides the toolbar while the region form is in manual resize mode and shows it again
        /// afterwards.
        /// </summary>
        private void OnRegionManualResizableChanged(object sender, EventArgs e)
        {
            if (RelatedRegionSelForm != null)
                Visible = !RelatedRegionSelForm.ManualResizable;
        }

        /// <summary>
        /// Syncs the toolbar with a new selection: position, preset entry, size boxes and the
        /// full-screen flag.
        /// </summary>
        private void OnSelectedRegionChanged(object sender, EventArgs e)
        {
            if (RelatedRegionSelForm != null)
            {
                try
                {
                    UpdatePrepareFormLocation(RelatedRegionSelForm.SelectedRegion);
                    UpdateSelectedPresetSize();
                    // SetText is used here with false as its second argument, unlike the NumValue
                    // setters in the width and height handlers.
                    txtSelectedWidth.SetText(RelatedRegionSelForm.SelectedRegion.Width.ToString(), false);
                    txtSelectedHeight.SetText(RelatedRegionSelForm.SelectedRegion.Height.ToString(), false);
                    // Full screen counts as selected exactly when the region equals the current
                    // screen's bounds; the change handler runs only if the flag changes.
                    FullScreenSelected = RelatedRegionSelForm.SelectedRegion == ScreenHelper.GetCurrentScreenBounds(this);
                }
                catch (Exception ex)
                {
                    // Failures are logged with the message and swallowed, so a bad update does not
                    // break region tracking.
                    log.Error("Error OnSelectedRegionChanged: " + ex.Message);
                }
            }
        }

        #endregion

        /// <summary>
        /// Centres the toolbar under targetBounds and keeps it inside the current screen, or inside
        /// all screens when the target spans more than one.
        /// </summary>
        private void UpdatePrepareFormLocation(Rectangle targetBounds)
        {
            CheckOperButton(null);

            var screenBounds = ScreenHelper.GetCurrentScreenBounds(this);
            // The current screen is the limit only if it fully contains the target; otherwise the
            // combined bounds of all screens are used.
            var cs = (screenBounds.Contains(targetBounds)) ? screenBounds : ScreenHelper.GetAllScreenBounds();

            // Example: target left 100 and width 400, toolbar width 798, screen left 0: x = 100 +
            // (400 - 798) / 2 = -99, clamped to 1.
            int x = targetBounds.Left + (targetBounds.Width - Width)/2;
            if (x < cs.Left + 1)
            {
                x = cs.Left + 1;
            } 
            else if (x + Width > cs.Right)
            {
                x = cs.Right - Width;
            }

            int gap = DpiHelper.GetScaledValue(8, ScaleXY.Y);
            var y = targetBounds.Bottom + gap;
            // Check if exceeds the window.
            if (y + Height > cs.Bottom)
            {
                // Trace at 100% scale: bottom 1080, target bottom 1060, gap 8, height 54: 1122
                // overflows, so y = 0 - 8 - 54 = -62; -62 - 500 is above the top, so y = 1060 - 8
                // - 108 = 944.
                y = cs.Top - gap - Height;
                if (y - MaxChildHeight < cs.Top)
                {
                    // With positive sizes, the value set just before is always above cs.Top, so
                    // whenever the bottom overflows, the toolbar ends up at this spot inside the
                    // target's lower edge.
                    y = targetBounds.Bottom - gap - Height*2;
                }
            }

            Location = new Point(x, y);
        }

        /// <summary>
        /// Rebuilds the preset combo: Custom, the full-screen entry with the current size, then
        /// every preset that fits this screen.
        /// </summary>
        private void RefreshPresetSizes()
        {
            var cboPreset = rddPresetSizes.ComboBox;
            // The combo is cleared but presetSizes is not, so keys from earlier builds stay; the
            // ContainsKey checks skip duplicates.
            cboPreset.Items.Clear();
            cboPreset.Items.Add(Lang.Get("CommCustom"));
            // The screen holding this form sets both the full-screen label and the size filter;
            // for example, on 1366x768 a 1280x720 preset is kept and 1920x1080 is dropped.
            var current = Screen.FromHandle(Handle).Bounds;
            cboPreset.Items.Add($"{Lang.Get("CommRegionFullScreen")}({current.Width}x{current.Height})");
            string youtube480 = "";
            // Select preset sizes that equal to or smaller than the current screen size.
            foreach (string preset in RecordEnv.PresetRegions)
            {
                var szPreset = RecordEnv.GetPresetRegionSize(preset);
                if (szPreset.Width > 0 && szPreset.Height > 0 && szPreset.Width <= current.Width && szPreset.Height <= current.Height)
                {
                    // The 854x480 preset is listed under its own label, stored under that label,
                    // and placed right after the full-screen entry instead of in list order.
                    if (szPreset.Width == 854 && szPreset.Height == 480)
                    {
                        youtube480 = "YouTube 854x480 (16:9)";
                        if (!presetSizes.ContainsKey(youtube480)) presetSizes.Add(youtube480, szPreset);
                    }
                    else
                    {
                        cboPreset.Items.Add(preset);
                        if (!presetSizes.ContainsKey(preset)) presetSizes.Add(preset, szPreset);
                    }
                }
            }
            // Inserted at index 2, so it is the first preset after Custom and full screen.
            if (!string.IsNullOrEmpty(youtube480)) cboPreset.Items.Insert(FULL_SCREEN_INDEX + 1, youtube480);

            // The count is always at least 2 here, since two items were just added, so Custom is
            // always selected.
            if (cboPreset.Items.Count > 0)
            {
                cboPreset.SelectedIndex = CUSTOM_ITEM_INDEX;
            }
            cboPreset.DropDownWidth = DpiHelper.GetScaledValue(220, ScaleXY.X);

            // The handler is attached after Custom is selected, so that selection does not go
            // through the handler attached in this call.
            cboPreset.SelectedIndexChanged += OnPresetSizesSelectedIndexChanged;
        }

        /// <summary>
        /// Applies a chosen preset entry; Custom changes nothing, and full screen fills the screen
        /// holding this form.
        /// </summary>
        private void OnPresetSizesSelectedIndexChanged(object sender, EventArgs e)
        {
            var cboPreset = rddPresetSizes.ComboBox;
            int item = cboPreset.SelectedIndex;
            // A cleared combo reports -1, so index changes while the list is rebuilt are ignored.
            if (item < 0 || item >= cboPreset.Items.Count)
            {
                return;
            }
            if (RelatedRegionSelForm == null)
            {
                return;
            }
            var fullRect = Screen.FromHandle(Handle).Bounds;
            // Setting the region before the flag means the flag's change handler saves the
            // full-screen rectangle as the region to restore.
            if (item == FULL_SCREEN_INDEX)
            {
                RelatedRegionSelForm.SelectedRegion = fullRect;
                FullScreenSelected = true;
            }
            else if (item != CUSTOM_ITEM_INDEX)
            {
                // The size is looked up by the item text; SetSelectedRegionBySize ignores an empty
                // size, leaving the region unchanged.
                Size size = RecordEnv.GetPresetRegionSize(cboPreset.SelectedItem.ToString());
                SetSelectedRegionBySize(size);
                FullScreenSelected = false;
            }
        }

        /// <summary>
        /// Resizes the selection about its centre; an axis that would fall outside the region
        /// form's bounds starts at that edge instead.
        /// </summary>
        private void SetSelectedRegionBySize(Size newSize)
        {
            if (RelatedRegionSelForm == null)
            {
                return;
            }
            var bounds = RelatedRegionSelForm.Bounds;
            // Size.Empty (0x0) is ignored, so a failed preset lookup changes nothing.
            if (newSize != Size.Empty)
            {
                // Example with bounds 0,0,1920,1080 and selection 100,100,400,300 set to 1280x720:
                // x = 100 + (400 - 1280) / 2 = -340, which is outside, so x = 0.
                int x = RelatedRegionSelForm.SelectedRegion.Left + (RelatedRegionSelForm.SelectedRegion.Width - newSize.Width) / 2;
                if (x < bounds.Left || x + newSize.Width > bounds.Right)
                {
                    x = bounds.Left;
                }
                int y = RelatedRegionSelForm.SelectedRegion.Top + (RelatedRegionSelForm.SelectedRegion.Height - newSize.Height) / 2;
                // Same example on the vertical axis: y = 100 + (300 - 720) / 2 = -110, which is
                // outside, so y = 0, giving 0,0,1280,720.
                if (y < bounds.Top || y + newSize.Height > bounds.Bottom)
                {
                    y = bounds.Top;
                }
                RelatedRegionSelForm.SelectedRegion = new Rectangle(x, y, newSize.Width, newSize.Height);
            }
        }

        /// <summary>
        /// Selects the combo entry that matches the current region size, keeping the current choice
        /// if it already matches, else picking full screen, a preset, or Custom.
        /// </summary>
        private void UpdateSelectedPresetSize()
        {
            var cboPreset = rddPresetSizes.ComboBox;
            if (cboPreset.Items.Count == 0)
            {
                return;
            }
            // Check item first.
            if (cboPreset.SelectedItem != null)
            {
                // Keeping a matching selection matters when several labels map to one size, so the
                // entry the user picked is not replaced by an earlier one.
                string key = cboPreset.SelectedItem.ToString();
                if (presetSizes.ContainsKey(key))
                {
                    if (presetSizes[key] == RelatedRegionSelForm.SelectedRegion.Size)
                    {
                        return;
                    }
                }
            }
            var fullRect = ScreenHelper.GetCurrentScreenBounds(this);
            // Full screen is matched on the whole rectangle, position included, not only on size.
            if (RelatedRegionSelForm.SelectedRegion == fullRect)
            {
                cboPreset.SelectedIndex = (cboPreset.Items.Count > FULL_SCREEN_INDEX) ? FULL_SCREEN_INDEX : CUSTOM_ITEM_INDEX;
                return;
            }
            // The search starts after the two fixed entries, so Custom and full screen are never
            // matched by size.
            for (int i = FULL_SCREEN_INDEX + 1; i < cboPreset.Items.Count; i++)
            {
                string item = cboPreset.Items[i].ToString();
                if (presetSizes.ContainsKey(item))
                {
                    if (presetSizes[item] == RelatedRegionSelForm.SelectedRegion.Size)
                    {
                        // The loop walks the combo items after Custom and Full screen, so i is
                        // the combo position of the matching preset.
                        cboPreset.SelectedIndex = i;
                        return;
                    }
                }
            }
            // Select custom item.
            cboPreset.SelectedIndex = CUSTOM_ITEM_INDEX;
        }

        /// <summary>
        /// Checks the given button and unchecks the other three; passing null unchecks all of them,
        /// closing every popup through the CheckedChanged handlers.
        /// </summary>
        private void CheckOperButton(ImageButton btnToCheck)
        {
            ImageButton[] btns = new ImageButton[] { btnSelRecType, btnSelWebcam, btnSelAudio, btnMore };
            foreach (var b in btns)
            {
                b.Checked = (b == btnToCheck);
            }
        }

        /// <summary>
        /// Account events and OnLoad all call this, and the work runs through
        /// SafeBeginInvokeCallback.
        /// </summary>
        private void UpdateUserAvatar()
        {
            this.SafeBeginInvokeCallback(() =>
            {
                System.Drawing.Image avatar = Account.UserAvatar;
                // A logged-in user with an avatar gets a round 30x30 picture; otherwise the 26x26
                // default icon is shown.
                if (Account.IsLogined && avatar != null)
                {
                    btnAccount.Cycled = true;
                    // Changing Size raises SizeChanged, so btnAccount_SizeChanged centres the
                    // button again.
                    btnAccount.Size = DpiHelper.GetScaledSize(30, 30);
                    btnAccount.SetImages(avatar);
                }
                else
                {
                    btnAccount.Cycled = false;
                    btnAccount.Size = DpiHelper.GetScaledSize(26, 26);
                    btnAccount.SetImages(ResMgr.Table.ButtonAccountNormal, ResMgr.Table.ButtonAccountHover, ResMgr.Table.ButtonAccountDown);
                }
            });
        }

        #region Webcam Resolution

        /// <summary>
        /// Passes the chosen resolution to the preview form, but not while recording or without a
        /// device.
        /// </summary>
        private void OnCamResoSelectedIndexChanged(object sender, EventArgs e)
        {
            if (!RecordHelper.IsRecording && RelatedWebcamPreviewForm != null && RelatedWebcamPreviewForm.SelectedWebCamDevice != null)
            {
                // The 'as' cast gives null for an item that is not a DeviceProperty, and that null
                // is assigned.
                RelatedWebcamPreviewForm.SelectedDevicePropterty = rddCamReso.ComboBox.SelectedItem as WebCamDevice.DeviceProperty;
            }
        }

        /// <summary>
        /// Fills the resolution combo from the active device's properties and selects the one equal
        /// to its current property.
        /// </summary>
        private void UpdateResolutionList()
        {
            if (RelatedWebcamPreviewForm == null)
            {
                return;
            }
            var cboOutputReso = rddCamReso.ComboBox;
            cboOutputReso.Items.Clear();
            WebCamDevice dev = RelatedWebcamPreviewForm.SelectedWebCamDevice;
            // With no device or no properties, the combo is left empty and disabled.
            if (dev == null || dev.DeviceProperties == null || dev.DeviceProperties.Length == 0)
            {
                cboOutputReso.Enabled = false;
                return;
            }
            for (int i = 0; i < dev.DeviceProperties.Length; i++)
            {
                WebCamDevice.DeviceProperty prop = dev.DeviceProperties[i];
                cboOutputReso.Items.Add(prop);
                // Matching uses CompareTo equal to 0; a null SelectedProperty matches nothing,
                // thanks to the null-conditional operator.
                if (dev.SelectedProperty?.CompareTo(prop) == 0)
                {
                    cboOutputReso.SelectedIndex = i;
                }
            }
            if (cboOutputReso.SelectedIndex == -1)
            {
                // When nothing matched, the first item is selected after a 500 ms wait run in a
                // task, so the form thread is not blocked.
                Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(500);
                    this.SafeInvokeCallback(() =>
                    {
                        // Checked again after the wait, since a selection may have been made, or
                        // the list cleared, in the meantime.
                        if (cboOutputReso.SelectedIndex == -1 && cboOutputReso.Items.Count > 0)
                        {
                            cboOutputReso.SelectedIndex = 0;
                            cboOutputReso.Enabled = true;
                        }
                    });
                });
            }
        }

        #endregion

        /// <summary>
        /// Lets the hotkey reminder veto a recording that RecordHelper is about to start.
        /// </summary>
        private void OnRecordHelperStartingRec(object sender, RecStartingEventArgs e)
        {
            this.SafeInvokeCallback(() =>
            {
                // Cancel is the inverse of the reminder result: dismissing the dialog without OK
                // cancels the start.
                e.Cancel = !ShowHotkeyReminder(RecordHelper.CurRecord);
            });
        }

        /// <summary>
        /// Returns true to go ahead and false to cancel; only a record that needs it, runs in the
        /// foreground, and has reminders enabled in config shows the dialog.
        /// </summary>
        private bool ShowHotkeyReminder(IRecord record)
        {
            if (record == null || !record.NeedShowHotkeyReminder || record.RunInBackground || !AppConfig.RecShowHotkeyReminder)
            {
                return true;
            }
            // Hotkey reminder.
            using (var f = new RecConfirmForm())
            {
                // The dialog is modal and owned by this toolbar, and it is disposed when the using
                // block ends.
                return f.ShowDialog(this) == DialogResult.OK;
            }
        }

        #endregion

        #region UI

        /// <summary>
        /// Places the mode-specific controls, chains account, message and more to the right, and
        /// resizes the form to FormWidth x 54 design pixels.
        /// </summary>
        private void UpdateLayout()
        {
            // Layout is suspended during the moves so the controls are not laid out again after
            // every step.
            SuspendLayout();
            if (RecMode == RecordMode.Screen)
            {
                btnSelAudio.Left = DpiHelper.GetScaledValue(122, ScaleXY.X);
                lblMultiply.Size = DpiHelper.GetScaledSize(16, 16);
                btnAccount.Left = DpiHelper.GetScaledValue(562, ScaleXY.X);
            }
            else if (RecMode == RecordMode.Webcam)
            {
                btnSelWebcam.Left = DpiHelper.GetScaledValue(122, ScaleXY.X);
                btnSelWebcam.Top = btnSelAudio.Top;
                btnSelAudio.Left = DpiHelper.GetScaledValue(170, ScaleXY.X);
                rddCamReso.Top = btnFullscreen.Top;
                // In webcam mode the account button follows the resolution combo, 20 scaled pixels
                // to its right.
                btnAccount.Left = rddCamReso.Right + DpiHelper.GetScaledValue(20, ScaleXY.X);
            }
            // Message and More each follow the previous button with a 16-pixel scaled gap.
            int gap = DpiHelper.GetScaledValue(16, ScaleXY.X);
            btnMessage.Left = btnAccount.Right + gap;
            btnMore.Left = btnMessage.Right + gap;
            // Reset FormSize
            var size = DpiHelper.GetScaledSize(FormWidth, 54);
            // Cancel sits 1 + 14 scaled pixels in from the right edge, and Minimize 20 scaled
            // pixels left of Cancel, both based on the new width.
            btnCancel.Left = size.Width - 1 - DpiHelper.GetScaledValue(14, ScaleXY.X) - btnCancel.Width;
            btnMinimize.Left = btnCancel.Left - DpiHelper.GetScaledValue(20, ScaleXY.X) - btnMinimize.Width;
            // The size is applied after the right-edge buttons are placed, so all of them are
            // positioned against the same new width.
            Size = size;
            Refresh();
            ResumeLayout();
        }

        #region Load Visual Styles

        /// <summary>
        /// Assigns the normal, hover and pressed images for each button, and the multiply sign
        /// between the size boxes.
        /// </summary>
        private void LoadVisualStyles()
        {
            BackColor = ResMgr.Table.RecCtrlBackColor;

            btnStartRec.SetImages(ResMgr.Table.RecStartNormal, ResMgr.Table.RecStartHover, ResMgr.Table.RecStartDown);
            btnSelRecType.SetImages(ResMgr.Table.RecTypeChooseNormal, ResMgr.Table.RecTypeChooseHover, ResMgr.Table.RecTypeChooseDown);
            btnSelWebcam.SetImages(ResMgr.Table.RecWebcamChooseNormal, ResMgr.Table.RecWebcamChooseHover, ResMgr.Table.RecWebcamChooseDown);
            btnSelAudio.SetImages(ResMgr.Table.RecAudioChooseNormal, ResMgr.Table.RecAudioChooseHover, ResMgr.Table.RecAudioChooseDown);
            btnFullscreen.SetImages(ResMgr.Table.RecFullscreenNormal, ResMgr.Table.RecFullscreenHover, ResMgr.Table.RecFullscreenDown);
            btnMinimize.SetImages(ResMgr.Table.ButtonMinNormal, ResMgr.Table.ButtonMinHover, ResMgr.Table.ButtonMinDown);
            btnCancel.SetImages(ResMgr.Table.RecCancelNormal, ResMgr.Table.RecCancelHover, ResMgr.Table.RecCancelDown);

            btnAccount.SetImages(ResMgr.Table.ButtonAccountNormal, ResMgr.Table.ButtonAccountHover, ResMgr.Table.ButtonAccountDown);
            btnMessage.SetImages(ResMgr.Table.ButtonMessageNormal, ResMgr.Table.ButtonMessageHover, ResMgr.Table.ButtonMessageDown);
            btnMore.SetImages(ResMgr.Table.ButtonMoreNormal, ResMgr.Table.ButtonMoreHover, ResMgr.Table.ButtonMoreDown);

            lblMultiply.BackColor = Color.Transparent;
            lblMultiply.Image = ResMgr.Table.SelRegionMultiply;
        }
        #endregion

        #region Language Support
        /// <summary>
        /// Refreshes the texts that depend on the language, then rebuilds the preset list and the
        /// layout.
        /// </summary>
        private void OnLanguageChanged()
        {
            Text = App.Name;
            btnFullscreen.TooltipText = Lang.Get("CommRegionFullScreen");
            // Preset labels are localised, so the combo is rebuilt; its selection goes back to
            // Custom.
            RefreshPresetSizes();
            UpdateLayout();
        }
        #endregion

        #endregion

        #region Component Designer

        /// <summary>
        /// Disposes the components container and then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        private ImageButton btnStartRec;
        private ImageButton btnSelAudio;
        private ImageButton btnSelWebcam;
        private ImageButton btnSelRecType;
        private ImageButton btnFullscreen;
        private ImageButton btnCancel;
        private Zenvitor.OnlineRecorder.Controls.RoundDropDownList rddPresetSizes;
        private Zenvitor.OnlineRecorder.Controls.RoundNumberic txtSelectedWidth;
        private Zenvitor.OnlineRecorder.Controls.RoundNumberic txtSelectedHeight;
        private System.Windows.Forms.Label lblMultiply;
        private RoundDropDownList rddCamReso;
        private ImageButton btnMinimize;
        private ImageButton btnAccount;
        private ImageButton btnMessage;
        private ImageButton btnMore;

        /// <summary>
        /// Builds the controls in 96-DPI design coordinates, and AutoScaleMode.Dpi scales them;
        /// UpdateLayout later replaces many of these positions and the form size, and OnLoad
        /// narrows the size boxes' minimum and maximum.
        /// </summary>
        private void InitializeComponent()
        {
            btnStartRec = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            btnSelAudio = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            btnSelWebcam = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            btnSelRecType = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            btnFullscreen = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            btnCancel = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            rddPresetSizes = new Zenvitor.OnlineRecorder.Controls.RoundDropDownList();
            txtSelectedWidth = new Zenvitor.OnlineRecorder.Controls.RoundNumberic();
            txtSelectedHeight = new Zenvitor.OnlineRecorder.Controls.RoundNumberic();
            lblMultiply = new System.Windows.Forms.Label();
            rddCamReso = new Zenvitor.OnlineRecorder.Controls.RoundDropDownList();
            btnMinimize = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            btnAccount = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            btnMessage = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            btnMore = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            this.SuspendLayout();
            btnStartRec.BackColor = System.Drawing.Color.Transparent;
            btnStartRec.Location = new System.Drawing.Point(12, 2);
            btnStartRec.Name = "btnStartRec";
            btnStartRec.Size = new System.Drawing.Size(50, 50);
            btnStartRec.TabIndex = 0;
            btnStartRec.TooltipText = "";
            btnStartRec.Click += new System.EventHandler(btnStartRec_Click);
            // 
            // btnSelAudio
            // 
            btnSelAudio.BackColor = System.Drawing.Color.Transparent;
            btnSelAudio.Checkable = true;
            btnSelAudio.Location = new System.Drawing.Point(122, 9);
            btnSelAudio.Name = "btnSelAudio";
            btnSelAudio.Size = new System.Drawing.Size(36, 36);
            btnSelAudio.TabIndex = 1;
            btnSelAudio.TooltipText = "";
            btnSelAudio.CheckedChanged += new System.EventHandler(btnSelAudio_CheckedChanged);
            btnSelAudio.Click += new System.EventHandler(btnSelAudio_Click);
            // 
            // btnSelWebcam
            // 
            btnSelWebcam.BackColor = System.Drawing.Color.Transparent;
            btnSelWebcam.Checkable = true;
            btnSelWebcam.Location = new System.Drawing.Point(170, 64);
            btnSelWebcam.Name = "btnSelWebcam";
            btnSelWebcam.Size = new System.Drawing.Size(36, 36);
            btnSelWebcam.TabIndex = 2;
            btnSelWebcam.TooltipText = "";
            btnSelWebcam.CheckedChanged += new System.EventHandler(btnSelWebcam_CheckedChanged);
            btnSelWebcam.Click += new System.EventHandler(btnSelWebcam_Click);
            // 
            // btnSelRecType
            // 
            btnSelRecType.BackColor = System.Drawing.Color.Transparent;
            btnSelRecType.Checkable = true;
            btnSelRecType.Location = new System.Drawing.Point(74, 9);
            btnSelRecType.Name = "btnSelRecType";
            btnSelRecType.Size = new System.Drawing.Size(36, 36);
            btnSelRecType.TabIndex = 3;
            btnSelRecType.TooltipText = "";
            btnSelRecType.CheckedChanged += new System.EventHandler(btnSelRecType_CheckedChanged);
            btnSelRecType.Click += new System.EventHandler(btnSelRecType_Click);
            // 
            // btnFullscreen
            // 
            btnFullscreen.BackColor = System.Drawing.Color.Transparent;
            btnFullscreen.Location = new System.Drawing.Point(196, 14);
            btnFullscreen.Name = "btnFullscreen";
            btnFullscreen.Size = new System.Drawing.Size(26, 26);
            btnFullscreen.TabIndex = 4;
            btnFullscreen.TooltipText = "Fullscreen";
            btnFullscreen.UseSystemToolTip = false;
            btnFullscreen.Click += new System.EventHandler(btnFullscreen_Click);
            // 
            // btnCancel
            // 
            btnCancel.BackColor = System.Drawing.Color.Transparent;
            btnCancel.Location = new System.Drawing.Point(720, 14);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(26, 26);
            btnCancel.TabIndex = 6;
            btnCancel.TooltipText = "";
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // rddPresetSizes
            // 
            rddPresetSizes.BackColor = System.Drawing.Color.White;
            rddPresetSizes.Font = new System.Drawing.Font("微软雅黑", 9F);
            rddPresetSizes.Location = new System.Drawing.Point(240, 13);
            rddPresetSizes.Name = "rddPresetSizes";
            rddPresetSizes.Size = new System.Drawing.Size(140, 28);
            rddPresetSizes.TabIndex = 7;
            // 
            // txtSelectedWidth
            // 
            txtSelectedWidth.BackColor = System.Drawing.Color.Transparent;
            txtSelectedWidth.Font = new System.Drawing.Font("微软雅黑", 9F);
            txtSelectedWidth.Location = new System.Drawing.Point(396, 13);
            txtSelectedWidth.MaxValue = 2147483647;
            txtSelectedWidth.MinValue = -2147483648;
            txtSelectedWidth.Name = "txtSelectedWidth";
            txtSelectedWidth.NumValue = 0;
            txtSelectedWidth.ReadOnly = false;
            txtSelectedWidth.Size = new System.Drawing.Size(60, 28);
            txtSelectedWidth.TabIndex = 8;
            txtSelectedWidth.NumValueChanged += new System.EventHandler(txtSelectedWidth_NumValueChanged);
            // 
            // txtSelectedHeight
            // 
            txtSelectedHeight.BackColor = System.Drawing.Color.Transparent;
            txtSelectedHeight.Font = new System.Drawing.Font("微软雅黑", 9F);
            txtSelectedHeight.Location = new System.Drawing.Point(480, 13);
            txtSelectedHeight.MaxValue = 2147483647;
            txtSelectedHeight.MinValue = -2147483648;
            txtSelectedHeight.Name = "txtSelectedHeight";
            txtSelectedHeight.NumValue = 0;
            txtSelectedHeight.ReadOnly = false;
            txtSelectedHeight.Size = new System.Drawing.Size(60, 28);
            txtSelectedHeight.TabIndex = 9;
            txtSelectedHeight.NumValueChanged += new System.EventHandler(txtSelectedHeight_NumValueChanged);
            // 
            // lblMultiply
            // 
            lblMultiply.BackColor = System.Drawing.Color.Silver;
            lblMultiply.Location = new System.Drawing.Point(460, 19);
            lblMultiply.Name = "lblMultiply";
            lblMultiply.Size = new System.Drawing.Size(16, 16);
            lblMultiply.TabIndex = 10;
            // 
            // rddCamReso
            // 
            rddCamReso.BackColor = System.Drawing.Color.White;
            rddCamReso.Font = new System.Drawing.Font("微软雅黑", 9F);
            rddCamReso.Location = new System.Drawing.Point(236, 68);
            rddCamReso.Name = "rddCamReso";
            rddCamReso.Size = new System.Drawing.Size(180, 28);
            rddCamReso.TabIndex = 12;
            // 
            // btnMinimize
            // 
            btnMinimize.BackColor = System.Drawing.Color.Transparent;
            btnMinimize.Location = new System.Drawing.Point(682, 14);
            btnMinimize.Name = "btnMinimize";
            btnMinimize.Size = new System.Drawing.Size(26, 26);
            btnMinimize.TabIndex = 16;
            btnMinimize.TooltipText = "";
            btnMinimize.Click += new System.EventHandler(btnMinimize_Click);
            // 
            // btnAccount
            // 
            btnAccount.BackColor = System.Drawing.Color.Transparent;
            btnAccount.Checkable = true;
            btnAccount.Location = new System.Drawing.Point(577, 14);
            btnAccount.Name = "btnAccount";
            btnAccount.Size = new System.Drawing.Size(26, 26);
            btnAccount.TabIndex = 17;
            btnAccount.TooltipText = "";
            btnAccount.SizeChanged += new System.EventHandler(btnAccount_SizeChanged);
            btnAccount.Click += new System.EventHandler(btnAccount_Click);
            // 
            // btnMessage
            // 
            btnMessage.BackColor = System.Drawing.Color.Transparent;
            btnMessage.Checkable = true;
            btnMessage.Location = new System.Drawing.Point(619, 14);
            btnMessage.Name = "btnMessage";
            btnMessage.Size = new System.Drawing.Size(26, 26);
            btnMessage.TabIndex = 18;
            btnMessage.TooltipText = "";
            btnMessage.Click += new System.EventHandler(btnMessage_Click);
            // 
            // btnMore
            // 
            btnMore.BackColor = System.Drawing.Color.Transparent;
            btnMore.Checkable = true;
            btnMore.Location = new System.Drawing.Point(665, 13);
            btnMore.Name = "btnMore";
            btnMore.Size = new System.Drawing.Size(28, 28);
            btnMore.TabIndex = 19;
            btnMore.TooltipText = "";
            btnMore.CheckedChanged += new System.EventHandler(btnMore_CheckedChanged);
            btnMore.Click += new System.EventHandler(btnMore_Click);
            // 
            // RecordPrepareForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            BackColor = System.Drawing.Color.White;
            ClientSize = new System.Drawing.Size(758, 108);
            Controls.Add(btnMore);
            Controls.Add(btnMessage);
            Controls.Add(btnAccount);
            Controls.Add(btnMinimize);
            Controls.Add(rddCamReso);
            Controls.Add(lblMultiply);
            Controls.Add(txtSelectedHeight);
            Controls.Add(txtSelectedWidth);
            Controls.Add(rddPresetSizes);
            Controls.Add(btnCancel);
            Controls.Add(btnFullscreen);
            Controls.Add(btnSelRecType);
            Controls.Add(btnSelWebcam);
            Controls.Add(btnSelAudio);
            Controls.Add(btnStartRec);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "RecordPrepareForm";
            ShowInTaskbar = false;
            Text = "RecordPrepareForm";
            TopMost = true;
            ResumeLayout(false);
        }

        #endregion
    }
}
