// Stand-in for the WebCamDevice type of the maker's Zenvitor.Utils.Record library (not available),
// written from its callers. There is no camera here: this is a plain stand-in camera that draws its
// own frames (a moving ball, its name, resolution and the time) into the preview window it is given.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;

namespace Zenvitor.Utils.Record
{
    public class WebCamDevice
    {
        /// <summary>One picture format the camera offers.</summary>
        public class DeviceProperty : IComparable<DeviceProperty>
        {
            public DeviceProperty(int index, Size frameSize, int frameRate)
            {
                Index = index;
                FrameSize = frameSize;
                FrameRate = frameRate;
            }

            /// <summary>Position in WebCamDevice.DeviceProperties.</summary>
            public int Index { get; private set; }

            public Size FrameSize { get; private set; }

            public int FrameRate { get; private set; }

            /// <summary>0 when both describe the same format.</summary>
            public int CompareTo(DeviceProperty other)
            {
                if (other == null) return 1;
                int c = FrameSize.Width.CompareTo(other.FrameSize.Width);
                if (c == 0) c = FrameSize.Height.CompareTo(other.FrameSize.Height);
                if (c == 0) c = FrameRate.CompareTo(other.FrameRate);
                return c;
            }

            /// <summary>E.g. "1280x720 30fps".</summary>
            public override string ToString()
            {
                return FrameSize.Width + "x" + FrameSize.Height + " " + FrameRate + "fps";
            }
        }

        readonly object sync = new object();
        System.Threading.Timer previewTimer;
        IntPtr previewWindow;
        bool painting, readySent;
        readonly DateTime created = DateTime.Now;

        public WebCamDevice(string name)
        {
            Name = name;
            DeviceProperties = new[]
            {
                new DeviceProperty(0, new Size(640, 480), 30),
                new DeviceProperty(1, new Size(1280, 720), 30)
            };
            SelectedProperty = DeviceProperties[0];
        }

        public string Name { get; private set; }

        public DeviceProperty[] DeviceProperties { get; private set; }

        public DeviceProperty SelectedProperty { get; private set; }

        /// <summary>Whether the preview goes on after a recording of this camera.</summary>
        public bool ResumeAfterRecording { get; set; }

        /// <summary>Raised (on the preview window's thread) when the first frame of a preview is shown.</summary>
        public event Action<WebCamDevice> onDeviceReady;

        public void ChangeResolution(int index)
        {
            SelectedProperty = DeviceProperties[index];
        }

        /// <summary>The stand-in camera has no settings of its own: it shows what it is.</summary>
        public void DisplayPropertyPage(IntPtr owner)
        {
            MessageBox.Show(Control.FromHandle(owner), Name + "\n" + SelectedProperty, Name);
        }

        /// <summary>Starts drawing frames into the window (a control of this program) with the given handle.</summary>
        public void StartPreview(IntPtr window)
        {
            lock (sync)
            {
                StopPreview();
                if (window == IntPtr.Zero)
                {
                    return;
                }
                previewWindow = window;
                readySent = painting = false;
                previewTimer = new System.Threading.Timer(OnPreviewTick, null, 0, 1000 / 15);
            }
        }

        public void StopPreview()
        {
            lock (sync)
            {
                previewTimer?.Dispose();
                previewTimer = null;
                previewWindow = IntPtr.Zero;
            }
        }

        void OnPreviewTick(object state)
        {
            Control target;
            lock (sync)
            {
                if (painting || previewWindow == IntPtr.Zero)
                {
                    return;
                }
                target = Control.FromHandle(previewWindow);
                if (target == null || target.IsDisposed || !target.IsHandleCreated)
                {
                    return;
                }
                painting = true;
            }
            try
            {
                target.BeginInvoke((MethodInvoker)(() => Paint(target)));
            }
            catch (InvalidOperationException)
            {
                painting = false;
            }
        }

        void Paint(Control target)
        {
            try
            {
                if (target.IsDisposed || !target.Visible || target.ClientSize.Width <= 0 || target.ClientSize.Height <= 0)
                {
                    return;
                }
                using (var g = target.CreateGraphics())
                {
                    DrawFrame(g, target.ClientRectangle);
                }
                if (!readySent)
                {
                    readySent = true;
                    onDeviceReady?.Invoke(this);
                }
            }
            finally
            {
                painting = false;
            }
        }

        void DrawFrame(Graphics g, Rectangle area)
        {
            double t = (DateTime.Now - created).TotalSeconds;
            using (var back = new LinearGradientBrush(area, Color.FromArgb(20, 30, 60), Color.FromArgb(40, 90, 120), 90f))
            {
                g.FillRectangle(back, area);
            }
            int r = Math.Max(4, Math.Min(area.Width, area.Height) / 8);
            int x = area.Left + r + (int)((area.Width - 2 * r) * (0.5 + 0.5 * Math.Sin(t * 1.3)));
            int y = area.Top + r + (int)((area.Height - 2 * r) * (0.5 + 0.5 * Math.Sin(t * 2.1)));
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.FillEllipse(Brushes.Orange, x - r, y - r, 2 * r, 2 * r);
            string text = Name + "\n" + SelectedProperty + "\n" + DateTime.Now.ToString("HH:mm:ss.f");
            g.DrawString(text, SystemFonts.DefaultFont, Brushes.White, area.Left + 4, area.Top + 4);
        }
    }
}
