/*
 * Saves a clip of a recording to a file in the background once the form is first shown, and
 * reports progress, success or failure to subclasses through three virtual hooks. StartSaving
 * picks one of three paths: an error report when there is no source or no target, a plain file
 * copy, or a VideoConverter run whose events feed the hooks. The converter field is shared between
 * the start, the event handlers and closing. Closing before the work completes stops the
 * converter, counts as a user cancel and deletes the partial target.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.WXFFMPEG;
using log4net;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Base of the forms that save a clip of a recording into a file (VideoFileSavingMainForm,
    /// the dialog; VideoFileSavingStatusForm, the corner note). Once shown it converts the range
    /// [clipStartTime, clipStartTime + clipDuration) of srcFilePath (milliseconds) into
    /// dstFilePath, with the logo drawn over it when addWatermark is set. A whole recording
    /// (start 0, duration below zero) with no watermark and the same format is only copied.
    /// Subclasses show the progress through OnVideoConvertProcessing, OnVideoConvertFinished and
    /// OnVideoConvertError, which are called off the UI thread.
    /// </summary>
    public class VideoFileSavingForm : PopupFrameForm
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(VideoFileSavingForm));

        private readonly string srcFilePath;
        private readonly string dstFilePath;
        private readonly long clipStartTime;
        private readonly long clipDuration;
        private readonly bool addWatermark;
        /// <summary>
        /// Set in StartSaving and cleared in OnClosing; the state handler reads it into a local and
        /// ignores events once it is null.
        /// </summary>
        private VideoConverter videoConverter;
        /// <summary>
        /// Makes saving start at most once, and tells DeletePartialFile that this form may have
        /// written the target.
        /// </summary>
        private bool started;

        /// <summary>
        /// Leaves srcFilePath null, so OnShown never starts saving.
        /// </summary>
        protected VideoFileSavingForm()
        {
        }

        public VideoFileSavingForm(string srcFilePath, string dstFilePath,
            long clipStartTime, long clipDuration, bool addWatermark)
        {
            this.srcFilePath = srcFilePath;
            this.dstFilePath = dstFilePath;
            this.clipStartTime = clipStartTime;
            this.clipDuration = clipDuration;
            this.addWatermark = addWatermark;
        }

        /// <summary>
        /// File name shown to the user.
        /// </summary>
        [Browsable(false)]
        public string DstFileName { get; set; }

        [Browsable(false)]
        public string DstFilePath
        {
            get { return dstFilePath; }
        }

        /// <summary>
        /// True when the target is a GIF file.
        /// </summary>
        [Browsable(false)]
        public bool IsGif
        {
            get
            {
                return !string.IsNullOrEmpty(dstFilePath) &&
                    string.Equals(Path.GetExtension(dstFilePath), ".gif", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Set when the user stops the saving; the partial file is then deleted.
        /// </summary>
        [Browsable(false)]
        public bool UserCanceled { get; protected set; }

        /// <summary>
        /// True once the file has been written completely.
        /// </summary>
        [Browsable(false)]
        public bool Completed { get; private set; }

        /// <summary>
        /// Width and height of the source frames; the watermark canvas needs them.
        /// </summary>
        [Browsable(false)]
        public int VideoWidth { get; set; }

        [Browsable(false)]
        public int VideoHeight { get; set; }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Without a source path, nothing is started and no hook is ever called.
            if (!DesignMode && !started && !string.IsNullOrEmpty(srcFilePath))
            {
                started = true;
                StartSaving();
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            // When a handler or the base cancels the close, the conversion keeps running.
            if (e.Cancel)
            {
                return;
            }
            // The field is cleared and the handlers are detached before StopConvert, so stopping
            // does not report a finish or an error.
            VideoConverter converter = videoConverter;
            videoConverter = null;
            if (converter != null)
            {
                converter.ConvertTick -= OnConvertTick;
                converter.ConvertStateChanged -= OnConvertStateChanged;
                converter.StopConvert();
            }
            if (!Completed)
            {
                // Closing after saving has started but before it has completed counts as a cancel;
                // a form that never started keeps its earlier value.
                UserCanceled = UserCanceled || started;
                DeletePartialFile();
            }
        }

        protected virtual void OnVideoConvertError()
        {
        }

        /// <param name="curTime">Time converted so far.</param>
        /// <param name="duration">Time to convert, in the same unit.</param>
        protected virtual void OnVideoConvertProcessing(double curTime, double duration)
        {
        }

        protected virtual void OnVideoConvertFinished()
        {
        }

        /// <summary>
        /// For example, start 0, duration -1, no watermark, ".mp4" to ".MP4" is copied; the same
        /// clip to ".gif" goes through the converter.
        /// </summary>
        private bool WholeFileCopy
        {
            get
            {
                return clipStartTime == 0 && clipDuration < 0 && !addWatermark &&
                    string.Equals(Path.GetExtension(srcFilePath), Path.GetExtension(dstFilePath),
                        StringComparison.OrdinalIgnoreCase);
            }
        }

        private void StartSaving()
        {
            log.InfoFormat("Saving file, {0}, {1}, {2}, {3}, watermark: {4}.", srcFilePath, dstFilePath,
                clipStartTime, clipDuration, addWatermark);
            if (string.IsNullOrEmpty(dstFilePath) || !File.Exists(srcFilePath))
            {
                log.ErrorFormat("Source missing or no target, {0}, {1}.", srcFilePath, dstFilePath);
                // The error hook runs on a worker task, so every hook is called off the UI thread
                // on all paths.
                Task.Factory.StartNew(OnVideoConvertError);
                return;
            }

            if (WholeFileCopy)
            {
                Task.Factory.StartNew(DoingCopy);
                return;
            }

            // Start 5000 with duration 10000 gives EndTime 15000. A duration of zero or less, or
            // long.MaxValue, gives 0.
            long endTime = clipDuration > 0 && clipDuration != long.MaxValue ? clipStartTime + clipDuration : 0;
            videoConverter = new VideoConverter
            {
                SrcFile = srcFilePath,
                DstFile = dstFilePath,
                StartTime = clipStartTime,
                EndTime = endTime,
                VideoBitrate = AppConfig.RecVideoBitrate,
                VideoWidth = VideoWidth,
                VideoHeight = VideoHeight
            };
            // The watermark needs the frame size, so with VideoWidth or VideoHeight unset the clip
            // is saved without one even when addWatermark is set.
            if (addWatermark && VideoWidth > 0 && VideoHeight > 0)
            {
                Rectangle bounds = WatermarkHelper.CalcWatermarkImageBounds(new Size(VideoWidth, VideoHeight), ResMgr.Table.LogoPrint);
                // The canvas covers the whole frame: the logo is drawn at its computed bounds and
                // the rest stays transparent. The bitmap is handed to the converter and is not
                // disposed here.
                Bitmap bitmap = new Bitmap(VideoWidth, VideoHeight);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.DrawImage(ResMgr.Table.LogoPrint, bounds);
                }
                videoConverter.WatermarkImage = bitmap;
            }
            // Handlers are attached before StartConvert so that no early event is missed.
            videoConverter.ConvertTick += OnConvertTick;
            videoConverter.ConvertStateChanged += OnConvertStateChanged;
            videoConverter.StartConvert();
        }

        private void DoingCopy()
        {
            try
            {
                OnVideoConvertProcessing(0, 1);
                // Overwrite is false, so an existing target makes the copy throw and the error
                // hook runs.
                File.Copy(srcFilePath, dstFilePath, false);
                FileDirectoryHelper.SetFileUnHidden(dstFilePath);
                // A copy that finishes after the user has cancelled is not marked completed.
                Completed = !UserCanceled;
                OnVideoConvertProcessing(1, 1);
                OnVideoConvertFinished();
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Error while copying file: {0}.", ex.Message);
                OnVideoConvertError();
            }
        }

        private void OnConvertTick(long curTime, long duration)
        {
            // Ticks without a positive duration are dropped, so subclasses never receive a zero
            // duration.
            if (duration > 0)
            {
                OnVideoConvertProcessing(curTime, duration);
            }
        }

        private void OnConvertStateChanged()
        {
            VideoConverter converter = videoConverter;
            if (converter == null)
            {
                return;
            }
            VideoConverter.ConvertState state = converter.State;
            // Every state except running is logged with the converter's last error.
            if (state != VideoConverter.ConvertState.Coverting)
            {
                log.InfoFormat("Video convert state: {0}, {1}.", state, converter.LastError);
            }
            if (state == VideoConverter.ConvertState.Completed)
            {
                Completed = !UserCanceled;
                OnVideoConvertFinished();
            }
            else if (state == VideoConverter.ConvertState.Errored)
            {
                OnVideoConvertError();
            }
        }

        private void DeletePartialFile()
        {
            try
            {
                // Only a target this form may have written is deleted. Delete failures are only
                // logged, so closing goes on.
                if (started && !string.IsNullOrEmpty(dstFilePath) && File.Exists(dstFilePath))
                {
                    File.Delete(dstFilePath);
                }
            }
            catch (Exception ex)
            {
                log.InfoFormat("Delete partial file failed: {0}.", ex.Message);
            }
        }
    }
}
