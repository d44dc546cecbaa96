/*
 * Base class for publishing a recorded video. It holds the source file path and a selected time
 * range. Publish stores the calling form and runs the subclass's PublishImp. Any exception is
 * logged and not passed on. Subclasses report completion by setting PublishFinishedState and
 * calling OnPublishFinished, which raises PublishFinished with that state.
 */
using Zenvitor.CommUtilities.Native;
using Zenvitor.Utils.Record;
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using log4net;

namespace Zenvitor.OnlineRecorder {
    public abstract class VideoPublisher {
        private ILog log = LogManager.GetLogger(typeof(VideoPublisher));

        public string OrignalFilePath { get; set; }
        public long SelectedRangeStart { get; set; }
        public long SelectedRangeDuration { get; set; }
        public Form CallerForm {
            get; private set;
        }

        protected object PublishFinishedState { get; set; }

        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check even when nobody has
        /// subscribed.
        /// </summary>
        public event Action<VideoPublisher, object> PublishFinished = (b, e) => { };

        public VideoPublisher() {
            SelectedRangeStart = 0;
            // These defaults stay in place unless a caller sets the range.
            SelectedRangeDuration = -1;
        }

        protected virtual void OnPublishFinished() {
            PublishFinished(this, PublishFinishedState);
        }

        /// <summary>
        /// Exceptions from PublishImp are logged and swallowed, so the caller gets no failure
        /// signal from this method.
        /// </summary>
        public void Publish(Form callerForm) {
            try {
                this.CallerForm = callerForm;
                PublishImp();
            } catch (Exception e) {
                log.ErrorFormat("Error in publishing video, {0}.", e.Message);
            }
        }

        protected abstract void PublishImp();
    }
}
