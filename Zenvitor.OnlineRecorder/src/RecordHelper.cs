using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Media;
using System.Threading;
using System.Windows.Forms;
using log4net;
using Zenvitor.Utils.Record;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// The hub of recording. The record toolbar (RecordPrepareFormNew) makes a recording with
    /// RecordFactory and starts it here; the recording (ScreenRecord, WebcamRecord) brings its own
    /// toolbar (RecordControlFormNew) and, through PrepareWebcamPreviewsForRecord, the webcam
    /// preview (WebcamPreviewFormNew) shown with it; pause, resume and stop from the tray, the
    /// toolbars, the hotkeys and the launcher all come here and go on to the recording engine
    /// (Rec), whose events the windows follow themselves.
    /// </summary>
    static class RecordHelper
    {
        private static ILog log = LogManager.GetLogger(typeof(RecordHelper));

        private static readonly object sync = new object();
        private static readonly HashSet<WebcamPreviewFormNew> preparedPreviews = new HashSet<WebcamPreviewFormNew>();
        private static bool starting;

        static RecordHelper()
        {
            Rec.onStopped += (id, stopType, outputFile) => CurRecord = null;
            Rec.onError += (id, errorCode, message) => CurRecord = null;
        }

        /// <summary>
        /// Raised before a recording starts (CurRecord is already the new recording); a handler
        /// sets Cancel to keep it from starting.
        /// </summary>
        public static event EventHandler<RecStartingEventArgs> StartingRec = delegate { };

        /// <summary>
        /// Starts a recording the way the record toolbar does (its start button); set by the
        /// toolbar, run by StartRecordingDirect.
        /// </summary>
        public static Action OnStartRecordingDirect { get; set; }

        /// <summary>
        /// The recording being started or running; null otherwise.
        /// </summary>
        public static IRecord CurRecord { get; private set; }

        /// <summary>
        /// Set by the caller of a cancel: when the recording has ended, the main form starts over
        /// (StartOverOnRecFinished) or closes the program (DeleteFileOnRecFinished).
        /// </summary>
        public static bool StartOverOnRecFinished { get; set; }

        public static bool DeleteFileOnRecFinished { get; set; }

        /// <summary>
        /// Whether a recording is being started or the engine is recording (or paused).
        /// </summary>
        public static bool IsRecording
        {
            get { return starting || Rec.Status != enumRecStatus.Stopped; }
        }

        /// <summary>
        /// Where recordings wait before the save window copies or converts them into the output
        /// folder.
        /// </summary>
        public static string RecordFileSavedTempDir
        {
            get { return Path.Combine(Path.GetTempPath(), "Zenvitor.OnlineRecorder"); }
        }

        /// <summary>
        /// A new file in the output folder named after the time, in the configured format, e.g.
        /// ".../20240131_174502.mp4"; "_1", "_2" ... are added if that name is taken.
        /// </summary>
        public static string GetDefaultOutputFilePath()
        {
            string dir = AppConfig.OutputAutoSaveDir;
            string title = FileNameHelper.GenerateFileName(FileNameRule.Datetime);
            string ext = "." + AppConfig.OutputVideoFileFormat.ToLowerInvariant();

            string path = Path.Combine(dir, title + ext);
            for (int i = 1; File.Exists(path); i++)
            {
                path = Path.Combine(dir, string.Format("{0}_{1}{2}", title, i, ext));
            }
            return path;
        }

        /// <summary>
        /// Starts a recording unless one is running: StartingRec may cancel it, then the
        /// recording starts itself. Returns whether it started.
        /// </summary>
        public static bool StartRecording(IRecord record)
        {
            lock (sync)
            {
                if (record == null || IsRecording)
                {
                    return false;
                }
                starting = true;
            }

            try
            {
                CurRecord = record;
                var e = new RecStartingEventArgs();
                StartingRec(null, e);
                if (e.Cancel)
                {
                    log.Info("Starting the recording was cancelled.");
                    CurRecord = null;
                    return false;
                }

                if (AppConfig.RecShowCountdown && !CountdownForm.Run(record.RecOptions.RecordRect))
                {
                    log.Info("The countdown was cancelled.");
                    CurRecord = null;
                    return false;
                }

                if (!record.DoRecording())
                {
                    log.Warn("The recording did not start.");
                    CurRecord = null;
                    return false;
                }

                Beep();
                return true;
            }
            catch (Exception ex)
            {
                log.Error("Error in starting the recording.", ex);
                CurRecord = null;
                return false;
            }
            finally
            {
                starting = false;
            }
        }

        /// <summary>
        /// Starts recording as the record toolbar's start button does (hotkey, launcher); nothing
        /// happens while recording.
        /// </summary>
        public static void StartRecordingDirect()
        {
            if (IsRecording)
            {
                return;
            }

            OnStartRecordingDirect?.Invoke();
        }

        /// <summary>
        /// Stops the recording; the file is kept.
        /// </summary>
        public static void StopRecording()
        {
            if (Rec.Status == enumRecStatus.Stopped)
            {
                return;
            }

            Beep();
            Rec.Stop();
        }

        /// <summary>
        /// Stops the recording and deletes its file.
        /// </summary>
        public static void CancelRecording()
        {
            Rec.Cancel();
        }

        public static void PauseRecording()
        {
            Rec.Pause();
        }

        public static void ResumeRecording()
        {
            Rec.Resume();
        }

        public static void PauseOrResume()
        {
            switch (Rec.Status)
            {
                case enumRecStatus.Playing:
                    PauseRecording();
                    break;
                case enumRecStatus.Hanging:
                    ResumeRecording();
                    break;
            }
        }

        /// <summary>
        /// Shows or hides the toolbar of the running recording.
        /// </summary>
        public static void ShowToolbar(bool show)
        {
            CurRecord?.ShowToolbar(show);
        }

        public static void ShowOrHideToolbar()
        {
            var record = CurRecord;
            if (record != null)
            {
                record.ShowToolbar(!record.ToolbarVisible);
            }
        }

        public static void MoveRecRegionToLocation(int x, int y)
        {
            CurRecord?.MoveRecRegionToLocation(x, y);
        }

        /// <summary>
        /// Ends everything when the program exits: a running recording is stopped (its file is
        /// finished, for up to ten seconds) and the camera previews are stopped.
        /// </summary>
        public static void StopAll()
        {
            if (Rec.Status != enumRecStatus.Stopped)
            {
                Rec.Stop();
                // The engine's events may need this (UI) thread, so it keeps handling them.
                var clock = Stopwatch.StartNew();
                while (Rec.Status != enumRecStatus.Stopped && clock.ElapsedMilliseconds < 10000)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
            }

            foreach (var device in RecordEnv.WebCamDevices)
            {
                StopWebcamDevicePreview(device);
            }
        }

        /// <summary>
        /// Shows the camera's pictures in a window; nothing without a camera or a window.
        /// </summary>
        public static void StartWebcamDevicePreview(WebCamDevice device, IntPtr window)
        {
            if (device == null || window == IntPtr.Zero)
            {
                return;
            }

            try
            {
                device.StartPreview(window);
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Error in starting the preview of {0}: {1}.", device.Name, ex.Message);
            }
        }

        public static void StopWebcamDevicePreview(WebCamDevice device)
        {
            if (device == null)
            {
                return;
            }

            try
            {
                device.StopPreview();
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Error in stopping the preview of {0}: {1}.", device.Name, ex.Message);
            }
        }

        /// <summary>
        /// Joins the webcam previews that are shown to the recording that starts: each is
        /// prepared once (it then hides itself when a recording ends).
        /// </summary>
        public static void PrepareWebcamPreviewsForRecord()
        {
            foreach (Form form in Application.OpenForms)
            {
                var preview = form as WebcamPreviewFormNew;
                if (preview == null || !preview.Visible)
                {
                    continue;
                }

                lock (sync)
                {
                    if (!preparedPreviews.Add(preview))
                    {
                        continue;
                    }
                }

                preview.FormClosed += (s, e) =>
                {
                    lock (sync)
                    {
                        preparedPreviews.Remove(preview);
                    }
                };
                preview.PrepareForRecord();
            }
        }

        private static void Beep()
        {
            if (AppConfig.RecBeepOnStartStop)
            {
                SystemSounds.Beep.Play();
            }
        }
    }
}
