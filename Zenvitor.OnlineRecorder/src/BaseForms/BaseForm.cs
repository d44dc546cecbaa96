using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.BaseForms
{
    /// <summary>
    /// Root of the program's forms. DoClose closes the form from code; with DisableUserClose set,
    /// every other close (Alt+F4, the window manager's close) is cancelled.
    /// </summary>
    public class BaseForm : Form
    {
        private bool closingByCode;

        /// <summary>
        /// When true, only DoClose closes the form.
        /// </summary>
        [DefaultValue(false)]
        public bool DisableUserClose { get; set; }

        /// <summary>
        /// True while the form is being shown in the designer rather than run.
        /// </summary>
        protected bool InDesigner
        {
            get { return DesignMode || LicenseManager.UsageMode == LicenseUsageMode.Designtime; }
        }

        /// <summary>
        /// Closes the form even when DisableUserClose is set. Called from another thread, the close
        /// is posted to the form's thread. A disposed form is left alone.
        /// </summary>
        public void DoClose()
        {
            if (IsDisposed)
            {
                return;
            }

            if (InvokeRequired)
            {
                BeginInvoke((Action)DoClose);
                return;
            }

            closingByCode = true;
            try
            {
                Close();
            }
            finally
            {
                // A handler that cancelled the close leaves the form open; the next user close is
                // then refused again.
                closingByCode = false;
            }
        }

        /// <summary>
        /// Turns double buffering of the whole form on or off, so owner-drawn forms do not flicker.
        /// </summary>
        protected void SetDoubleBuffer(bool enable)
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, enable);
            DoubleBuffered = enable;
            UpdateStyles();
        }

        /// <summary>
        /// Cancels the close before subclasses see it, so their OnClosing finds e.Cancel set and
        /// skips its cleanup. Where the close reason is known, only a user's close is refused (not
        /// the application or the system ending).
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            FormClosingEventArgs closingArgs = e as FormClosingEventArgs;
            bool byUser = closingArgs == null || closingArgs.CloseReason == CloseReason.UserClosing;
            // A dialog's DialogResult closes it (Mono reports that close as the user's).
            if (DisableUserClose && !closingByCode && byUser && !(Modal && DialogResult != DialogResult.None))
            {
                e.Cancel = true;
            }
            base.OnClosing(e);
        }
    }
}
