/*
 * Drives a floating toolbar that sets up a screen recording: full screen or a region, the audio
 * source, an optional webcam preview, and the start button. The selected rectangle lives in
 * RelatedRegionSelForm; its change and drag events update the toolbar's button states and position
 * and tell the webcam preview to re-fit. Audio choices are written to AppConfig, and the
 * PropertyChanged handler redraws the sound button from there. Both related forms must be assigned
 * before OnLoad runs, because OnLoad subscribes to their events. Starting hides the toolbar and
 * overlay, records full screen when the region equals the chosen screen's bounds and a region
 * otherwise, and shows both again if starting fails.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zenvitor.Net.Upload;
using Zenvitor.OnlineRecorder.BaseForms;
using Zenvitor.OnlineRecorder.Controls;
using Zenvitor.Utils.Record;
using Newtonsoft.Json;
using log4net;
using System.Collections.Generic;
using Zenvitor.Utils.ScreenshotLight;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Derives from MovableToolForm. A left-button press anywhere on the form's own surface drags
    /// it through DragMove.
    /// </summary>
    public class RecordPrepareFormNew : MovableToolForm
    {
        /// <summary>
        /// Light grey pen for the vertical separator drawn in OnPaint; it is kept for the life of
        /// the form.
        /// </summary>
        private readonly Pen seperatorPen = new Pen(Color.FromArgb(232, 232, 233));
        /// <summary>
        /// Screen whose bounds count as "full screen". The constructor sets it to the screen
        /// holding this form, and the screen menu replaces it. The region is compared with its
        /// Bounds to choose between full screen and region recording.
        /// </summary>
        private Screen selectedScreen;
        private ILog log = LogManager.GetLogger(typeof(RecordPrepareFormNew));

        /// <summary>
        /// 记录全屏之前的选区
        /// </summary>
        private Rectangle regionBeforeFullscreen = Rectangle.Empty;
        /// <summary>
        /// Tip shown when full screen is clicked while the region already covers the selected
        /// screen; its text is refreshed in OnLanguageChanged.
        /// </summary>
        private SimpleToolTipForm tipForm = new SimpleToolTipForm(LangEx.Get("HasFullScreen"));

        /// <summary>
        /// Latest system level as a percentage of short.MaxValue. Both levels are kept so "Both"
        /// mode can show the larger one when only one source has just reported.
        /// </summary>
        private double curSystemVolume;
        private double curMicrophoneVolume;

        /// <summary>
        /// First webcam found on load, or null when there is none; the camera menu changes it.
        /// </summary>
        private WebCamDevice selectedWebcam;

        /// <summary>
        /// Overlay that owns the selected rectangle; it must be set before OnLoad, which
        /// dereferences it without a null check.
        /// </summary>
        public RegionSelectFormNew RelatedRegionSelForm { get; set; }

        /// <summary>
        /// Hides the base member with `new`, so code in this class uses this typed preview form.
        /// </summary>
        public new WebcamPreviewFormNew RelatedWebcamPreviewForm { get; set; }

        /// <summary>
        /// Always reports Screen; assignments are discarded.
        /// </summary>
        public RecordMode RecMode
        {
            get
            {
                return RecordMode.Screen;
            }
            set
            {
              
            }
        }

        /// <summary>
        /// In video editor mode the form narrows to 845 and hides More and Account. Otherwise
        /// exactly one of Settings and Account is visible, chosen by AppConfig.HideAccount; the
        /// designer places both at the same spot.
        /// </summary>
        public RecordPrepareFormNew()
        {
            InitializeComponent();

            if (Program.IsVideoEditor)
            {
                this.Width = 845;
                this.btnMore.Visible = false;
                this.btnAccount.Visible = false;

                this.Text = Program.VideoEditorRecorderName;
            }
            else
            {
                this.btnSettings.Visible = AppConfig.HideAccount;
                this.btnAccount.Visible = !AppConfig.HideAccount;
            }

            LoadVisualStyles();
            RoundStyle = RoundStyle.All;

            selectedScreen = ScreenHelper.GetCurrentScreen(this);

            // Applying the texts once, before subscribing, gives the controls their localized
            // captions and layout right away.
            OnLanguageChanged();
            LanguageHelper.LanguageChanged += OnLanguageChanged;

            AppConfig.PropertyChanged += OnAppConfigPropertyChanged;
        }

        /// <summary>
        /// Shows the overlay first and then this form, bringing the toolbar to the front so it sits
        /// above the overlay.
        /// </summary>
        public new void ShowForm(bool showSubForm)
        {
            RelatedRegionSelForm.Show();
            this.Show();
            this.BringToFront();
        }

        /// <summary>
        /// 指定录制区域
        /// </summary>
        /// <param name="rect"></param>
        public void SelectRegion(Rectangle rect)
        {
            // The overlay raises SelectedRegionChanged, and the handler hooked in OnLoad updates
            // the buttons and this form's location.
            RelatedRegionSelForm.SetSelectedRegion(rect);
        }

        /// <summary>
        ///指定录制全屏
        /// </summary> 
        public void SelectFullScreen()
        {
            // Fills in the screen lazily when it has not been set yet.
            if (selectedScreen == null)
            {
                selectedScreen = ScreenHelper.GetCurrentScreen(this);
            }

            if (RelatedRegionSelForm != null)
            {
                // Keeps the region from before the switch. isReset is true only when that region
                // is non-empty and lies wholly inside the target screen, e.g. 640x480 at (100,100)
                // on a 1920x1080 screen at the origin; the flag goes to SetSelectedRegion with the
                // screen bounds.
                regionBeforeFullscreen = RelatedRegionSelForm.SelectedRegion;
                bool isReset = !regionBeforeFullscreen.IsEmpty
                    && selectedScreen.Bounds.Contains(regionBeforeFullscreen);
                RelatedRegionSelForm.SetSelectedRegion(selectedScreen.Bounds, isReset);
            }
            
        }

        /// <summary>
        /// Public entry point for starting; OnLoad also hands it to
        /// RecordHelper.OnStartRecordingDirect.
        /// </summary>
        public void StartRec()
        {
            UIStartRec();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The menus are filled before any event is wired.
            LoadScreens();
            LoadRegions();
            LoadSoundInputs();
            LoadCameras();

            BindRecEvents();

            // Called once before subscribing, so the buttons and position match the region the
            // overlay already holds.
            OnSelectedRegionChanged();
            RelatedRegionSelForm.SelectedRegionChanged += OnSelectedRegionChanged;
            RelatedRegionSelForm.ChangeRegionBegin += OnChangeRegionBegin;
            RelatedRegionSelForm.ChangeRegionEnd += OnChangeRegionEnd;
            RelatedWebcamPreviewForm.VisibleChanged += OnWebcamPreviewVisiableChanged;

            // Lets code elsewhere start a recording through this form's hide/start/restore path.
            RecordHelper.OnStartRecordingDirect = StartRec;
            RecordHelper.StartingRec += OnRecordHelperStartingRec;

            // Avatar refreshes come from account events that may arrive off the UI thread;
            // UpdateUserAvatar marshals through SafeBeginInvokeCallback.
            Account.RegisterStatusMightChanged += () => { UpdateUserAvatar(); };
            UpdateUserAvatar();
            Account.UserAvatarChanged += () => { UpdateUserAvatar(); };

            // Hands the overlay a reference to this form through SetOwner, done last once every
            // handler is in place.
            RelatedRegionSelForm.SetOwner(this);
        }

        private void BindRecEvents()
        {
            // Each lambda tags the raw monitor value with its source, so one handler serves both
            // devices.
            RecAudio.SystemSoundVolumeMonitorValueChanged += (v) => { OnRecAudioMonitoring(v, false); };
            RecAudio.MicrophoneVolumeMonitorValueChanged += (v) => { OnRecAudioMonitoring(v, true); };
        }

        /// <summary>
        /// Ignored while audio is disabled. Otherwise it runs on the UI thread and scales the raw
        /// value to a percentage: 16384 / 32767 * 100 ≈ 50.0. In "Both" the indicator shows the
        /// larger of the two stored levels (system 20, mic 50 shows 50). In "System" or
        /// "Microphone" only the matching source moves it. "None" never updates it.
        /// </summary>
        private void OnRecAudioMonitoring(int volume, bool isMicrophone)
        {
            if (!AppConfig.RecDisableAudio)
            {
                this.SafeInvokeCallback(() =>
                {
                    if (isMicrophone)
                    {
                        curMicrophoneVolume = (double)volume / short.MaxValue * 100;
                    }
                    else
                    {
                        curSystemVolume = (double)volume / short.MaxValue * 100;
                    }

                    if (AppConfig.RecAudioInput == "Both")
                    {
                        audioIndicator.SetValue((int)Math.Max(curSystemVolume, curMicrophoneVolume));
                    }
                    else if (isMicrophone && AppConfig.RecAudioInput == "Microphone")
                    {
                        audioIndicator.SetValue((int)curMicrophoneVolume);
                    }
                    else if (!isMicrophone && AppConfig.RecAudioInput == "System")
                    {
                        audioIndicator.SetValue((int)curSystemVolume);
                    }
                });
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Button == MouseButtons.Left)
            {
                DragMove();
            }
        }

        /// <summary>
        /// 解决全屏录制关闭提示框时，主窗口会闪现背景的问题
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // Activates the form whenever the pointer enters it.
            Activate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The separator sits halfway between the camera and account buttons. With the designer
            // layout, camera right 668 and account left 675 give x = 671 before DPI scaling. It
            // runs from the scaled 20 px inset down to Height minus that inset.
            DrawGripper(e.Graphics);

            // 分隔线
            var x = (btnCamera.Right + btnAccount.Left) / 2;
            var y = DpiHelper.GetScaledValue(20, ScaleXY.Y);
            e.Graphics.DrawLine(seperatorPen, x, y, x, this.Height - y);
        }

        private void btnRecord_Click(object sender, EventArgs e)
        {
            UIStartRec();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Hides first, then asks the main form to close the application.
            Hide();
            AppMainForm.Instance.DoClose();
        }

        private void btnAllScreen_Click(object sender, EventArgs e)
        {
            // If the region already equals the selected screen, it flickers the overlay and shows
            // the tip, anchored by its bottom centre to the button's horizontal centre at the
            // toolbar's top edge. Otherwise it switches to full screen.
            if (selectedScreen == null)
            {
                selectedScreen = ScreenHelper.GetCurrentScreen(this);
            }

            if (RelatedRegionSelForm.SelectedRegion == selectedScreen.Bounds)
            {
                RelatedRegionSelForm.Flicker();
                tipForm.ShowAt(NoActiveShadowedForm.LocationReference.BottomCenter, new Point(this.Left + btnAllScreen.Left + btnAllScreen.Width / 2, this.Top), this);
            }
            else
            {
                SelectFullScreen();
            }
            
        }

        private void btnArea_Click(object sender, EventArgs e)
        {
            SelectRegion();
        }

        private void btnSound_Click(object sender, EventArgs e)
        {
            // Only flips the setting; OnAppConfigPropertyChanged updates the indicator and the
            // button.
            AppConfig.RecDisableAudio = !AppConfig.RecDisableAudio;
        }

        private void tsmiCustomRegion_Click(object sender, EventArgs e)
        {
            // The dialog opens with the current width and height; on OK the size is applied around
            // the current region's centre.
            var rc = RelatedRegionSelForm.SelectedRegion;
            var customSizeFrm = new RecordSizeInputForm() { SelectedWidth = rc.Width, SelectedHeight = rc.Height };
            if (customSizeFrm.ShowDialog(this) == DialogResult.OK)
            {
                SelectRegionBySize(customSizeFrm.SelectedSize);
            }
        }

        private void tsmiSelectRegion_Click(object sender, EventArgs e)
        {
            SelectRegion();
        }

        private void tsmiSoundSystem_Click(object sender, EventArgs e)
        {
            // The strings "System", "Microphone", "Both" and "None" are the only values compared
            // elsewhere in this form; writing one fires AppConfig.PropertyChanged, which refreshes
            // the sound button.
            AppConfig.RecAudioInput = "System";
        }

        private void tsmiSoundMicrophone_Click(object sender, EventArgs e)
        {
            AppConfig.RecAudioInput = "Microphone";
        }

        private void tsmiSoundBoth_Click(object sender, EventArgs e)
        {
            AppConfig.RecAudioInput = "Both";
        }

        private void tsmiSoundNone_Click(object sender, EventArgs e)
        {
            AppConfig.RecAudioInput = "None";
        }

        private void meuRgions_Opening(object sender, CancelEventArgs e)
        {
            // An item is checked when its RegionSize matches the current region's size. Items
            // without a RegionSize tag compare a null to a Size, which is false, so they stay
            // unchecked.
            foreach (var item in meuRgions.Items)
            {
                var menuItem = item as ToolStripMenuItem;
                if (menuItem != null)
                {
                    menuItem.Checked = (menuItem.Tag as RegionSize)?.Size == RelatedRegionSelForm.SelectedRegion.Size;
                }
            }
        }

        private void meuSounds_Opening(object sender, CancelEventArgs e)
        {
            // Marks the audio mode in use each time the menu opens.
            tsmiSoundSystem.Checked = AppConfig.RecAudioInput == "System";
            tsmiSoundMicrophone.Checked = AppConfig.RecAudioInput == "Microphone";
            tsmiSoundBoth.Checked = AppConfig.RecAudioInput == "Both";
            tsmiSoundNone.Checked = AppConfig.RecAudioInput == "None";
        }

        private void btnCamera_Click(object sender, EventArgs e)
        {
            // Toggles the preview. To show it, the stored device and its property are passed, and
            // the bounds are derived from the current region. With no webcam the click does
            // nothing.
            if (RelatedWebcamPreviewForm.Visible)
            {
                RelatedWebcamPreviewForm.Hide();
            }
            else if (selectedWebcam != null)
            {
                RelatedWebcamPreviewForm.SelectedWebCamDevice = selectedWebcam;
                RelatedWebcamPreviewForm.SelectedDevicePropterty = selectedWebcam.SelectedProperty;
                RelatedWebcamPreviewForm.InitBounds(RelatedRegionSelForm.SelectedRegion);
                RelatedWebcamPreviewForm.Show();
            }
        }

        private void meuCameras_Opening(object sender, CancelEventArgs e)
        {
            foreach (var item in meuCameras.Items)
            {
                var menuItem = item as ToolStripMenuItem;
                if (menuItem != null)
                {
                    // Checks the item whose tag is the selected device.
                    menuItem.Checked = selectedWebcam != null && selectedWebcam == menuItem.Tag as WebCamDevice;
                }
            }
        }

        private void OnCameraItemClicked(object sender, EventArgs e)
        {
            var menuItem = sender as ToolStripMenuItem;
            var cam = menuItem?.Tag as WebCamDevice;
            if (cam != null)
            {
                // Choosing a camera only switches the device; it does not open the preview.
                selectedWebcam = cam;
                RelatedWebcamPreviewForm.SelectedWebCamDevice = cam;
            }
        }

        private void meuScreens_Opening(object sender, CancelEventArgs e)
        {
            foreach (var item in meuScreens.Items)
            {
                var menuItem = item as ToolStripMenuItem;
                if (menuItem != null)
                {
                    menuItem.Checked = menuItem.Tag as Screen == selectedScreen;
                }
            }
        }

        private void OnScreenItemClicked(object sender, EventArgs e)
        {
            var menuItem = sender as ToolStripMenuItem;
            var scr = menuItem?.Tag as Screen;
            if (scr != null)
            {
                // Picking a screen also switches the region to that screen's full bounds.
                selectedScreen = scr;
                SelectFullScreen();
            }
        }

        private void OnRegionItemClicked(object sender, EventArgs e)
        {
            var menuItem = sender as ToolStripMenuItem;
            var regionSize = menuItem?.Tag as RegionSize;
            if (regionSize != null)
            {
                SelectRegionBySize(regionSize.Size);
            }
        }

        private void btnAccount_Click(object sender, EventArgs e)
        {
            Account.DisplayAccount();
        }

        private void btnMore_Click(object sender, EventArgs e)
        {
            // Opens the More menu at the button's dropdown point, converted to screen coordinates.
            meuMore.Show(btnMore.PointToScreen(btnMore.DropdownLocation));
        }

        private void tsmiSettings_Click(object sender, EventArgs e)
        {
            new OptionsForm().ShowDialog(this);
        }

        private void tsmiFeedback_Click(object sender, EventArgs e)
        {
            AppMainForm.ShowFeedback(this);
        }

        private void OnChangeRegionBegin()
        {
            // Hides the toolbar while the overlay is dragged or resized; OnChangeRegionEnd shows
            // it again.
            Visible = false;
        }

        private void OnChangeRegionEnd()
        {
            Visible = true;
        }

        private void OnSelectedRegionChanged()
        {
            // Full screen is marked only when the region equals the selected screen's bounds; with
            // no selected screen the comparison is false, so the area button is marked. Afterwards
            // the toolbar moves to the region and the preview is told to recompute its bounds.
            btnAllScreen.IsSelected = selectedScreen?.Bounds == RelatedRegionSelForm.SelectedRegion;
            btnArea.IsSelected = !btnAllScreen.IsSelected;

            UpdateLocationToRegion();

            RelatedWebcamPreviewForm.NeedInitBounds();
        }

        private void OnWebcamPreviewVisiableChanged(object sender, EventArgs e)
        {
            // The camera button looks inactive whenever the preview is hidden.
            btnCamera.IsInvalid = !RelatedWebcamPreviewForm.Visible;
        }

        /// <summary>
        /// 将弹框移动到选区
        /// </summary>
        private void UpdateLocationToRegion()
        {
            // scrRc is the bounds of the screen holding the region's centre, as returned by
            // ScreenHelper.
            var rc = RelatedRegionSelForm.SelectedRegion;

            var scrRc = ScreenHelper.GetPointInsideScreenBounds(rc.GetCenter());

            // Full-screen case: centred horizontally with its top two thirds down the screen. On
            // 1920x1080 at the origin with width 975, that gives (472, 720).
            if (scrRc == rc)
            {
                Location = new Point(scrRc.Left + (scrRc.Width - Width) / 2, scrRc.Top + scrRc.Height * 2 / 3);
            }
            else
            {
                // Otherwise the toolbar goes one scaled 28 px gap below the region, e.g. region
                // (200,200,1280,720) with height 112 gives (352, 948). If that overflows the
                // screen bottom it moves above the region. If that is above the screen top, it
                // drops to four gaps above the screen bottom.
                int gap = DpiHelper.GetScaledValue(28, ScaleXY.Y);
                int x = rc.Left + (rc.Width - Width) / 2;
                int y = rc.Bottom + gap;

                if (y + Height > scrRc.Bottom)
                {
                    y = rc.Top - gap - Height;
                }

                if (y < scrRc.Top)
                {
                    y = scrRc.Bottom - gap * 4 - Height;
                }

                Location = new Point(x, y);
            }
        }

        private void SelectRegionBySize(Size size)
        {
            // Non-positive sizes are ignored. The new size is centred on the current region and
            // pulled inside the combined bounds of all screens before it is applied with the flag
            // set.
            if (size.Width > 0 && size.Height > 0)
            {
                var rc = RelatedRegionSelForm.SelectedRegion;
                rc = rc.GetCenterRect(size.Width, size.Height);
                rc = rc.CheckInBounds(ScreenHelper.GetAllScreenBounds());
                RelatedRegionSelForm.SetSelectedRegion(rc, true);
            }
        }

        private void SelectRegion()
        {
            // Both forms are hidden during interactive selection, and finally shows them again
            // even if the selection throws.
            Visible = RelatedRegionSelForm.Visible = false;
            try
            {
                var rc = Screenshot.SelectRegion(true, false, 20, 100);
                // An empty result leaves the current region unchanged.
                if (rc.Width > 0 && rc.Height > 0)
                {
                    RelatedRegionSelForm.SetSelectedRegion(rc);
                }
            }
            finally
            {
                Visible = RelatedRegionSelForm.Visible = true;
            }
        }

        private void LoadScreens()
        {
            // The screen menu exists only with more than one monitor. Items are numbered from 1,
            // and the primary screen gets an extra label.
            var screens = Screen.AllScreens;

            btnAllScreen.ShowDropdown = screens.Length > 1;

            if (!btnAllScreen.ShowDropdown)
            {
                return;
            }

            meuScreens.Items.Clear();
            for (int i = 0; i < screens.Length; i++)
            {
                var screen = screens[i];
                var itemScreen = new ToolStripMenuItemEx()
                {
                    Tag = screen,
                    Font = Fonts.Font14
                };
                itemScreen.Text = screen.Primary ? string.Format("{0}{1}({2})", LangEx.Get("Screen"), i + 1, LangEx.Get("PrimaryScreen")) : string.Format("{0}{1}", LangEx.Get("Screen"), i + 1);
                itemScreen.Click += OnScreenItemClicked;
                meuScreens.Items.Add(itemScreen);
            }
        }

        private void LoadRegions()
        {
            // Combined bounds of all screens; the 1920x1080 preset is labelled full screen only
            // when they are exactly that size.
            var size = ScreenHelper.GetAllScreenBounds().Size;

            RegionSize[] regionSizes = new RegionSize[]
            {
                new RegionSize() { Width = 480, Height = 360 },
                new RegionSize() { Width = 640, Height = 480 },
                new RegionSize() { Width = 1024, Height = 768 },
                new RegionSize() { Width = 850, Height = 480, Desc = "SD (480P)" },
                new RegionSize() { Width = 1280, Height = 720, Desc = "HD (720P)" },
                new RegionSize() { Width = 1920, Height = 1080, Desc = size == new Size(1920,1080) ? "("+ LangEx.Get("CommRegionFullScreen") + ")" :"FHD (1080P)" },
            };

            foreach (var regionSize in regionSizes)
            {
                var itemRegion = new ToolStripMenuItemEx
                {
                    Tag = regionSize,
                    Text = regionSize.ToString(),
                    Font = Fonts.Font14
                };
                itemRegion.Click += OnRegionItemClicked;
                // Inserting each preset at index 0 reverses the array, so 1920x1080 ends up at the
                // top and 480x360 sits just above the separator.
                meuRgions.Items.Insert(0, itemRegion);
            }
        }

        private void LoadSoundInputs()
        {
            // Items are enabled according to the devices found. With neither device the mode is
            // forced to "None" before the button is drawn.
            bool hasPlaybackDevice = RecordEnv.HasPlaybackDevice;
            bool hasRecordingDevice = RecordEnv.HasRecordingDevice;

            tsmiSoundSystem.Enabled = hasPlaybackDevice;
            tsmiSoundMicrophone.Enabled = hasRecordingDevice;
            tsmiSoundBoth.Enabled = hasPlaybackDevice && hasRecordingDevice;

            if ((!hasPlaybackDevice) && (!hasRecordingDevice))
            {
                AppConfig.RecAudioInput = "None";
            }

            UpdateAudioInputs();
        }

        /// <summary>
        /// The icon follows the mode; "System" and "None" share the loudspeaker icon. Net effect on
        /// IsInvalid: in "None" UpdateSoundButtonTitle leaves it true; in the other modes it
        /// follows RecDisableAudio.
        /// </summary>
        private void UpdateAudioInputs()
        {
            if (AppConfig.RecAudioInput == "Both")
            {
                btnSound.SetSvgImage(34, 38, "sound", "soundHover", "soundDown");
            }
            else if (AppConfig.RecAudioInput == "Microphone")
            {
                btnSound.SetSvgImage(19, 37, "microphone", "microphoneHover", "microphoneDown");
            }
            else if (AppConfig.RecAudioInput == "System")
            {
                btnSound.SetSvgImage(38, 30, "loudspeak", "loudspeakHover", "loudspeakDown");
            }
            else if (AppConfig.RecAudioInput == "None")
            {
                btnSound.SetSvgImage(38, 30, "loudspeak", "loudspeakHover", "loudspeakDown");
                btnSound.IsInvalid = true;
            }

            btnSound.IsInvalid = AppConfig.RecDisableAudio;

            UpdateSoundButtonTitle();
        }

        private void LoadCameras()
        {
            // The camera button is enabled when any device exists, and its dropdown appears only
            // with more than one. The first device is preselected. The button starts inactive
            // because the preview starts hidden.
            var webCamDevices = RecordEnv.WebCamDevices;

            btnCamera.Enabled = webCamDevices.Length != 0;
            btnCamera.ShowDropdown = webCamDevices.Length > 1;
            selectedWebcam = webCamDevices.Length != 0 ? webCamDevices[0] : null;
            btnCamera.IsInvalid = true;

            if (!btnCamera.ShowDropdown)
            {
                return;
            }

            meuCameras.Items.Clear();
            if (webCamDevices.Length != 0)
            {
                for (int i = 0; i < webCamDevices.Length; i++)
                {
                    var itemCamera = new ToolStripMenuItemEx()
                    {
                        Tag = webCamDevices[i],
                        Text = webCamDevices[i].Name,
                        Font = Fonts.Font14
                    };
                    itemCamera.Click += OnCameraItemClicked;
                    meuCameras.Items.Add(itemCamera);
                }
            }
        }

        private void UpdateUserAvatar()
        {
            // Queued onto the UI thread. A logged-in user with an avatar image gets a round 36x36
            // scaled picture; otherwise the SVG user icon is restored.
            this.SafeBeginInvokeCallback(() =>
            {
                var img = Account.UserAvatar;

                if (Account.IsLogined && img != null)
                {
                    btnAccount.SetImages(img, img, img);
                    btnAccount.ImageSize = DpiHelper.GetScaledSize(36, 36);
                    btnAccount.Cycled = true;
                }
                else
                {
                    btnAccount.SetSvgImage(24, 33, "user", "userHover", "userDown");
                    btnAccount.Cycled = false;
                }
            });
        }

        private void UIStartRec()
        {
            // Does nothing while a recording runs. It hides both forms and clears
            // AppMainForm.PrepareFormShowable. Only when the start returns false and no recording
            // is running are the flag and both forms restored.
            if (RecordHelper.IsRecording)
            {
                return;
            }
            Hide();
            RelatedRegionSelForm.Hide();
            AppMainForm.PrepareFormShowable = false;

            if (!InterStartRecord() && !RecordHelper.IsRecording)
            {
                AppMainForm.PrepareFormShowable = true;
                RelatedRegionSelForm?.Show();
                Show();
            }
        }

        private bool InterStartRecord()
        {
            // Full screen is chosen only when the region is exactly the selected screen's bounds;
            // any other region records as a region.
            if (selectedScreen != null && selectedScreen.Bounds == RelatedRegionSelForm.SelectedRegion)
            {
                return RecordFullscreen();
            }

            return RecordRegion();
        }

        private bool RecordRegion()
        {
            // Returns false without creating anything when a recording already runs or the overlay
            // is missing.
            if (RecordHelper.IsRecording || RelatedRegionSelForm == null)
            {
                return false;
            }

            var rec = RecordFactory.CreateRecord(enumRecType.Region);
            rec.FileFormat = AppConfig.OutputVideoFileFormat;
            rec.RecOptions.RecordRect = RelatedRegionSelForm.SelectedRegion;
            rec.RecOptions.OutputFile = RecordHelper.GetDefaultOutputFilePath();
            
            return RecordHelper.StartRecording(rec);
        }

        private bool RecordFullscreen()
        {
            if (RecordHelper.IsRecording)
            {
                return false;
            }

            var rec = RecordFactory.CreateRecord(enumRecType.Fullscreen);
            rec.FileFormat = AppConfig.OutputVideoFileFormat;

            // Tag carries the selected screen, or the current one when none is set. RecordRect is
            // the bounds of the screen that holds this form's window handle.
            rec.Tag = selectedScreen != null ? selectedScreen : ScreenHelper.GetCurrentScreen(this);
            rec.RecOptions.RecordRect = Screen.FromHandle(this.Handle).Bounds;
            rec.RecOptions.OutputFile = RecordHelper.GetDefaultOutputFilePath();

            return RecordHelper.StartRecording(rec);
        }

        /// <summary>
        /// On the UI thread, sets Cancel to false on every StartingRec notification.
        /// </summary>
        private void OnRecordHelperStartingRec(object sender, RecStartingEventArgs e)
        {
            this.SafeInvokeCallback(() =>
            {
                e.Cancel = false;
            });
        }

        private void OnAppConfigPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Disabling audio hides the level indicator and marks the button inactive; changing
            // the input redraws the icon and title.
            if (e.PropertyName == nameof(AppConfig.RecDisableAudio))
            {
                audioIndicator.Visible = !AppConfig.RecDisableAudio;
                btnSound.IsInvalid = AppConfig.RecDisableAudio;
            }
            else if (e.PropertyName == nameof(AppConfig.RecAudioInput))
            {
                UpdateAudioInputs();
            }
        }

        private void LoadVisualStyles()
        {
            // One renderer instance is shared by all five menus, with DPI-scaled image size and a
            // larger item font. Each button receives normal, hover and pressed SVG names;
            // UpdateUserAvatar later replaces the account icons for a logged-in user.
            Font = Fonts.Font12;

            var menuRenderer = new ContentMenuRender();
            foreach (var menu in new ContextMenuStrip[]{meuScreens, meuRgions, meuSounds, meuCameras, meuMore })
            {
                menu.Renderer = menuRenderer;
                menu.ImageScalingSize = DpiHelper.GetScaledSize(20, 20);
                foreach (var item in menu.Items)
                {
                    var menuItem = item as ToolStripMenuItem;
                    if (menuItem != null)
                    {
                        menuItem.Font = Fonts.Font14;
                    }
                }
            }
            
            btnRecord.SetSvgImage(68, 68, "rec", "recHover", "recDown");
            btnAllScreen.SetSvgImage(36, 34, "allScreen", "allScreenHover", "allScreenDown");
            btnArea.SetSvgImage(40, 34, "screenArea", "screenAreaHover", "screenAreaDown");
            btnSound.SetSvgImage(38, 30, "loudspeak", "loudspeakHover", "loudspeakDown");
            btnCamera.SetSvgImage(31, 35, "camera", "cameraHover", "cameraDown");
            btnAccount.SetSvgImage(24, 33, "user", "userHover", "userDown");
            btnSettings.SetSvgImage(30, 30, "set", "setHover", "setDown");
            btnAccount.SetSvgImage(24, 33, "user", "userHover", "userDown");
            btnMore.SetSvgImage(38, 10, "moreMenu", "moreMenuHover", "moreMenuDown");
            btnClose.SetSvgImage(12, 12, "close", "closeHover", "closeDown");

            tsmiFeedback.SetSvgImage(20, 20, "feedBack", "feedBackHover");
            tsmiSettings.SetSvgImage(20, 20, "set", "setHover");
        }

        private void UpdateLayout()
        {
            SuspendLayout();

            // The close button's right margin equals its top offset: with width 975, top 8 and
            // button width 25, Left becomes 942.
            btnClose.Left = this.Width - btnClose.Top - btnClose.Width;
            audioIndicator.Size = DpiHelper.GetScaledSize(16, 36);
            ResumeLayout();
        }

        private void UpdateSoundButtonTitle()
        {
            // Sets the title for the current audio mode; "None" also marks the button inactive.
            if (AppConfig.RecAudioInput == "Both")
            {
                btnSound.TitleText = LangEx.Get("SoundBoth");
            }
            else if (AppConfig.RecAudioInput == "Microphone")
            {
                btnSound.TitleText = LangEx.Get("RecordMicrophone");
            }
            else if (AppConfig.RecAudioInput == "System")
            {
                btnSound.TitleText = LangEx.Get("RecordSystemSound");
            }
            else if (AppConfig.RecAudioInput == "None")
            {
                btnSound.TitleText = LangEx.Get("RecordNone");
                btnSound.IsInvalid = true;
            }
        }

        private void OnLanguageChanged()
        {
            // Settings, Account and More use the same string for title and tooltip. Titles and
            // layout are recomputed at the end, because text changes can affect them.
            btnRecord.TooltipText = LangEx.Get("RecordRecord");
            btnClose.TooltipText = LangEx.Get("ButtonClose");
            btnAllScreen.TitleText = LangEx.Get("CommRegionFullScreen");
            btnArea.TitleText = LangEx.Get("CommRegion");
            btnCamera.TitleText = LangEx.Get("RecordWebCamera");

            btnSettings.TitleText = btnSettings.TooltipText = LangEx.Get("ButtonSettings");
            btnAccount.TitleText = btnAccount.TooltipText = LangEx.Get("Account");
            btnMore.TitleText = btnMore.TooltipText = LangEx.Get("More");

            tsmiCustomSize.Text = LangEx.Get("CustomSize");
            tsmiSelectRegion.Text = LangEx.Get("SelectRegion");
            tsmiSoundSystem.Text = LangEx.Get("RecordSystemSound");
            tsmiSoundMicrophone.Text = LangEx.Get("RecordMicrophone");
            tsmiSoundBoth.Text = LangEx.Get("RecordSysSoundAndMicrophone");
            tsmiSoundNone.Text = LangEx.Get("RecordNone");
            tsmiFeedback.Text = LangEx.Get("CommHelp");
            tsmiSettings.Text = LangEx.Get("ButtonSettings");

            tipForm.Context = LangEx.Get("HasFullScreen");

            UpdateSoundButtonTitle();
            UpdateLayout();
        }

        /// <summary>
        /// Designer container that owns the context menus and tooltip; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private SplitButton btnAllScreen;
        private ContextMenuStrip meuScreens;
        private SplitButton btnArea;
        private SplitButton btnSound;
        private SplitButton btnCamera;
        private SplitButton btnAccount;
        private SplitButton btnMore;
        private ImageButton btnRecord;
        private ImageButton btnClose;
        private ContextMenuStrip meuRgions;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItemEx tsmiCustomSize;
        private ToolStripMenuItemEx tsmiSelectRegion;
        private ContextMenuStrip meuSounds;
        private ToolStripMenuItemEx tsmiSoundSystem;
        private ToolStripMenuItemEx tsmiSoundMicrophone;
        private ToolStripMenuItemEx tsmiSoundBoth;
        private ToolStripMenuItemEx tsmiSoundNone;
        private ContextMenuStrip meuCameras;
        private ContextMenuStrip meuMore;
        private ToolStripMenuItemEx tsmiSettings;
        private ToolStripMenuItemEx tsmiFeedback;
        private ToolTip toolTip;
        private AudioIndicator audioIndicator;
        private SplitButton btnSettings;

        /// <summary>
        /// Disposes the designer container on explicit disposal, then defers to the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout at 120 DPI with Dpi auto-scaling. The split buttons run left to right at
        /// 130 px steps, with Settings and Account sharing 675. The audio indicator is a child of
        /// the sound button, the "None" item starts hidden, and the Settings button reuses the
        /// Settings menu handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.meuScreens = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnClose = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            this.btnRecord = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            this.btnMore = new Zenvitor.OnlineRecorder.Controls.SplitButton();
            this.btnAccount = new Zenvitor.OnlineRecorder.Controls.SplitButton();
            this.btnCamera = new Zenvitor.OnlineRecorder.Controls.SplitButton();
            this.meuCameras = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnSound = new Zenvitor.OnlineRecorder.Controls.SplitButton();
            this.audioIndicator = new Zenvitor.OnlineRecorder.Controls.AudioIndicator();
            this.meuSounds = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSoundSystem = new Zenvitor.OnlineRecorder.Controls.ToolStripMenuItemEx();
            this.tsmiSoundMicrophone = new Zenvitor.OnlineRecorder.Controls.ToolStripMenuItemEx();
            this.tsmiSoundBoth = new Zenvitor.OnlineRecorder.Controls.ToolStripMenuItemEx();
            this.tsmiSoundNone = new Zenvitor.OnlineRecorder.Controls.ToolStripMenuItemEx();
            this.btnArea = new Zenvitor.OnlineRecorder.Controls.SplitButton();
            this.meuRgions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiCustomSize = new Zenvitor.OnlineRecorder.Controls.ToolStripMenuItemEx();
            this.tsmiSelectRegion = new Zenvitor.OnlineRecorder.Controls.ToolStripMenuItemEx();
            this.btnAllScreen = new Zenvitor.OnlineRecorder.Controls.SplitButton();
            this.meuMore = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSettings = new Zenvitor.OnlineRecorder.Controls.ToolStripMenuItemEx();
            this.tsmiFeedback = new Zenvitor.OnlineRecorder.Controls.ToolStripMenuItemEx();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnSettings = new Zenvitor.OnlineRecorder.Controls.SplitButton();
            this.btnSound.SuspendLayout();
            this.meuSounds.SuspendLayout();
            this.meuRgions.SuspendLayout();
            this.meuMore.SuspendLayout();
            this.SuspendLayout();
            // 
            // meuScreens
            // 
            this.meuScreens.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.meuScreens.Name = "meuScreens";
            this.meuScreens.Size = new System.Drawing.Size(61, 4);
            this.meuScreens.Opening += new System.ComponentModel.CancelEventHandler(this.meuScreens_Opening);
            // 
            // btnClose
            // 
            this.btnClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnClose.ImageSize = new System.Drawing.Size(0, 0);
            this.btnClose.Location = new System.Drawing.Point(946, 8);
            this.btnClose.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(25, 25);
            this.btnClose.TabIndex = 7;
            this.btnClose.TooltipText = "";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnRecord
            // 
            this.btnRecord.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnRecord.ImageSize = new System.Drawing.Size(0, 0);
            this.btnRecord.Location = new System.Drawing.Point(38, 14);
            this.btnRecord.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.btnRecord.Name = "btnRecord";
            this.btnRecord.Size = new System.Drawing.Size(85, 85);
            this.btnRecord.TabIndex = 6;
            this.btnRecord.TooltipText = "";
            this.btnRecord.Click += new System.EventHandler(this.btnRecord_Click);
            // 
            // btnMore
            // 
            this.btnMore.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnMore.DownImage = null;
            this.btnMore.DropdownMenu = null;
            this.btnMore.HoverImage = null;
            this.btnMore.ImageSize = new System.Drawing.Size(36, 36);
            this.btnMore.Location = new System.Drawing.Point(805, 0);
            this.btnMore.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.btnMore.Name = "btnMore";
            this.btnMore.NormalImage = null;
            this.btnMore.Size = new System.Drawing.Size(130, 112);
            this.btnMore.TabIndex = 5;
            this.btnMore.TitleText = "";
            this.btnMore.TooltipText = "";
            this.btnMore.Click += new System.EventHandler(this.btnMore_Click);
            // 
            // btnAccount
            // 
            this.btnAccount.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnAccount.DownImage = null;
            this.btnAccount.DropdownMenu = null;
            this.btnAccount.HoverImage = null;
            this.btnAccount.ImageSize = new System.Drawing.Size(36, 36);
            this.btnAccount.Location = new System.Drawing.Point(675, 0);
            this.btnAccount.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.btnAccount.Name = "btnAccount";
            this.btnAccount.NormalImage = null;
            this.btnAccount.Size = new System.Drawing.Size(130, 112);
            this.btnAccount.TabIndex = 4;
            this.btnAccount.TitleText = "";
            this.btnAccount.TooltipText = "";
            this.btnAccount.Click += new System.EventHandler(this.btnAccount_Click);
            // 
            // btnCamera
            // 
            this.btnCamera.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCamera.DownImage = null;
            this.btnCamera.DropdownMenu = this.meuCameras;
            this.btnCamera.HoverImage = null;
            this.btnCamera.ImageSize = new System.Drawing.Size(36, 36);
            this.btnCamera.Location = new System.Drawing.Point(538, 0);
            this.btnCamera.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.btnCamera.Name = "btnCamera";
            this.btnCamera.NormalImage = null;
            this.btnCamera.ShowDropdown = true;
            this.btnCamera.Size = new System.Drawing.Size(130, 112);
            this.btnCamera.TabIndex = 3;
            this.btnCamera.TitleText = "";
            this.btnCamera.TooltipText = "";
            this.btnCamera.Click += new System.EventHandler(this.btnCamera_Click);
            // 
            // meuCameras
            // 
            this.meuCameras.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.meuCameras.Name = "meuScreens";
            this.meuCameras.Size = new System.Drawing.Size(61, 4);
            this.meuCameras.Opening += new System.ComponentModel.CancelEventHandler(this.meuCameras_Opening);
            // 
            // btnSound
            // 
            this.btnSound.Controls.Add(this.audioIndicator);
            this.btnSound.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSound.DownImage = null;
            this.btnSound.DropdownMenu = this.meuSounds;
            this.btnSound.HoverImage = null;
            this.btnSound.ImageSize = new System.Drawing.Size(36, 36);
            this.btnSound.Location = new System.Drawing.Point(408, 0);
            this.btnSound.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.btnSound.Name = "btnSound";
            this.btnSound.NormalImage = null;
            this.btnSound.ShowDropdown = true;
            this.btnSound.Size = new System.Drawing.Size(130, 112);
            this.btnSound.TabIndex = 2;
            this.btnSound.TitleText = "";
            this.btnSound.TooltipText = "";
            this.btnSound.Click += new System.EventHandler(this.btnSound_Click);
            // 
            // audioIndicator
            // 
            this.audioIndicator.BackColor = System.Drawing.Color.Transparent;
            this.audioIndicator.Location = new System.Drawing.Point(4, 16);
            this.audioIndicator.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.audioIndicator.Name = "audioIndicator";
            this.audioIndicator.Size = new System.Drawing.Size(16, 36);
            this.audioIndicator.TabIndex = 8;
            // 
            // meuSounds
            // 
            this.meuSounds.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.meuSounds.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSoundSystem,
            this.tsmiSoundMicrophone,
            this.tsmiSoundBoth,
            this.tsmiSoundNone});
            this.meuSounds.Name = "meuScreens";
            this.meuSounds.Size = new System.Drawing.Size(281, 164);
            this.meuSounds.Opening += new System.ComponentModel.CancelEventHandler(this.meuSounds_Opening);
            // 
            // tsmiSoundSystem
            // 
            this.tsmiSoundSystem.BackColor = System.Drawing.Color.White;
            this.tsmiSoundSystem.Font = new System.Drawing.Font("Arial", 9F);
            this.tsmiSoundSystem.ForeColor = System.Drawing.Color.FromArgb(22, 24, 26);
            this.tsmiSoundSystem.HoverBackColor = System.Drawing.Color.FromArgb(234, 247, 249);
            this.tsmiSoundSystem.HoverForeColor = System.Drawing.Color.FromArgb(51, 181, 199);
            this.tsmiSoundSystem.HoverImage = null;
            this.tsmiSoundSystem.Name = "tsmiSoundSystem";
            this.tsmiSoundSystem.NormalBackColor = System.Drawing.Color.White;
            this.tsmiSoundSystem.NormalForeColor = System.Drawing.Color.FromArgb(22, 24, 26);
            this.tsmiSoundSystem.NormalImage = null;
            this.tsmiSoundSystem.Padding = new System.Windows.Forms.Padding(10, 10, 0, 10);
            this.tsmiSoundSystem.Size = new System.Drawing.Size(290, 40);
            this.tsmiSoundSystem.Text = "System sound";
            this.tsmiSoundSystem.Click += new System.EventHandler(this.tsmiSoundSystem_Click);
            // 
            // tsmiSoundMicrophone
            // 
            this.tsmiSoundMicrophone.BackColor = System.Drawing.Color.White;
            this.tsmiSoundMicrophone.Font = new System.Drawing.Font("Arial", 9F);
            this.tsmiSoundMicrophone.ForeColor = System.Drawing.Color.FromArgb(22, 24, 26);
            this.tsmiSoundMicrophone.HoverBackColor = System.Drawing.Color.FromArgb(234, 247, 249);
            this.tsmiSoundMicrophone.HoverForeColor = System.Drawing.Color.FromArgb(51, 181, 199);
            this.tsmiSoundMicrophone.HoverImage = null;
            this.tsmiSoundMicrophone.Name = "tsmiSoundMicrophone";
            this.tsmiSoundMicrophone.NormalBackColor = System.Drawing.Color.White;
            this.tsmiSoundMicrophone.NormalForeColor = System.Drawing.Color.FromArgb(22, 24, 26);
            this.tsmiSoundMicrophone.NormalImage = null;
            this.tsmiSoundMicrophone.Padding = new System.Windows.Forms.Padding(10, 10, 0, 10);
            this.tsmiSoundMicrophone.Size = new System.Drawing.Size(290, 40);
            this.tsmiSoundMicrophone.Text = "Microphone";
            this.tsmiSoundMicrophone.Click += new System.EventHandler(this.tsmiSoundMicrophone_Click);
            // 
            // tsmiSoundBoth
            // 
            this.tsmiSoundBoth.BackColor = System.Drawing.Color.White;
            this.tsmiSoundBoth.Font = new System.Drawing.Font("Arial", 9F);
            this.tsmiSoundBoth.ForeColor = System.Drawing.Color.FromArgb(22, 24, 26);
            this.tsmiSoundBoth.HoverBackColor = System.Drawing.Color.FromArgb(234, 247, 249);
            this.tsmiSoundBoth.HoverForeColor = System.Drawing.Color.FromArgb(51, 181, 199);
            this.tsmiSoundBoth.HoverImage = null;
            this.tsmiSoundBoth.Name = "tsmiSoundBoth";
            this.tsmiSoundBoth.NormalBackColor = System.Drawing.Color.White;
            this.tsmiSoundBoth.NormalForeColor = System.Drawing.Color.FromArgb(22, 24, 26);
            this.tsmiSoundBoth.NormalImage = null;
            this.tsmiSoundBoth.Padding = new System.Windows.Forms.Padding(10, 10, 0, 10);
            this.tsmiSoundBoth.Size = new System.Drawing.Size(290, 40);
            this.tsmiSoundBoth.Text = "System sound and microphone";
            this.tsmiSoundBoth.Click += new System.EventHandler(this.tsmiSoundBoth_Click);
            // 
            // tsmiSoundNone
            // 
            this.tsmiSoundNone.BackColor = System.Drawing.Color.White;
            this.tsmiSoundNone.Font = new System.Drawing.Font("Arial", 9F);
            this.tsmiSoundNone.ForeColor = System.Drawing.Color.FromArgb(22, 24, 26);
            this.tsmiSoundNone.HoverBackColor = System.Drawing.Color.FromArgb(234, 247, 249);
            this.tsmiSoundNone.HoverForeColor = System.Drawing.Color.FromArgb(51, 181, 199);
            this.tsmiSoundNone.HoverImage = null;
            this.tsmiSoundNone.Name = "tsmiSoundNone";
            this.tsmiSoundNone.NormalBackColor = System.Drawing.Color.White;
            this.tsmiSoundNone.NormalForeColor = System.Drawing.Color.FromArgb(22, 24, 26);
            this.tsmiSoundNone.NormalImage = null;
            this.tsmiSoundNone.Padding = new System.Windows.Forms.Padding(10, 10, 0, 10);
            this.tsmiSoundNone.Size = new System.Drawing.Size(290, 40);
            this.tsmiSoundNone.Text = "None";
            this.tsmiSoundNone.Visible = false;
            this.tsmiSoundNone.Click += new System.EventHandler(this.tsmiSoundNone_Click);
            // 
            // btnArea
            // 
            this.btnArea.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnArea.DownImage = null;
            this.btnArea.DropdownMenu = this.meuRgions;
            this.btnArea.HoverImage = null;
            this.btnArea.ImageSize = new System.Drawing.Size(36, 36);
            this.btnArea.Location = new System.Drawing.Point(278, 0);
            this.btnArea.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.btnArea.Name = "btnArea";
            this.btnArea.NormalImage = null;
            this.btnArea.ShowDropdown = true;
            this.btnArea.Size = new System.Drawing.Size(130, 112);
            this.btnArea.TabIndex = 1;
            this.btnArea.TitleText = "";
            this.btnArea.TooltipText = "";
            this.btnArea.Click += new System.EventHandler(this.btnArea_Click);
            // 
            // meuRgions
            // 
            this.meuRgions.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.meuRgions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.tsmiCustomSize,
            this.tsmiSelectRegion});
            this.meuRgions.Name = "meuScreens";
            this.meuRgions.Size = new System.Drawing.Size(163, 90);
            this.meuRgions.Opening += new System.ComponentModel.CancelEventHandler(this.meuRgions_Opening);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(159, 6);
            // 
            // tsmiCustomSize
            // 
            this.tsmiCustomSize.BackColor = System.Drawing.Color.White;
            this.tsmiCustomSize.Font = new System.Drawing.Font("Arial", 9F);
            this.tsmiCustomSize.ForeColor = System.Drawing.Color.FromArgb(22, 24, 26);
            this.tsmiCustomSize.HoverBackColor = System.Drawing.Color.FromArgb(234, 247, 249);
            this.tsmiCustomSize.HoverForeColor = System.Drawing.Color.FromArgb(51, 181, 199);
            this.tsmiCustomSize.HoverImage = null;
            this.tsmiCustomSize.Name = "tsmiCustomSize";
            this.tsmiCustomSize.NormalBackColor = System.Drawing.Color.White;
            this.tsmiCustomSize.NormalForeColor = System.Drawing.Color.FromArgb(22, 24, 26);
            this.tsmiCustomSize.NormalImage = null;
            this.tsmiCustomSize.Padding = new System.Windows.Forms.Padding(10, 10, 0, 10);
            this.tsmiCustomSize.Size = new System.Drawing.Size(172, 40);
            this.tsmiCustomSize.Text = "Custom size";
            this.tsmiCustomSize.Click += new System.EventHandler(this.tsmiCustomRegion_Click);
            // 
            // tsmiSelectRegion
            // 
            this.tsmiSelectRegion.BackColor = System.Drawing.Color.White;
            this.tsmiSelectRegion.Font = new System.Drawing.Font("Arial", 9F);
            this.tsmiSelectRegion.ForeColor = System.Drawing.Color.FromArgb(22, 24, 26);
            this.tsmiSelectRegion.HoverBackColor = System.Drawing.Color.FromArgb(234, 247, 249);
            this.tsmiSelectRegion.HoverForeColor = System.Drawing.Color.FromArgb(51, 181, 199);
            this.tsmiSelectRegion.HoverImage = null;
            this.tsmiSelectRegion.Name = "tsmiSelectRegion";
            this.tsmiSelectRegion.NormalBackColor = System.Drawing.Color.White;
            this.tsmiSelectRegion.NormalForeColor = System.Drawing.Color.FromArgb(22, 24, 26);
            this.tsmiSelectRegion.NormalImage = null;
            this.tsmiSelectRegion.Padding = new System.Windows.Forms.Padding(10, 10, 0, 10);
            this.tsmiSelectRegion.Size = new System.Drawing.Size(172, 40);
            this.tsmiSelectRegion.Text = "Select region";
            this.tsmiSelectRegion.Click += new System.EventHandler(this.tsmiSelectRegion_Click);
            // 
            // btnAllScreen
            // 
            this.btnAllScreen.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnAllScreen.DownImage = null;
            this.btnAllScreen.DropdownMenu = this.meuScreens;
            this.btnAllScreen.HoverImage = null;
            this.btnAllScreen.ImageSize = new System.Drawing.Size(36, 36);
            this.btnAllScreen.Location = new System.Drawing.Point(148, 0);
            this.btnAllScreen.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.btnAllScreen.Name = "btnAllScreen";
            this.btnAllScreen.NormalImage = null;
            this.btnAllScreen.ShowDropdown = true;
            this.btnAllScreen.Size = new System.Drawing.Size(130, 112);
            this.btnAllScreen.TabIndex = 0;
            this.btnAllScreen.TitleText = "";
            this.btnAllScreen.TooltipText = "";
            this.btnAllScreen.Click += new System.EventHandler(this.btnAllScreen_Click);
            // 
            // meuMore
            // 
            this.meuMore.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.meuMore.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSettings,
            this.tsmiFeedback});
            this.meuMore.Name = "meuScreens";
            this.meuMore.Size = new System.Drawing.Size(142, 84);
            // 
            // tsmiSettings
            // 
            this.tsmiSettings.BackColor = System.Drawing.Color.White;
            this.tsmiSettings.Font = new System.Drawing.Font("Arial", 9F);
            this.tsmiSettings.ForeColor = System.Drawing.Color.FromArgb(22, 24, 26);
            this.tsmiSettings.HoverBackColor = System.Drawing.Color.FromArgb(234, 247, 249);
            this.tsmiSettings.HoverForeColor = System.Drawing.Color.FromArgb(51, 181, 199);
            this.tsmiSettings.HoverImage = null;
            this.tsmiSettings.Name = "tsmiSettings";
            this.tsmiSettings.NormalBackColor = System.Drawing.Color.White;
            this.tsmiSettings.NormalForeColor = System.Drawing.Color.FromArgb(22, 24, 26);
            this.tsmiSettings.NormalImage = null;
            this.tsmiSettings.Padding = new System.Windows.Forms.Padding(10, 10, 0, 10);
            this.tsmiSettings.Size = new System.Drawing.Size(151, 40);
            this.tsmiSettings.Text = "Settings";
            this.tsmiSettings.Click += new System.EventHandler(this.tsmiSettings_Click);
            // 
            // tsmiFeedback
            // 
            this.tsmiFeedback.BackColor = System.Drawing.Color.White;
            this.tsmiFeedback.Font = new System.Drawing.Font("Arial", 9F);
            this.tsmiFeedback.ForeColor = System.Drawing.Color.FromArgb(22, 24, 26);
            this.tsmiFeedback.HoverBackColor = System.Drawing.Color.FromArgb(234, 247, 249);
            this.tsmiFeedback.HoverForeColor = System.Drawing.Color.FromArgb(51, 181, 199);
            this.tsmiFeedback.HoverImage = null;
            this.tsmiFeedback.Name = "tsmiFeedback";
            this.tsmiFeedback.NormalBackColor = System.Drawing.Color.White;
            this.tsmiFeedback.NormalForeColor = System.Drawing.Color.FromArgb(22, 24, 26);
            this.tsmiFeedback.NormalImage = null;
            this.tsmiFeedback.Padding = new System.Windows.Forms.Padding(10, 10, 0, 10);
            this.tsmiFeedback.Size = new System.Drawing.Size(151, 40);
            this.tsmiFeedback.Text = "Feedback";
            this.tsmiFeedback.Click += new System.EventHandler(this.tsmiFeedback_Click);
            // 
            // btnSettings
            // 
            this.btnSettings.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSettings.DownImage = null;
            this.btnSettings.DropdownMenu = null;
            this.btnSettings.HoverImage = null;
            this.btnSettings.ImageSize = new System.Drawing.Size(36, 36);
            this.btnSettings.Location = new System.Drawing.Point(675, 0);
            this.btnSettings.Margin = new System.Windows.Forms.Padding(5);
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.NormalImage = null;
            this.btnSettings.Size = new System.Drawing.Size(130, 112);
            this.btnSettings.TabIndex = 8;
            this.btnSettings.TitleText = "";
            this.btnSettings.TooltipText = "";
            this.btnSettings.Click += new System.EventHandler(this.tsmiSettings_Click);
            // 
            // RecordPrepareFormNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(975, 112);
            this.Controls.Add(this.btnSettings);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnRecord);
            this.Controls.Add(this.btnMore);
            this.Controls.Add(this.btnAccount);
            this.Controls.Add(this.btnCamera);
            this.Controls.Add(this.btnSound);
            this.Controls.Add(this.btnArea);
            this.Controls.Add(this.btnAllScreen);
            this.DisableUserClose = true;
            this.DoubleBuffered = true;
            this.Location = new System.Drawing.Point(600, 400);
            this.Margin = new System.Windows.Forms.Padding(8, 8, 8, 8);
            this.Name = "RecordPrepareFormNew";
            this.Text = "Online Screen Recorder";
            this.btnSound.ResumeLayout(false);
            this.meuSounds.ResumeLayout(false);
            this.meuRgions.ResumeLayout(false);
            this.meuMore.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Payload stored in each preset region menu item's Tag.
        /// </summary>
        private class RegionSize
        {
            public int Width { get; set; }
            public int Height { get; set; }
            public string Desc { get; set; }

            /// <summary>
            /// Built from Width and Height on each read.
            /// </summary>
            public Size Size
            {
                get
                {
                    return new Size(Width, Height);
                }
            }

            /// <summary>
            /// Gives "1280x720 HD (720P)" when Desc is present and "480x360" when it is not.
            /// </summary>
            public override string ToString()
            {
                if (!string.IsNullOrEmpty(Desc))
                {
                    return string.Format("{0}x{1} {2}", Width, Height, Desc);
                }

                return string.Format("{0}x{1}", Width, Height);
            }
        }
    }
}
