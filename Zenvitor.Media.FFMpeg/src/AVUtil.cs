using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// libavutil for FFmpeg 5.1: every entry point loads avutil-54.dll. The constants the converter
    /// and player read from here (some of them are libavcodec, libavformat or libavfilter values)
    /// carry 5.1's values. Macros and inline functions of the headers are written in C#, and the
    /// few functions 5.1 dropped are small members over what replaced them.
    /// </summary>
    public static class AVUtil
    {
        const string nativeLibName = "avutil-54.dll";

        #region constants

        /// <summary>
        /// Undefined timestamp value (INT64_MIN).
        /// </summary>
        public const long AV_NOPTS_VALUE = long.MinValue;

        /// <summary>
        /// Internal time base, in microseconds.
        /// </summary>
        public const int AV_TIME_BASE = 1000000;

        public const int EINVAL = 22;
        const int EAGAIN = 11;
        const int ENOMEM = 12;

        /// <summary>
        /// Largest error text av_strerror writes (AV_ERROR_MAX_STRING_SIZE).
        /// </summary>
        const int AV_ERROR_MAX_STRING_SIZE = 64;

        /// <summary>
        /// Padding that must follow input bitstreams and extradata (5.1's AV_INPUT_BUFFER_PADDING_SIZE).
        /// </summary>
        public const int FF_INPUT_BUFFER_PADDING_SIZE = 64;

        // libavformat AVOutputFormat/AVInputFormat flags. RAWPICTURE is gone in 5.1: its bit is
        // unused there, so no 5.1 muxer has it.
        public const int AVFMT_RAWPICTURE = 0x0020;
        public const int AVFMT_NOTIMESTAMPS = 0x0080;
        public const int AVFMT_VARIABLE_FPS = 0x0400;
        public const int AVFMT_NOSTREAMS = 0x1000;
        public const int AVFMT_TS_NONSTRICT = 0x20000;

        // libavfilter buffersink / buffersrc flags
        public const int AV_BUFFERSINK_FLAG_NO_REQUEST = 2;
        public const int AV_BUFFERSRC_FLAG_PUSH = 4;
        public const int AV_BUFFERSRC_FLAG_KEEP_REF = 8;

        // libavcodec AVCodec.capabilities
        public const int AV_CODEC_CAP_DELAY = 1 << 5;
        public const int AV_CODEC_CAP_SUBFRAMES = 1 << 8;
        public const int AV_CODEC_CAP_PARAM_CHANGE = 1 << 14;
        public const int AV_CODEC_CAP_VARIABLE_FRAME_SIZE = 1 << 16;

        // libavcodec AVCodecContext.flags
        public const int AV_CODEC_FLAG_INTERLACED_DCT = 1 << 18;
        public const int AV_CODEC_FLAG_BITEXACT = 1 << 23;
        public const int AV_CODEC_FLAG_INTERLACED_ME = 1 << 29;

        public const int AV_PKT_FLAG_KEY = 0x0001;          ///< The packet contains a keyframe
        public const int AV_DISPOSITION_DEFAULT = 0x0001;   ///< AVStream.disposition

        public const int AV_DICT_IGNORE_SUFFIX = 2;         ///< Return first entry in a dictionary whose first part corresponds to the search key
        const int AV_DICT_DONT_STRDUP_KEY = 4;
        const int AV_DICT_DONT_STRDUP_VAL = 8;

        public const int AV_LOG_VERBOSE = 40;

        public const int AV_PIX_FMT_FLAG_HWACCEL = 1 << 3;  ///< AVPixFmtDescriptor.flags

        public const double NAN = double.NaN;

        const int AV_ROUND_NEAR_INF = 5;

        #endregion

        #region errors

        /// <summary>
        /// AVERROR(e): FFmpeg error codes are negated errno values.
        /// </summary>
        public static int AVERROR(int e)
        {
            return -e;
        }

        static int FFERRTAG(int a, int b, int c, int d)
        {
            return -(a | (b << 8) | (c << 16) | (d << 24));
        }

        public static int AVERROR_EAGAIN()
        {
            return AVERROR(EAGAIN);
        }

        public static int AVERROR_ENOMEM()
        {
            return AVERROR(ENOMEM);
        }

        public static int AVERROR_EOF()
        {
            return FFERRTAG('E', 'O', 'F', ' ');
        }

        public static int AVERROR_EXIT()
        {
            return FFERRTAG('E', 'X', 'I', 'T');
        }

        public static int AVERROR_INVALIDDATA()
        {
            return FFERRTAG('I', 'N', 'D', 'A');
        }

        public static int AVERROR_OPTION_NOT_FOUND()
        {
            return FFERRTAG(0xF8, 'O', 'P', 'T');
        }

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern int av_strerror(int errnum, IntPtr errbuf, UIntPtr errbuf_size);

        /// <summary>
        /// The text of an FFmpeg error code, as the av_err2str macro.
        /// </summary>
        public static string av_err2str(int errnum)
        {
            IntPtr buf = Marshal.AllocHGlobal(AV_ERROR_MAX_STRING_SIZE);
            try
            {
                av_strerror(errnum, buf, (UIntPtr)AV_ERROR_MAX_STRING_SIZE);
                return Marshal.PtrToStringAnsi(buf);
            }
            finally
            {
                Marshal.FreeHGlobal(buf);
            }
        }

        #endregion

        #region small helpers of common.h / intreadwrite.h

        public static void FFSWAP<T>(ref T a, ref T b)
        {
            T tmp = a;
            a = b;
            b = tmp;
        }

        /// <summary>
        /// Clips a into [amin, amax].
        /// </summary>
        public static int av_clip(int a, int amin, int amax)
        {
            if (a < amin) return amin;
            else if (a > amax) return amax;
            else return a;
        }

        /// <summary>
        /// Reads the first four characters of s as a little-endian 32-bit value (a fourcc tag).
        /// </summary>
        public static uint AV_RL32(string s)
        {
            return (uint)((byte)s[0] | ((byte)s[1] << 8) | ((byte)s[2] << 16) | ((byte)s[3] << 24));
        }

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_log2(uint v);

        #endregion

        #region rationals and timestamps

        /// <summary>
        /// The internal time base as a rational, 1/AV_TIME_BASE.
        /// </summary>
        public static AVRational AV_TIME_BASE_Q()
        {
            return new AVRational { num = 1, den = AV_TIME_BASE };
        }

        public static double av_q2d(AVRational a)
        {
            return a.num / (double)a.den;
        }

        public static AVRational av_inv_q(AVRational q)
        {
            return new AVRational { num = q.den, den = q.num };
        }

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern AVRational av_mul_q(AVRational b, AVRational c);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern AVRational av_add_q(AVRational b, AVRational c);

        /// <summary>
        /// Reduces num/den to dst_num/dst_den with both at most max; returns 1 if exact.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_reduce(ref int dst_num, ref int dst_den, long num, long den, long max);

        /// <summary>
        /// Index of the entry of q_list (terminated by {0,0}) nearest to q.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_find_nearest_q_idx(AVRational q, IntPtr/*const AVRational **/ q_list);

        /// <summary>
        /// a * b / c rounded to nearest.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern long av_rescale(long a, long b, long c);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern long av_rescale_rnd(long a, long b, long c, int rnd);

        /// <summary>
        /// a from time base bq to time base cq, rounded to nearest (as libavutil does it).
        /// </summary>
        public static long av_rescale_q(long a, AVRational bq, AVRational cq)
        {
            long b = bq.num * (long)cq.den;
            long c = cq.num * (long)bq.den;
            return av_rescale_rnd(a, b, c, AV_ROUND_NEAR_INF);
        }

        /// <summary>
        /// Rescales a timestamp while keeping the rounding remainder in last (for audio).
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern long av_rescale_delta(AVRational in_tb, long in_ts, AVRational fs_tb, int duration, ref long last, AVRational out_tb);

        /// <summary>
        /// -1 if ts_a is before ts_b, 1 if after, 0 if both stand for the same time.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_compare_ts(long ts_a, AVRational tb_a, long ts_b, AVRational tb_b);

        /// <summary>
        /// av_compare_ts for a timestamp held in a double (truncated to an integer).
        /// </summary>
        public static int av_compare_ts(double ts_a, AVRational tb_a, long ts_b, AVRational tb_b)
        {
            return av_compare_ts((long)ts_a, tb_a, ts_b, tb_b);
        }

        #endregion

        #region time

        /// <summary>
        /// Current wall-clock time in microseconds.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern long av_gettime();

        /// <summary>
        /// Monotonic time in microseconds.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern long av_gettime_relative();

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_usleep(uint usec);

        public static int av_usleep(ulong usec)
        {
            return av_usleep((uint)usec);
        }

        #endregion

        #region memory

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "av_malloc")]
        static extern IntPtr av_malloc_native(UIntPtr size);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "av_mallocz")]
        static extern IntPtr av_mallocz_native(UIntPtr size);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "av_malloc_array")]
        static extern IntPtr av_malloc_array_native(UIntPtr nmemb, UIntPtr size);

        public static IntPtr av_malloc(uint size)
        {
            return av_malloc_native((UIntPtr)size);
        }

        /// <summary>
        /// av_malloc with the block zeroed.
        /// </summary>
        public static IntPtr av_mallocz(uint size)
        {
            return av_mallocz_native((UIntPtr)size);
        }

        public static IntPtr av_malloc_array(uint nmemb, uint size)
        {
            return av_malloc_array_native((UIntPtr)nmemb, (UIntPtr)size);
        }

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_free(IntPtr ptr);

        /// <summary>
        /// Frees the block ptr points at and sets ptr to IntPtr.Zero.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_freep(ref IntPtr ptr);

        /// <summary>
        /// A copy of s in memory from av_malloc (to be freed with av_free).
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr av_strdup(string s);

        /// <summary>
        /// Called by the buffer with opaque and data when the last reference goes.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void FreeCallback(IntPtr opaque, IntPtr data);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "av_buffer_create")]
        static extern IntPtr av_buffer_create_native(IntPtr data, UIntPtr size, FreeCallback free, IntPtr opaque, int flags);

        /// <summary>
        /// Default free callback of av_buffer_create: av_free(data).
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_buffer_default_free(IntPtr opaque, IntPtr data);

        /// <summary>
        /// Wraps data (from av_malloc) in a reference-counted AVBufferRef. A delegate over
        /// av_buffer_default_free is handed on as NULL, which makes the buffer call the native
        /// av_buffer_default_free itself: a managed delegate could be collected before the buffer
        /// is freed. Any other callback must be kept alive by the caller.
        /// </summary>
        public static IntPtr av_buffer_create(IntPtr data, int size, FreeCallback free, IntPtr opaque, int flags)
        {
            if (free != null && free.Method.DeclaringType == typeof(AVUtil) && free.Method.Name == "av_buffer_default_free")
                free = null;
            return av_buffer_create_native(data, (UIntPtr)(uint)size, free, opaque, flags);
        }

        #endregion

        #region dictionary

        /// <summary>
        /// The entry of m matching key after prev (IntPtr.Zero for the first), or IntPtr.Zero;
        /// read it with Marshal.PtrToStructure as an AVDictionaryEntry.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr av_dict_get(IntPtr/*const AVDictionary **/ m, string key, IntPtr prev, int flags);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "av_dict_set")]
        static extern int av_dict_set_native(ref IntPtr pm, string key, string value, int flags);

        /// <summary>
        /// Sets key to value in *pm (allocating the dictionary if IntPtr.Zero); a null value
        /// deletes the entry. The strings are marshalled copies that live only for the call, so
        /// the dictionary always makes its own copies: AV_DICT_DONT_STRDUP_KEY/VAL are dropped.
        /// </summary>
        public static int av_dict_set(ref IntPtr pm, string key, string value, int flags)
        {
            return av_dict_set_native(ref pm, key, value, flags & ~(AV_DICT_DONT_STRDUP_KEY | AV_DICT_DONT_STRDUP_VAL));
        }

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_dict_set_int(ref IntPtr pm, string key, long value, int flags);

        /// <summary>
        /// Frees the dictionary and sets pm to IntPtr.Zero.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_dict_free(ref IntPtr pm);

        #endregion

        #region frame

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr av_frame_alloc();

        /// <summary>
        /// Frees the frame and its references, and sets frame to IntPtr.Zero.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_frame_free(ref IntPtr frame);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_frame_ref(IntPtr dst, IntPtr src);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_frame_unref(IntPtr frame);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_frame_make_writable(IntPtr frame);

        /// <summary>
        /// Allocates the planes for the format/width/height (or nb_samples/channel layout) already
        /// set on the frame.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_frame_get_buffer(IntPtr frame, int align);

        /// <summary>
        /// The frame's best_effort_timestamp (the accessor 5.1 dropped).
        /// </summary>
        public static long av_frame_get_best_effort_timestamp(IntPtr frame)
        {
            return Marshal.ReadInt64(frame, Marshal.OffsetOf(typeof(AVFrame), "best_effort_timestamp").ToInt32());
        }

        public static long av_frame_get_best_effort_timestamp(ref AVFrame frame)
        {
            return frame.best_effort_timestamp;
        }

        /// <summary>
        /// The frame's pkt_pos (the accessor 5.1 dropped).
        /// </summary>
        public static long av_frame_get_pkt_pos(IntPtr frame)
        {
            return Marshal.ReadInt64(frame, Marshal.OffsetOf(typeof(AVFrame), "pkt_pos").ToInt32());
        }

        /// <summary>
        /// The frame's channel count (the accessor 5.1 dropped).
        /// </summary>
        public static int av_frame_get_channels(ref AVFrame frame)
        {
            return frame.channels;
        }

        #endregion

        #region options

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "av_opt_find")]
        static extern IntPtr av_opt_find_native(IntPtr obj, string name, string unit, int opt_flags, int search_flags);

        /// <summary>
        /// The AVOption name of the object obj points to (a context whose first field is its
        /// AVClass), or IntPtr.Zero. obj is only read.
        /// </summary>
        public static IntPtr av_opt_find(ref IntPtr obj, string name, string unit, int opt_flags, int search_flags)
        {
            return av_opt_find_native(obj, name, unit, opt_flags, search_flags);
        }

        /// <summary>
        /// Evaluates val as the flags option o of obj into flags_out.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_opt_eval_flags(IntPtr obj, IntPtr/*const AVOption **/ o, string val, ref int flags_out);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_opt_set(IntPtr obj, string name, string val, int search_flags);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_opt_set_int(IntPtr obj, string name, long val, int search_flags);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_opt_get_int(IntPtr obj, string name, int search_flags, out long out_val);

        /// <summary>
        /// Sets the options of options on obj; the ones that were not found stay in options.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_opt_set_dict(IntPtr obj, ref IntPtr/*AVDictionary ***/ options);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern int av_opt_set_bin(IntPtr obj, string name, IntPtr val, int size, int search_flags);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern uint av_int_list_length_for_size(uint elsize, IntPtr list, ulong term);

        /// <summary>
        /// The av_opt_set_int_list macro: val is a native list of elements of size bytes ended by
        /// term, set as a binary option.
        /// </summary>
        public static int av_opt_set_int_list(IntPtr obj, string name, IntPtr val, int size, long term, int flags)
        {
            uint len = av_int_list_length_for_size((uint)size, val, (ulong)term);
            if (len > int.MaxValue / size)
                return AVERROR(EINVAL);
            return av_opt_set_bin(obj, name, val, (int)len * size, flags);
        }

        [ThreadStatic]
        static IntPtr opt_ptr_frame;

        /// <summary>
        /// Pointer to the field name of the frame obj, as av_opt_ptr gives for an object of class
        /// avclass. A managed AVFrame has no native address, so the frame is copied into a native
        /// block kept per thread and the pointer points into that copy (valid until the next call on
        /// the thread). FFmpeg 5.1 has no AVClass for frames, so the field is found by its offset in
        /// the AVFrame layout.
        /// </summary>
        public static IntPtr av_opt_ptr(IntPtr avclass, ref AVFrame obj, string name)
        {
            if (opt_ptr_frame == IntPtr.Zero)
                opt_ptr_frame = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(AVFrame)));
            Marshal.StructureToPtr(obj, opt_ptr_frame, false);
            return opt_ptr_frame + Marshal.OffsetOf(typeof(AVFrame), name).ToInt32();
        }

        #endregion

        #region expressions

        /// <summary>
        /// Parses s into expr; const_names is a null-terminated list of the names of the values
        /// av_expr_eval gets.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_expr_parse(ref IntPtr expr, string s,
                                               string[] const_names,
                                               string[] func1_names, IntPtr[] funcs1,
                                               string[] func2_names, IntPtr[] funcs2,
                                               int log_offset, IntPtr log_ctx);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern double av_expr_eval(IntPtr e, double[] const_values, IntPtr opaque);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_expr_free(IntPtr e);

        #endregion

        #region audio

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_samples_get_buffer_size(IntPtr linesize, int nb_channels, int nb_samples, AVSampleFormat sample_fmt, int align);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_get_bytes_per_sample(AVSampleFormat sample_fmt);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern AVSampleFormat av_get_packed_sample_fmt(AVSampleFormat sample_fmt);

        /// <summary>
        /// Name of the sample format (a static native string), or IntPtr.Zero.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr av_get_sample_fmt_name(AVSampleFormat sample_fmt);

        /// <summary>
        /// Channel layout by name ("stereo", "5.1", ...), 0 if unknown.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern ulong av_get_channel_layout(string name);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_get_channel_layout_nb_channels(ulong channel_layout);

        /// <summary>
        /// Writes the description of the layout into buf (buf_size bytes).
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_get_channel_layout_string(IntPtr buf, int buf_size, int nb_channels, ulong channel_layout);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern long av_get_default_channel_layout(int nb_channels);

        #endregion

        #region image

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_image_get_linesize(AVPixelFormat pix_fmt, int width, int plane);

        /// <summary>
        /// Pointer to the descriptor of the pixel format (read it as AVPixFmtDescriptor), or
        /// IntPtr.Zero.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr av_pix_fmt_desc_get(AVPixelFormat pix_fmt);

        #endregion

        #region subtitles

        /// <summary>
        /// The style fields of FontParam with the libass force_style names they stand for.
        /// </summary>
        static readonly string[,] ass_style_names = {
            { "pPlayResX", "PlayResX" }, { "pPlayResY", "PlayResY" },
            { "pFontname", "Fontname" }, { "pFontSize", "Fontsize" },
            { "pPrimaryColour", "PrimaryColour" }, { "pSecondaryColour", "SecondaryColour" },
            { "pOutlineColour", "OutlineColour" }, { "pBackColour", "BackColour" },
            { "pBold", "Bold" }, { "pItalic", "Italic" }, { "pUnderline", "Underline" },
            { "pStrikeOut", "StrikeOut" }, { "pSpacing", "Spacing" }, { "pAngle", "Angle" },
            { "pBorderStyle", "BorderStyle" }, { "pAlignment", "Alignment" },
            { "pMarginL", "MarginL" }, { "pMarginR", "MarginR" }, { "pMarginV", "MarginV" },
            { "pEncoding", "Encoding" }, { "pScaleX", "ScaleX" }, { "pScaleY", "ScaleY" },
            { "pOutLine", "Outline" }, { "pShadow", "Shadow" },
        };

        /// <summary>
        /// Puts a subtitle renderer into graph in front of last_filter: a filter_name ("ass" or
        /// "subtitles", libass) reading filename (already escaped for filter arguments), with the
        /// set fields of font as its force_style, is linked to input 0 of last_filter and becomes
        /// the new last_filter, as INSERT_FILT does. Creating the filter starts libass, which
        /// builds the font cache. The three trailing numbers, passed as 0, 0, 1 by every caller,
        /// do not change what is built. Returns 0 or a negative error code.
        /// </summary>
        public static int init_ass_new2(IntPtr graph, string filter_name, string filename, ref FontParam font,
                                        ref IntPtr last_filter, int arg1, int arg2, int arg3)
        {
            StringBuilder style = new StringBuilder();
            object boxed = font;
            for (int i = 0; i < ass_style_names.GetLength(0); i++)
            {
                string v = (string)typeof(FontParam).GetField(ass_style_names[i, 0]).GetValue(boxed);
                if (string.IsNullOrEmpty(v))
                    continue;
                if (style.Length > 0)
                    style.Append(',');
                style.Append(ass_style_names[i, 1]).Append('=').Append(v);
            }

            string args = "filename=" + filename;
            if (style.Length > 0)
                args += ":force_style='" + style.ToString() + "'";

            IntPtr filt_ctx = IntPtr.Zero;
            int ret = AVFilterDll.avfilter_graph_create_filter(ref filt_ctx, AVFilterDll.avfilter_get_by_name(filter_name),
                                                               "ffplay_" + filter_name, args, IntPtr.Zero, graph);
            if (ret < 0)
                return ret;

            ret = AVFilterDll.avfilter_link(filt_ctx, 0, last_filter, 0);
            if (ret < 0)
                return ret;

            last_filter = filt_ctx;
            return 0;
        }

        #endregion
    }
}
