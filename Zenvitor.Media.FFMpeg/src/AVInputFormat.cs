using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// FFmpeg 5.1's AVInputFormat up to read_seek. Only read from native memory, never written.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AVInputFormat
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int ReadSeek(IntPtr s, int stream_index, long timestamp, int flags);

        public IntPtr name;         ///< const char *, short name of the format
        public IntPtr long_name;    ///< const char *, descriptive name
        public int flags;           ///< AVFMT_NOFILE, AVFMT_TS_DISCONT, ...
        public IntPtr extensions;
        public IntPtr codec_tag;    ///< const struct AVCodecTag * const *
        public IntPtr priv_class;
        public IntPtr mime_type;
        public int raw_codec_id;
        public int priv_data_size;
        public int flags_internal;
        public IntPtr read_probe;
        public IntPtr read_header;
        public IntPtr read_packet;
        public IntPtr read_close;

        /// <summary>
        /// Null when the demuxer has no timestamp seek of its own.
        /// </summary>
        public ReadSeek read_seek;
    }
}
