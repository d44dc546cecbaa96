using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Helpers for forms and controls: running a callback on the control's thread when the call
    /// comes from another one (the recorder raises its events on its own threads), topmost outside
    /// the debugger, and a test of whether the pointer is over a control.
    /// </summary>
    public static class FormExtensions
    {
        /// <summary>
        /// Runs callback on the control's thread and waits for it. A control already disposed, or
        /// disposed while the call is on its way, is skipped.
        /// </summary>
        public static void SafeInvokeCallback(this Control control, Action callback)
        {
            if (control == null || callback == null || control.IsDisposed)
            {
                return;
            }
            try
            {
                if (control.InvokeRequired)
                {
                    control.Invoke(callback);
                }
                else
                {
                    callback();
                }
            }
            catch (ObjectDisposedException) when (control.IsDisposed)
            {
            }
            catch (InvalidOperationException) when (control.IsDisposed || !control.IsHandleCreated)
            {
            }
        }

        /// <summary>
        /// Posts callback to the control's thread and returns at once; on that thread already, the
        /// callback still runs later, from the message loop. Skipped like SafeInvokeCallback.
        /// </summary>
        public static void SafeBeginInvokeCallback(this Control control, Action callback)
        {
            if (control == null || callback == null || control.IsDisposed)
            {
                return;
            }
            if (!control.IsHandleCreated)
            {
                // Without a window there is no message queue to post to.
                control.SafeInvokeCallback(callback);
                return;
            }
            try
            {
                control.BeginInvoke(callback);
            }
            catch (ObjectDisposedException) when (control.IsDisposed)
            {
            }
            catch (InvalidOperationException) when (control.IsDisposed || !control.IsHandleCreated)
            {
            }
        }

        /// <summary>
        /// Makes the form topmost, except under a debugger, where a topmost window would cover the
        /// debugger's own windows.
        /// </summary>
        public static void SetTopmostNotDebug(this Form form)
        {
            if (!Debugger.IsAttached)
            {
                form.TopMost = true;
            }
        }

        /// <summary>
        /// True when the control is shown and the mouse pointer is inside its bounds.
        /// </summary>
        public static bool MouseInMe(this Control control)
        {
            if (control == null || control.IsDisposed || !control.Visible || !control.IsHandleCreated)
            {
                return false;
            }
            Rectangle bounds = new Rectangle(control.PointToScreen(Point.Empty), control.Size);
            return bounds.Contains(Control.MousePosition);
        }
    }
}
