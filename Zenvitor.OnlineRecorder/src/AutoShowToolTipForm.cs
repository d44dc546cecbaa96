/*
 * A popup that waits for callers to start one of its two one-second timers. StartShow waits a
 * single tick and then raises OnShowTime, so the caller decides how to show the form. StartHide
 * counts ticks up to HideDelay, then hides the form, and also closes it when CloseOnHided is set.
 * With CanMouseOperate set, keeping the pointer over the form holds it open. Closing stops both
 * timers, so no tick fires afterwards.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder
{
    public partial class AutoShowToolTipForm : NoActivePopupFrameForm
    {
        public int ShowDelay { get; set; } = 2;
        public int HideDelay { get; set; } = 3;
        private int hideTicks;

        public bool CloseOnHided { get; set; }
        public bool CanMouseOperate { get; set; } // 可否用鼠标操作

        public event Action OnShowTime = delegate { };


        public AutoShowToolTipForm()
        {
            InitializeComponent();
        }
        
        public void StartShow()
        {
            this.showTimer.Start();
        }

        public void StartHide()
        {
            // Resetting the count gives the full delay on each call; with HideDelay 3, the form
            // hides on the third one-second tick.
            this.hideTicks = 0;
            this.hideTimer.Start();
        }

        public void DirectHide()
        {
            // Only the show timer is stopped here; a hide countdown already running keeps ticking.
            this.showTimer.Stop();
            if (this.Visible)
            {
                this.Hide();
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (!e.Cancel)
            {
                this.showTimer.Stop();
                this.hideTimer.Stop();
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            if (CanMouseOperate)
            {
                this.hideTimer.Stop();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // The timer restarts without resetting hideTicks, so the hide comes after the
            // remaining ticks, not a fresh delay.
            if (CanMouseOperate)
            {
                this.hideTimer.Start();
            }
        }

        private void hideTimer_Tick(object sender, EventArgs e)
        {
            // While the pointer is inside Bounds, the tick is ignored and not counted, even if
            // OnMouseLeave has already restarted the timer.
            if (CanMouseOperate && Bounds.Contains(MousePosition))
            {
                return;
            }
            if (++this.hideTicks < this.HideDelay)
            {
                return;
            }
                this.hideTimer.Stop();
                this.Hide();
                if (this.CloseOnHided)
                {
                    this.DoClose();
                }
        }

        private void showTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first, so each StartShow raises OnShowTime only once.
            this.showTimer.Stop();
            OnShowTime();
        }
    }
}
