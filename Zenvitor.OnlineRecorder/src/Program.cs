using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using log4net;
using Zenvitor.Media.FFMpeg;
using Zenvitor.OnlineRecorder.Framework.Log;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// The start of the program: it reads the command line (see ArgumentHelper), sets up logging,
    /// the visual styles, the language and FFmpeg, and runs the main form, which lives in the tray
    /// and shows the record toolbar.
    /// </summary>
    static class Program
    {
        private static ILog log;

        /// <summary>
        /// How a video editor that starts the recorder wants it to behave: "smallclass" records
        /// at once with system sound and microphone. Empty when no editor started it.
        /// </summary>
        public static string VideoEditorType { get; private set; } = "";

        /// <summary>
        /// The INI file into which the path of the recording is written for the editor
        /// ([Path] RecFilePath); empty when no editor started the recorder.
        /// </summary>
        public static string VideoEditorPath { get; private set; } = "";

        /// <summary>
        /// The name the recorder shows when an editor started it.
        /// </summary>
        public static string VideoEditorRecorderName { get; private set; } = "";

        /// <summary>
        /// Whether a video editor started the recorder (it passed its type or its INI file).
        /// </summary>
        public static bool IsVideoEditor
        {
            get { return !string.IsNullOrEmpty(VideoEditorType) || !string.IsNullOrEmpty(VideoEditorPath); }
        }

        /// <summary>
        /// Whether the system is Windows 8 or later (the DXGI capture needs it).
        /// </summary>
        public static bool IsWin8OrLater
        {
            get
            {
                var os = Environment.OSVersion;
                return os.Platform == PlatformID.Win32NT && os.Version >= new Version(6, 2);
            }
        }

        [STAThread]
        static void Main(string[] args)
        {
            LogConfig.Configure();
            log = LogManager.GetLogger(typeof(Program));
            log.InfoFormat("{0} {1} starting, arguments: {2}.", App.Name, App.ShortVersion, string.Join(" ", args));

            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
                log.Fatal("Unhandled exception.", e.ExceptionObject as Exception);
            Application.ThreadException += (s, e) => log.Error("Unhandled exception in the UI thread.", e.Exception);
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

            Dictionary<string, string> values = ArgumentHelper.ParseCommandLine(args);
            string value;
            if (values.TryGetValue("VideoEditorType", out value))
            {
                VideoEditorType = value;
            }
            if (values.TryGetValue("VideoEditorPath", out value))
            {
                VideoEditorPath = value;
            }
            // The editor's name for the recorder; the program's own without one.
            VideoEditorRecorderName = values.TryGetValue("VideoEditorRecorderName", out value) && value != ""
                ? value
                : App.Name;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            LanguageHelper.ApplyConfiguredLanguage();
            InitFFMpeg();

            Application.Run(AppMainForm.Instance);
            log.Info("Exited.");
        }

        /// <summary>
        /// The player and the converter need FFmpeg (and SDL for the player's picture). A
        /// failure is logged; the recorder itself runs without them.
        /// </summary>
        private static void InitFFMpeg()
        {
            try
            {
                int ret = CommonClass.InitFFMpegDll();
                if (ret < 0)
                {
                    log.ErrorFormat("FFmpeg/SDL initialisation failed: {0}.", ret);
                }
            }
            catch (Exception ex)
            {
                log.Error("FFmpeg could not be loaded.", ex);
            }
        }
    }
}
