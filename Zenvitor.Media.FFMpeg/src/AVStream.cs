using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// FFmpeg 5.1's AVStream (avformat.h), the whole public struct. Callers copy it out with
    /// PtrToStructure and back with StructureToPtr. The offsets are fixed so that attached_pic
    /// (an AVPacket) cannot shift the fields after it; they are the same on x86-64 and arm64.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 224)]
    public struct AVStream
    {
        [FieldOffset(0)] public int index;          ///< stream index in AVFormatContext
        [FieldOffset(4)] public int id;             ///< format-specific stream ID
        [FieldOffset(8)] public IntPtr priv_data;
        [FieldOffset(16)] public AVRational time_base;  ///< unit of the stream's timestamps
        [FieldOffset(24)] public long start_time;   ///< pts of the first frame in time_base units, AV_NOPTS_VALUE if unknown
        [FieldOffset(32)] public long duration;
        [FieldOffset(40)] public long nb_frames;    ///< number of frames in this stream if known or 0
        [FieldOffset(48)] public int disposition;   ///< AV_DISPOSITION_* bit field
        [FieldOffset(52)] public AVDiscard discard; ///< which packets can be discarded at will and do not need to be demuxed
        [FieldOffset(56)] public AVRational sample_aspect_ratio;
        [FieldOffset(64)] public IntPtr metadata;   ///< AVDictionary *
        [FieldOffset(72)] public AVRational avg_frame_rate;
        [FieldOffset(80)] public AVPacket attached_pic; ///< the cover picture of an AV_DISPOSITION_ATTACHED_PIC stream
        [FieldOffset(184)] public IntPtr side_data; ///< AVPacketSideData *, stream-wide side data
        [FieldOffset(192)] public int nb_side_data;
        [FieldOffset(196)] public int event_flags;
        [FieldOffset(200)] public AVRational r_frame_rate; ///< lowest frame rate in which all timestamps can be represented exactly
        [FieldOffset(208)] public IntPtr codecpar;  ///< AVCodecParameters *
        [FieldOffset(216)] public int pts_wrap_bits; ///< number of bits in timestamps, for wrapping control

        /// <summary>
        /// FFmpeg 5.1 dropped AVStream.codec. This gives a codec context made once per stream
        /// from codecpar, with the time base and frame rate the old demuxer set, and kept until
        /// the stream's format context is closed or freed. For an output stream, whatever the
        /// caller puts into it goes into codecpar when avformat_write_header is called.
        /// </summary>
        public IntPtr codec
        {
            get { return AVFormatDll.stream_codec(this); }
        }

        /// <summary>
        /// FFmpeg 5.1 keeps cur_dts inside the library. For an output stream this is the
        /// muxer's timestamp at the end of the last packet written (av_stream_get_end_pts),
        /// and 0 before anything has been written, as the old cur_dts of an output stream
        /// started at 0.
        /// </summary>
        public long cur_dts
        {
            get
            {
                IntPtr st = AVFormatDll.stream_pointer(IntPtr.Zero, this);
                long pts = st == IntPtr.Zero ? long.MinValue : AVFormatDll.av_stream_get_end_pts(st);
                return pts == long.MinValue ? 0 : pts;
            }
        }

        /// <summary>
        /// FFmpeg 5.1 keeps first_dts inside the library. The demuxer sets a stream's start time
        /// from its first timestamps, so the first dts counts as known (not AV_NOPTS_VALUE)
        /// exactly when start_time is.
        /// </summary>
        public long first_dts
        {
            get { return start_time; }
        }
    }
}
