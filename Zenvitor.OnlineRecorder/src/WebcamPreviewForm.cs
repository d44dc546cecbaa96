/*
 * A borderless, always-on-top window showing a live webcam preview that the user can drag within
 * the current screen. A placeholder image with a hint is shown until a device is selected;
 * selecting one switches to the UCWebcamPlayer control and starts preview into its window handle.
 * Choosing a device property changes the camera resolution and resizes the form to match, keeping
 * OperRegionHeight free below it. PrepareForRecord hooks the recorder's stop and error events and
 * opens a RecordControlForm toolbar beneath the window. Closing the form stops preview, unhooks
 * those events and closes the toolbar.
 */
using Zenvitor.CommUtilities.Native;
using Zenvitor.OnlineRecorder.BaseForms;
using Zenvitor.Utils.Record;
using log4net;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Linq;

namespace Zenvitor.OnlineRecorder {
    /// <summary>
    /// 摄像头预览
    /// </summary>
    public partial class WebcamPreviewForm : BaseForm {
        private WebCamDevice selectedWebCamDevice;
        public WebCamDevice SelectedWebCamDevice {
            get {
                return selectedWebCamDevice;
            }
            // Reacts only when a different device is assigned, so assigning the same device again
            // does not restart its preview.
            set {
                if (selectedWebCamDevice != value) {
                    var oldDevice = selectedWebCamDevice;
                    selectedWebCamDevice = value;
                    OnSelectedWebcamDeviceChanged(oldDevice, selectedWebCamDevice);
                }
            }
        }

        /// <summary>
        /// Returns IntPtr.Zero until the player control's handle exists, so preview can only target
        /// a real window once the control is created.
        /// </summary>
        public IntPtr PlayerWindow {
            get {
                if (camPlayer == null || !camPlayer.IsHandleCreated) {
                    return IntPtr.Zero;
                } else {
                    return camPlayer.Handle;
                }
            }
        }

        private ILog log = LogManager.GetLogger(typeof(WebcamPreviewForm));

        public event EventHandler WebcamDeviceReady = (b, e) => { };

        private WebCamDevice.DeviceProperty selectedDevicePropterty;
        public WebCamDevice.DeviceProperty SelectedDevicePropterty {
            get {
                return selectedDevicePropterty;
            }
            set {
                // Only a changed property triggers a resolution change and resize.
                if (selectedDevicePropterty != value) {
                    selectedDevicePropterty = value;
                    OnSelectedDeviceProptertyChanged();
                }
            }
        }

        private RecordControlForm toolBar;

        private StringFormat tipStrFmt = new StringFormat();

        public WebcamPreviewForm() {
            InitializeComponent();

            MinimumSize = new Size(320, 160);
            picShow.Image = ResMgr.Table.ConnectWebcam;

            CreatePlayer();
        }

        /// <summary>
        /// Must be called before recording so stop and error events close the toolbar and hide this
        /// window; OnClosing unhooks these events again.
        /// </summary>
        public void PrepareForRecord() {
            BindRecEvents();
            CreateToolbar();
        }

        protected override void OnShown(EventArgs e) {
            base.OnShown(e);
            var scrSize = Screen.FromControl(this).Bounds.Size;
            // Example: on a 1920x1080 screen the form becomes 1280x720 at (320, 90), horizontally
            // centered with a sixth of the width on each side.
            this.Size = new Size(scrSize.Width * 2 / 3, scrSize.Height * 2 / 3);
            this.Location = new Point(scrSize.Width / 6, scrSize.Height / 12);
            // Preview starts here for a device chosen before the form was visible, because the
            // device setter only starts preview while the form is visible.
            RecordHelper.StartWebcamDevicePreview(SelectedWebCamDevice, PlayerWindow);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
            base.OnClosing(e);

            // Cleanup runs only if no handler has cancelled the close.
            if (!e.Cancel) {
                RecordHelper.StopWebcamDevicePreview(SelectedWebCamDevice);
                UnBindRecEvents();
                if (toolBar != null) {
                    toolBar.DoClose();
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);

            MouseIsDown = true;
            // The press point is kept in screen coordinates so later moves are measured
            // independently of the form's own shifting position.
            MouseDownPosition = PointToScreen(e.Location);
            MovingStartLocation = Location;
        }

        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp(e);

            MouseIsDown = false;
        }

        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);

            if (MouseIsDown) {
                var curPos = this.PointToScreen(e.Location);
                var bounds = Zenvitor.OnlineRecorder.ScreenHelper.GetCurrentScreenBounds(this);
                // Example: the form started at left 100, the mouse went down at screen X 500 and
                // is now at 450, so left becomes 50 and is then clamped to the screen's left edge
                // if smaller.
                var left = MovingStartLocation.X + curPos.X - MouseDownPosition.X;
                if (left < bounds.Left) {
                    left = bounds.Left;
                } else if (left + this.Width > bounds.Right) {
                    left = bounds.Right - this.Width;
                }
                var top = MovingStartLocation.Y + curPos.Y - MouseDownPosition.Y;
                if (top < bounds.Top) {
                    top = bounds.Top;
                } else if (top + this.Height > bounds.Bottom) {
                    top = bounds.Bottom - this.Height;
                }
                Location = new Point(left, top);
            }
        }

        private bool MouseIsDown { get; set; }
        private Point MouseDownPosition { get; set; }
        private Point MovingStartLocation { get; set; }

        private void picShow_Paint(object sender, PaintEventArgs e) {
            tipStrFmt.Alignment = StringAlignment.Center;
            // The hint text starts below the placeholder image: half the image height plus a
            // DPI-scaled 32-pixel gap beneath the vertical center.
            var textY = picShow.Height / 2;
            if (picShow.Image != null) {
                textY += picShow.Image.Height / 2 + DpiHelper.GetScaledValue(32, ScaleXY.Y);
            }
            // The text is skipped when the window is too short to leave room below the image.
            if (textY < picShow.Height) {
                e.Graphics.DrawString(Lang.Get("RecordConnectCameraTip"), Fonts.Font24, Brushes.White, new RectangleF(0, textY, picShow.Width, picShow.Height - textY), tipStrFmt);
            }
        }

        /// <summary>
        /// Height kept free below the form for the toolbar when the form is sized and centered by
        /// resolution.
        /// </summary>
        private int operRegionHeight = 80;
        public int OperRegionHeight {
            get {
                return operRegionHeight;
            }
            set {
                operRegionHeight = value;
            }
        }

        private void OnSelectedWebcamDeviceChanged(WebCamDevice oldDevice, WebCamDevice newDevice) {
            if (oldDevice != null) {
                // The old device's preview is stopped on a background task so the UI thread does
                // not wait for it.
                Task.Factory.StartNew(() => {
                    RecordHelper.StopWebcamDevicePreview(oldDevice);
                });

                oldDevice.onDeviceReady -= OnWebcamDeviceReady;
            }

            if (newDevice != null) {
                // Swaps the placeholder picture for the live player once a device exists.
                camPlayer.Visible = true;
                picShow.Visible = false;
                newDevice.onDeviceReady += OnWebcamDeviceReady;
                if (this.Visible) {
                    RecordHelper.StartWebcamDevicePreview(newDevice, PlayerWindow);
                }

                newDevice.ResumeAfterRecording = true;
            }
        }

        private void OnWebcamDeviceReady(WebCamDevice webcamDevice) {
            if (webcamDevice != null) {
                // Ignores ready notifications from devices other than the current one.
                if (webcamDevice == SelectedWebCamDevice) {
                    WebcamDeviceReady(this, EventArgs.Empty);
                }
            }
        }

        private void OnSelectedDeviceProptertyChanged() {
            if (SelectedDevicePropterty == null) {
                return;
            }

            // Example: a property whose text contains "1280x720" that differs from the device's
            // current property switches the camera to its Index and resizes the form toward
            // 1280x720.
            if (SelectedDevicePropterty?.CompareTo(SelectedWebCamDevice.SelectedProperty) != 0) {
                SelectedWebCamDevice.ChangeResolution(SelectedDevicePropterty.Index);
                UpdateFormSizeByResolution(GetResolutionText(SelectedDevicePropterty.ToString()));
            }
        }

        /// <summary>
        /// Closes any existing toolbar first; a failure there is logged so a new toolbar is still
        /// created.
        /// </summary>
        private void CreateToolbar() {
            if (toolBar != null) {
                try {
                    toolBar.DoClose();
                } catch (Exception e) {
                    log.ErrorFormat("Error in closing existing toolbar, {0}.", e.Message);
                }
            }

            toolBar = new RecordControlForm(RecordMode.Webcam, this);
            toolBar.Owner = this;
            toolBar.SelectedWebcam = this.SelectedWebCamDevice;
            // Clears the field when the toolbar closes, so later toolBar?.DoClose calls become
            // no-ops.
            toolBar.FormClosed += (b, e) => {
                toolBar = null;
            };
            toolBar.Show();
            // Positioned after Show so the toolbar's final Width is used: centered horizontally
            // under this form with a DPI-scaled 12-pixel gap.
            toolBar.Location = new Point(
                this.Left + ((this.Width - toolBar.Width) / 2),
                this.Bottom + DpiHelper.GetScaledValue(12, ScaleXY.Y));
        }

        private UCWebcamPlayer camPlayer;
        private void CreatePlayer() {
            if (camPlayer == null) {
                camPlayer = new UCWebcamPlayer() {
                    BackColor = Color.Black,
                };
            }

            Controls.Add(camPlayer);
            camPlayer.Dock = DockStyle.Fill;
            // The player fills the form, so its mouse events are forwarded to keep the window
            // draggable when clicking on the video.
            camPlayer.MouseDown += (object o, MouseEventArgs e) => {
                OnMouseDown(e);
            };
            camPlayer.MouseMove += (object o, MouseEventArgs e) => {
                OnMouseMove(e);
            };
            camPlayer.MouseUp += (object o, MouseEventArgs e) => {
                OnMouseUp(e);
            };
        }

        private void BindRecEvents() {
            Rec.onError += OnRecError;
            Rec.onStopped += OnRecStopped;
        }

        private void UnBindRecEvents() {
            Rec.onError -= OnRecError;
            Rec.onStopped -= OnRecStopped;
        }

        /// <summary>
        /// Recording stop and error are handled the same way: close the toolbar and hide this
        /// window instead of closing it.
        /// </summary>
        private void OnRecStopped(string sessionID, enumRecStopType stopType, string outputFile) {
            this.SafeInvokeCallback(() => {
                toolBar?.DoClose();
                this.Hide();
            });
        }

        private void OnRecError(string sessionID, enumErrorCode erroCode, string message) {
            this.SafeInvokeCallback(() => {
                toolBar?.DoClose();
                this.Hide();
            });
        }

        private void UpdateFormSizeByResolution(string resolutionText) {
            Size size = GetSizeForResolution(resolutionText);
            if (size == Size.Empty) {
                return;
            }
            // Uses the monitor holding the form once it has a handle, otherwise the primary
            // screen's working area.
            var workArea = this.IsHandleCreated ? Screen.FromHandle(this.Handle).WorkingArea : Screen.PrimaryScreen.WorkingArea;
            if (size.Width < MinimumSize.Width) {
                size.Width = MinimumSize.Width;
            } else if (size.Width > workArea.Width) {
                size.Width = workArea.Width;
            }
            // Example: 1920x1080 on a 1920x1040 work area with 80 reserved keeps width 1920 and
            // cuts height to 960, placing the form at the work area's top-left.
            if (size.Height < MinimumSize.Height) {
                size.Height = MinimumSize.Height;
            } else if (size.Height + operRegionHeight > workArea.Height) {
                size.Height = workArea.Height - operRegionHeight;
            }
            this.Size = size;
            // Centers the form in the work area while leaving operRegionHeight free below it for
            // the toolbar.
            this.Location = new Point(workArea.Left + (workArea.Width - this.Width) / 2, workArea.Top + (workArea.Height - this.Height - operRegionHeight) / 2);
        }

        private string GetResolutionText(string devicePropText) {
            if (!string.IsNullOrEmpty(devicePropText)) {
                // Returns the first "WIDTHxHEIGHT" run in the text, e.g. "1280x720" from a
                // property string containing it; the digits may be empty, and such results are
                // later rejected by GetSizeForResolution.
                var regTest = new System.Text.RegularExpressions.Regex(@"\d*x\d*");
                var match = regTest.Match(devicePropText);
                if (match.Success) {
                    return devicePropText.Substring(match.Index, match.Length);
                }
            }
            return "";
        }

        private Size GetSizeForResolution(string resolutionText) {
            if (string.IsNullOrEmpty(resolutionText)) {
                return Size.Empty;
            }
            // Any part after the second "x" is ignored; a missing "x" or a non-numeric part
            // returns Size.Empty, which makes the caller skip resizing.
            var hw = resolutionText.Split('x');
            if (hw.Length < 2) {
                return Size.Empty;
            }
            int width, height;
            if (!int.TryParse(hw[0], out width) || !int.TryParse(hw[1], out height)) {
                return Size.Empty;
            }
            return new Size(width, height);
        }
    }
}
