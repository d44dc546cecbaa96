using System;
using System.IO;
using log4net;
using Zenvitor.Utils.Record;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// What the recordings (screen region, full screen, webcam) share: their options, which
    /// DoRecording completes from the settings before it hands them to the recording engine.
    /// </summary>
    abstract class RecordBase : IRecord
    {
        protected readonly ILog log;

        protected RecordBase()
        {
            log = LogManager.GetLogger(GetType());
            RecOptions = new Rec.Option();
            FileFormat = AppConfig.OutputVideoFileFormat;
            HasToolbar = AppConfig.RecShowRecordingToolbar;
            ScreenDevice = "";
        }

        public Rec.Option RecOptions { get; private set; }

        public bool HasToolbar { get; set; }

        public virtual bool HasMovingGripper
        {
            get { return false; }
        }

        public abstract bool ToolbarVisible { get; }

        public virtual bool IntersectInterface
        {
            get { return false; }
        }

        public virtual bool NeedShowHotkeyReminder
        {
            get { return true; }
        }

        public bool RunInBackground { get; set; }

        public bool ResotoreInterface { get; set; }

        public string FileFormat { get; set; }

        public string ScreenDevice { get; set; }

        public object Tag { get; set; }

        public abstract bool DoRecording();

        public abstract void ShowToolbar(bool show);

        public virtual void HideMovingGripper()
        {
        }

        /// <summary>
        /// A recording without a screen region of its own to move (the webcam's) logs the request.
        /// </summary>
        public virtual void MoveRecRegionToLocation(int x, int y)
        {
            log.WarnFormat("Moving the recorded region to {0},{1} is not supported while recording.", x, y);
        }

        /// <summary>
        /// Completes the options from the settings: frame rate (automatic: 10, 15 or 25 frames a
        /// second for the performance, balance and quality priorities), bitrate, the encoder
        /// preferred for the format, the mouse pointer and the sound; the output file gets the
        /// extension of FileFormat.
        /// </summary>
        protected void PrepareOptions()
        {
            if (string.IsNullOrEmpty(FileFormat))
            {
                FileFormat = AppConfig.OutputVideoFileFormat;
            }

            int frameRate = AppConfig.RecVideoFrameRate;
            if (frameRate <= 0)
            {
                switch (AppConfig.RecPriority)
                {
                    case "Performance":
                        frameRate = 10;
                        break;
                    case "Quality":
                        frameRate = 25;
                        break;
                    default:
                        frameRate = 15;
                        break;
                }
            }

            RecOptions.FrameRate = frameRate;
            RecOptions.VideoBitrate = AppConfig.RecVideoBitrate;
            RecOptions.VideoCodec = CodecHelper.GetPreferredCodec(FileFormat);
            RecOptions.IncludeMouse = AppConfig.RecIncludeMouse;
            RecOptions.AudioInput = RecordEnv.UsingAudioInput;

            string outputFile = string.IsNullOrEmpty(RecOptions.OutputFile)
                ? RecordHelper.GetDefaultOutputFilePath()
                : RecOptions.OutputFile;
            RecOptions.OutputFile = Path.ChangeExtension(outputFile, FileFormat.ToLowerInvariant());
        }

        /// <summary>
        /// Hands the options to the recording engine.
        /// </summary>
        protected bool StartEngine()
        {
            log.InfoFormat("Starting recording: {0}, {1} fps, {2} kbit/s, codec {3}, into {4}.",
                RecOptions.RecordRect, RecOptions.FrameRate, RecOptions.VideoBitrate,
                RecOptions.VideoCodec ?? "default", RecOptions.OutputFile);
            return Rec.Start(RecOptions);
        }
    }
}
