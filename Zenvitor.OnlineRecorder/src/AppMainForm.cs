/*
 * A hidden, tray-resident singleton form owns the notification icon and its context menu, and
 * routes recorder lifecycle events, global hotkeys and WM_COPYDATA commands from a launcher to
 * RecordHelper and the record-prepare form. On load it binds the recorder events and links the
 * prepare form to the region-select and webcam-preview forms. On shown it registers hotkeys,
 * checks for updates or sends the launcher a handshake, and may start recording at once. Recorder
 * events switch the tray menu items on and off and drive a 400 ms timer that makes the tray icon
 * blink while recording. Closing detaches every handler and then calls AppExit, which stops
 * recordings and unregisters hotkeys.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using Zenvitor;
using Zenvitor.Utils.Record;
using Zenvitor.WinAPI;
using Zenvitor.OnlineRecorder.BaseForms;
using Zenvitor.OnlineRecorder.Controls;
using Zenvitor.OnlineRecorder.Forms;
using log4net;
using Newtonsoft.Json.Linq;
using Lang = Zenvitor.CommUtilities.Native.Lang;
using Feedback = Zenvitor.CommUtilities.Native.Feedback;
using MessageHelper = Zenvitor.CommUtilities.MessageHelper;
using Updater = Zenvitor.CommUtilities.Native.Updater;
using Timer = System.Timers.Timer;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// 主窗体
    /// </summary>
    public partial class AppMainForm : LayeredForm
    {
        #region 字段属性&构造函数

        /// <summary>
        /// One logger is shared by all code in the class, including the worker tasks started below.
        /// </summary>
        private static ILog   log               = LogManager.GetLogger(typeof(AppMainForm));
        /// <summary>
        /// Lock object that guards the lazy creation of the singleton in Instance.
        /// </summary>
        private static object instMutex         = new object();
        /// <summary>
        /// Ticks counted by the blink timer; UpdateNotifyIcon picks the icon from its parity, so
        /// StopNotifyIconTimer resets it to 0 to leave the plain app icon showing.
        /// </summary>
        private        int    notifyIconTimerTickCount;
        /// <summary>
        /// Holds a timer only between StartNotifyIconTimer and StopNotifyIconTimer; OnClosing stops
        /// it if a recording is still running.
        /// </summary>
        private        Timer  notifyIconTimer;
        /// <summary>
        /// Backing field for Instance; the private constructor makes that getter the only way to
        /// create the form.
        /// </summary>
        private static AppMainForm instance = null;

        /// <summary>
        /// Creates the form on first read, under instMutex, so worker tasks such as
        /// NotifyAgentRecStatus and UI code that reach it first still share one object. The
        /// constructor runs on whichever thread reads the property first.
        /// </summary>
        public static AppMainForm Instance
        {
            get
            {
                lock (instMutex)
                {
                    if (instance == null)
                    {
                        instance = new AppMainForm();
                    }

                    return instance;
                }
            }
        }

        /// <summary>
        /// Gate checked by ShowPrepareForm. It starts false, so tray clicks do nothing until
        /// StartOver in this class sets it to true.
        /// </summary>
        public static bool PrepareFormShowable { set; get; } = false;
        
        /// <summary>
        /// The three helper forms are created together with the main form; OnLoad links the
        /// region-select and webcam-preview forms to the prepare form.
        /// </summary>
        private RecordPrepareFormNew recPrepareForm  = new RecordPrepareFormNew();
        private RegionSelectFormNew regionSelectForm = new RegionSelectFormNew();
        private WebcamPreviewFormNew    camPreViewForm     = new WebcamPreviewFormNew();

        /// <summary>
        /// Progress window shown when a recording stops and fed by OnRecProcessing; OnRecCompleted
        /// removes the finished file from it.
        /// </summary>
        private RecProcessingForm recProcessingForm = new RecProcessingForm();

        /// <summary>
        /// InitializeComponent must run first, because LoadVisualStyles assigns icons and images to
        /// the menu items it creates. The About item is hidden in the online version.
        /// </summary>
        private AppMainForm()
        {
            InitializeComponent();

            LoadVisualStyles();
            this.tsmiAbout.Visible = !App.IsOnlineVersion;
        }

        #endregion

        #region 窗口事件处理

        /// <summary>
        /// Language texts are set once by OnLanguageChanged before subscribing, so the menu is
        /// labelled even if no change event ever fires. The prepare form is then linked to its
        /// helper forms and preset to screen mode on the full screen before anything can show it.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!this.DesignMode)
            {
                //载入语言包
                LoadLanguages();
                OnLanguageChanged();
                LanguageHelper.LanguageChanged += OnLanguageChanged;
            }

            BindRecEvents();

            this.recPrepareForm.RelatedRegionSelForm = this.regionSelectForm;
            this.recPrepareForm.RelatedWebcamPreviewForm = this.camPreViewForm;

            this.recPrepareForm.RecMode = RecordMode.Screen;
            this.recPrepareForm.SelectFullScreen();

            SetTransparent(true);
        }

        /// <summary>
        /// Hotkeys are registered here with manualReg false, so a failed registration is ignored
        /// without a prompt and needSetHotkey stays false.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            bool needSetHotkey = false;
            RegisterHotkey(ref needSetHotkey, this, false);

            // With auto-record on, the prepare form stays hidden and OnWmCopyDataMsg starts
            // recording through it instead.
            if (!AppConfig.RecAutoRecord)
            {
                recPrepareForm.ShowForm(false);
            }

            // Passing false makes CheckUpdate use Updater.CheckSilent rather than the prompting
            // check.
            if (!this.DesignMode && !App.IsOnlineVersion)
            {
                CheckUpdate(false);
            }

            //是集成版本的话通知启动器我已启动
            if (App.IsOnlineVersion)
            {
                // The handshake goes out on a worker task; the launcher's replies come back as
                // WM_COPYDATA and are handled in OnWmCopyDataMsg.
                this.NotifyAgentIamShown();
            }

            //清理残留的临时文件，不可过滤掉rectmp_作为文件名开头
            //需要异步执行，防止意外错误可能导致启动失败
            Task.Factory.StartNew(this.CleanUpTempFiles);

            // For the "smallclass" editor type, audio is switched on with input "Both", the form
            // is hidden and recording starts without showing the prepare form.
            if (Program.VideoEditorType == "smallclass")
            {
                //设置录音模式
                AppConfig.RecDisableAudio = false;
                AppConfig.RecAudioInput = "Both";

                this.Hide();

                //开始录制

                Task.Factory.StartNew(() =>
                {
                    // BeginInvoke queues the lambda on the form's UI thread, so StartRec runs from
                    // the message loop after OnShown has returned. The webcam preview is hidden
                    // before recording starts.
                    this.BeginInvoke((Action)(() =>
                    {

                        this.Hide();
                        if (this.recPrepareForm.RelatedWebcamPreviewForm.Visible)
                            this.recPrepareForm.RelatedWebcamPreviewForm.Hide();
                        this.recPrepareForm.StartRec();
                    }));
                });
            }
        }

        /// <summary>
        /// Cleanup runs only when no handler has cancelled the close. The blink timer is stopped
        /// first, so no tick updates the icon while the recorder is being shut down.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            if (!e.Cancel)
            {
                if (this.notifyIconTimer != null)
                {
                    this.notifyIconTimer.Stop();
                }

                // Detaches the handlers added in BindRecEvents and OnLoad, so those events no
                // longer call into this closing form.
                UnBindRecEvents();
                LanguageHelper.LanguageChanged -= OnLanguageChanged;

                AppExit();
            }
        }

        /// <summary>
        /// WM_COPYDATA is always consumed here and never reaches the base class. Other messages go
        /// to HotkeyHelper only while hotkeys are enabled, and a message it handles is also not
        /// passed on.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == Win32.WM_COPYDATA)  // 接收其他程序发入的消息
            {
                this.OnWmCopyDataMsg(ref m);
                return;
            }

            if (AppConfig.HotkeyEnabled)
            {
                if (HotkeyHelper.HandleMessages(ref m))
                {
                    return;
                }

            }

            base.WndProc(ref m);
        }

        #endregion

        #region 窗口相关

        /// <summary>
        /// Both the tray left-click and the Open menu item come here; nothing happens until
        /// PrepareFormShowable is true.
        /// </summary>
        private void ShowPrepareForm()
        {
            if (PrepareFormShowable && recPrepareForm != null)
            {
                recPrepareForm.Show();
                recPrepareForm.Activate();
            }
        }

        /// <summary>
        /// 软件退出处理
        /// </summary>
        protected void AppExit()
        {
            // The exiting flag is set before StopAll, so it is already true while recordings are
            // being stopped.
            AppConfig.AppExiting = true;
            RecordHelper.StopAll();
            HotkeyHelper.UnRegisterHotkeys();
        }

        /// <summary>
        /// 注册热键
        /// </summary>
        /// <param name="needSetHotkey"></param>
        protected void RegisterHotkey(ref bool needSetHotkey, Form callerForm, bool manualReg)
        {
            // needSetHotkey is cleared first, so the caller sees false on every early return,
            // including when hotkeys are disabled.
            needSetHotkey = false;
            if (!AppConfig.HotkeyEnabled)
            {
                return;
            }

            //开始录制热键
            var hkList = new System.Collections.Generic.List<HotkeyInfo>();
            // Four hotkeys are built, each with a name, the key string from AppConfig and the
            // RecordHelper method it triggers.
            hkList.Add(new HotkeyInfo("RecStart", "", AppConfig.HotkeyRecStart,
                new HotKeyHandler(RecordHelper.StartRecordingDirect)));
            hkList.Add(new HotkeyInfo("RecStop", "", AppConfig.HotkeyRecStop,
                new HotKeyHandler(RecordHelper.StopRecording)));
            hkList.Add(new HotkeyInfo("RecPauseResume", "", AppConfig.HotkeyRecPauseResume,
                new HotKeyHandler(RecordHelper.PauseOrResume)));
            hkList.Add(new HotkeyInfo("RecToolbarShowHide", "", AppConfig.HotkeyRecToolbarShowHide,
                new HotKeyHandler(RecordHelper.ShowOrHideToolbar)));

            // A failure is reported only when manualReg is true. The message lists the failed
            // keys, and answering Yes sets needSetHotkey so the caller learns that the user wants
            // to change them.
            if (!HotkeyHelper.RegisterHotkeys(this.Handle, hkList) && manualReg)
            {
                string msg = $"{Lang.Get("CommHotkeyRegisterError")}\n{HotkeyHelper.GetFailedKeyNames()}\n{Lang.Get("CommHotkeyChangeAsk")}";
                if (MessageBoxForm.Show(callerForm, msg, App.Name, MessageBoxButtons.YesNo, MessageBoxIcon.Error) ==
                    DialogResult.Yes)
                {
                    needSetHotkey = true;
                }
            }
        }

        /// <summary>
        /// Unregisters every hotkey and registers them again from the current AppConfig values,
        /// prompting on failure. Returns true only if registration failed and the user chose to
        /// change the keys. Reading Instance creates the form if it does not exist yet.
        /// </summary>
        public static bool UpdateHotkeys(Form callerForm)
        {
            HotkeyHelper.UnRegisterHotkeys();

            bool needSetHotkey = false;
            if (Instance != null)
            {
                Instance.RegisterHotkey(ref needSetHotkey, callerForm, true);
            }

            return needSetHotkey;
        }

        /// <summary>
        /// 反馈
        /// </summary>
        /// <param name="callerForm"></param>
        public static void ShowFeedback(Form callerForm)
        {
            // Forwards to the singleton, which collects log files and submits the feedback.
            Instance.InterShowFeedback();
        }

        /// <summary>
        /// Attaches every .log and then every .dmp file found directly in the log folder under the
        /// user app data path, then submits. An error while listing, such as a missing folder, is
        /// logged and the feedback is still submitted, with whatever was attached before the error.
        /// </summary>
        private void InterShowFeedback()
        {
            try
            {
                var dirInfo = new DirectoryInfo(Path.Combine(AppConfig.UserAppDataPath, "log\\"));

                foreach (var fileInfo in dirInfo.GetFiles("*.log"))
                {
                    Feedback.AddLogFile(fileInfo.FullName, false);
                }

                foreach (var fileInfo in dirInfo.GetFiles("*.dmp"))
                {
                    Feedback.AddLogFile(fileInfo.FullName, false);
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Error in feedback adding log, {0}.", ex.Message);
            }

            Feedback.SubmitFeedback();
        }

        /// <summary>
        /// 托盘气泡提示
        /// </summary>
        /// <param name="text"></param>
        public static void ShowBallonTip(string text)
        {
            // Null or empty text shows no balloon. The title is the editor's recorder name in
            // video editor mode and the app name otherwise; 1500 is the requested timeout in
            // milliseconds.
            if (!string.IsNullOrEmpty(text))
            {
                Instance.notifyIcon.ShowBalloonTip(1500, Program.IsVideoEditor ? Program.VideoEditorRecorderName : App.Name,
                    text, ToolTipIcon.Info);
            }
        }

        #endregion

        #region 消息处理

        /// <summary>
        /// 通知启动器
        /// </summary>
        private void NotifyAgentIamShown()
        {
            // Runs on a worker task, so OnShown is not held up, and does nothing when no launcher
            // handle is configured. The JSON carries this form's window handle and the current
            // process id, and any exception is only logged.
            Task.Factory.StartNew(() =>
                                  {
                                      try
                                      {
                                          int launcherHandle = GetLauncherHandle();
                                          if (launcherHandle != 0)
                                          {
                                              string json =
                                                  $"{{\"K\":\"Handshak\",\"V\":{{\"Name\":\"Online Screen Recorder\",\"Handle\":{this.Handle},\"ProcessID\":{Process.GetCurrentProcess().Id}}}}}";
                                              log.Debug(json);
                                              MessageHelper.Send(launcherHandle, json);
                                          }
                                      }
                                      catch (Exception ex)
                                      {
                                          log.ErrorFormat("Error in notifying lanucher, {0}.", ex.Message);
                                      }
                                  });
        }

        /// <summary>
        /// 通知启动器当前录制状态
        /// </summary>
        /// <param name="start"></param>
        public static void NotifyAgentRecStatus(bool start)
        {
            // Static so recorder events and the QueryRecStatus command can call it from any
            // thread. Status is sent as 1 for started and 0 otherwise; with no launcher handle
            // nothing is sent.
            Task.Factory.StartNew(() =>
                                  {
                                      try
                                      {
                                          int launcherHandle = Instance.GetLauncherHandle();
                                          if (launcherHandle != 0)
                                          {
                                              // 也可称AppKey，用于识别不同录制软件 并通知启动器.
                                              string json =
                                                  $"{{\"K\":\"RecStatus\",\"V\":{{\"Name\":\"Online Screen Recorder\",\"Status\":{(start ? 1 : 0)}}}}}";
                                              log.Debug(json);
                                              MessageHelper.Send(launcherHandle, json);
                                          }
                                      }
                                      catch (Exception ex)
                                      {
                                          log.ErrorFormat("Error in notifying lanucher, {0}.", ex.Message);
                                      }
                                  });
        }

        /// <summary>
        /// 启动器通知移框框
        /// </summary>
        /// <param name="jsonArgs"></param>
        private void MoveRecLocationForLauncher(string jsonArgs)
        {
            // Runs on a worker task and is ignored when no recording is running. It expects
            // "V.Location" in the launcher JSON as "x,y"; for example "120, 45" gives a comma
            // index of 3, then x = 120 and y = 45 after trimming.
            Task.Factory.StartNew(() =>
                                  {
                                      if (!RecordHelper.IsRecording)
                                      {
                                          log.Warn("Not recording, will not move location.");
                                          return;
                                      }

                                      // 解析
                                      var          objAny = JObject.Parse(jsonArgs);
                                      if (objAny == null)
                                      {
                                          return;
                                      }

                                      var tokenLocation = objAny.SelectToken("V.Location");
                                      var location      = tokenLocation?.ToString() ?? "";
                                      if (string.IsNullOrEmpty(location))
                                      {
                                          log.Warn("Location is empty, will not move.");
                                          return;
                                      }

                                      log.InfoFormat("Moving location: {0}.", location);

                                      //x,y
                                      int sepIndex = location.IndexOf(',');
                                      // Rejects a missing comma (index -1), an empty x part (index
                                      // 0) and an empty y part (comma last); values that fail int
                                      // parsing are also dropped below.
                                      if (sepIndex <= 0 || sepIndex >= location.Length - 1)
                                      {
                                          return;
                                      }

                                      int x, y;
                                      if (int.TryParse(location.Substring(0, sepIndex).Trim(), out x) &&
                                          int.TryParse(location.Substring(sepIndex + 1).Trim(), out y))
                                      {
                                          RecordHelper.MoveRecRegionToLocation(x, y);
                                      }
                                  });
        }

        /// <summary>
        /// Reads the launcher window handle, stored as text in AppConfig. An empty or non-numeric
        /// value is logged and yields 0, which every caller treats as "no launcher" and skips
        /// sending.
        /// </summary>
        private int GetLauncherHandle()
        {
            if (string.IsNullOrEmpty(AppConfig.LauncherHandle))
            {
                log.Warn("Launcher handle is empty.");
                return 0;
            }

            int launcherHandle = 0;
            if (!int.TryParse(AppConfig.LauncherHandle, out launcherHandle))
            {
                log.WarnFormat("Failed to get launcher handle, {0}.", AppConfig.LauncherHandle);
                return 0;
            }

            return launcherHandle;
        }

        /// <summary>
        /// 收到启动命令
        /// </summary>
        private void OnWmCopyDataMsg(ref Message m)
        {
            // In the online version the payload is read as an ANSI string, and its JSON key "K"
            // selects a command. AppExit, StopRecording and QueryRecStatus return at once. Any
            // other command, an unknown or unparsable one, and every call in other versions fall
            // through to the prepare and auto-start steps below.
            if (App.IsOnlineVersion)
            {
                // 获取数据
                Win32.CopyDataStruct cds;
                // LParam points to the COPYDATASTRUCT the sending process passed with WM_COPYDATA;
                // it is copied into a managed struct here.
                cds = (Win32.CopyDataStruct)Marshal.PtrToStructure(m.LParam, typeof(Win32.CopyDataStruct));
                string strData = string.Empty;
                var    cmdType = string.Empty;
                try
                {
                    if (cds.lpData != IntPtr.Zero)
                    {
                        // Reads lpData as a null-terminated ANSI string.
                        strData = Marshal.PtrToStringAnsi(cds.lpData);

                        try
                        {
                            // If parsing fails, cmdType stays empty, no case matches and the
                            // message falls through to the steps below.
                            cmdType = JObject.Parse(strData).GetValue("K").ToString();
                        }
                        catch (Exception ex)
                        {
                            log.ErrorFormat("Error in parsing chananel json data, {0}, {1}.", ex.Message, strData ?? "null");
                        }

                        switch (cmdType)
                        {
                            case "AppExit": //launcher要求退出
                                DoClose();
                                return;
                            case "TakeScreenshot": //截图
                                log.Debug("Notified taking screenshot: " + strData);
                                ScreenshotHelper.ScreenshotForLauncher(strData);
                                break;
                            case "MoveLocation": //launcher要求跟随移动
                                log.Debug("Notified moving location: " + strData);
                                MoveRecLocationForLauncher(strData);
                                break;
                            case "ResponseHandshaked": //launcher返回handshaked  
                                log.Info("Hand shaked.");
                                log.Debug("Hand shake str: " + strData);
                                ArgumentHelper.ParseHandshakedArgs(strData);
                                break;
                            case "StartRecording": //启动器开始录制
                                log.Info("Launcher msg: StartRecording.");
                                // A StartRecording command is ignored while a recording is already
                                // running.
                                if (RecordHelper.IsRecording)
                                {
                                    break;
                                }

                                RecordHelper.StartRecordingDirect();
                                break;
                            case "StopRecording": //启动器停止录制
                                log.Info("Launcher msg: StopRecording.");
                                RecordHelper.StopRecording();
                                return;
                            case "QueryRecStatus":
                                log.Debug("OnQueryRecStatus.");
                                NotifyAgentRecStatus(RecordHelper.IsRecording);
                                return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.ErrorFormat("Error in parsing chananel data, {0}, {1}.", ex.Message, strData ?? "null");
                }
            }

            //命令行调用或启动器调用的
            if (RecordHelper.IsRecording)
            {
                return;
            }

            // With no recording running, the preferred capture area is applied: "Fullscreen"
            // selects the full screen on the UI thread; otherwise a non-empty region string is
            // parsed into a rectangle.
            if (AppConfig.RecPreferedType == "Fullscreen")
            {
                this.SafeInvokeCallback(() =>
                {
                    recPrepareForm.SelectFullScreen();
                });
            }
            else if (!string.IsNullOrEmpty(AppConfig.RecPreferedRegion))
            {
                log.InfoFormat("Prefered region: {0}.", AppConfig.RecPreferedRegion);

                //自定义录制区域
                var prefRec = RectangleHelper.RectangleFromString(AppConfig.RecPreferedRegion);

                // Width and height are rounded down to even numbers, so 1281x721 becomes 1280x720.
                // A width or height of 1 becomes 0, fails the check below, and the region is not
                // applied.
                prefRec.Width  = (prefRec.Width  / 2) * 2;
                prefRec.Height = (prefRec.Height / 2) * 2;
                if (prefRec.Width >= 2 && prefRec.Height >= 2)
                {
                    recPrepareForm.SelectRegion(prefRec);
                }
            }

            // With auto-record on, the hotkey reminder is turned off and recording starts through
            // the prepare form on the UI thread.
            if (AppConfig.RecAutoRecord)
            {
                log.Info("Auto start rec...");
                this.SafeInvokeCallback(() =>
                {
                    AppConfig.RecShowHotkeyReminder = false;
                    //开始录制
                    recPrepareForm.StartRec();
                });
            }
        }

        /// <summary>
        /// 检查更新
        /// </summary>
        /// <param name="showPrompt">当有新版本时是否显示提示</param>
        protected void CheckUpdate(bool showPrompt)
        {
            // false runs the silent check; true runs Updater.Check, which may prompt when a new
            // version exists.
            if (!showPrompt)
            {
                Updater.CheckSilent();
            }
            else
            {
                Updater.Check();
            }
        }

        #endregion

        #region 录制事件处理

        /// <summary>
        /// Called once from OnLoad; UnBindRecEvents in OnClosing removes the same eight handlers.
        /// </summary>
        private void BindRecEvents()
        {
            Rec.onStart      += OnRecStart;
            Rec.onError      += OnRecError;
            Rec.onResume     += OnRecResumed;
            Rec.onPaused     += OnRecPaused;
            Rec.onStopping   += OnRecStopping;
            Rec.onStopped    += OnRecStopped;
            Rec.onProcessing += OnRecProcessing;
            Rec.onCompleted  += OnRecCompleted;
        }

        private void UnBindRecEvents()
        {
            Rec.onStart      -= OnRecStart;
            Rec.onError      -= OnRecError;
            Rec.onResume     -= OnRecResumed;
            Rec.onPaused     -= OnRecPaused;
            Rec.onStopping   -= OnRecStopping;
            Rec.onStopped    -= OnRecStopped;
            Rec.onProcessing -= OnRecProcessing;
            Rec.onCompleted  -= OnRecCompleted;
        }

        /// <summary>
        /// Tells the launcher that recording started, then on the UI thread sets the pause item to
        /// "Pause", enables the pause, stop and toolbar items, and starts the blinking tray icon.
        /// </summary>
        private void OnRecStart(string identify)
        {
            log.InfoFormat("OnRecStart {0}.", identify);
            NotifyAgentRecStatus(true);

            this.SafeBeginInvokeCallback(() =>
            {
                this.tsmiPauseRec.Image = ResMgr.Table.NotifyIconMenuPause;

                this.tsmiPauseRec.Text = Lang.Get("RecordPause");

                this.tsmiPauseRec.Enabled
                    = this.tsmiStopRec.Enabled
                            = this.tsmiShowRecToolbar.Enabled = true;

                this.StartNotifyIconTimer();
            });
        }

        /// <summary>
        /// An error ends the recording: the launcher is told it stopped, the three items are
        /// disabled, blinking stops and the icon is reset before the error is reported. Only
        /// OutOfDiskSpace leads to a message box.
        /// </summary>
        private void OnRecError(string identify, enumErrorCode erroCode, string message)
        {
            //录制停止
            NotifyAgentRecStatus(false);

            this.SafeBeginInvokeCallback(() =>
            {
                this.tsmiPauseRec.Image = ResMgr.Table.NotifyIconMenuPause;

                this.tsmiPauseRec.Text = Lang.Get("RecordPause");

                this.tsmiPauseRec.Enabled
                    = this.tsmiStopRec.Enabled
                            = this.tsmiShowRecToolbar.Enabled = false;

                this.StopNotifyIconTimer();
                this.UpdateNotifyIcon();

                ShowRecErrorMessage(erroCode, message);
            });
        }

        /// <summary>
        /// Puts the "Pause" label back and re-enables the item that tsmiPauseRec_Click disabled
        /// while the resume was pending.
        /// </summary>
        private void OnRecResumed(string sessionId)
        {
            this.SafeBeginInvokeCallback(() =>
            {
                this.tsmiPauseRec.Image = ResMgr.Table.NotifyIconMenuPause;

                this.tsmiPauseRec.Text = Lang.Get("RecordPause");

                this.tsmiPauseRec.Enabled = true;

                this.UpdateNotifyIcon();
            });
        }

        /// <summary>
        /// Switches the item to "Resume". The blink timer keeps running while paused, but
        /// UpdateNotifyIcon keeps showing the paused icon as long as Rec.Status reports Hanging.
        /// </summary>
        private void OnRecPaused(string sessionId, long millisecond)
        {
            this.SafeBeginInvokeCallback(() =>
            {
                this.tsmiPauseRec.Image = ResMgr.Table.NotifyIconMenuStart;

                this.tsmiPauseRec.Text = Lang.Get("RecordResume");

                this.tsmiPauseRec.Enabled = true;

                this.UpdateNotifyIcon();
            });
        }

        /// <summary>
        /// Hides the webcam preview and puts the menu and tray icon back to the idle state as soon
        /// as stopping begins.
        /// </summary>
        private void OnRecStopping(string sessionId, enumRecStopType stopType, string outputFile, long millisecond)
        {
            this.SafeInvokeCallback(() =>
            {
                this.camPreViewForm.Visible = false;

                this.tsmiPauseRec.Image = ResMgr.Table.NotifyIconMenuPause;

                this.tsmiPauseRec.Text = Lang.Get("RecordPause");

                this.tsmiPauseRec.Enabled
                    = this.tsmiStopRec.Enabled
                            = this.tsmiShowRecToolbar.Enabled = false;

                this.StopNotifyIconTimer();
                this.UpdateNotifyIcon();
            });
        }

        /// <summary>
        /// After the idle reset, two one-shot flags are checked: DeleteFileOnRecFinished closes the
        /// app, and StartOverOnRecFinished reopens the prepare form. Each flag is cleared before it
        /// acts, so it applies to one stop only. Otherwise the progress form is shown at 0%.
        /// </summary>
        private void OnRecStopped(string sessionId, enumRecStopType stopType, string outputFile)
        {
            log.InfoFormat("OnRecStopped: {0}, {1}, {2}.", sessionId, stopType.ToString(), outputFile);

            this.SafeInvokeCallback(() =>
            {
                this.tsmiPauseRec.Image = ResMgr.Table.NotifyIconMenuPause;

                this.tsmiPauseRec.Text = Lang.Get("RecordPause");

                this.tsmiPauseRec.Enabled
                    = this.tsmiStopRec.Enabled
                            = this.tsmiShowRecToolbar.Enabled = false;

                this.StopNotifyIconTimer();
                this.UpdateNotifyIcon();

                //有外部调用停止，如果设置了DeleteFileOnRecFinished，则立即关闭软件
                if (RecordHelper.DeleteFileOnRecFinished)
                {
                    RecordHelper.DeleteFileOnRecFinished = false;
                    DoClose();

                    return;
                }

                //有外部调用停止，如果设置了StartOverOnRecFinished，则重新开始录制
                if (RecordHelper.StartOverOnRecFinished)
                {
                    RecordHelper.StartOverOnRecFinished = false;
                    StartOver();

                    return;
                }

                // Anchors the progress form at the bottom-right corner of the working area of the
                // screen that holds this form.
                var workingArea = Screen.FromHandle(this.Handle).WorkingArea;
                this.recProcessingForm.BottomRight = new Point(workingArea.Right, workingArea.Bottom);
                recProcessingForm.UpdateStatus(outputFile, 0);

                recProcessingForm.Show();
            });
        }

        /// <summary>
        /// Forwards each progress percentage for the output file to the progress form.
        /// </summary>
        private void OnRecProcessing(string sessionId, int percent, string videoFile, string audioFile, string outputFile)
        {
            this.SafeInvokeCallback(() =>
            {
                recProcessingForm.UpdateStatus(outputFile, percent);
            });
        }

        /// <summary>
        /// The launcher is told recording stopped even when mi is null; in that case nothing else
        /// runs and the progress entry stays. Otherwise the entry is removed, the file is uploaded
        /// when OutputSaveMode is 1, and RecCompleteAction decides: 0 starts over, 1 opens the file
        /// and closes, 2 opens its folder and closes, 3 edits, 4 closes. Any other value does
        /// nothing further.
        /// </summary>
        private void OnRecCompleted(string sessionId, MediaInfo mi)
        {
            log.InfoFormat("OnRecCompleted, {0}, {1}.", sessionId, mi == null ? "null" : mi.FileName);
            NotifyAgentRecStatus(false);

            if (mi == null)
            {
                return;
            }

            this.SafeBeginInvokeCallback(() =>
            {
                //关闭录制处理中的提示窗体
                recProcessingForm.RemoveFile(mi.FileName);

                // 发布到云端
                if (AppConfig.OutputSaveMode == 1)
                {
                    WebUploadPublisher publisher = new WebUploadPublisher()
                    {
                        OrignalFilePath = mi.FileName
                    };
                    publisher.Publish(this);
                }

                log.InfoFormat("Action after complete: {0}.", AppConfig.RecCompleteAction);

                switch (AppConfig.RecCompleteAction)
                {
                    case 0: //开始新的录制
                        StartOver();
                        break;
                    case 1: //默认程序打开
                        FileManager.OpenFile(mi.FileName);
                        DoClose();
                        break;
                    case 2: //打开文件夹
                        FileDirectoryHelper.OpenDirectory("", mi.FileName);
                        DoClose();
                        break;
                    case 3: //编辑
                        // In video editor mode, the output path is written to key RecFilePath in
                        // section Path only when VideoEditorPath names an existing .ini file, and
                        // the app closes either way. Otherwise the file opens in VideoPlayForm,
                        // capped at the size of the working area.
                        if (Program.IsVideoEditor)
                        {
                            log.InfoFormat("RecFilePath: {0}.", Program.VideoEditorPath);

                            if (Program.VideoEditorPath != "" && File.Exists(Program.VideoEditorPath) &&
                                Path.GetExtension(Program.VideoEditorPath) == ".ini")
                            {
                                Ini.IniFilePath = Program.VideoEditorPath;
                                Ini.Write("Path", "RecFilePath", mi.FileName);
                            }

                            DoClose();

                            break;
                        }

                        VideoPlayForm.Instance.VideoFile       = mi.FileName;
                        VideoPlayForm.Instance.MaximumSize     = Screen.FromHandle(this.Handle).WorkingArea.Size;
                        VideoPlayForm.Instance.ShowAtFront();
                        break;
                    case 4: //退出软件
                        DoClose();
                        break;
                }
            });
        }

        /// <summary>
        /// A new timer is created on each start; its Elapsed handler runs on a thread-pool thread.
        /// At 400 ms, odd ticks show the recording icon and even ticks the app icon, so one blink
        /// cycle takes 800 ms.
        /// </summary>
        private void StartNotifyIconTimer()
        {
            notifyIconTimer = new Timer();
            notifyIconTimer.Interval = 400;
            notifyIconTimer.Elapsed += (sender, e) =>
                                       {
                                           this.notifyIconTimerTickCount++;
                                           this.UpdateNotifyIcon();
                                       };
            notifyIconTimer.Start();
        }

        /// <summary>
        /// The field is copied and set to null before the timer is stopped and disposed, so it
        /// never refers to a disposed timer. The count goes back to 0, so the next UpdateNotifyIcon
        /// shows the app icon.
        /// </summary>
        private void StopNotifyIconTimer()
        {
            if (this.notifyIconTimer != null)
            {
                var timer = this.notifyIconTimer;
                notifyIconTimer = null;
                timer.Stop();
                timer.Dispose();
            }

            this.notifyIconTimerTickCount = 0;
        }

        /// <summary>
        /// While paused, the paused icon wins whatever the tick count is; otherwise the parity of
        /// the count picks the app icon or the recording icon.
        /// </summary>
        private void UpdateNotifyIcon()
        {
            if (Rec.Status == enumRecStatus.Hanging)
            {
                this.notifyIcon.Icon = ResMgr.Table.PausedIcon;
                return;
            }

            if (this.notifyIconTimerTickCount % 2 == 0)
            {
                this.notifyIcon.Icon = ResMgr.Table.AppIcon;
            }
            else
            {
                this.notifyIcon.Icon = ResMgr.Table.RecordingIcon;
            }
        }

        /// <summary>
        /// Only OutOfDiskSpace is reported. The "[#part#]" placeholder gets the first character of
        /// message, or nothing when message is empty; every other error code shows nothing here.
        /// </summary>
        private void ShowRecErrorMessage(enumErrorCode erroCode, string message)
        {
            if (erroCode == enumErrorCode.OutOfDiskSpace)
            {
                string content = Lang.Get("NotEnoughSpace")
                                    .Replace("[#part#]", string.IsNullOrEmpty(message) ? "" : message.Substring(0, 1));

                MessageBoxForm.Show(this, content, Lang.Get("CommError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region 录制

        /// <summary>
        /// Shows the prepare form again and opens the gate, so later tray clicks can show it too.
        /// </summary>
        public void StartOver()
        {
            recPrepareForm.ShowForm(true);
            AppMainForm.PrepareFormShowable = true;
        }

        //清理残留的临时文件
        private void CleanUpTempFiles()
        {
            // Runs on a task from OnShown. It deletes only files in the output auto-save directory
            // whose names start with "rectmp_"; any exception, such as a missing directory, ends
            // the loop and is logged as a warning.
            try
            {
                foreach (string file in Directory.GetFiles(AppConfig.OutputAutoSaveDir))
                {
                    if (Path.GetFileName(file)?.StartsWith("rectmp_") ?? false)
                    {
                        FileDirectoryHelper.TryDeleteFile(file);
                    }
                }
            }
            catch (Exception ex)
            {
                log.WarnFormat("Error in delete tmp files: {0}.", ex.Message);
            }
        }

        #endregion

        #region 垫片广告

        /// <summary>
        /// Shows the ad form at most once per calendar day: if the stored date is today or later,
        /// Days is 0 or less and it returns. For example, a date from yesterday gives Days = 1, so
        /// the form is shown and the current time is stored. A stored value Convert.ToDateTime
        /// cannot parse ends in the catch, and no form is shown.
        /// </summary>
        public void ShowRecDownloadAds()
        {
            try
            {
                if (!string.IsNullOrEmpty(AppConfig.ShowAdsRecLastTime) &&
                    (DateTime.Now.Date - Convert.ToDateTime(AppConfig.ShowAdsRecLastTime).Date).Days <= 0)
                {
                    return;
                }

                AppConfig.ShowAdsRecLastTime = DateTime.Now.ToString();
                RecAdsForm adsForm = new RecAdsForm()
                {
                    StartPosition = FormStartPosition.CenterScreen,
                    Owner         = this
                };
                adsForm.Show();
            }
            catch (Exception ex)
            {
                log.WarnFormat("Error in show ads:{0}.", ex.ToString());
            }
        }

        #endregion

        #region 控件事件处理

        /// <summary>
        /// The item stays disabled until OnRecPaused or OnRecResumed enables it again; in any other
        /// recorder status the click does nothing.
        /// </summary>
        private void tsmiPauseRec_Click(object sender, EventArgs e)
        {
            switch(Rec.Status)
            {
                case enumRecStatus.Playing:
                    this.tsmiPauseRec.Enabled = false;
                    RecordHelper.PauseRecording();
                    break;

                case enumRecStatus.Hanging:
                    this.tsmiPauseRec.Enabled = false;
                    RecordHelper.ResumeRecording();
                    break;
            }
        }

        /// <summary>
        /// The item stays disabled after the click: the stopping and stopped events disable it as
        /// well, and only OnRecStart enables it again.
        /// </summary>
        private void tsmiStopRec_Click(object sender, EventArgs e)
        {
            this.tsmiStopRec.Enabled = false;
            RecordHelper.StopRecording();
        }

        private void tsmiShowRecToolbar_Click(object sender, EventArgs e)
        {
            RecordHelper.ShowToolbar(true);
        }

        private void tsmiSupport_Click(object sender, EventArgs e)
        {
            this.InterShowFeedback();
        }

        private void tsmiAbout_Click(object sender, EventArgs e)
        {
            AboutForm.ShowForm(this);
        }

        /// <summary>
        /// Any open video player is closed before the app itself is closed.
        /// </summary>
        private void tsmiExit_Click(object sender, EventArgs e)
        {
            VideoPlayForm.Instance?.Close();

            DoClose();
        }

        private void tsmiShowMain_Click(object sender, EventArgs e)
        {
            ShowPrepareForm();
        }

        /// <summary>
        /// Only the left button shows the prepare form; the right button opens the context menu
        /// linked to the icon in InitializeComponent.
        /// </summary>
        private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ShowPrepareForm();
            }
        }

        #endregion

        #region 资源载入，多语言

        /// <summary>
        /// Takes every icon and item image from ResMgr.Table and sets the custom renderer. Images
        /// are scaled from 12x12 and item padding from 4 above and below, both for the current DPI.
        /// The text colour is set on menu items only, so separators are skipped.
        /// </summary>
        private void LoadVisualStyles()
        {
            this.notifyIcon.Icon = ResMgr.Table.AppIcon;

            this.tsmiPauseRec.Image   = ResMgr.Table.NotifyIconMenuPause;
            this.tsmiStopRec.Image    = ResMgr.Table.NotifyIconMenuStop;
            this.tsmiShowRecToolbar.Image = ResMgr.Table.NotifyIconMenuToolbar;
            this.tsmiSupport.Image    = ResMgr.Table.NotifyIconMenuSupport;
            this.tsmiAbout.Image      = ResMgr.Table.NotifyIconMenuAbout;
            this.tsmiExit.Image       = ResMgr.Table.NotifyIconMenuExit;

            this.notifyIconMenu.Renderer = new NotifyIconToolStripRender();

            this.notifyIconMenu.ImageScalingSize = DpiHelper.GetScaledSize(12, 12);
            //确保文字不变色
            foreach (ToolStripItem item in this.notifyIconMenu.Items)
            {
                if (item is ToolStripMenuItem)
                {
                    item.Padding = DpiHelper.GetScaledPadding(0, 4, 0, 4);
                    item.ForeColor = ResMgr.Table.ContentForeColor;
                }

            }
        }

        /// <summary>
        /// Shows and enables the language item only outside the online version, overriding the
        /// hidden state set in InitializeComponent, and fills its submenu.
        /// </summary>
        private void LoadLanguages()
        {
            this.tsmiLang.Visible = this.tsmiLang.Enabled = !App.IsOnlineVersion;
            LanguageHelper.LoadUILangItems(this.tsmiLang);
        }

        /// <summary>
        /// Runs once at load and again on every LanguageChanged. The pause label follows
        /// Rec.Status, so switching language while paused keeps "Resume", and "[#AppName#]" in the
        /// open-window text is replaced by the same title used for the form.
        /// </summary>
        private void OnLanguageChanged()
        {
            this.Text = Program.IsVideoEditor ? Program.VideoEditorRecorderName : App.Name;
            this.notifyIcon.Text = Program.IsVideoEditor ? Program.VideoEditorRecorderName : App.Name;
            this.tsmiShowMain.Text = Lang.Get("CommOpenMainWindow")
                                         .Replace("[#AppName#]",
                                             Program.IsVideoEditor ? Program.VideoEditorRecorderName : App.Name);

            this.tsmiPauseRec.Text = Rec.Status == enumRecStatus.Hanging
                                        ? Lang.Get("RecordResume")
                                        : Lang.Get("RecordPause");

            this.tsmiStopRec.Text    = Lang.Get("RecordStop");
            this.tsmiShowRecToolbar.Text = Lang.Get("RecordShowToolbar");

            this.tsmiLang.Text    = Lang.Get("CommLanguage");
            this.tsmiSupport.Text = Lang.Get("CommSupport");
            this.tsmiAbout.Text   = Lang.Get("CommAbout");
            this.tsmiExit.Text    = Lang.Get("CommExit");
        }
        #endregion
    }
}
