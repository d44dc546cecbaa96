using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// FFmpeg 5.1's AVOutputFormat up to codec_tag. Only read from native memory.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AVOutputFormat
    {
        /// <summary>
        /// Fields stay in native order. Only the part up to codec_tag is mapped, so nothing after
        /// it may be read through this struct.
        /// </summary>
        public IntPtr name;         ///< const char *
        public IntPtr long_name;    ///< const char *
        public IntPtr mime_type;
        public IntPtr extensions;   ///< comma-separated filename extensions
        public AVCodecID audio_codec;    ///< default audio codec
        public AVCodecID video_codec;    ///< default video codec
        public AVCodecID subtitle_codec; ///< default subtitle codec
        public int flags;           ///< AVFMT_NOFILE, AVFMT_GLOBALHEADER, ...
        public IntPtr codec_tag;    ///< const struct AVCodecTag * const *, for av_codec_get_id/av_codec_get_tag2
    }
}
