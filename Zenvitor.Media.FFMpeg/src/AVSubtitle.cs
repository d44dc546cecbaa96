using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// FFmpeg 5.1's AVSubtitle (libavcodec/avcodec.h). rects points to num_rects pointers to
    /// AVSubtitleRect.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AVSubtitle
    {
        public ushort format; /* 0 = graphics */
        public uint start_display_time; /* relative to packet pts, in ms */
        public uint end_display_time; /* relative to packet pts, in ms */
        public uint num_rects;
        public IntPtr /*AVSubtitleRect ***/ rects;
        public long pts;    ///< Same as packet pts, in AV_TIME_BASE
    }
}
