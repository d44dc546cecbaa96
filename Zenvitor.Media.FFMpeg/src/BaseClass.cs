using System;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// Common base of the converter (VideoConvert) and the player (VideoPlayClass). It holds the
    /// option dictionaries that cmdutils.c keeps as globals (filled by CMDUtils.init_opts and
    /// FFmpegOption.opt_default, freed by CMDUtils.uninit_opts), so each converter or player
    /// instance has its own set. The two events are hidden with new by VideoPlayClass.
    /// </summary>
    public class BaseClass
    {
        public event VideoConvertProgressEventHandler VideoPlayProgressEvent;

        public event EventHandler PlayerCloseEvent;

        /// <summary>
        /// SwsContext used only as an option holder (sws_flags), as in cmdutils.c.
        /// </summary>
        public IntPtr sws_opts = IntPtr.Zero;
        public IntPtr swr_opts = IntPtr.Zero;
        public IntPtr format_opts = IntPtr.Zero;
        public IntPtr codec_opts = IntPtr.Zero;
        public IntPtr resample_opts = IntPtr.Zero;
    }
}
