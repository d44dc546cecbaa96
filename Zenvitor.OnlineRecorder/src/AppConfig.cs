using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// The program's settings. Each stored setting is kept in the settings file under the user's
    /// data folder (UserAppDataPath, an INI file read and written through Ini) and cached once
    /// read; the settings of the current run (those the launcher or the command line gives, and
    /// AppExiting) are kept in memory only. Every change raises PropertyChanged with the name of the
    /// setting (the sender is null).
    /// </summary>
    public static class AppConfig
    {
        private static readonly object sync = new object();
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static event PropertyChangedEventHandler PropertyChanged = delegate { };

        /// <summary>
        /// The user's data folder of the program (settings, logs, statistics).
        /// </summary>
        public static string UserAppDataPath { get; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Zenvitor", "OnlineRecorder");

        /// <summary>
        /// The settings file.
        /// </summary>
        public static string SettingsFile
        {
            get { return Path.Combine(UserAppDataPath, "Settings.ini"); }
        }

        /// <summary>
        /// The user's videos folder (or, without one, the documents folder) with a folder named
        /// after the program.
        /// </summary>
        private static string DefaultOutputDir
        {
            get
            {
                string dir = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                }
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                }
                return Path.Combine(dir, App.Name);
            }
        }

        #region App

        /// <summary>
        /// Language of the interface, by the name Lang.GetLangCode takes ("English", "German", ...).
        /// </summary>
        public static string AppLanguage
        {
            get { return GetString("App", nameof(AppLanguage), "English"); }
            set { Set("App", nameof(AppLanguage), value); }
        }

        /// <summary>
        /// Variant of the product ("qgen", "reccloud", ...); empty for the standard build.
        /// </summary>
        public static string AppType
        {
            get { return GetString("App", nameof(AppType), ""); }
            set { Set("App", nameof(AppType), value); }
        }

        /// <summary>
        /// Whether advertisements (advised apps, the ad shown after recording) may appear.
        /// </summary>
        public static bool AppUiShowAds
        {
            get { return GetBool("App", nameof(AppUiShowAds), false); }
            set { Set("App", nameof(AppUiShowAds), value); }
        }

        /// <summary>
        /// Whether the help button is shown.
        /// </summary>
        public static bool AppUiShowHelp
        {
            get { return GetBool("App", nameof(AppUiShowHelp), true); }
            set { Set("App", nameof(AppUiShowHelp), value); }
        }

        /// <summary>
        /// Whether the account button gives its place to the settings button.
        /// </summary>
        public static bool HideAccount
        {
            get { return GetBool("App", nameof(HideAccount), false); }
            set { Set("App", nameof(HideAccount), value); }
        }

        #endregion

        #region Hotkey

        /// <summary>
        /// Whether the hotkeys below are registered.
        /// </summary>
        public static bool HotkeyEnabled
        {
            get { return GetBool("Hotkey", nameof(HotkeyEnabled), true); }
            set { Set("Hotkey", nameof(HotkeyEnabled), value); }
        }

        /// <summary>
        /// Hotkey texts as HotkeyHelper reads them ("Ctrl+Alt+R"); empty means none.
        /// </summary>
        public static string HotkeyRecStart
        {
            get { return GetString("Hotkey", nameof(HotkeyRecStart), "Ctrl+Alt+R"); }
            set { Set("Hotkey", nameof(HotkeyRecStart), value); }
        }

        public static string HotkeyRecStop
        {
            get { return GetString("Hotkey", nameof(HotkeyRecStop), "Ctrl+Alt+S"); }
            set { Set("Hotkey", nameof(HotkeyRecStop), value); }
        }

        public static string HotkeyRecPauseResume
        {
            get { return GetString("Hotkey", nameof(HotkeyRecPauseResume), "Ctrl+Alt+P"); }
            set { Set("Hotkey", nameof(HotkeyRecPauseResume), value); }
        }

        public static string HotkeyRecToolbarShowHide
        {
            get { return GetString("Hotkey", nameof(HotkeyRecToolbarShowHide), "Ctrl+Alt+H"); }
            set { Set("Hotkey", nameof(HotkeyRecToolbarShowHide), value); }
        }

        #endregion

        #region Output

        /// <summary>
        /// Folder the recordings are saved to.
        /// </summary>
        public static string OutputAutoSaveDir
        {
            get { return GetString("Output", nameof(OutputAutoSaveDir), DefaultOutputDir); }
            set { Set("Output", nameof(OutputAutoSaveDir), value); }
        }

        /// <summary>
        /// 0 saves the recording locally, 1 also publishes it to the cloud, 2 makes the player's share button save straight to a video file.
        /// </summary>
        public static int OutputSaveMode
        {
            get { return GetInt("Output", nameof(OutputSaveMode), 0); }
            set { Set("Output", nameof(OutputSaveMode), value); }
        }

        /// <summary>
        /// Whether the tip about copying the saved file's path is shown.
        /// </summary>
        public static bool OutputShowFilePathCopyTip
        {
            get { return GetBool("Output", nameof(OutputShowFilePathCopyTip), true); }
            set { Set("Output", nameof(OutputShowFilePathCopyTip), value); }
        }

        /// <summary>
        /// Format of the recordings, one of RecordEnv.VideoFileFormats.
        /// </summary>
        public static string OutputVideoFileFormat
        {
            get { return GetString("Output", nameof(OutputVideoFileFormat), "MP4"); }
            set { Set("Output", nameof(OutputVideoFileFormat), value); }
        }

        #endregion

        #region Record

        /// <summary>
        /// Sound recorded: "System", "Microphone", "Both" or "None".
        /// </summary>
        public static string RecAudioInput
        {
            get { return GetString("Record", nameof(RecAudioInput), "System"); }
            set { Set("Record", nameof(RecAudioInput), value); }
        }

        /// <summary>
        /// Name of an enumAudioQuality value.
        /// </summary>
        public static string RecAudioQuality
        {
            get { return GetString("Record", nameof(RecAudioQuality), "Standard"); }
            set { Set("Record", nameof(RecAudioQuality), value); }
        }

        public static bool RecBeepOnStartStop
        {
            get { return GetBool("Record", nameof(RecBeepOnStartStop), false); }
            set { Set("Record", nameof(RecBeepOnStartStop), value); }
        }

        public static bool RecCaptureBlt
        {
            get { return GetBool("Record", nameof(RecCaptureBlt), false); }
            set { Set("Record", nameof(RecCaptureBlt), value); }
        }

        /// <summary>
        /// After a recording: 0 starts a new one, 1 opens the file, 2 opens its folder, 3 opens it in the player, 4 exits.
        /// </summary>
        public static int RecCompleteAction
        {
            get { return GetInt("Record", nameof(RecCompleteAction), 3); }
            set { Set("Record", nameof(RecCompleteAction), value); }
        }

        /// <summary>
        /// Whether sound is left out whatever RecAudioInput says.
        /// </summary>
        public static bool RecDisableAudio
        {
            get { return GetBool("Record", nameof(RecDisableAudio), false); }
            set { Set("Record", nameof(RecDisableAudio), value); }
        }

        public static bool RecDisableScreenSaver
        {
            get { return GetBool("Record", nameof(RecDisableScreenSaver), false); }
            set { Set("Record", nameof(RecDisableScreenSaver), value); }
        }

        public static bool RecDXGI
        {
            get { return GetBool("Record", nameof(RecDXGI), false); }
            set { Set("Record", nameof(RecDXGI), value); }
        }

        public static bool RecEnableMoveRegion
        {
            get { return GetBool("Record", nameof(RecEnableMoveRegion), false); }
            set { Set("Record", nameof(RecEnableMoveRegion), value); }
        }

        public static bool RecForceHDC
        {
            get { return GetBool("Record", nameof(RecForceHDC), false); }
            set { Set("Record", nameof(RecForceHDC), value); }
        }

        public static bool RecHardCoding
        {
            get { return GetBool("Record", nameof(RecHardCoding), false); }
            set { Set("Record", nameof(RecHardCoding), value); }
        }

        public static bool RecHideDesktopIcons
        {
            get { return GetBool("Record", nameof(RecHideDesktopIcons), false); }
            set { Set("Record", nameof(RecHideDesktopIcons), value); }
        }

        public static bool RecHideSystemTaskbar
        {
            get { return GetBool("Record", nameof(RecHideSystemTaskbar), false); }
            set { Set("Record", nameof(RecHideSystemTaskbar), value); }
        }

        /// <summary>
        /// Whether clicks are highlighted around the mouse pointer.
        /// </summary>
        public static bool RecHotspotEnabled
        {
            get { return GetBool("Record", nameof(RecHotspotEnabled), false); }
            set { Set("Record", nameof(RecHotspotEnabled), value); }
        }

        /// <summary>
        /// Whether the mouse pointer is recorded.
        /// </summary>
        public static bool RecIncludeMouse
        {
            get { return GetBool("Record", nameof(RecIncludeMouse), true); }
            set { Set("Record", nameof(RecIncludeMouse), value); }
        }

        /// <summary>
        /// "Performance", "Quality" or "Balance".
        /// </summary>
        public static string RecPriority
        {
            get { return GetString("Record", nameof(RecPriority), "Balance"); }
            set { Set("Record", nameof(RecPriority), value); }
        }

        public static bool RecShowBoundary
        {
            get { return GetBool("Record", nameof(RecShowBoundary), true); }
            set { Set("Record", nameof(RecShowBoundary), value); }
        }

        public static bool RecShowCountdown
        {
            get { return GetBool("Record", nameof(RecShowCountdown), true); }
            set { Set("Record", nameof(RecShowCountdown), value); }
        }

        public static bool RecShowHotkeyReminder
        {
            get { return GetBool("Record", nameof(RecShowHotkeyReminder), true); }
            set { Set("Record", nameof(RecShowHotkeyReminder), value); }
        }

        /// <summary>
        /// Whether the recording toolbar is shown while recording.
        /// </summary>
        public static bool RecShowRecordingToolbar
        {
            get { return GetBool("Record", nameof(RecShowRecordingToolbar), true); }
            set { Set("Record", nameof(RecShowRecordingToolbar), value); }
        }

        /// <summary>
        /// Video bitrate in kbit/s; 0 is automatic.
        /// </summary>
        public static int RecVideoBitrate
        {
            get { return GetInt("Record", nameof(RecVideoBitrate), 0); }
            set { Set("Record", nameof(RecVideoBitrate), value); }
        }

        /// <summary>
        /// Frames a second; 0 is automatic.
        /// </summary>
        public static int RecVideoFrameRate
        {
            get { return GetInt("Record", nameof(RecVideoFrameRate), 0); }
            set { Set("Record", nameof(RecVideoFrameRate), value); }
        }

        #endregion

        #region Show

        /// <summary>
        /// When the ad after recording was last shown (DateTime text); empty if never.
        /// </summary>
        public static string ShowAdsRecLastTime
        {
            get { return GetString("Show", nameof(ShowAdsRecLastTime), ""); }
            set { Set("Show", nameof(ShowAdsRecLastTime), value); }
        }

        public static bool ShowPlayerTipMask
        {
            get { return GetBool("Show", nameof(ShowPlayerTipMask), true); }
            set { Set("Show", nameof(ShowPlayerTipMask), value); }
        }

        public static bool ShowPlayerTipMask2
        {
            get { return GetBool("Show", nameof(ShowPlayerTipMask2), true); }
            set { Set("Show", nameof(ShowPlayerTipMask2), value); }
        }

        /// <summary>
        /// Whether the player has played a video once.
        /// </summary>
        public static bool VideoPlayed
        {
            get { return GetBool("Show", nameof(VideoPlayed), false); }
            set { Set("Show", nameof(VideoPlayed), value); }
        }

        #endregion

        #region Current run

        /// <summary>
        /// Window handle of the launcher that started the program (decimal text); empty without one.
        /// </summary>
        public static string LauncherHandle
        {
            get { return GetRuntime(nameof(LauncherHandle), ""); }
            set { SetRuntime(nameof(LauncherHandle), value); }
        }

        /// <summary>
        /// "Fullscreen" to record the whole screen when a command comes in; otherwise RecPreferedRegion.
        /// </summary>
        public static string RecPreferedType
        {
            get { return GetRuntime(nameof(RecPreferedType), ""); }
            set { SetRuntime(nameof(RecPreferedType), value); }
        }

        /// <summary>
        /// Region to record when a command comes in, as RectangleHelper.RectangleFromString reads it.
        /// </summary>
        public static string RecPreferedRegion
        {
            get { return GetRuntime(nameof(RecPreferedRegion), ""); }
            set { SetRuntime(nameof(RecPreferedRegion), value); }
        }

        /// <summary>
        /// Whether recording starts by itself once the program is called.
        /// </summary>
        public static bool RecAutoRecord
        {
            get { return GetRuntime(nameof(RecAutoRecord), false); }
            set { SetRuntime(nameof(RecAutoRecord), value); }
        }

        /// <summary>
        /// Set when the program is exiting.
        /// </summary>
        public static bool AppExiting
        {
            get { return GetRuntime(nameof(AppExiting), false); }
            set { SetRuntime(nameof(AppExiting), value); }
        }

        #endregion

        #region Store

        private static string GetString(string section, string key, string defaultValue)
        {
            return (string)Read(key, () => Ini.Get(section, key, defaultValue));
        }

        private static int GetInt(string section, string key, int defaultValue)
        {
            return (int)Read(key, () => Ini.Get(section, key, defaultValue));
        }

        private static bool GetBool(string section, string key, bool defaultValue)
        {
            return (bool)Read(key, () => Ini.Get(section, key, defaultValue));
        }

        private static object Read(string key, Func<object> readFile)
        {
            lock (sync)
            {
                object value;
                if (!values.TryGetValue(key, out value))
                {
                    // Ini's file path is shared, so it is pointed at the settings file for each
                    // access.
                    Ini.IniFilePath = SettingsFile;
                    value = readFile();
                    values[key] = value;
                }
                return value;
            }
        }

        private static void Set<T>(string section, string key, T value)
        {
            lock (sync)
            {
                object old;
                if (values.TryGetValue(key, out old) && Equals(old, value))
                {
                    return;
                }
                values[key] = value;
                Ini.IniFilePath = SettingsFile;
                Ini.Write(section, key, value == null ? "" : value.ToString());
            }
            PropertyChanged(null, new PropertyChangedEventArgs(key));
        }

        private static T GetRuntime<T>(string key, T defaultValue)
        {
            lock (sync)
            {
                object value;
                return values.TryGetValue(key, out value) ? (T)value : defaultValue;
            }
        }

        private static void SetRuntime<T>(string key, T value)
        {
            lock (sync)
            {
                object old;
                if (values.TryGetValue(key, out old) && Equals(old, value))
                {
                    return;
                }
                values[key] = value;
            }
            PropertyChanged(null, new PropertyChangedEventArgs(key));
        }

        #endregion
    }
}
