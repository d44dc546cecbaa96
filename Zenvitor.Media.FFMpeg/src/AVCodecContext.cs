using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// FFmpeg 5.1's AVCodecContext (libavcodec/avcodec.h), field by field up to pkt_timebase
    /// (initial_padding is the last one the converter uses; the stream contexts set the next). The native struct goes on past it, so this one is only ever
    /// read with PtrToStructure and written back with StructureToPtr over a native context; it
    /// holds no marshalled reference types.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AVCodecContext
    {
        /// <summary>
        /// Fields must stay in the native order and size; adding, dropping or resizing one shifts
        /// the offset of every field after it.
        /// </summary>
        public IntPtr /*const AVClass **/ av_class;
        public int log_level_offset;

        public AVMediaType codec_type;
        public IntPtr /*const AVCodec **/ codec;
        public AVCodecID codec_id;
        public uint codec_tag;

        public IntPtr /*void **/ priv_data;
        public IntPtr /*AVCodecInternal **/ @internal;
        public IntPtr /*void **/ opaque;

        public long bit_rate;
        public int bit_rate_tolerance;
        public int global_quality;
        public int compression_level;
        public int flags;
        public int flags2;

        public IntPtr /*uint8_t **/ extradata;
        public int extradata_size;

        public AVRational time_base;
        public int ticks_per_frame;
        public int delay;

        /* video only */
        public int width, height;
        public int coded_width, coded_height;
        public int gop_size;
        public AVPixelFormat pix_fmt;
        public IntPtr /*draw_horiz_band callback*/ draw_horiz_band;
        public IntPtr /*get_format callback*/ get_format;
        public int max_b_frames;
        public float b_quant_factor;
        public float b_quant_offset;
        public int has_b_frames;
        public float i_quant_factor;
        public float i_quant_offset;
        public float lumi_masking;
        public float temporal_cplx_masking;
        public float spatial_cplx_masking;
        public float p_masking;
        public float dark_masking;
        public int slice_count;
        public IntPtr /*int **/ slice_offset;
        public AVRational sample_aspect_ratio;
        public int me_cmp;
        public int me_sub_cmp;
        public int mb_cmp;
        public int ildct_cmp;
        public int dia_size;
        public int last_predictor_count;
        public int me_pre_cmp;
        public int pre_dia_size;
        public int me_subpel_quality;
        public int me_range;
        public int slice_flags;
        public int mb_decision;
        public IntPtr /*uint16_t **/ intra_matrix;
        public IntPtr /*uint16_t **/ inter_matrix;
        public int intra_dc_precision;
        public int skip_top;
        public int skip_bottom;
        public int mb_lmin;
        public int mb_lmax;
        public int bidir_refine;
        public int keyint_min;
        public int refs;
        public int mv0_threshold;
        public int /*enum AVColorPrimaries*/ color_primaries;
        public int /*enum AVColorTransferCharacteristic*/ color_trc;
        public int /*enum AVColorSpace*/ colorspace;
        public int /*enum AVColorRange*/ color_range;
        public int /*enum AVChromaLocation*/ chroma_sample_location;
        public int slices;
        public AVFieldOrder field_order;

        /* audio only */
        public int sample_rate;
        public int channels;
        public AVSampleFormat sample_fmt;
        public int frame_size;
        public int frame_number;
        public int block_align;
        public int cutoff;
        public ulong channel_layout;
        public ulong request_channel_layout;
        public int /*enum AVAudioServiceType*/ audio_service_type;
        public AVSampleFormat request_sample_fmt;
        public IntPtr /*get_buffer2 callback*/ get_buffer2;

        /* encoding parameters */
        public float qcompress;
        public float qblur;
        public int qmin;
        public int qmax;
        public int max_qdiff;
        public int rc_buffer_size;
        public int rc_override_count;
        public IntPtr /*RcOverride **/ rc_override;
        public long rc_max_rate;
        public long rc_min_rate;
        public float rc_max_available_vbv_use;
        public float rc_min_vbv_overflow_use;
        public int rc_initial_buffer_occupancy;
        public int trellis;
        public IntPtr /*char **/ stats_out;
        public IntPtr /*char **/ stats_in;
        public int workaround_bugs;
        public int strict_std_compliance;
        public int error_concealment;
        public int debug;
        public int err_recognition;
        public long reordered_opaque;
        public IntPtr /*const AVHWAccel **/ hwaccel;
        public IntPtr /*void **/ hwaccel_context;
        /// <summary>uint64_t error[AV_NUM_DATA_POINTERS], kept as eight plain fields.</summary>
        public ulong error0, error1, error2, error3, error4, error5, error6, error7;
        public int dct_algo;
        public int idct_algo;
        public int bits_per_coded_sample;
        public int bits_per_raw_sample;
        public int lowres;
        public int thread_count;
        public int thread_type;
        public int active_thread_type;
        public int thread_safe_callbacks;
        public IntPtr /*execute callback*/ execute;
        public IntPtr /*execute2 callback*/ execute2;
        public int nsse_weight;
        public int profile;
        public int level;
        public AVDiscard skip_loop_filter;
        public AVDiscard skip_idct;
        public AVDiscard skip_frame;
        public IntPtr /*uint8_t **/ subtitle_header;
        public int subtitle_header_size;
        public int initial_padding;
        public AVRational framerate;
        public AVPixelFormat sw_pix_fmt;
        /// <summary>
        /// The time base of the packets given to a decoder (the stream's); decoded timestamps are
        /// in it.
        /// </summary>
        public AVRational pkt_timebase;

        /// <summary>
        /// Shared by every copy of the struct. A copy of a context keeps the same internal pointer,
        /// so the frame is kept here, keyed by that pointer, and not in the struct.
        /// </summary>
        static readonly Dictionary<IntPtr, IntPtr> coded_frames = new Dictionary<IntPtr, IntPtr>();

        /// <summary>
        /// 5.1 encoders keep no coded_frame. This gives each opened context (told apart by its
        /// internal pointer) one frame of its own that callers may read and write, made on first
        /// use and freed by AVCodecDll.avcodec_close / avcodec_free_context.
        /// </summary>
        public IntPtr coded_frame
        {
            get
            {
                // The getter and free_coded_frame may run on different threads, and Dictionary is
                // not thread-safe.
                lock (coded_frames)
                {
                    IntPtr frame;
                    // Every context whose internal pointer is zero maps to the same entry.
                    if (!coded_frames.TryGetValue(@internal, out frame))
                    {
                        frame = AVCodecDll.avcodec_alloc_frame();
                        coded_frames[@internal] = frame;
                    }
                    return frame;
                }
            }
        }

        internal static void free_coded_frame(IntPtr avctx)
        {
            if (avctx == IntPtr.Zero)
                return;
            // The whole struct is marshalled only to read @internal.
            IntPtr key = ((AVCodecContext)Marshal.PtrToStructure(avctx, typeof(AVCodecContext))).@internal;
            lock (coded_frames)
            {
                IntPtr frame;
                if (coded_frames.TryGetValue(key, out frame))
                {
                    // The entry is removed before the frame is freed, so a later coded_frame call
                    // makes a new frame and never returns the freed one.
                    coded_frames.Remove(key);
                    AVCodecDll.avcodec_free_frame(ref frame);
                }
            }
        }
    }
}
