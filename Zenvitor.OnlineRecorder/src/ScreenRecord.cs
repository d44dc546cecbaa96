using System;
using System.Drawing;
using System.Windows.Forms;
using Zenvitor.Utils.Record;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Records a region of the screen, or a whole screen (Tag then holds the Screen), with the
    /// recording toolbar (RecordControlFormNew) beside the region while it runs. A webcam preview
    /// that is shown stays on the screen and is recorded with it.
    /// </summary>
    class ScreenRecord : RecordBase
    {
        private readonly bool fullscreen;
        private RecordControlFormNew toolbar;
        private RecBoundaryForm boundary;

        public ScreenRecord(bool fullscreen)
        {
            this.fullscreen = fullscreen;
        }

        public override bool ToolbarVisible
        {
            get { return toolbar != null && !toolbar.IsDisposed && toolbar.Visible; }
        }

        public override bool DoRecording()
        {
            PrepareOptions();

            var screen = Tag as Screen;
            if (RecOptions.RecordRect.IsEmpty)
            {
                RecOptions.RecordRect = fullscreen && screen != null ? screen.Bounds : Screen.PrimaryScreen.Bounds;
            }
            if (screen == null)
            {
                screen = Screen.FromRectangle(RecOptions.RecordRect);
            }
            ScreenDevice = screen.DeviceName;

            RecordHelper.PrepareWebcamPreviewsForRecord();

            // The toolbar exists (with its window) before the engine starts, so that it sees the
            // engine's start event.
            CreateToolbar(screen.Bounds);
            Rec.onStopped += OnRecStopped;
            Rec.onError += OnRecError;

            if (!StartEngine())
            {
                Rec.onStopped -= OnRecStopped;
                Rec.onError -= OnRecError;
                CloseToolbar();
                return false;
            }

            if (HasToolbar && !RunInBackground)
            {
                toolbar.Show();
            }
            if (AppConfig.RecShowBoundary && !fullscreen)
            {
                boundary = new RecBoundaryForm(RecOptions.RecordRect);
                boundary.Show();
            }
            return true;
        }

        public override void ShowToolbar(bool show)
        {
            var bar = toolbar;
            if (bar == null || bar.IsDisposed)
            {
                return;
            }

            Action change = () =>
            {
                if (show)
                {
                    // A minimized toolbar is brought back as well.
                    bar.WindowState = FormWindowState.Normal;
                    bar.Show();
                }
                else
                {
                    bar.Hide();
                }
            };

            if (bar.InvokeRequired)
            {
                bar.BeginInvoke(change);
            }
            else
            {
                change();
            }
        }

        /// <summary>
        /// Moves the recorded region, and its frame, so that its top left corner is at x,y.
        /// </summary>
        public override void MoveRecRegionToLocation(int x, int y)
        {
            Rec.MoveRegion(x, y);
            var frame = boundary;
            frame?.BeginInvoke((Action)(() => frame.Location = new Point(x - RecBoundaryForm.Thickness, y - RecBoundaryForm.Thickness)));
        }

        private void CreateToolbar(Rectangle screenBounds)
        {
            toolbar = new RecordControlFormNew();
            toolbar.EditRegion = RecOptions.RecordRect;
            var handle = toolbar.Handle;
            toolbar.UpdateLocationInRecording(RecOptions.RecordRect, screenBounds, screenBounds);
        }

        private void OnRecStopped(string sessionId, enumRecStopType stopType, string outputFile)
        {
            Ended();
        }

        private void OnRecError(string sessionId, enumErrorCode errorCode, string message)
        {
            Ended();
        }

        /// <summary>
        /// Raised from the engine's thread once the recording is over: the toolbar goes away.
        /// </summary>
        private void Ended()
        {
            Rec.onStopped -= OnRecStopped;
            Rec.onError -= OnRecError;

            var bar = toolbar;
            if (bar != null && !bar.IsDisposed && bar.IsHandleCreated)
            {
                bar.BeginInvoke((Action)CloseToolbar);
            }
        }

        private void CloseToolbar()
        {
            boundary?.DoClose();
            boundary = null;

            var bar = toolbar;
            toolbar = null;
            if (bar != null && !bar.IsDisposed)
            {
                bar.DoClose();
            }
        }
    }
}
