// Stand-in for the Rec type of the maker's Zenvitor.Utils.Record library (the screen recording
// engine, not available), written from its callers. It records the chosen screen region for real:
// a thread grabs the region with Graphics.CopyFromScreen at the configured frame rate and hands the
// raw frames to Debian's ffmpeg program, which writes the output file in the format of its
// extension. Pause, resume, stop, cancel and moving the region are supported; the events are raised
// from the recording thread. No sound is recorded (the stand-in knows no audio devices).
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using log4net;
using Zenvitor.Utils.Record.EncodeWriter;
using Zenvitor.Utils.Screenshot;

namespace Zenvitor.Utils.Record
{
    public static class Rec
    {
        /// <summary>Settings of one recording.</summary>
        public class Option
        {
            /// <summary>Full path of the file to write; its extension chooses the format (e.g. ".mp4").</summary>
            public string OutputFile { get; set; }

            /// <summary>Screen region to record, in screen coordinates.</summary>
            public Rectangle RecordRect { get; set; }

            /// <summary>Frames a second; 0 uses 15.</summary>
            public int FrameRate { get; set; }

            /// <summary>Video bitrate in kbit/s; 0 leaves it to the encoder.</summary>
            public int VideoBitrate { get; set; }

            /// <summary>Encoder name (one of RecVideo.GetVideoCodecs); null uses the format's first.</summary>
            public string VideoCodec { get; set; }

            /// <summary>Whether the mouse pointer is drawn into the frames.</summary>
            public bool IncludeMouse { get; set; }

            /// <summary>Sound source; the stand-in records no sound whatever it says.</summary>
            public enumAudioInput AudioInput { get; set; }
        }

        const int DefaultFrameRate = 15;
        const long MinFreeDiskBytes = 20L * 1024 * 1024;

        static readonly ILog log = LogManager.GetLogger(typeof(Rec));
        static readonly object sync = new object();

        // The running recording and the request the callers made of it, guarded by sync.
        static string sessionId;
        static bool pauseRequested, stopRequested, cancelRequested;
        static Point? moveRequested;
        static volatile enumRecStatus status = enumRecStatus.Stopped;

        /// <summary>(sessionId) recording began.</summary>
        public static event Action<string> onStart;
        /// <summary>(sessionId, recorded milliseconds, bytes written so far) raised about twice a second.</summary>
        public static event Action<string, long, long> onRecording;
        /// <summary>(sessionId, recorded milliseconds).</summary>
        public static event Action<string, long> onPaused;
        /// <summary>(sessionId).</summary>
        public static event Action<string> onResume;
        /// <summary>(sessionId, stop type, output file, recorded milliseconds) before the file is finished.</summary>
        public static event Action<string, enumRecStopType, string, long> onStopping;
        /// <summary>(sessionId, stop type, output file) once capturing has stopped and the engine is free again, before the file is finished.</summary>
        public static event Action<string, enumRecStopType, string> onStopped;
        /// <summary>(sessionId, percent, video file, audio file, output file); ffmpeg finishes the file as it stops, so 100 is raised once, after onStopped.</summary>
        public static event Action<string, int, string, string, string> onProcessing;
        /// <summary>(sessionId, the finished file) after a normal stop.</summary>
        public static event Action<string, MediaInfo> onCompleted;
        /// <summary>(sessionId, error, message); the recording has ended.</summary>
        public static event Action<string, enumErrorCode, string> onError;

        public static enumRecStatus Status
        {
            get { return status; }
        }

        /// <summary>The settings of the current (or last) recording.</summary>
        public static Option Options { get; private set; } = new Option();

        /// <summary>The stand-in encodes in software only.</summary>
        public static bool SupportHarewareCoding
        {
            get { return false; }
        }

        /// <summary>
        /// Starts recording with the given settings; false (after onError) if it cannot start or if
        /// a recording is running already.
        /// </summary>
        public static bool Start(Option option)
        {
            string id = Guid.NewGuid().ToString("N");
            lock (sync)
            {
                if (sessionId != null)
                {
                    return false;
                }
                sessionId = id;
                pauseRequested = stopRequested = cancelRequested = false;
                moveRequested = null;
            }

            FFmpegPipeWriter writer = null;
            ScreenGrabber grabber = null;
            try
            {
                var rect = Rectangle.Intersect(option.RecordRect, SystemInformation.VirtualScreen);
                // Most encoders want even sizes.
                rect.Width &= ~1;
                rect.Height &= ~1;
                if (rect.Width < 2 || rect.Height < 2)
                {
                    throw new ArgumentException("The region to record is empty or off the screen: " + option.RecordRect);
                }
                string output = Path.GetFullPath(option.OutputFile);
                Directory.CreateDirectory(Path.GetDirectoryName(output));
                int fps = option.FrameRate > 0 ? option.FrameRate : DefaultFrameRate;
                string codec = option.VideoCodec;
                if (string.IsNullOrEmpty(codec))
                {
                    var codecs = RecVideo.GetVideoCodecs(Path.GetExtension(output).TrimStart('.'));
                    codec = codecs.Length > 0 ? codecs[0] : null;
                }

                grabber = new ScreenGrabber(rect);
                writer = new FFmpegPipeWriter(rect.Width, rect.Height, fps, codec, option.VideoBitrate, output);
                Options = option;
                log.InfoFormat("Recording {0} at {1} fps with {2} into {3}.", rect, fps, codec ?? "default encoder", output);

                var session = new Session { Id = id, Grabber = grabber, Writer = writer, FrameRate = fps, OutputFile = output, IncludeMouse = option.IncludeMouse };
                status = enumRecStatus.Playing;
                var thread = new Thread(session.Run) { IsBackground = true, Name = "Rec" };
                thread.Start();
                return true;
            }
            catch (Exception ex)
            {
                log.Error("Recording could not start.", ex);
                writer?.Dispose();
                grabber?.Dispose();
                lock (sync)
                {
                    sessionId = null;
                }
                Raise(onError, h => h(id, enumErrorCode.Unknown, ex.Message));
                return false;
            }
        }

        public static void Pause()
        {
            Request(() => pauseRequested = true);
        }

        public static void Resume()
        {
            Request(() => pauseRequested = false);
        }

        /// <summary>Stops recording and keeps the file.</summary>
        public static void Stop()
        {
            Request(() => stopRequested = true);
        }

        /// <summary>Stops recording and deletes the file.</summary>
        public static void Cancel()
        {
            Request(() => cancelRequested = true);
        }

        /// <summary>Moves the recorded region's top left corner to x,y; later frames come from there.</summary>
        public static void MoveRegion(int x, int y)
        {
            Request(() => moveRequested = new Point(x, y));
        }

        static void Request(Action change)
        {
            lock (sync)
            {
                if (sessionId == null)
                {
                    return;
                }
                change();
                Monitor.PulseAll(sync);
            }
        }

        static void Raise<T>(T handler, Action<T> call) where T : class
        {
            if (handler == null)
            {
                return;
            }
            try
            {
                call(handler);
            }
            catch (Exception ex)
            {
                log.Error("A recording event handler failed.", ex);
            }
        }

        static long FreeDiskSpace(string path)
        {
            DriveInfo best = null;
            foreach (var d in DriveInfo.GetDrives())
            {
                string root = d.RootDirectory.FullName;
                if (path.StartsWith(root, StringComparison.OrdinalIgnoreCase) && (best == null || root.Length > best.RootDirectory.FullName.Length))
                {
                    best = d;
                }
            }
            return best != null && best.IsReady ? best.AvailableFreeSpace : long.MaxValue;
        }

        static string DriveName(string path)
        {
            return Path.GetPathRoot(path);
        }

        /// <summary>One recording, run on its own thread.</summary>
        sealed class Session
        {
            public string Id;
            public ScreenGrabber Grabber;
            public FFmpegPipeWriter Writer;
            public int FrameRate;
            public string OutputFile;
            public bool IncludeMouse;

            public void Run()
            {
                var clock = new Stopwatch();
                long frames = 0, bytes = 0, lastReport = -1000, lastDiskCheck = -5000;
                bool paused = false;
                enumRecStopType stopType;
                try
                {
                    Raise(onStart, h => h(Id));
                    clock.Start();
                    while (true)
                    {
                        bool wantPause, wantStop, wantCancel;
                        Point? moveTo;
                        lock (sync)
                        {
                            wantPause = pauseRequested;
                            wantStop = stopRequested;
                            wantCancel = cancelRequested;
                            moveTo = moveRequested;
                            moveRequested = null;
                        }
                        if (moveTo.HasValue)
                        {
                            Grabber.MoveTo(moveTo.Value);
                        }
                        if (wantStop || wantCancel)
                        {
                            stopType = wantCancel ? enumRecStopType.Cancel : enumRecStopType.Normal;
                            break;
                        }
                        if (wantPause != paused)
                        {
                            paused = wantPause;
                            if (paused)
                            {
                                clock.Stop();
                                status = enumRecStatus.Hanging;
                                Raise(onPaused, h => h(Id, clock.ElapsedMilliseconds));
                            }
                            else
                            {
                                clock.Start();
                                status = enumRecStatus.Playing;
                                Raise(onResume, h => h(Id));
                            }
                        }
                        if (paused)
                        {
                            Wait(1000, true);
                            continue;
                        }

                        // Frames due by now; a late grab is written as often as needed so that the
                        // file keeps the recorded time.
                        long elapsed = clock.ElapsedMilliseconds;
                        long due = elapsed * FrameRate / 1000 + 1;
                        if (frames < due)
                        {
                            var frame = Grabber.Grab(IncludeMouse);
                            for (long n = Math.Min(due - frames, FrameRate); n > 0; n--)
                            {
                                Writer.WriteFrame(frame);
                                bytes += frame.Length;
                            }
                            frames = due;
                        }

                        if (elapsed - lastDiskCheck >= 2000)
                        {
                            lastDiskCheck = elapsed;
                            if (FreeDiskSpace(OutputFile) < MinFreeDiskBytes)
                            {
                                Fail(enumErrorCode.OutOfDiskSpace, DriveName(OutputFile));
                                return;
                            }
                        }
                        if (elapsed - lastReport >= 500)
                        {
                            lastReport = elapsed;
                            long written = File.Exists(OutputFile) ? new FileInfo(OutputFile).Length : 0;
                            Raise(onRecording, h => h(Id, elapsed, written));
                        }

                        Wait(frames * 1000 / FrameRate - clock.ElapsedMilliseconds, false);
                    }
                }
                catch (Exception ex)
                {
                    log.Error("Recording failed. " + Writer.ErrorText, ex);
                    Fail(enumErrorCode.Unknown, string.IsNullOrEmpty(Writer.ErrorText) ? ex.Message : Writer.ErrorText);
                    return;
                }

                long recorded = clock.ElapsedMilliseconds;
                Raise(onStopping, h => h(Id, stopType, OutputFile, recorded));
                Grabber.Dispose();
                if (stopType == enumRecStopType.Cancel)
                {
                    Writer.Dispose();
                    TryDelete(OutputFile);
                }
                EndSession();
                Raise(onStopped, h => h(Id, stopType, OutputFile));
                if (stopType == enumRecStopType.Normal)
                {
                    bool finished = Writer.Finish();
                    Writer.Dispose();
                    if (!finished)
                    {
                        log.Error("ffmpeg could not finish the recording: " + Writer.ErrorText);
                        Raise(onError, h => h(Id, enumErrorCode.Unknown, Writer.ErrorText));
                        return;
                    }
                }

                log.InfoFormat("Recording {0} ({1}) after {2} ms: {3}.", stopType, Id, recorded, OutputFile);
                if (stopType == enumRecStopType.Normal)
                {
                    Raise(onProcessing, h => h(Id, 100, OutputFile, null, OutputFile));
                    Raise(onCompleted, h => h(Id, new MediaInfo(OutputFile)));
                }
            }

            // Sleeps until the next frame is due or a caller asks for something new.
            void Wait(long milliseconds, bool paused)
            {
                if (milliseconds <= 0)
                {
                    return;
                }
                lock (sync)
                {
                    if (!stopRequested && !cancelRequested && pauseRequested == paused)
                    {
                        Monitor.Wait(sync, (int)Math.Min(milliseconds, 1000));
                    }
                }
            }

            void Fail(enumErrorCode code, string message)
            {
                Writer.Dispose();
                Grabber.Dispose();
                EndSession();
                Raise(onError, h => h(Id, code, message));
            }

            static void EndSession()
            {
                status = enumRecStatus.Stopped;
                lock (sync)
                {
                    sessionId = null;
                }
            }

            static void TryDelete(string file)
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception ex)
                {
                    log.Warn("Could not delete the cancelled recording " + file, ex);
                }
            }
        }
    }
}
