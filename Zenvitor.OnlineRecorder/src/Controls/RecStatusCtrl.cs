/*
 * Paints recording state in two halves. The top half holds a coloured dot and a state word read
 * from Lang. The bottom half holds the elapsed time in a larger bold font. LastUpdateTime and
 * RecPaused only repaint when their value changes. The state text is fetched at control creation
 * and whenever RecPaused changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// Recording status on the recording toolbar: the state ("Recording" or "Paused", with a red
    /// or grey dot) above the recorded time as hh:mm:ss.
    /// </summary>
    public class RecStatusCtrl : Control
    {
        private static readonly Color recordingColor = Color.FromArgb(232, 60, 44);
        private static readonly Color pausedColor = Color.FromArgb(153, 153, 153);

        /// <summary>
        /// -1 means nothing recorded yet; OnPaint treats any negative value as zero seconds.
        /// </summary>
        private long lastUpdateTime = -1;
        private bool recPaused;
        private string statusText = "";

        public RecStatusCtrl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, false);
        }

        /// <summary>
        /// Recorded time in milliseconds; below 0 (nothing recorded yet) shows 00:00:00.
        /// </summary>
        [DefaultValue(-1L)]
        public long LastUpdateTime
        {
            get { return lastUpdateTime; }
            set
            {
                if (lastUpdateTime != value)
                {
                    lastUpdateTime = value;
                    Invalidate();
                }
            }
        }

        [DefaultValue(false)]
        public bool RecPaused
        {
            get { return recPaused; }
            set
            {
                if (recPaused != value)
                {
                    recPaused = value;
                    UpdateStatusText();
                }
            }
        }

        /// <summary>
        /// Reads the state text again in the current language.
        /// </summary>
        public void UpdateStatusText()
        {
            // Called again from outside after a language switch, since the text is cached in
            // statusText rather than read on each paint.
            statusText = recPaused ? Lang.Get("RecordPaused") : Lang.Get("OptionsRecording");
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // The top half holds the dot and state text, the bottom half the time.
            int half = Height / 2;
            int dot = Math.Max(6, DpiHelper.GetScaledValue(8, ScaleXY.X));
            Size textSize = TextRenderer.MeasureText(statusText, Font);
            int gap = DpiHelper.GetScaledValue(4, ScaleXY.X);
            // Dot, gap and text are centred together. Example: Width 120, dot 8, gap 4 and text 60
            // give left = 24. Content wider than the control starts at 0.
            int left = Math.Max(0, (Width - dot - gap - textSize.Width) / 2);
            using (Brush brush = new SolidBrush(recPaused ? pausedColor : recordingColor))
            {
                // (half - dot) / 2 centres the dot vertically within the top half.
                g.FillEllipse(brush, new Rectangle(left, (half - dot) / 2, dot, dot));
            }
            TextRenderer.DrawText(g, statusText, Font, new Rectangle(left + dot + gap, 0, Math.Max(0, Width - left - dot - gap), half), ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);

            long seconds = lastUpdateTime < 0 ? 0 : lastUpdateTime / 1000;
            // Example: 3725000 ms is 3725 s, shown as 01:02:05. Hours are not wrapped, so 90000 s
            // shows 25:00:00.
            string time = string.Format("{0:d2}:{1:d2}:{2:d2}", seconds / 3600, (seconds / 60) % 60, seconds % 60);
            // The bold font, 1.4 times the control's size, is created and disposed on every paint.
            using (Font timeFont = new Font(Font.FontFamily, Font.Size * 1.4F, FontStyle.Bold, Font.Unit))
            {
                TextRenderer.DrawText(g, time, timeFont, new Rectangle(0, half, Width, Height - half), ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // statusText starts as "", so the state word first appears once the control is
            // created.
            UpdateStatusText();
        }
    }
}
