using System.Drawing;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// Paint laid over something drawn to make it look disabled: a half-transparent white.
    /// </summary>
    public static class DisableMask
    {
        /// <summary>
        /// Shared brush: callers must not dispose it.
        /// </summary>
        public static readonly Brush DisabledMaskBrush = new SolidBrush(Color.FromArgb(160, Color.White));
    }
}
