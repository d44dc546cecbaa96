using System;
using System.Globalization;
using System.IO;
using log4net;
using Zenvitor.Media.FFMpeg;

namespace Zenvitor.OnlineRecorder.WXFFMPEG
{
    /// <summary>
    /// The picture size and length of a video file (read with MediaInfo by Initialize), and its
    /// first picture as a thumbnail file.
    /// </summary>
    public class VideoInfo : IDisposable
    {
        private ILog log = LogManager.GetLogger(typeof(VideoInfo));
        private string thumbnailFile;

        public VideoInfo(string videoFile)
        {
            VideoFile = videoFile;
        }

        public string VideoFile { get; private set; }

        /// <summary>
        /// Width and height of the pictures; 0 until Initialize has read them (or if it could
        /// not).
        /// </summary>
        public int VideoImageWidth { get; private set; }

        public int VideoImageHeight { get; private set; }

        /// <summary>
        /// Length in milliseconds; 0 if unknown.
        /// </summary>
        public long Duration { get; private set; }

        public void Initialize()
        {
            if (!File.Exists(VideoFile))
            {
                log.WarnFormat("Video not found: {0}.", VideoFile);
                return;
            }

            try
            {
                var mi = new MediaInfo();
                if (mi.Open(VideoFile) != 0)
                {
                    VideoImageWidth = ParseInt(mi.Get(StreamKind.Video, 0, "Width"));
                    VideoImageHeight = ParseInt(mi.Get(StreamKind.Video, 0, "Height"));
                    Duration = ParseInt(mi.Get(StreamKind.General, 0, "Duration"));
                }
                mi.Close();
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Error in reading video info of {0}: {1}.", VideoFile, ex.Message);
            }
        }

        /// <summary>
        /// Writes the first picture of the video to a PNG file in the temporary folder and
        /// returns its path (the file is missing if it could not be made). It is deleted by
        /// Dispose.
        /// </summary>
        public string GetFirstImage()
        {
            if (thumbnailFile == null)
            {
                thumbnailFile = Path.Combine(Path.GetTempPath(), "thumb_" + Guid.NewGuid().ToString("N") + ".png");
            }

            if (!File.Exists(thumbnailFile))
            {
                try
                {
                    int ret = CommonClass.CapturePicture(VideoFile, thumbnailFile, 0);
                    if (ret < 0)
                    {
                        log.WarnFormat("No first picture of {0} ({1}).", VideoFile, ret);
                    }
                }
                catch (Exception ex)
                {
                    log.ErrorFormat("Error in getting the first picture of {0}: {1}.", VideoFile, ex.Message);
                }
            }

            return thumbnailFile;
        }

        public void Dispose()
        {
            if (thumbnailFile != null)
            {
                try
                {
                    File.Delete(thumbnailFile);
                }
                catch (Exception)
                {
                }
                thumbnailFile = null;
            }
        }

        public override string ToString()
        {
            return string.Format("Video info: {0}, {1}x{2}, {3} ms.", VideoFile, VideoImageWidth, VideoImageHeight, Duration);
        }

        /// <summary>
        /// MediaInfo gives plain integers ("1280"); a fraction such as "3100.000" is cut.
        /// </summary>
        private static int ParseInt(string text)
        {
            double value;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? (int)value : 0;
        }
    }
}
