using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// Panel that, while EnableAutoShowHide is on, hides itself once the pointer has stayed off it
    /// for two seconds after AutoShow showed it (the player's bottom bar in full screen).
    /// </summary>
    public class AutoHidePanel : Panel
    {
        private const int HIDE_AFTER_MS = 2000;

        private readonly Timer hideTimer = new Timer { Interval = 250 };
        private bool enableAutoShowHide;
        private DateTime pointerLastInside = DateTime.Now;

        public AutoHidePanel()
        {
            hideTimer.Tick += OnHideTimerTick;
        }

        [DefaultValue(false)]
        public bool EnableAutoShowHide
        {
            get { return enableAutoShowHide; }
            set
            {
                enableAutoShowHide = value;
                if (!enableAutoShowHide)
                {
                    hideTimer.Stop();
                }
            }
        }

        /// <summary>
        /// Shows (true) or hides (false) the panel. Shown with EnableAutoShowHide on, it starts
        /// watching the pointer to hide again.
        /// </summary>
        public void AutoShow(bool show)
        {
            if (show)
            {
                pointerLastInside = DateTime.Now;
                Visible = true;
                BringToFront();
                if (enableAutoShowHide)
                {
                    hideTimer.Start();
                }
            }
            else
            {
                hideTimer.Stop();
                Visible = false;
            }
        }

        private void OnHideTimerTick(object sender, EventArgs e)
        {
            if (!enableAutoShowHide || !Visible)
            {
                hideTimer.Stop();
                return;
            }
            if (IsHandleCreated && new Rectangle(PointToScreen(Point.Empty), Size).Contains(MousePosition))
            {
                pointerLastInside = DateTime.Now;
            }
            else if ((DateTime.Now - pointerLastInside).TotalMilliseconds >= HIDE_AFTER_MS)
            {
                AutoShow(false);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                hideTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
