using System;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// One stream of an output file (ffmpeg.h OutputStream). sync_opts and first_pts are in the
    /// encoder time base.
    /// </summary>
    public class OutputStream
    {
        public int file_index = 0;              // file index
        public int index = 0;                   // stream index in the output file
        public int source_index = -1;           // InputStream index
        public IntPtr st = IntPtr.Zero;         // AVStream * in the output file
        public int encoding_needed = 0;         // true if encoding needed for this stream
        public long frame_number = 0;
        /* input pts and corresponding output pts for A/V sync */
        public long sync_opts = 0;              // output frame counter, could be changed to some true timestamp
        public long first_pts = 0;
        /* dts of the last packet sent to the muxer */
        public long last_mux_dts = long.MinValue;
        public IntPtr bitstream_filters = IntPtr.Zero;  // AVBitStreamFilterContext *
        public IntPtr enc_ctx = IntPtr.Zero;    // AVCodecContext *
        public IntPtr enc = IntPtr.Zero;        // AVCodec *
        /// <summary>
        /// Set once enc has been chosen, so transcode_init does not look it up again.
        /// </summary>
        public bool benc = false;
        public long max_frames = long.MaxValue;
        public IntPtr filtered_frame = IntPtr.Zero;

        /* video only */
        public AVRational frame_rate;
        public int force_fps = 0;
        public int top_field_first = -1;

        public AVRational frame_aspect_ratio;

        /* forced key frames */
        public long[] forced_kf_pts = null;
        public int forced_kf_count = 0;
        public int forced_kf_index = 0;
        public string forced_keyframes = null;
        public IntPtr forced_keyframes_pexpr = IntPtr.Zero; // AVExpr *
        public double[] forced_keyframes_expr_const_values = new double[5];

        /* audio only */
        public int[] audio_channels_map = null; // list of the channels id to pick from the source stream
        public int audio_channels_mapped = 0;   // number of channels in audio_channels_map

        public string logfile_prefix = null;

        public OutputFilter filter = null;
        public string avfilter = null;          // -vf / -af description for a simple graph

        public IntPtr encoder_opts = IntPtr.Zero;   // AVDictionary *
        public IntPtr swr_opts = IntPtr.Zero;
        public IntPtr resample_opts = IntPtr.Zero;
        public string apad = null;
        public OSTFinished finished = 0;        // no more packets should be written for this stream
        public int unavailable = 0;             // true if the stream is unavailable (possibly temporarily)
        public int stream_copy = 0;
        public string attachment_filename = null;
        public int copy_initial_nonkeyframes = 0;
        public int copy_prior_start = -1;

        public IntPtr parser = IntPtr.Zero;     // AVCodecParserContext *

        /* stats */
        public ulong data_size = 0;             // combined size of all the packets written
        public ulong packets_written = 0;       // number of packets send to the muxer
        public ulong frames_encoded = 0;
        public ulong samples_encoded = 0;

        /// <summary>
        /// Output settings of this stream from the command line: -s, -pix_fmt, -ar and
        /// -channel_layout. The filter graph ends in a scale/format/aresample chain that gives
        /// them to the encoder. Zero, NONE or null means "as it comes from the filters".
        /// </summary>
        public int width = 0;
        public int height = 0;
        public AVPixelFormat pix_fmt = AVPixelFormat.AV_PIX_FMT_NONE;
        public int sample_rate = 0;
        public ulong channel_layout = 0;
    }
}
