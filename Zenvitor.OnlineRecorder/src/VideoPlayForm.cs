/*
 * Plays a recorded video file in a single shared window and offers save, share and cloud-upload
 * actions for it. Setting VideoFile to a new, existing path loads a VideoInfo and a fresh
 * VideoPlayer, subscribes to the player's tick and state events, and sizes the window to the
 * video. OnShown then starts playback. Player ticks drive the progress bar and time labels, while
 * state changes update the VideoPaused and playFinished flags that choose the play button's image.
 * The save and share buttons open selection popups, and their FormClosed handlers read the chosen
 * PublishType and hand the progress bar's selected range to a publisher. Layout is recalculated
 * either from the video's own size or from the current window size, and the calculatingSize flag
 * stops the resize handlers from re-entering it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.WXFFMPEG;

namespace Zenvitor.OnlineRecorder
{
    public partial class VideoPlayForm : MainFrameForm
    {
        /// <summary>
        /// Created lazily by Instance and set back to null in OnClosed, so the next access to
        /// Instance builds a new form.
        /// </summary>
        private static VideoPlayForm instance = null;
        /// <summary>
        /// Lock object for the check-and-create step in Instance.
        /// </summary>
        private static object instMutex = new object();

        /// <summary>
        /// Empty until VideoFile is assigned; it is changed through the setter so that
        /// OnVideoFileChanged reloads the player.
        /// </summary>
        private string videoFile = "";
        /// <summary>
        /// Non-null only while the share popup exists; OnPublishSelectFormClosed sets it back to
        /// null.
        /// </summary>
        private PublishSelectForm pubSelFrm;
        /// <summary>
        /// Non-null only while the save popup exists; OnSaveSelectedFormClosed sets it back to
        /// null, so a non-null value means the popup is still open.
        /// </summary>
        private SaveSelectForm saveSelFrm;
        /// <summary>
        /// Built on first use by PublishToShowmore and reset to null when that form closes.
        /// </summary>
        private VideoToShowmoreForm videoToShowmoreFrm;

        /// <summary>
        /// Set to true by the PublishFinished callbacks of the video-file and GIF publishers.
        /// </summary>
        private bool fileSaved;
        /// <summary>
        /// Reset to None whenever a new selection popup is created, then filled from the popup's
        /// SelectedPublishType when it closes.
        /// </summary>
        private PublishType videoPublishType;

        // 视频播放器
        private VideoPlayer videoPlayer;
        // 视频信息
        private VideoInfo videoInfo;
        // 是否计算尺寸中
        private bool calculatingSize;

        /// <summary>
        /// Both tooltip forms live as long as this window; BindToolTipFormEvents wires their show
        /// and hide behaviour.
        /// </summary>
        private SaveFileToolTipForm saveFileToolTipForm = new SaveFileToolTipForm();
        private UploadToCloudToolTipForm uploadToCloudToolTipForm = new UploadToCloudToolTipForm();

        // 视频是否暂停
        private bool videoPaused;
        // 视频是否播放结束
        private bool playFinished;
        // 是否全屏
        private bool fullScreened;

        // 临时顶置次数
        private int tompostTickCount;

        /// <summary>
        /// Overlay placed over the window by ShowSubFormWithMask while a sub form callback runs.
        /// </summary>
        private MaskForm disableMask = new MaskForm();

        /// <summary>获取视频播放窗体的单例对象。</summary>
        public static VideoPlayForm Instance
        {
            get
            {
                // Without the lock, two threads reading Instance at once could each see null and
                // build separate forms.
                lock (instMutex)
                {
                    if (instance == null)
                    {
                        instance = new VideoPlayForm();
                    }

                    return instance;
                }
            }
        }

        /// <summary>要播放的视频文件。</summary>
        public string VideoFile
        {
            get => videoFile;
            set
            {
                // Assigning the path that is already set does nothing, so the player is not
                // rebuilt for the same file.
                if (videoFile != value)
                {
                    videoFile = value;
                    OnVideoFileChanged();
                }
            }
        }

        private PublishType VideoPublishType
        {
            get => videoPublishType;
            set => videoPublishType = value;
        }

        [System.ComponentModel.Browsable(false)]
        private bool VideoPaused
        {
            get => videoPaused;
            set
            {
                // The handler runs only on a real change; OnVideoPausedChanged then redraws the
                // play button.
                if (videoPaused != value)
                {
                    videoPaused = value;
                    OnVideoPausedChanged();
                }
            }
        }

        private Point ShareButtonSubFormLocation
        {
            get
            {
                // Top centre of the share button in screen coordinates, one pixel above it. With a
                // 28-pixel-wide button the X offset is 14, and then the DPI-scaled 8 is added.
                Point pt = btnVideoToShare.PointToScreen(new Point(btnVideoToShare.Width / 2, -1));
                // The popup is anchored by its bottom-right corner, so this shift moves that
                // corner slightly past the button's centre.
                pt.X += DpiHelper.GetScaledValue(8, ScaleXY.X);
                return pt;
            }
        }

        private Point SaveButtonSubFormLocation
        {
            get
            {
                // Same anchor calculation as ShareButtonSubFormLocation, applied to the save
                // button.
                Point pt = btnVideoToSave.PointToScreen(new Point(btnVideoToSave.Width / 2, -1));
                pt.X += DpiHelper.GetScaledValue(8, ScaleXY.X);
                return pt;
            }
        }

        private bool FullScreened
        {
            get => fullScreened;
            set
            {
                // Only a real change runs OnFullScreendChanged, which saves or restores the window
                // bounds.
                if (fullScreened != value)
                {
                    fullScreened = value;
                    OnFullScreendChanged();
                }
            }
        }

        private log4net.ILog log = log4net.LogManager.GetLogger(typeof(VideoPlayForm));

        [System.ComponentModel.Browsable(false), System.ComponentModel.DefaultValue(false)]
        public bool Independent
        {
            // When false, closing this window calls AppMainForm.Instance.StartOver.
            get; set;
        }

        /// <summary>临时置顶显示窗体。</summary>
        public void ShowAtFront()
        {
            // Shows the window topmost and then lets timerTopmost clear the flag. The timer ticks
            // every 1000 ms and the count starts at 2, so it goes 1, 0, then -1 on the third tick,
            // about three seconds later.
            TopMost = true;
            base.Show();
            tompostTickCount = 2;
            timerTopmost.Start();
        }

        /// <summary>实例出一个视频播放器。</summary>
        public VideoPlayForm()
        {
            InitializeComponent();

            this.Icon = ResMgr.Table.AppIcon;
            // Replaces the MinimumSize set in InitializeComponent with a DPI-scaled 360 by 280.
            this.MinimumSize = DpiHelper.GetScaledSize(360, 280);
            // The top padding reserves HEADER_HEIGHT for the header; OnFullScreendChanged sets it
            // to zero and later restores it.
            this.Padding = new Padding(0, HEADER_HEIGHT, 0, 0);

            LoadVisualStyles();
            // Called once to set the initial texts, then subscribed for later changes; OnClosed
            // removes the subscription.
            OnLanguageChanged();
            LanguageHelper.LanguageChanged += OnLanguageChanged;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Layout is skipped while minimized, so sizes are not calculated from the minimized
            // window.
            SizeChanged += (b, g) =>
            {
                if (WindowState != FormWindowState.Minimized)
                {
                    UpdateLayout(false);
                }
            };

            // UpdateLayout itself resizes picPlayer, which raises this handler again; the
            // calculatingSize guard in UpdateLayout makes that nested call do nothing.
            picPlayer.SizeChanged += (b, h) =>
            {
                UpdateLayout(false);

                // Only a paused player is asked to Refresh. This runs on a thread-pool task so the
                // UI thread does not wait, and videoPlayer is read inside the task, which is why
                // the null check is there.
                if (VideoPaused)
                {
                    Task.Factory.StartNew(() =>
                    {
                        videoPlayer?.Refresh();
                    });
                }
            };
            pnlBottom.SizeChanged += (b, i) =>
            {
                // Keeps the progress bar stretched between the play button and the save button
                // whenever the bottom panel is resized.
                UpdateBottomLayout();
            };
            BindToolTipFormEvents();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Both tip masks are shown modally, so the code after each one waits until the user
            // dismisses it. Clearing the config flag makes each mask appear only once.
            if (AppConfig.ShowPlayerTipMask)
            {
                ShowTipMask();
                AppConfig.ShowPlayerTipMask = false;
            }

            UpdateLayout(false);

            // The selection is set to the whole range before the handler is attached, so this
            // initial selection does not reach progressBar_SelectionChanged and cause a seek.
            progressBar.SelectAll();
            progressBar.SelectionChanged += progressBar_SelectionChanged;
            // Sets the play button's starting image, because the VideoPaused setter runs only on a
            // change.
            OnVideoPausedChanged();

            if (AppConfig.ShowPlayerTipMask2)
            {
                ShowTipMask2();
                AppConfig.ShowPlayerTipMask2 = false;
            }

            // Playback starts only when the file exists. A failure is logged instead of thrown, so
            // the window still opens.
            if (System.IO.File.Exists(VideoFile))
            {
                try
                {
                    PlayVideo();
                }
                catch (Exception ex)
                {
                    log.ErrorFormat("Error in start playing video, {0}, {1}.", VideoFile, ex.Message);
                }
            }

            // show cloud tip later
            if (!AppConfig.VideoPlayed)
            {
                // The flag is set before the cloud tip appears, so the tip is shown only on the
                // first playback.
                AppConfig.VideoPlayed = true;
                ShowCloudTip();
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            // Player events are removed only when nothing cancelled the close, so a cancelled
            // close keeps the window updating.
            if (!e.Cancel)
            {
                // clear resources
                if (videoPlayer != null)
                {
                    videoPlayer.PlayTick -= OnVideoPlayerPlayTick;
                    videoPlayer.PlayStateChanged -= OnVideoPlayerPlayStateChanged;
                }
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // Clearing the shared instance makes the next Instance access create a new window,
            // since this one is finished.
            instance = null;
            LanguageHelper.LanguageChanged -= OnLanguageChanged;

            // Both objects are disposed here, after OnClosing has already removed the player's
            // event handlers.
            videoInfo?.Dispose();
            videoPlayer?.Dispose();

            if (!Independent)
            {
                AppMainForm.Instance.StartOver();
            }

            if (AppConfig.AppUiShowAds)
            {
                AppMainForm.Instance.ShowRecDownloadAds();
            }
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);

            // The popups and tooltips are placed in screen coordinates next to the buttons, so
            // moving the window closes or hides them rather than leaving them behind.
            pubSelFrm?.DoClose();
            saveSelFrm?.DoClose();

            saveFileToolTipForm.DirectHide();
            uploadToCloudToolTipForm.DirectHide();
        }

        protected override void OnCloseButtonClicked()
        {
            // The header's close button goes through DoClose, which leads to the OnClosing and
            // OnClosed cleanup.
            DoClose();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            saveFileToolTipForm.DirectHide();
            uploadToCloudToolTipForm.DirectHide();
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);

            saveFileToolTipForm.DirectHide();
            // The cloud tooltip allows mouse interaction, so it stays open when focus leaves
            // because the pointer went into the tooltip.
            if (uploadToCloudToolTipForm.Visible && !uploadToCloudToolTipForm.MouseInMe())
            {
                uploadToCloudToolTipForm.DirectHide();
            }
        }

        private void timerTopmost_Tick(object sender, EventArgs e)
        {
            // Once the count drops below zero, the timer stops and the window is no longer
            // topmost.
            tompostTickCount--;
            if (tompostTickCount < 0)
            {
                timerTopmost.Stop();
                TopMost = false;
            }
        }

        private void btnPlay_Click(object sender, EventArgs e)
        {
            // A finished video counts as paused, so clicking after the end starts playback again
            // instead of calling Pause.
            if (VideoPaused || playFinished)
            {
                PlayVideo();
            }
            else
            {
                PauseVideo();
            }
        }

        private void btnFullscreenPlay_Click(object sender, EventArgs e)
        {
            // Toggles the same flag used by the double-click and Escape handlers.
            FullScreened = !FullScreened;
        }

        private void progressBar_SelectionChanged(object sender, bool isStart)
        {
            if (videoPlayer != null)
            {
                // isStart says which selection handle moved, and its percentage (0 to 100) is
                // divided by 100 and multiplied by TotalDuration. For example, a start of 25 on a
                // 120000 duration seeks to 30000.
                videoPlayer.SeekTo((long)((isStart ? progressBar.SelectionStartPercent : progressBar.SelectionEndPercent) / 100 * (double)videoPlayer.TotalDuration));
                videoPlayer.UpdatePlayTime();
            }
        }

        private void progressBar_ProcessScroll(double scrollValue)
        {
            if (videoPlayer != null)
            {
                // Unlike the selection handler, scrollValue is already a fraction from 0 to 1, so
                // 0.5 on a 120000 duration seeks to 60000.
                videoPlayer.SeekTo((long)(scrollValue * (double)videoPlayer.TotalDuration));
                // Clearing playFinished and starting the player means dragging after the video
                // ended resumes playback from the new point.
                playFinished = false;
                videoPlayer.Start(true);
                videoPlayer.UpdatePlayTime();
            }
        }

        private void picPlayer_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking the picture or the panel around it toggles full screen.
            FullScreened = !FullScreened;
        }

        private void picPlayer_MouseMove(object sender, MouseEventArgs e)
        {
            if (FullScreened)
            {
                // In full screen the bottom panel is hidden; CheckFullScreenShowTopDown brings it
                // back when the pointer nears the bottom.
                CheckFullScreenShowTopDown(e.Y);
            }
        }

        private void pnlPlayer_DoubleClick(object sender, EventArgs e)
        {
            FullScreened = !FullScreened;
        }

        private void pnlPlayer_MouseMove(object sender, MouseEventArgs e)
        {
            if (FullScreened)
            {
                CheckFullScreenShowTopDown(e.Y);
            }
        }

        private void VideoPlayForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape only leaves full screen; it never enters it.
            if (e.KeyData == Keys.Escape)
            {
                FullScreened = false;
            }
        }

        private void btnVideoToClound_Click(object sender, EventArgs e)
        {
            if (!Account.IsLogined)
            {
                // Opens the account UI for a user who is not logged in. The second check then sees
                // whether they logged in there, and only then does the upload start.
                Account.DisplayAccount();
            }
            if (Account.IsLogined)
            {
                ShowMoreUploadForm.ShowUploadVideo(this, VideoFile);
            }
        }

        private void btnVideoToSave_Click(object sender, EventArgs e)
        {
            // hide share select form
            pubSelFrm?.DoClose();

            // When the button is already checked, a click only unchecks it, and
            // btnVideoToSave_CheckedChanged then closes the popup.
            if (btnVideoToSave.Checked)
            {
                btnVideoToSave.Checked = false;
                return;
            }

            // A new popup is created only when none is open; its closed handler sets the field
            // back to null.
            if (saveSelFrm == null)
            {
                saveSelFrm = new SaveSelectForm();
                saveSelFrm.FormClosed += OnSaveSelectedFormClosed;
                VideoPublishType = PublishType.None;
            }

            saveSelFrm.ShowAt(BaseForms.NoActiveShadowedForm.LocationReference.BottomRight, SaveButtonSubFormLocation, this);
            saveSelFrm.TopMost = false;
            // Checked after ShowAt, so the button stays pressed for as long as the popup is open.
            btnVideoToSave.Checked = true;
        }

        private void btnVideoToSave_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking the button from anywhere closes the save popup, if there is one.
            if (!btnVideoToSave.Checked)
            {
                saveSelFrm?.DoClose();
            }
        }

        private void btnVideoToShare_Click(object sender, EventArgs e)
        {
            // hide save select form
            saveSelFrm?.DoClose();

            if (btnVideoToShare.Checked)
            {
                btnVideoToShare.Checked = false;
                return;
            }

            // When AppConfig.OutputSaveMode is 2, the share button skips the popup and publishes
            // straight to a video file.
            if (AppConfig.OutputSaveMode == 2)
            {
                PublishToVideoFile();
                return;
            }

            if (pubSelFrm == null)
            {
                pubSelFrm = new PublishSelectForm();
                pubSelFrm.FormClosed += OnPublishSelectFormClosed;
                VideoPublishType = PublishType.None;
            }

            pubSelFrm.ShowAt(BaseForms.NoActiveShadowedForm.LocationReference.BottomRight, ShareButtonSubFormLocation, this);
            pubSelFrm.TopMost = false;
            btnVideoToShare.Checked = true;
        }

        private void btnVideoToShare_CheckedChanged(object sender, EventArgs e)
        {
            if (!btnVideoToShare.Checked)
            {
                pubSelFrm?.DoClose();
            }
        }

        private void OnPublishTypeSelected()
        {
            // Runs after a popup closes. The four cloud services all go through
            // PublishToThirdParty, which chooses the publisher class.
            switch (VideoPublishType)
            {
                case PublishType.VideoFile:
                    PublishToVideoFile();
                    break;
                case PublishType.YouTube:
                case PublishType.Vimeo:
                case PublishType.GoogleDrive:
                case PublishType.Dropbox:
                    PublishToThirdParty(VideoPublishType, videoFile);
                    break;
                case PublishType.GifFile:
                    PublishToGifFile();
                    break;
                case PublishType.QGen:
                    PublishToQGen();
                    break;
                case PublishType.Showmore:
                    break;
                case PublishType.Editor:
                    break;
            }
        }

        private void PublishToVideoFile()
        {
            // Uses the progress bar's current selection, and the whole video when nothing is
            // selected; see CreateFilePublisher.
            FilePublisher filePublisher = CreateFilePublisher();
            filePublisher.PublishFinished += (VideoPublisher o, object s) =>
            {
                // save to desktop or other place
                fileSaved = true;
            };

            if (filePublisher != null)
            {
                filePublisher.Publish(this);
            }
        }

        private void PublishToShowmore()
        {
            if (videoToShowmoreFrm == null)
            {
                videoToShowmoreFrm = new VideoToShowmoreForm();
                // Back closes this form and simulates a click on the save button, which reopens
                // the save popup.
                videoToShowmoreFrm.Back += (b, e) =>
                {
                    videoToShowmoreFrm.DoClose();
                    btnVideoToSave.PerformClick();
                };
                videoToShowmoreFrm.Upload += (b, e) =>
                {
                    videoToShowmoreFrm.DoClose();

                    MessageBoxForm.Show(this, "Upload to show more: " + VideoFile, App.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
                };
                // Clearing the field makes the next call build a new form with new handlers, and
                // the save button is unchecked.
                videoToShowmoreFrm.FormClosed += (b, e) =>
                {
                    videoToShowmoreFrm = null;
                    btnVideoToSave.Checked = false;
                };
            }

            videoToShowmoreFrm.ShowAt(BaseForms.NoActiveShadowedForm.LocationReference.BottomRight, ShareButtonSubFormLocation, this);
            videoToShowmoreFrm.TopMost = false;
            btnVideoToSave.Checked = true;
        }

        private void PublishToThirdParty(PublishType pubType, string filePath)
        {
            VideoPublisher publisher = null;

            // Only the four listed types create a publisher; any other type leaves it null and
            // nothing is published.
            switch (pubType)
            {
                case PublishType.YouTube:
                    publisher = new YouTubePublisher();
                    break;
                case PublishType.Vimeo:
                    publisher = new VimeoPublisher();
                    break;
                case PublishType.GoogleDrive:
                    publisher = new GoogleDrivePublisher();
                    break;
                case PublishType.Dropbox:
                    publisher = new DropBoxPublisher();
                    break;
            }

            if (publisher != null)
            {
                // The full source path is passed on, with no selected range, unlike the file and
                // QGen paths.
                publisher.OrignalFilePath = filePath;
                publisher.Publish(this);
            }
        }

        private void PublishToGifFile()
        {
            FilePublisher filePublisher = CreateFilePublisher();
            // The format is switched to GIF after CreateFilePublisher has set the configured video
            // format.
            filePublisher.FileFormat = "GIF";
            filePublisher.PublishFinished += (VideoPublisher o, object s) =>
            {
                // save to desktop or other place
                fileSaved = true;
            };

            // Ranges longer than 5 * 60 * 1000 = 300000 units trigger the limit dialog; a 400000
            // selection shows it. Cancelling stops publishing, and OK goes back to the configured
            // video format.
            if (filePublisher.SelectedRangeDuration > 5 * 60 * 1000)
            {
                GifLimitForm limitForm = new GifLimitForm();
                if (limitForm.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                    return;
                filePublisher.FileFormat = AppConfig.OutputVideoFileFormat;
            }

            filePublisher?.Publish(this);
        }

        private void PublishToEditor()
        {
            VideoEditorPublisher publisher = new VideoEditorPublisher();
            publisher.OrignalFilePath = VideoFile;
            publisher.Publish(this);
        }

        private void PublishToQGen()
        {
            QGenPublisher publisher = new QGenPublisher();
            publisher.OrignalFilePath = VideoFile;
            long start;
            long duration;
            // Passes on the raw selection, including a zero duration, without the whole-video
            // fallback that CreateFilePublisher applies.
            progressBar.GetSelection(out start, out duration);
            publisher.SelectedRangeStart = start;
            publisher.SelectedRangeDuration = duration;
            publisher.Publish(this);
        }

        private FilePublisher CreateFilePublisher(bool onStatus = false)
        {
            long start;
            long duration;
            // Reads the selected start and duration from the progress bar, in the same units as
            // the player's TotalDuration.
            progressBar.GetSelection(out start, out duration);

            FilePublisher filePublisher = new FilePublisher()
            {
                OrignalFilePath = videoFile,
                FileDir = AppConfig.OutputAutoSaveDir,
                FileFormat = AppConfig.OutputVideoFileFormat,
                AddWatermark = false
            };
            // The onStatus switch only changes the publisher's UI form type to Status.
            if (onStatus)
            {
                filePublisher.UIFormType = FilePublisher.FormType.Status;
            }

            // With no player loaded, the whole-video duration becomes long.MaxValue.
            long totalDuration = videoPlayer != null ?
                videoPlayer.TotalDuration :
                long.MaxValue;

            // A zero or negative duration means no real selection, so the range runs from start
            // over the total duration.
            if (duration > 0)
            {
                filePublisher.SelectedRangeStart = start;
                filePublisher.SelectedRangeDuration = duration;
            }
            else
            {
                filePublisher.SelectedRangeStart = start;
                filePublisher.SelectedRangeDuration = totalDuration;
            }

            // Only an export of the whole video keeps the source file name. For example, start 0
            // and duration 0 with a total of 120000 becomes 0 to 120000 and keeps the name, while
            // a start of 10000 gets a name generated from the date and time.
            if (filePublisher.SelectedRangeStart == 0 && filePublisher.SelectedRangeDuration == totalDuration)
            {
                filePublisher.FileTitle = System.IO.Path.GetFileNameWithoutExtension(videoFile);
            }
            else
            {
                filePublisher.FileTitle = FileNameHelper.GenerateFileName(FileNameRule.Datetime);
            }

            // The video's width and height are copied only when VideoInfo was loaded; otherwise
            // the publisher's defaults stay.
            if (videoInfo != null)
            {
                filePublisher.VideoWidth = videoInfo.VideoImageWidth;
                filePublisher.VideoHeight = videoInfo.VideoImageHeight;
            }

            return filePublisher;
        }

        private void PlayVideo()
        {
            // Returns quietly when the file is missing; it also does nothing when no player has
            // been created.
            if (!System.IO.File.Exists(VideoFile))
            {
                return;
            }

            if (videoPlayer != null)
            {
                // The player window is set to the picture box handle every time, so it always
                // renders into the current control.
                videoPlayer.PlayerWindow = picPlayer.Handle;

                // A paused video resumes where it stopped. Any other state, including after it
                // finished, calls Start(false) and sets the volume to 100.
                if (VideoPaused)
                {
                    videoPlayer.Resume();
                }
                else
                {
                    log.InfoFormat("Start play video: {0}.", videoFile);
                    videoPlayer.Start(false);
                    videoPlayer.SetVolume(100);
                }

                // Both flags are cleared and the button is redrawn, because the VideoPaused setter
                // may see no change.
                VideoPaused = false;
                playFinished = false;
                UpdatePlayButton();
            }
        }

        private void PauseVideo()
        {
            videoPlayer.Pause();
            // The VideoPaused setter swaps the button to the play image.
            VideoPaused = true;
        }

        private void OnVideoPlayerPlayTick(long curTime, long totalDuration)
        {
            // Converts the player's times to seconds with integer division before the progress bar
            // and labels use them, so 125500 becomes 125.
            progressBar.SetPlayingProgress(curTime / 1000, totalDuration / 1000);
            lblCurTime.Text = TimeHelper.SecondToFormattedTime(curTime / 1000, true);
            lblTotalTime.Text = TimeHelper.SecondToFormattedTime(totalDuration / 1000, true);
        }

        private void OnVideoPlayerPlayStateChanged(VideoPlayer.PlayState state)
        {
            if (videoPlayer == null)
                return;

            // The switch runs through SafeInvokeCallback so control updates happen on the form's
            // thread.
            this.SafeInvokeCallback(() =>
            {
                switch (state)
                {
                    // Stopped marks the video as finished rather than paused, so the next play
                    // click restarts it through Start instead of Resume.
                    case VideoPlayer.PlayState.Stopped:
                        VideoPaused = false;
                        playFinished = true;
                        UpdatePlayButton();
                        break;
                    case VideoPlayer.PlayState.Playing:
                        VideoPaused = false;
                        break;
                    case VideoPlayer.PlayState.Paused:
                        VideoPaused = true;
                        break;
                }
            });
        }

        private void OnVideoPausedChanged()
        {
            // Only the play button depends on the paused state.
            UpdatePlayButton();
        }

        /// <summary>当视频文件更换时处理初始化。</summary>
        private void OnVideoFileChanged()
        {
            // A missing file leaves the current player and video info in place.
            if (!System.IO.File.Exists(VideoFile))
            {
                return;
            }
            // load video info
            videoInfo?.Dispose();
            videoInfo = new VideoInfo(VideoFile);
            videoInfo.Initialize();
            log.InfoFormat(videoInfo.ToString());

            // load video player
            if (videoPlayer != null)
            {
                // The old player is stopped and disposed before the new one is built, so only one
                // decoder uses the picture box.
                videoPlayer.Stop();
                videoPlayer.Dispose();
            }
            videoPlayer = new VideoPlayer(VideoFile);
            // The handlers are attached before Initialize, so any events that Initialize raises
            // are handled too.
            videoPlayer.PlayTick += OnVideoPlayerPlayTick;
            videoPlayer.PlayStateChanged += OnVideoPlayerPlayStateChanged;
            videoPlayer.Initialize();

            // refresh layout
            FullScreened = false;
            // Leaves full screen and sizes the window to the new video's own size.
            UpdateLayout(true);
        }

        private void OnSaveSelectedFormClosed(object sender, FormClosedEventArgs e)
        {
            if (saveSelFrm == null)
                return;

            // Choosing Redo closes the whole player window instead of publishing.
            if (saveSelFrm.RedoSelected)
            {
                saveSelFrm = null;
                this.DoClose();
                return;
            }

            VideoPublishType = saveSelFrm.SelectedPublishType;
            // The field is cleared before unchecking the button, so the CheckedChanged handler
            // finds no popup to close again.
            saveSelFrm = null;

            btnVideoToSave.Checked = false;

            OnPublishTypeSelected();
        }

        private void OnPublishSelectFormClosed(object sender, FormClosedEventArgs e)
        {
            if (pubSelFrm == null)
                return;
            // Same flow as the save popup: Redo closes the window, and any other choice is read,
            // cleared and then dispatched.
            if (pubSelFrm.RedoSelected)
            {
                pubSelFrm = null;
                this.DoClose();
                return;
            }
            VideoPublishType = pubSelFrm.SelectedPublishType;
            pubSelFrm = null;
            btnVideoToShare.Checked = false;
            OnPublishTypeSelected();
        }

        private void OnFullScreendChanged()
        {
            // In full screen the bottom panel is hidden and may only be shown automatically;
            // outside full screen it is always shown.
            pnlBottom.Visible = !FullScreened;
            pnlBottom.EnableAutoShowHide = FullScreened;
            if (FullScreened)
            {
                // The bounds are saved before any change so that leaving full screen can restore
                // them.
                boundsBeforeFullscreen = this.Bounds;
                this.Padding = new Padding(this.Padding.Left, 0, this.Padding.Right, 0);
                Rectangle rect = ScreenHelper.GetCurrentScreenBounds(this);
                this.Location = rect.Location;
                // MaximumSize is raised to the full screen bounds, since the working-area limit
                // set outside full screen would not allow the window to cover the taskbar.
                this.Size = this.MaximumSize = rect.Size;
                this.TopMost = true;
            }
            else
            {
                this.MaximumSize = ScreenHelper.GetCurrentScreenWorkingArea(this).Size;
                // Rectangle.Empty means full screen was never entered, so there are no bounds to
                // restore.
                if (boundsBeforeFullscreen != Rectangle.Empty)
                    this.Bounds = boundsBeforeFullscreen;
                // Restores the header padding but keeps the bottom padding, which was set to zero
                // on entry.
                this.Padding = new Padding(this.Padding.Left, HEADER_HEIGHT, this.Padding.Right, this.Padding.Bottom);
                this.TopMost = false;
            }

            progressBar.Refresh();
            UpdateLayout(false);
        }

        private void CheckFullScreenShowTopDown(int y)
        {
            if (!pnlBottom.Visible)
            {
                // Shows the panel when the pointer is within the panel's height of the bottom
                // edge. With a client height of 1080 and a panel of 66, that means y above 1014.
                if (y > this.ClientRectangle.Height - pnlBottom.Height)
                {
                    pnlBottom.AutoShow(true);
                }
            }
        }

        /// <summary>
        /// Stays Empty until full screen is first entered.
        /// </summary>
        private Rectangle boundsBeforeFullscreen = Rectangle.Empty;

        private void BindToolTipFormEvents()
        {
            saveFileToolTipForm.Owner = this;
            saveFileToolTipForm.OnShowTime += () =>
            {
                // check the mouse is still inner the button
                if (btnVideoToSave.MouseInMe())
                {
                    Point pt = new Point(btnVideoToSave.Width / 2, -1);
                    pt = btnVideoToSave.PointToScreen(pt);
                    saveFileToolTipForm.ShowAt(BaseForms.NoActiveShadowedForm.LocationReference.BottomCenter, pt, this);
                }
            };
            btnVideoToSave.MouseEnter += (object o, EventArgs args) =>
            {
                // Entering one button starts hiding the other button's tooltip, so only one
                // tooltip is shown.
                uploadToCloudToolTipForm.StartHide();
                saveFileToolTipForm.StartShow();
            };
            btnVideoToSave.MouseLeave += (object o, EventArgs args) =>
            {
                // The save tooltip hides at once unless the pointer moved onto it.
                if (!saveFileToolTipForm.MouseInMe())
                {
                    saveFileToolTipForm.DirectHide();
                }
            };

            uploadToCloudToolTipForm.Owner = this;
            // The cloud tooltip accepts mouse input and hides after a delay, so the pointer can
            // move from the button onto it; leaving the button uses StartHide for this reason.
            uploadToCloudToolTipForm.HideDelay = 1;
            uploadToCloudToolTipForm.CanMouseOperate = true;
            uploadToCloudToolTipForm.OnShowTime += () =>
            {
                if (btnVideoToClound.MouseInMe())
                {
                    ShowCloudTip();
                }
            };
            btnVideoToClound.MouseEnter += (object o, EventArgs args) =>
            {
                saveFileToolTipForm.DirectHide();
                uploadToCloudToolTipForm.StartShow();
            };
            btnVideoToClound.MouseLeave += (object o, EventArgs args) =>
            {
                if (!uploadToCloudToolTipForm.MouseInMe())
                {
                    uploadToCloudToolTipForm.StartHide();
                }
            };

            // forms could hide tooltip-forms
            foreach (Control parent in new Control[] { this, pnlPlayer, pnlBottom })
            {
                foreach (Control ctrl in parent.Controls)
                {
                    ctrl.MouseDown += (object o, MouseEventArgs args) =>
                    {
                        saveFileToolTipForm.DirectHide();
                        uploadToCloudToolTipForm.DirectHide();
                    };
                }
            }
        }

        /// <summary>
        /// show cloud tip
        /// </summary>
        private void ShowCloudTip()
        {
            // Anchored by its bottom centre to the top centre of the cloud button. It is used both
            // for the first-run tip and for hover.
            Point pt = new Point(btnVideoToClound.Width / 2, -1);
            pt = btnVideoToClound.PointToScreen(pt);
            uploadToCloudToolTipForm.ShowAt(BaseForms.NoActiveShadowedForm.LocationReference.BottomCenter, pt, this);
        }

        private void ShowTipMask()
        {
            VideoPlayTipForm frm = new VideoPlayTipForm();
            frm.Bounds = this.Bounds;
            // The highlight margin is 4 pixels scaled for DPI, added on every side by Inflate, so
            // a 28 by 28 button becomes a 36 by 36 target at 100%.
            int padValue = DpiHelper.GetScaledValue(4, ScaleXY.X);

            // The button's position is converted from screen to form client coordinates, because
            // the overlay copies the form's bounds.
            Rectangle target = new Rectangle(this.PointToClient(btnVideoToSave.PointToScreen(new Point(0, 0))), btnVideoToSave.Size);
            target.Inflate(padValue, padValue);
            frm.TargetRect1 = target;
            target = new Rectangle(this.PointToClient(btnVideoToClound.PointToScreen(new Point(0, 0))), btnVideoToClound.Size);
            target.Inflate(padValue, padValue);
            frm.TargetRect2 = target;
            // Modal, so OnShown waits here until the overlay is dismissed.
            frm.ShowDialog();
        }

        private void ShowTipMask2()
        {
            VideoPlayTipForm2 frm = new VideoPlayTipForm2();
            frm.Bounds = this.Bounds;
            // Points at the progress bar's two handles, converted to form client coordinates in
            // the same way.
            frm.TargetPoint1 = this.PointToClient(progressBar.PointToScreen(progressBar.LeftProgressPoint));
            frm.TargetPoint2 = this.PointToClient(progressBar.PointToScreen(progressBar.RightProgressPoint));
            frm.ShowDialog();
        }

        private void UpdatePlayButton()
        {
            // A finished video shows the play image, just like a paused one.
            if (VideoPaused || playFinished)
            {
                btnPlay.SetImages(ResMgr.Table.PlayerVideoPlayNormal, ResMgr.Table.PlayerVideoPlayHover, ResMgr.Table.PlayerVideoPlayDown, null);
                btnPlay.TooltipText = Lang.Get("RecordPlay");
            }
            else
            {
                btnPlay.SetImages(ResMgr.Table.PlayerVideoPauseNormal, ResMgr.Table.PlayerVideoPauseHover, ResMgr.Table.PlayerVideoPauseDown, null);
                btnPlay.TooltipText = Lang.Get("RecordPause");
            }
        }

        private void ShowSubFormWithMask(Action showSubFormCallback)
        {
            // show mask
            disableMask.Bounds = this.Bounds;
            disableMask.Owner = this;
            disableMask.Visible = true;

            // Records whether this method paused the player, so only a pause made here is undone.
            bool playState = false;
            try
            {
                // pause video
                if (videoPlayer?.CurPlayState == VideoPlayer.PlayState.Playing)
                {
                    videoPlayer.Pause();
                    playState = true;
                }

                // The finally block hides the mask and resumes playback even if the callback
                // throws.
                showSubFormCallback?.Invoke();
            }
            finally
            {
                // hide mask
                disableMask.Visible = false;

                // restore play
                if (playState)
                    videoPlayer?.Resume();
            }
        }

        private void LoadVisualStyles()
        {
            // Transparent backgrounds let the bottom panel show through behind the image buttons
            // and the progress bar.
            btnPlay.BackColor =
              btnVideoToSave.BackColor =
              btnVideoToClound.BackColor =
              btnVideoToShare.BackColor =
              progressBar.BackColor = System.Drawing.Color.Transparent;

            btnPlay.SetImages(ResMgr.Table.PlayerVideoPlayNormal, ResMgr.Table.PlayerVideoPlayHover, ResMgr.Table.PlayerVideoPlayDown, null);
            btnVideoToSave.SetImages(ResMgr.Table.ButtonVideoToSaveNormal, ResMgr.Table.ButtonVideoToSaveHover, ResMgr.Table.ButtonVideoToSaveDown, null);
            btnVideoToClound.SetImages(ResMgr.Table.ButtonVideoToCloundNormal, ResMgr.Table.ButtonVideoToCloundHover, ResMgr.Table.ButtonVideoToCloundDown, null);
            btnVideoToShare.SetImages(ResMgr.Table.ButtonVideoToShareNormal, ResMgr.Table.ButtonVideoToShareHover, ResMgr.Table.ButtonVideoToShareDown, null);
        }

        private void UpdateLayout(bool byVideoSize)
        {
            this.SuspendLayout();
            // Resizing the form or picPlayer inside a calculation raises SizeChanged handlers that
            // call back into this method; while the flag is set, those nested calls do nothing.
            if (!calculatingSize)
            {
                calculatingSize = true;
                if (byVideoSize)
                    CalcDefaultSizeByVideo();
                else
                    CalcSizeManual();
                calculatingSize = false;

                // The bottom panel is made as wide as the form minus its side padding.
                pnlBottom.Width = this.Width - this.Padding.Horizontal;
                UpdateBottomLayout();
            }
            this.ResumeLayout();
        }

        private void UpdateBottomLayout()
        {
            pnlBottom.SuspendLayout();
            int padding = DpiHelper.GetScaledValue(12, ScaleXY.X);
            // The progress bar fills the gap between the play button and the save button, minus 12
            // scaled pixels on each side. Using the InitializeComponent positions, 811 - 40 - 24
            // gives 747 at 100%.
            progressBar.Width = btnVideoToSave.Left - btnPlay.Right - (padding * 2);
            pnlBottom.ResumeLayout();
        }

        /// <summary>
        /// 根据视频大小计算窗口尺寸。
        /// </summary>
        private void CalcDefaultSizeByVideo()
        {
            // 默认窗口尺寸：
            //   1. 视频尺寸在最小尺寸内，使用最小尺寸，并计算PictureBox的位置
            //   2. 视频尺寸溢出全屏可用区，使用全屏可用区尺寸，计算PictureBox的位置
            //   3. 视频尺寸在全屏可用区内，使用视频尺寸，将PictureBox最大化
            calculatingSize = true;

            // 视频大小尚未确定
            if (videoInfo == null || videoInfo.VideoImageWidth <= 0 || videoInfo.VideoImageHeight <= 0)
            {
                // With no usable video size, the window drops to its minimum size and the picture
                // fills the panel above the bottom bar.
                Size = MinimumSize;
                pnlPlayer.Bounds = new Rectangle(Padding.Left, Padding.Top, Width - Padding.Horizontal, Height - Padding.Vertical - pnlBottom.Height);
                picPlayer.Bounds = new Rectangle(0, 0, pnlPlayer.Width, pnlPlayer.Height);
                calculatingSize = false;
                return;
            }

            int videoWidth = videoInfo.VideoImageWidth;
            int videoHeight = videoInfo.VideoImageHeight;

            // minSize is the video area left in a minimum-sized window after padding and the
            // bottom panel. maxSize is the same area for a window filling the screen's working
            // area.
            Size minSize = new Size(MinimumSize.Width - Padding.Horizontal, MinimumSize.Height - Padding.Vertical - pnlBottom.Height);
            Rectangle screenWorkingArea = ScreenHelper.GetCurrentScreenWorkingArea(this);
            Size maxSize = new Size(screenWorkingArea.Width - Padding.Horizontal, screenWorkingArea.Height - Padding.Vertical - pnlBottom.Height);

            // 视频尺寸在最小尺寸和全屏可用区内
            if (videoWidth >= minSize.Width && videoWidth <= maxSize.Width &&
                videoHeight >= minSize.Height && videoHeight <= maxSize.Height)
            {
                // The window is sized so that its video area matches the video exactly, one to
                // one.
                Size = new Size(videoWidth + Padding.Horizontal, videoHeight + Padding.Vertical + pnlBottom.Height);
                pnlPlayer.Bounds = new Rectangle(Padding.Left, Padding.Top, Width - Padding.Horizontal, Height - Padding.Vertical - pnlBottom.Height);
                picPlayer.Bounds = new Rectangle(0, 0, pnlPlayer.Width, pnlPlayer.Height);
                calculatingSize = false;
            }
            // 视频尺寸小于最小窗口，直接使用最小窗口，然后按比例填充
            else if (videoWidth < minSize.Width || videoHeight < minSize.Height)
            {
                Size = MinimumSize;
                // The video is fitted to minSize and keeps its aspect ratio. If minSize were 360
                // by 200, a 320 by 240 video (ratio 1.333, below 1.8) would get a height of 200
                // and a width of 266.
                float scale = (float)videoWidth / videoHeight;
                // 外侧宽度和实际宽度比较
                if (scale > (float)minSize.Width / minSize.Height)
                {
                    pnlPlayer.Width = minSize.Width;
                    pnlPlayer.Height = (int)(pnlPlayer.Width / scale);
                }
                else
                {
                    pnlPlayer.Height = minSize.Height;
                    pnlPlayer.Width = (int)(pnlPlayer.Height * scale);
                }
                picPlayer.Location = new Point((Size.Width - pnlPlayer.Width) / 2, Padding.Top + (minSize.Height - picPlayer.Height) / 2);
                picPlayer.Bounds = new Rectangle(0, 0, pnlPlayer.Width, pnlPlayer.Height);
                calculatingSize = false;
            }
            // 视频尺寸超过了最大可用区，且视频宽高比高于可用区，则填充
            else
            {
                // Reached only when at least one side is larger than the working area. The window
                // fills the working area, and the video is fitted and centred in it.
                Size = screenWorkingArea.Size;
                float scale = (float)videoWidth / videoHeight;
                // 外侧宽度和实际宽度比较
                if (scale > (float)maxSize.Width / maxSize.Height)
                {
                    pnlPlayer.Width = maxSize.Width;
                    // Example: a 3840 by 2160 video (ratio 1.778) in a maxSize of 1920 by 950
                    // (ratio 2.02) takes the other branch, getting a height of 950 and a width of
                    // 1688.
                    pnlPlayer.Height = (int)(pnlPlayer.Width / scale);
                }
                else
                {
                    pnlPlayer.Height = maxSize.Height;
                    pnlPlayer.Width = (int)(pnlPlayer.Height * scale);
                }
                pnlPlayer.Location = new Point((Size.Width - pnlPlayer.Width) / 2, Padding.Top + (maxSize.Height - pnlPlayer.Height) / 2);
                picPlayer.Bounds = new Rectangle(0, 0, pnlPlayer.Width, pnlPlayer.Height);
                calculatingSize = false;
            }
        }

        private void CalcSizeManual()
        {
            #region Instance
            // The panel fills the client area below the header, and also covers the bottom panel's
            // strip in full screen, where that panel is hidden.
            Rectangle _temp = new Rectangle(Padding.Left, Padding.Top, Width - Padding.Horizontal, (FullScreened ? Height - Padding.Vertical : Height - Padding.Vertical - pnlBottom.Height));
            pnlPlayer.Bounds = _temp;
            if (videoInfo == null || videoInfo.VideoImageWidth <= 0 || videoInfo.VideoImageHeight <= 0)
            {
                // With no usable video size, the picture simply fills the panel.
                picPlayer.Bounds = _temp;
                return;
            }
            #endregion

            #region Init the video's size
            // video's size
            int _videoWidth = videoInfo.VideoImageWidth, _videoHeight = videoInfo.VideoImageHeight;

            #endregion

            // 视频尺寸小于pnlPlayer的可用区
            if (_videoWidth < pnlPlayer.Width || _videoHeight < pnlPlayer.Height)
            {
                // The video is fitted to the panel with its aspect ratio kept and centred, and it
                // can be enlarged past its own size.
                float scale = (float)_videoWidth / _videoHeight;
                int _realWidth, _realHeight;
                if (scale > (float)pnlPlayer.Width / pnlPlayer.Height)
                {
                    _realWidth = pnlPlayer.Width;
                    _realHeight = (int)(_realWidth / scale);
                }
                else
                {
                    _realHeight = pnlPlayer.Height;
                    _realWidth = (int)(_realHeight * scale);
                }
                picPlayer.Size = new Size(_realWidth, _realHeight);
                picPlayer.Location = new Point((pnlPlayer.Width - picPlayer.Width) / 2, (pnlPlayer.Height - picPlayer.Height) / 2);
                calculatingSize = false;
            }
            else
            {
                float scale = (float)_videoWidth / _videoHeight;
                int _realWidth, _realHeight;
                if (scale > (float)pnlPlayer.Width / pnlPlayer.Height)
                {
                    // The fitted side is rounded down to an even number, and the derived side is
                    // rounded up to even below. A 1920 by 1080 video in a 1001 by 600 panel gets a
                    // width of 1000 and a height of 562.
                    _realWidth = pnlPlayer.Width / 2 * 2;
                    _realHeight = (int)(_realWidth / scale);
                }
                else
                {
                    _realHeight = pnlPlayer.Height / 2 * 2;
                    _realWidth = (int)(_realHeight * scale);
                }
                if (_realWidth % 2 == 1)
                {
                    _realWidth++;
                }
                if (_realHeight % 2 == 1)
                {
                    _realHeight++;
                }
                // The picture is centred horizontally using the form's width and vertically using
                // the panel's height.
                picPlayer.Size = new Size(_realWidth, _realHeight);
                picPlayer.Location = new Point((Size.Width - picPlayer.Width) / 2, (pnlPlayer.Height - picPlayer.Height) / 2);
            }
        }

        private void OnLanguageChanged()
        {
            // Called from the constructor and on every LanguageHelper.LanguageChanged event, until
            // OnClosed unsubscribes.
            Text = Lang.Get("SaveRecording");
            btnPlay.TooltipText = Lang.Get("RecordPlay");
            btnVideoToShare.TooltipText = Lang.Get("ButtonShare");
        }
    }
}
