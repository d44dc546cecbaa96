using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// FFmpeg 5.1's AVFrame (libavutil/frame.h), field by field up to channels, the last field the
    /// code reads. Frames are allocated natively (av_frame_alloc) and copied in and out with
    /// Marshal.PtrToStructure/StructureToPtr; the native frame is longer than this head, and the
    /// fields past it are left untouched by StructureToPtr.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AVFrame
    {
        /// <summary>
        /// pointer to the picture/channel planes (AV_NUM_DATA_POINTERS = 8)
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public IntPtr[] data;

        /// <summary>
        /// For video, size in bytes of each picture line; for audio, size in bytes of each plane.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] linesize;

        public IntPtr/*uint8_t ***/ extended_data; ///< pointers to the data planes/channels

        public int width, height;   ///< video frame size
        public int nb_samples;      ///< number of audio samples (per channel) described by this frame
        public int format;          ///< AVPixelFormat for video, AVSampleFormat for audio, -1 if unset
        public int key_frame;       ///< 1 -> keyframe, 0-> not
        public AVPictureType pict_type;
        public AVRational sample_aspect_ratio;
        public long pts;            ///< Presentation timestamp in time_base units
        public long pkt_dts;        ///< DTS copied from the AVPacket that triggered returning this frame
        public AVRational time_base;
        public int coded_picture_number;
        public int display_picture_number;
        public int quality;         ///< quality (between 1 (good) and FF_LAMBDA_MAX (bad))
        public IntPtr/*void **/ opaque;
        public int repeat_pict;
        public int interlaced_frame; ///< The content of the picture is interlaced.
        public int top_field_first;  ///< If the content is interlaced, is top field displayed first.
        public int palette_has_changed;
        public long reordered_opaque;
        public int sample_rate;      ///< Sample rate of the audio data.
        public ulong channel_layout; ///< Channel layout of the audio data (deprecated in 5.1, still filled).

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public IntPtr[]/*AVBufferRef *[8]*/ buf;
        public IntPtr/*AVBufferRef ***/ extended_buf;
        public int nb_extended_buf;
        public IntPtr/*AVFrameSideData ***/ side_data;
        public int nb_side_data;
        public int flags;
        public int/*enum AVColorRange*/ color_range;
        public int/*enum AVColorPrimaries*/ color_primaries;
        public int/*enum AVColorTransferCharacteristic*/ color_trc;
        public int/*enum AVColorSpace*/ colorspace;
        public int/*enum AVChromaLocation*/ chroma_location;
        public long best_effort_timestamp; ///< frame timestamp estimated using various heuristics, in stream time base
        public long pkt_pos;               ///< reordered pos from the last AVPacket that has been input into the decoder
        public long pkt_duration;
        public IntPtr/*AVDictionary **/ metadata;
        public int decode_error_flags;
        public int channels;               ///< number of audio channels (deprecated in 5.1, still filled)

        /// <summary>
        /// FFmpeg 5.1 has no pkt_pts any more; decoders put the packet's pts into pts, so this
        /// reads and writes pts.
        /// </summary>
        public long pkt_pts
        {
            get { return pts; }
            set { pts = value; }
        }
    }
}
