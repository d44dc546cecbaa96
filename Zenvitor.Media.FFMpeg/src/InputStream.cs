using System;
using System.Collections.Generic;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// One stream of an input file (ffmpeg.h InputStream). dts/pts and their predictions are in
    /// AV_TIME_BASE (microseconds); long.MinValue is AV_NOPTS_VALUE.
    /// </summary>
    public class InputStream
    {
        public delegate void HWAccelUninitCallback(IntPtr s);
        public delegate int HWAccelGetBufferCallback(ref AVCodecContext s, ref AVFrame frame, int flags);
        public delegate int HWAccelRetrieveDataCallback(IntPtr s, ref AVFrame frame);

        /// <summary>
        /// Subtitle-to-video state: the BGRA canvas pushed into the filter graph.
        /// </summary>
        public class Sub2Video
        {
            public long last_pts;
            public long end_pts;
            public IntPtr frame = IntPtr.Zero;  // AVFrame *
            public int w, h;
        }

        /// <summary>
        /// The subtitle held back one step when fix_sub_duration is set.
        /// </summary>
        public class PrevSub
        {
            public int got_output;
            public int ret;
            public AVSubtitle subtitle;
        }

        public int file_index = 0;
        /// <summary>
        /// Copy of the native stream, read when the input was opened.
        /// </summary>
        public AVStream st;
        /// <summary>
        /// Native AVStream * of st.
        /// </summary>
        public IntPtr st_ptr = IntPtr.Zero;
        public int discard = 1;                 // true if stream data should be discarded
        public int decoding_needed = 0;         // non zero if the packets must be decoded in 'raw_fifo'
        public IntPtr dec_ctx = IntPtr.Zero;    // AVCodecContext *
        public IntPtr dec = IntPtr.Zero;        // AVCodec *
        public IntPtr decoded_frame = IntPtr.Zero;
        public IntPtr filter_frame = IntPtr.Zero;

        public long start = 0;                  // time when read started
        public long next_dts = long.MinValue;
        public long dts = 0;
        public long next_pts = long.MinValue;
        public long pts = 0;
        public int wrap_correction_done = 0;

        public long filter_in_rescale_delta_last = long.MinValue;

        public double ts_scale = 1.0;
        public int saw_first_ts = 0;
        public int showed_multi_packet_warning = 0;
        public IntPtr decoder_opts = IntPtr.Zero;   // AVDictionary *
        public AVRational framerate;            // framerate forced with -r
        public int top_field_first = -1;

        public int resample_height;
        public int resample_width;
        public int resample_pix_fmt;

        public int resample_sample_fmt;
        public int resample_sample_rate;
        public int resample_channels;
        public ulong resample_channel_layout;

        public int fix_sub_duration = 0;
        public PrevSub prev_sub = new PrevSub();

        public Sub2Video sub2video = new Sub2Video();

        public List<InputFilter> filters = new List<InputFilter>();
        public int nb_filters = 0;

        public int reinit_filters = -1;

        /* hwaccel options */
        public HWAccelID hwaccel_id = HWAccelID.HWACCEL_NONE;
        public string hwaccel_device = null;

        /* hwaccel context */
        public HWAccelID active_hwaccel_id = HWAccelID.HWACCEL_NONE;
        public HWAccelUninitCallback hwaccel_uninit = null;
        public HWAccelGetBufferCallback hwaccel_get_buffer = null;
        public HWAccelRetrieveDataCallback hwaccel_retrieve_data = null;
        public AVPixelFormat hwaccel_pix_fmt = AVPixelFormat.AV_PIX_FMT_NONE;
        public AVPixelFormat hwaccel_retrieved_pix_fmt = AVPixelFormat.AV_PIX_FMT_NONE;

        /* stats */
        public ulong data_size = 0;             // combined size of all the packets read
        public ulong nb_packets = 0;            // number of packets successfully read for this stream
        public ulong frames_decoded = 0;
        public ulong samples_decoded = 0;
    }
}
