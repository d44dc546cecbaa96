using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using log4net;
using Zenvitor.Media.FFMpeg;

namespace Zenvitor.OnlineRecorder.WXFFMPEG
{
    /// <summary>
    /// Converts (or cuts) a video into another file with FFmpeg (Zenvitor.Media.FFMpeg's
    /// VideoConvert) on a background task: the part from StartTime to EndTime (milliseconds;
    /// EndTime 0 or not after StartTime means to the end), in the format of DstFile's extension,
    /// at VideoWidth x VideoHeight and VideoBitrate kbit/s where they are given, with
    /// WatermarkImage (a frame-sized picture, transparent but for the logo) laid over it.
    /// ConvertTick reports progress (done and total milliseconds) and ConvertStateChanged every
    /// change of State; both come from the background task.
    /// </summary>
    public class VideoConverter
    {
        public enum ConvertState
        {
            Ready,
            Coverting,
            Completed,
            Errored,
            Stopped
        }

        private ILog log = LogManager.GetLogger(typeof(VideoConverter));
        private VideoConvert convert;
        private volatile bool stopRequested;

        public string SrcFile { get; set; }

        public string DstFile { get; set; }

        public long StartTime { get; set; }

        public long EndTime { get; set; }

        public int VideoBitrate { get; set; }

        public int VideoWidth { get; set; }

        public int VideoHeight { get; set; }

        public Image WatermarkImage { get; set; }

        public ConvertState State { get; private set; } = ConvertState.Ready;

        public string LastError { get; private set; } = "";

        public event Action<long, long> ConvertTick = delegate { };

        public event Action ConvertStateChanged = delegate { };

        public void StartConvert()
        {
            if (State == ConvertState.Coverting)
            {
                return;
            }

            stopRequested = false;
            SetState(ConvertState.Coverting);
            Task.Factory.StartNew(Convert);
        }

        /// <summary>
        /// Asks the conversion to stop; State becomes Stopped when it has.
        /// </summary>
        public void StopConvert()
        {
            stopRequested = true;
            convert?.StopConvert();
        }

        private void Convert()
        {
            string watermarkFile = null;
            try
            {
                long durationUs = CommonClass.GetMediaDuration(SrcFile);
                var task = new ConvertTask
                {
                    in_file = SrcFile,
                    out_file = DstFile,
                    duration = durationUs > 0 ? durationUs : 0
                };

                Size sourceSize = SetStreams(task);

                long totalMs = durationUs > 0 ? durationUs / 1000 : 0;
                if (StartTime > 0 || EndTime > StartTime)
                {
                    long clipMs = EndTime > StartTime ? EndTime - StartTime : Math.Max(0, totalMs - StartTime);
                    task.clip_time_list = new List<ClipTime>
                    {
                        new ClipTime { start_time = StartTime * 1000, clip_duration = clipMs * 1000, stop_time = (StartTime + clipMs) * 1000 }
                    };
                    totalMs = clipMs;
                }
                // FFmpeg's part writes the size and bitrate only for a named encoder: the format's own.
                IntPtr format = AVFormatDll.av_guess_format(null, DstFile, null);
                if (format != IntPtr.Zero)
                {
                    var outputFormat = (AVOutputFormat)Marshal.PtrToStructure(format, typeof(AVOutputFormat));
                    IntPtr encoder = AVCodecDll.avcodec_find_encoder(outputFormat.video_codec);
                    if (encoder != IntPtr.Zero)
                    {
                        task.out_vcname = Marshal.PtrToStringAnsi(((AVCodec)Marshal.PtrToStructure(encoder, typeof(AVCodec))).name);
                    }
                    // Opus (WebM's sound) takes 48 kHz only.
                    if (Marshal.PtrToStringAnsi(AVCodecDll.avcodec_get_name(outputFormat.audio_codec)) == "opus")
                    {
                        task.out_samplerate = 48000;
                    }
                }
                if (VideoBitrate > 0)
                {
                    task.out_vbitrate = VideoBitrate * 1000;
                    task.qscale = -1;
                }
                // The source's own size needs no scaling.
                if (VideoWidth > 0 && VideoHeight > 0 && (VideoWidth != sourceSize.Width || VideoHeight != sourceSize.Height))
                {
                    task.out_reso_w = VideoWidth;
                    task.out_reso_h = VideoHeight;
                }
                if (WatermarkImage != null)
                {
                    watermarkFile = Path.Combine(Path.GetTempPath(), "watermark_" + Guid.NewGuid().ToString("N") + ".png");
                    WatermarkImage.Save(watermarkFile, ImageFormat.Png);
                    task.warter_img_path = watermarkFile;
                    task.Water_rect = new Rectangle(0, 0, WatermarkImage.Width, WatermarkImage.Height);
                }

                convert = new VideoConvert();
                convert.VideoConvertProgressEvent += (data, e) =>
                {
                    // The converter reports microseconds.
                    long done = (long)(data.currentTime / 1000);
                    long total = data.duration > 0 ? (long)(data.duration / 1000) : totalMs;
                    ConvertTick(done, total);
                };
                log.InfoFormat("Converting {0} to {1} ({2} ms from {3} ms).", SrcFile, DstFile, totalMs, StartTime);
                int ret;
                if (string.Equals(Path.GetExtension(DstFile), ".gif", StringComparison.OrdinalIgnoreCase))
                {
                    // A GIF holds pictures only: FFmpeg's part makes it without the sound.
                    ret = CommonClass.VideoToGIF(new InfoVideoToGIF(SrcFile, DstFile, task.video_stream, task.duration,
                        task.out_reso_w, task.out_reso_h, 0, task.clip_time_list), convert);
                }
                else
                {
                    convert.ResourceCleanupRegister(task);
                    ret = convert.VideoConvertInit(task);
                }

                if (stopRequested)
                {
                    SetState(ConvertState.Stopped);
                }
                else if (ret < 0 || !File.Exists(DstFile))
                {
                    LastError = string.Format("Conversion failed ({0}).", ret);
                    SetState(ConvertState.Errored);
                }
                else
                {
                    ConvertTick(totalMs, totalMs);
                    SetState(ConvertState.Completed);
                }
            }
            catch (Exception ex)
            {
                log.Error("Error in converting.", ex);
                LastError = ex.Message;
                SetState(stopRequested ? ConvertState.Stopped : ConvertState.Errored);
            }
            finally
            {
                convert = null;
                if (watermarkFile != null)
                {
                    try
                    {
                        File.Delete(watermarkFile);
                    }
                    catch (IOException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Selects the first video and the first audio stream of the source (as MediaInfo finds
        /// them) for the output; returns the size of the source's pictures (empty if unknown).
        /// </summary>
        private Size SetStreams(ConvertTask task)
        {
            var size = Size.Empty;
            var mi = new MediaInfo();
            try
            {
                if (mi.Open(SrcFile) == 0)
                {
                    return size;
                }

                if (mi.Count_Get(StreamKind.Video) > 0)
                {
                    task.video_stream = 0;
                    int width, height;
                    if (int.TryParse(mi.Get(StreamKind.Video, 0, "Width"), out width) &&
                        int.TryParse(mi.Get(StreamKind.Video, 0, "Height"), out height))
                    {
                        size = new Size(width, height);
                        // FFmpeg's part fits the picture into an output size by the source's ratio.
                        task.in_reso_w = width;
                        task.in_reso_h = height;
                    }
                }
                if (mi.Count_Get(StreamKind.Audio) > 0)
                {
                    task.audio_stream = 0;
                    task.audioList = new List<StreamInfo> { new StreamInfo { index = 0 } };
                }
            }
            finally
            {
                mi.Close();
            }
            return size;
        }

        private void SetState(ConvertState state)
        {
            State = state;
            ConvertStateChanged();
        }
    }
}
