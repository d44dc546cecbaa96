/*
 * A borderless, topmost webcam preview window whose CameraShowBox player fills the form, over a
 * placeholder picture with a connect hint. Setting SelectedWebCamDevice moves the ready
 * subscription and the preview from the old device to the new one. Changing
 * SelectedDevicePropterty switches the device resolution and resizes the window to match. The
 * preview runs while the form is visible and is stopped when it hides. Dragging the player moves
 * or resizes the window within all screens. Once PrepareForRecord has bound recorder events, a
 * recording stop or error hides the window.
 */
using System;
using System.Drawing;
using System.Linq;

using System.Windows.Forms;

using Zenvitor.OnlineRecorder.BaseForms;
using Zenvitor.Utils.Record;
using log4net;
using System.Text.RegularExpressions;
using Zenvitor.OnlineRecorder.Controls;
using Zenvitor.OnlineRecorder.Framework.Log;
using System.Threading.Tasks;


namespace Zenvitor.OnlineRecorder
{
    public partial class WebcamPreviewFormNew : BaseForm
    {
        ILog log = LogManager.GetLogger(typeof(WebcamPreviewFormNew));

        WebCamDevice selectedWebCamDevice = default(WebCamDevice);
        public WebCamDevice SelectedWebCamDevice
        {
            get { return selectedWebCamDevice; }
            set
            {
                // The change handler runs only for a different device, so assigning the same
                // device again does not restart its preview.
                if (this.selectedWebCamDevice != value)
                {
                    var oldValue = this.selectedWebCamDevice;
                    this.selectedWebCamDevice = value;
                    OnSelectedWebcamDeviceChanged(oldValue, this.selectedWebCamDevice);
                }
            }
        }

        WebCamDevice.DeviceProperty selectedDevicePropterty = default(WebCamDevice.DeviceProperty);
        public WebCamDevice.DeviceProperty SelectedDevicePropterty
        {
            get { return selectedDevicePropterty; }
            set
            {
                // Equal values are ignored, so the resolution switch and resize happen only on a
                // real change.
                if (this.selectedDevicePropterty != value)
                {
                    this.selectedDevicePropterty = value;
                    OnSelectedDeviceProptertyChanged();
                }
            }
        }

        /// <summary>
        /// Pixel height reserved below the window when UpdateFormSizeByResolution caps and centers
        /// the size on screen.
        /// </summary>
        private int operRegionHeight = 80;

        public int OperRegionHeight
        {
            get { return operRegionHeight; }
            set { operRegionHeight = value; }
        }

        /// <summary>
        /// This event is raised only when the currently selected device reports that it is ready.
        /// </summary>
        public event EventHandler WebcamDeviceReady = delegate { };

        public WebcamPreviewFormNew()
        {
            InitializeComponent();
            // The minimum size is also the lower bound used when sizing from a resolution.
            this.MinimumSize = new Size(320, 160);
            this.picShow.Image = ResMgr.Table.ConnectWebcam;
            btnClose1.SetSvgImage(24, 24, "closeTopCamera", "closeTopCameraHover", "closeTopCameraDown");
            btnClose2.SetSvgImage(24, 24, "closeTopCamera", "closeTopCameraHover", "closeTopCameraDown");
            // The player is created after InitializeComponent so the designer-built btnClose1 can
            // be moved into it.
            CreatePlayer();
        }

        /// <summary>
        /// 只执行一次
        /// </summary>
        public void PrepareForRecord()
        {
            // A second call would subscribe the handlers again, while closing unbinds them only
            // once.
            BindRecEvents();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Each close button is placed at the top right of its own parent and moved again when
            // that parent resizes: btnClose1 on the player and btnClose2 on the placeholder
            // picture.
            this.btnClose1.SetCircledRegion(true);
            UpdateCloseButton(this.btnClose1);
            this.camPlayer.SizeChanged += (oo, ee) => UpdateCloseButton(this.btnClose1);
            this.btnClose2.SetCircledRegion(true);
            UpdateCloseButton(this.btnClose2);
            this.picShow.SizeChanged += (oo, ee) => UpdateCloseButton(this.btnClose2);
            this.SetTopmostNotDebug();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            if (!e.Cancel)
            {
                // The handlers are unbound only when the close goes ahead, so a cancelled close
                // keeps them active.
                UnBindRecEvents();
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible)
            {
                // PlayerWindow is IntPtr.Zero until the player's handle exists.
                RecordHelper.StartWebcamDevicePreview(this.SelectedWebCamDevice, this.PlayerWindow);
            }
            else
            {
                RecordHelper.StopWebcamDevicePreview(this.SelectedWebCamDevice);
            }
        }

        private void picShow_Paint(object sender, PaintEventArgs e)
        {
            // The hint text starts below the centered image plus a scaled 32-pixel gap; a 540-high
            // box with a 200-high image at 96 DPI starts the text at 270 + 100 + 32 = 402.
            int showY = picShow.Height / 2;
            if (picShow.Image != null)
            {
                showY += picShow.Image.Height / 2 + DpiHelper.GetScaledValue(32, ScaleXY.Y);
            }
            // Nothing is drawn when that start point falls below the box, as happens in a short
            // window.
            if (showY < picShow.Height)
            {
                e.Graphics.DrawString(LangEx.Get("RecordConnectCameraTip"), Fonts.Font24, Brushes.White, new RectangleF(0, showY, picShow.Width, picShow.Height - showY), StrFormat.VCenteredHLeft);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void OnSelectedWebcamDeviceChanged(WebCamDevice oldDevice, WebCamDevice newDevice)
        {
            if (oldDevice != null)
            {
                // The old device's preview is stopped on a worker task, so the UI thread does not
                // wait for it.
                Task.Factory.StartNew(() => RecordHelper.StopWebcamDevicePreview(oldDevice));
                oldDevice.onDeviceReady -= OnWebcamDeviceReady;
            }
            if (newDevice != null)
            {
                // The player takes the placeholder's place; the placeholder is not shown again
                // when the device becomes null.
                camPlayer.Visible = true;
                picShow.Visible = false;
                newDevice.onDeviceReady += OnWebcamDeviceReady;
                if (this.Visible)
                {
                    // The preview starts at once only if the form is visible; otherwise
                    // OnVisibleChanged starts it when the form is shown.
                    RecordHelper.StartWebcamDevicePreview(newDevice, this.PlayerWindow);
                }
                // This flag is set on the device itself, so it stays set after another device is
                // selected.
                newDevice.ResumeAfterRecording = true; // 录制后继续预览
            }
        }
        private void UpdateCloseButton(Control btn)
        {
            var gap = DpiHelper.GetScaledValue(12, ScaleXY.X);
            // The button keeps a scaled 12-pixel gap from the parent's right and top edges; a
            // 960-wide parent and a 24-wide button at 96 DPI give x = 924, as in the designer.
            btn.Location = new Point(btn.Parent.Width - gap - btn.Width, gap);
            // The button is brought to the front so the docked player or picture does not cover
            // it.
            btn.BringToFront();
        }

        private void OnWebcamDeviceReady(WebCamDevice webcamDevice)
        {
            if (webcamDevice != null)
            {
                // Only the selected device's readiness is forwarded to WebcamDeviceReady
                // listeners.
                if (webcamDevice == this.SelectedWebCamDevice)
                {
                    WebcamDeviceReady(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 分辨率改变
        /// </summary>
        private void OnSelectedDeviceProptertyChanged()
        {
            if (SelectedDevicePropterty != null)
            {
                // The resolution changes only when the new property differs from the device's
                // current one; this line reads SelectedWebCamDevice, so a device must be selected
                // first.
                if (this.SelectedDevicePropterty?.CompareTo(this.SelectedWebCamDevice.SelectedProperty) != 0)
                {
                    this.SelectedWebCamDevice.ChangeResolution(this.SelectedDevicePropterty.Index);
                    // The window size comes from the WxH part of the property's string form; a
                    // string containing 1280x720 sizes the window from 1280 by 720.
                    string resolutionText = GetResolutionText(this.SelectedDevicePropterty.ToString());
                    UpdateFormSizeByResolution(resolutionText);
                }
            }
        }


        #region 播放器相关

        private CameraShowBox camPlayer = null; // 播放器

        /// <summary>
        /// 播放器窗口句柄，用其他方法获取会有问题
        /// </summary>
        public IntPtr PlayerWindow
        {
            get
            {
                // A zero handle is returned until the player's handle has been created.
                if (camPlayer != null && camPlayer.IsHandleCreated)
                    return camPlayer.Handle;
                else
                    return IntPtr.Zero;
            }
        }

        /// <summary>
        /// 初始化播放器
        /// </summary>
        private void CreatePlayer()
        {
            if (camPlayer == null)
            {
                camPlayer = new CameraShowBox()
                {
                    BackColor = System.Drawing.Color.Black,
                };
            }
            this.Controls.Add(camPlayer);

            camPlayer.Dock = DockStyle.Fill;
            this.camPlayer.Controls.Add(this.btnClose1);

            camPlayer.MouseDownMove += OnCamPlayerMouseDownMove;
            
            // The close button appears on hover; on leave it stays visible only if the pointer
            // moved onto the button itself, which also raises the player's MouseLeave.
            camPlayer.MouseEnter += (o, e) =>
            {
                btnClose1.Visible = true;
            };
            camPlayer.MouseLeave += (o, e) =>
            {
                btnClose1.Visible = new Rectangle(btnClose1.PointToScreen(Point.Empty), btnClose1.Size).Contains(MousePosition);
            };
        }

        /// <summary>
        /// These are the bounds at the start of a drag; every move applies diffx and diffy to this
        /// snapshot, so the offsets are treated as totals since the drag began.
        /// </summary>
        Rectangle movingStartBounds = default(Rectangle);

        private void OnCamPlayerMouseDownMove(int diffx, int diffy, CameraShowBox.MoveStatus direction)
        {
            if (direction == CameraShowBox.MoveStatus.Start)
            {
                movingStartBounds = this.Bounds;
            }

            if (direction == CameraShowBox.MoveStatus.End)
            {
                return;
            }
            Rectangle bounds = movingStartBounds;
            // For left edges the right edge stays fixed, so X and Width change by opposite
            // amounts; start X 100 and width 320 with diffx 20 give X 120 and width 300.
            if (direction == CameraShowBox.MoveStatus.Left || direction == CameraShowBox.MoveStatus.LeftTop || direction == CameraShowBox.MoveStatus.LeftBottom)
            {
                bounds.X += diffx;
                bounds.Width -= diffx;
            }
            else if (direction == CameraShowBox.MoveStatus.Right || direction == CameraShowBox.MoveStatus.RightTop || direction == CameraShowBox.MoveStatus.RightBottom)
            {
                bounds.Width += diffx;
            }
            if (direction == CameraShowBox.MoveStatus.Top || direction == CameraShowBox.MoveStatus.LeftTop || direction == CameraShowBox.MoveStatus.RightTop)
            {
                bounds.Y += diffy;
                bounds.Height -= diffy;
            }
            else if (direction == CameraShowBox.MoveStatus.Bottom || direction == CameraShowBox.MoveStatus.LeftBottom || direction == CameraShowBox.MoveStatus.RightBottom)
            {
                bounds.Height += diffy;
            }
            // Center moves the whole window without changing its size.
            if (direction == CameraShowBox.MoveStatus.Center)
            {
                bounds.X += diffx;
                bounds.Y += diffy;
            }
            // The result is constrained to the combined bounds of all screens before it is
            // applied.
            bounds = bounds.CheckInBounds(ScreenHelper.GetAllScreenBounds());
            this.Bounds = bounds;
        }
        #endregion


        #region 录制相关
        bool boundsInitialized = false;

        /// <summary>
        /// Clearing the flag lets the next InitBounds call place the window again.
        /// </summary>
        public void NeedInitBounds()
        {
            boundsInitialized = false;
        }

        /// <summary>
        /// 调整窗口位置
        /// </summary>
        /// <param name="toBounds">目标的位置</param>
        public void InitBounds(Rectangle toBounds)
        {
            // The window is placed once until NeedInitBounds resets the flag; returns caused by a
            // missing property or an empty frame leave the flag unset, so a later call can retry.
            if (boundsInitialized)
            {
                return;
            }
            if (this.SelectedDevicePropterty == null)
            {
                return;
            }
            Size frameSize = this.SelectedDevicePropterty.FrameSize;
            if (frameSize.Width == 0 || frameSize.Height == 0)
            {
                return;
            }

            // The height is a scaled 180 and the width follows the frame's aspect ratio; at 96 DPI
            // a 1280x720 frame gives 320x180 and a 640x480 frame gives 240x180.
            var controlSize = DpiHelper.GetScaledSize(320, 180);
            var size = new Size(frameSize.Width * controlSize.Height / frameSize.Height, controlSize.Height);
            // The window is anchored to the bottom-right corner of toBounds.
            Point location = new Point(toBounds.Right - size.Width, toBounds.Bottom - size.Height);
            this.Bounds = new Rectangle(location, size);
            boundsInitialized = true;
        }

        /// <summary>
        /// 预录制绑定的一些系统事件
        /// </summary>
        private void BindRecEvents()
        {
            Rec.onError += OnRecError;
            Rec.onStopped += OnRecStopped;
        }

        /// <summary>
        /// 预录制释放的一些系统事件
        /// </summary>
        private void UnBindRecEvents()
        {
            //解绑rec的事件
            Rec.onError -= OnRecError;
            Rec.onStopped -= OnRecStopped;
        }

        /// <summary>
        /// 录制正常停止
        /// </summary>
        private void OnRecStopped(string sessionID, enumRecStopType stopType, string outputFile)
        {
            // The preview is hidden when recording stops, whatever the stop type.
            this.SafeInvokeCallback(() =>
            {
                this.Hide();
            });
        }

        private void OnRecError(string sessionID, enumErrorCode erroCode, string message)
        {
            // An error hides the preview in the same way as a normal stop.
            this.SafeInvokeCallback(() =>
            {
                this.Hide();
            });
        }
        #endregion

        #region 辅助方法

        private void UpdateFormSizeByResolution(string resolutionText)
        {
            Size resSize = GetSizeForResolution(resolutionText);
            if (resSize == Size.Empty)
            {
                return;
            }
            // Limits come from the screen showing the window once its handle exists; otherwise the
            // primary screen's working area is used.
            var permissibleRectangle = this.IsHandleCreated ? Screen.FromHandle(this.Handle).WorkingArea : Screen.PrimaryScreen.WorkingArea;
            if (resSize.Width < this.MinimumSize.Width)
            {
                resSize.Width = this.MinimumSize.Width;
            }
            else if (resSize.Width > permissibleRectangle.Width)
            {
                resSize.Width = permissibleRectangle.Width;
            }

            if (resSize.Height < this.MinimumSize.Height)
            {
                resSize.Height = this.MinimumSize.Height;
            }
            else if (resSize.Height + operRegionHeight > permissibleRectangle.Height)
            {
                resSize.Height = permissibleRectangle.Height - operRegionHeight;
            }
            this.Size = resSize;
            // The window is centered in the working area, with the reserved operRegionHeight
            // counted as part of the block being centered.
            this.Location = new Point(permissibleRectangle.Left + (permissibleRectangle.Width - this.Width) / 2,
                                        permissibleRectangle.Top + (permissibleRectangle.Height - this.Height - operRegionHeight) / 2);
        }

        private string GetResolutionText(string devicePropText)
        {
            if (!string.IsNullOrEmpty(devicePropText))
            {
                // This takes the first substring of the form digits, x, digits, such as 1280x720,
                // or returns an empty string when there is no match.
                Regex resolutionRegex = new Regex(@"\d*x\d*");
                Match resolutionMatch = resolutionRegex.Match(devicePropText);
                if (resolutionMatch.Success)
                {
                    return devicePropText.Substring(resolutionMatch.Index, resolutionMatch.Length);
                }
            }
            return "";
        }

        private Size GetSizeForResolution(string resolutionText)
        {
            if (string.IsNullOrEmpty(resolutionText))
            {
                return Size.Empty;
            }
            // Both parts must parse as integers, and parts beyond the second are ignored;
            // otherwise Size.Empty tells the caller to keep the current size.
            var resolutions = resolutionText.Split('x');
            if (resolutions.Length < 2)
            {
                return Size.Empty;
            }
            int resolutionWidth, resolutionHeight;
            if (!int.TryParse(resolutions[0], out resolutionWidth) ||
                !int.TryParse(resolutions[1], out resolutionHeight))
            {
                return Size.Empty;
            }
            return new Size(resolutionWidth, resolutionHeight);
        }
        #endregion
    }
}
