using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// The player's time line: a track with the playing position, and a selected range between a
    /// start and an end gripper that the user drags. Clicking the track outside the grippers
    /// seeks there (ProcessScroll); releasing a gripper raises SelectionChanged.
    /// </summary>
    public class PlayerProgressBar : Control
    {
        /// <summary>
        /// scrollValue is the clicked place as a fraction of the track, 0 to 1.
        /// </summary>
        public delegate void ScrollEventHandler(double scrollValue);

        /// <summary>
        /// isStart tells whether the start gripper (true) or the end gripper (false) moved.
        /// </summary>
        public delegate void SelectionChangedEventHandler(object sender, bool isStart);

        private static readonly int MARGIN = DpiHelper.GetScaledValue(8, ScaleXY.X);
        private static readonly int TRACK_HEIGHT = DpiHelper.GetScaledValue(24, ScaleXY.Y);
        private static readonly int GRIPPER_WIDTH = DpiHelper.GetScaledValue(6, ScaleXY.X);

        private enum DragTarget
        {
            None,
            Start,
            End
        }

        private double selectionStartPercent;
        private double selectionEndPercent = 100;
        private long playingSeconds;
        private long totalSeconds;
        private DragTarget dragging = DragTarget.None;

        public PlayerProgressBar()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, false);
        }

        public event ScrollEventHandler ProcessScroll;

        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>
        /// Audio samples drawn as a wave behind the selection; null draws none.
        /// </summary>
        [DefaultValue(null)]
        public short[] WaveSamples { get; set; }

        /// <summary>
        /// Start of the selection, in percent of the whole length (0 to 100).
        /// </summary>
        [Browsable(false)]
        public double SelectionStartPercent
        {
            get { return selectionStartPercent; }
        }

        /// <summary>
        /// End of the selection, in percent of the whole length (0 to 100).
        /// </summary>
        [Browsable(false)]
        public double SelectionEndPercent
        {
            get { return selectionEndPercent; }
        }

        /// <summary>
        /// Middle of the start gripper's top, in the bar's coordinates.
        /// </summary>
        [Browsable(false)]
        public Point LeftProgressPoint
        {
            get { return new Point(PercentToX(selectionStartPercent), TrackRectangle.Top); }
        }

        /// <summary>
        /// Middle of the end gripper's top, in the bar's coordinates.
        /// </summary>
        [Browsable(false)]
        public Point RightProgressPoint
        {
            get { return new Point(PercentToX(selectionEndPercent), TrackRectangle.Top); }
        }

        /// <summary>
        /// Selects the whole length. Raises no SelectionChanged.
        /// </summary>
        public void SelectAll()
        {
            selectionStartPercent = 0;
            selectionEndPercent = 100;
            Invalidate();
        }

        /// <summary>
        /// Start and length of the selection in milliseconds. When the whole length is selected the
        /// length is 0, meaning no range was chosen.
        /// </summary>
        public void GetSelection(out long start, out long duration)
        {
            long totalMs = totalSeconds * 1000;
            start = (long)(selectionStartPercent / 100 * totalMs);
            if (selectionStartPercent <= 0 && selectionEndPercent >= 100)
            {
                duration = 0;
            }
            else
            {
                duration = (long)((selectionEndPercent - selectionStartPercent) / 100 * totalMs);
            }
        }

        /// <summary>
        /// Moves the playing position; both values are in seconds.
        /// </summary>
        public void SetPlayingProgress(long current, long total)
        {
            playingSeconds = current;
            totalSeconds = total;
            Invalidate();
        }

        private Rectangle TrackRectangle
        {
            get
            {
                return new Rectangle(MARGIN, (Height - TRACK_HEIGHT) / 2, Math.Max(1, Width - MARGIN * 2), TRACK_HEIGHT);
            }
        }

        private int PercentToX(double percent)
        {
            Rectangle track = TrackRectangle;
            return track.Left + (int)Math.Round(track.Width * percent / 100);
        }

        private double XToPercent(int x)
        {
            Rectangle track = TrackRectangle;
            double percent = (x - track.Left) * 100.0 / track.Width;
            return Math.Max(0, Math.Min(100, percent));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle track = TrackRectangle;

            using (Brush back = new SolidBrush(ResMgr.Table.PlayerProgressBackColor))
            {
                g.FillRectangle(back, track);
            }

            int startX = PercentToX(selectionStartPercent);
            int endX = PercentToX(selectionEndPercent);
            using (Brush sel = new SolidBrush(Color.FromArgb(90, ResMgr.Table.PlayerProgressSelectedColor)))
            {
                g.FillRectangle(sel, new Rectangle(startX, track.Top, Math.Max(0, endX - startX), track.Height));
            }

            DrawWave(g, track);

            if (totalSeconds > 0)
            {
                int playX = PercentToX(Math.Min(100, playingSeconds * 100.0 / totalSeconds));
                using (Pen cur = new Pen(ResMgr.Table.PlayerProgressCurrentColor, Math.Max(1, DpiHelper.GetScaledValue(2, ScaleXY.X))))
                {
                    g.DrawLine(cur, playX, track.Top, playX, track.Bottom);
                }
            }

            DrawGripper(g, startX, track, dragging == DragTarget.Start);
            DrawGripper(g, endX, track, dragging == DragTarget.End);
        }

        private void DrawWave(Graphics g, Rectangle track)
        {
            short[] samples = WaveSamples;
            if (samples == null || samples.Length == 0)
            {
                return;
            }
            using (Pen pen = new Pen(ResMgr.Table.PlayerProgressWaveColor))
            {
                int mid = track.Top + track.Height / 2;
                for (int x = 0; x < track.Width; x++)
                {
                    short s = samples[(int)((long)x * samples.Length / track.Width)];
                    int h = Math.Abs(s) * (track.Height / 2) / short.MaxValue;
                    g.DrawLine(pen, track.Left + x, mid - h, track.Left + x, mid + h);
                }
            }
        }

        private void DrawGripper(Graphics g, int x, Rectangle track, bool active)
        {
            Rectangle rect = new Rectangle(x - GRIPPER_WIDTH / 2, track.Top - GRIPPER_WIDTH, GRIPPER_WIDTH, track.Height + GRIPPER_WIDTH * 2);
            Color color = active ? ResMgr.Table.PlayerProgressCurrentColor : ResMgr.Table.PlayerProgressSelectedColor;
            using (Brush brush = new SolidBrush(color))
            {
                g.FillRectangle(brush, rect);
            }
        }

        private DragTarget HitGripper(Point pt)
        {
            int tolerance = GRIPPER_WIDTH;
            int startX = PercentToX(selectionStartPercent);
            int endX = PercentToX(selectionEndPercent);
            if (Math.Abs(pt.X - endX) <= tolerance && Math.Abs(pt.X - endX) <= Math.Abs(pt.X - startX))
            {
                return DragTarget.End;
            }
            if (Math.Abs(pt.X - startX) <= tolerance)
            {
                return DragTarget.Start;
            }
            return DragTarget.None;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            dragging = HitGripper(e.Location);
            if (dragging == DragTarget.None)
            {
                ProcessScroll?.Invoke(XToPercent(e.X) / 100);
            }
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragging == DragTarget.Start)
            {
                selectionStartPercent = Math.Min(XToPercent(e.X), selectionEndPercent);
                Invalidate();
            }
            else if (dragging == DragTarget.End)
            {
                selectionEndPercent = Math.Max(XToPercent(e.X), selectionStartPercent);
                Invalidate();
            }
            else
            {
                Cursor = HitGripper(e.Location) != DragTarget.None ? Cursors.SizeWE : Cursors.Hand;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            DragTarget released = dragging;
            dragging = DragTarget.None;
            Invalidate();
            if (released != DragTarget.None)
            {
                SelectionChanged?.Invoke(this, released == DragTarget.Start);
            }
        }
    }
}
