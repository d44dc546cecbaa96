using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// libavformat (FFmpeg 5.1) as the converter and player call it. Every entry point loads
    /// avformat-56.dll, which the dll.config maps to Debian's libavformat. The calls that 5.1
    /// no longer has are small members over the calls that replaced them.
    /// </summary>
    public static class AVFormatDll
    {
        const string nativeLibName = "avformat-56.dll";

        /// <summary>AVOutputFormat.flags: the muxer opens no file itself (pb stays null).</summary>
        public const int AVFMT_NOFILE = 0x0001;

        /// <summary>AVInputFormat.flags: the format allows timestamp discontinuities.</summary>
        public const int AVFMT_TS_DISCONT = 0x0200;

        /// <summary>av_dict_set flag: take ownership of a value that was allocated with av_malloc.</summary>
        public const int AV_DICT_DONT_STRDUP_VAL = 8;

        /// <summary>av_dict_set flag: do not overwrite an existing entry.</summary>
        public const int AV_DICT_DONT_OVERWRITE = 16;

        /// <summary>InputStream.decoding_needed bit: the stream is decoded for an output stream.</summary>
        public const int DECODING_FOR_OST = 1;

        /// <summary>
        /// Registration is automatic since FFmpeg 4.0; kept for the callers.
        /// </summary>
        public static void av_register_all()
        {
        }

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avformat_network_init();

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avformat_network_deinit();

        [DllImport(nativeLibName, EntryPoint = "avformat_alloc_context", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr avformat_alloc_context_native();

        public static IntPtr avformat_alloc_context()
        {
            IntPtr s = avformat_alloc_context_native();
            if (s != IntPtr.Zero)
                lock (cache_lock)
                    contexts.Add(s);
            return s;
        }

        [DllImport(nativeLibName, EntryPoint = "avformat_open_input", CallingConvention = CallingConvention.Cdecl)]
        static extern int avformat_open_input_native(ref IntPtr ps, byte[] url, IntPtr fmt, ref IntPtr options);

        [DllImport(nativeLibName, EntryPoint = "avformat_open_input", CallingConvention = CallingConvention.Cdecl)]
        static extern int avformat_open_input_native(ref IntPtr ps, byte[] url, IntPtr fmt, IntPtr options);

        /// <summary>
        /// url holds the file name's bytes; a terminating zero is added when missing. On
        /// failure FFmpeg frees a context passed in through ps and sets ps to null.
        /// </summary>
        public static int avformat_open_input(ref IntPtr ps, byte[] url, IntPtr fmt, ref IntPtr options)
        {
            IntPtr old = ps;
            int ret = avformat_open_input_native(ref ps, zero_terminated(url), fmt, ref options);
            context_opened(old, ps);
            return ret;
        }

        public static int avformat_open_input(ref IntPtr ps, byte[] url, IntPtr fmt, IntPtr options)
        {
            IntPtr old = ps;
            int ret = avformat_open_input_native(ref ps, zero_terminated(url), fmt, options);
            context_opened(old, ps);
            return ret;
        }

        [DllImport(nativeLibName, EntryPoint = "avformat_find_stream_info", CallingConvention = CallingConvention.Cdecl)]
        static extern int avformat_find_stream_info_native(IntPtr ic, IntPtr[] options);

        /// <summary>
        /// options is null or holds one dictionary per stream. Afterwards the codec contexts
        /// already handed out through AVStream.codec are filled again from the probed
        /// parameters, as the old library updated AVStream.codec here.
        /// </summary>
        public static int avformat_find_stream_info(IntPtr ic, IntPtr[] options)
        {
            int ret = avformat_find_stream_info_native(ic, options);
            lock (cache_lock)
            {
                contexts.Add(ic);
                foreach (IntPtr p in stream_pointers_of(ic))
                {
                    AVStream st = (AVStream)Marshal.PtrToStructure(p, typeof(AVStream));
                    IntPtr ctx;
                    if (st.codecpar != IntPtr.Zero && stream_codecs.TryGetValue(st.codecpar, out ctx))
                        fill_stream_codec(ctx, st);
                }
            }
            return ret;
        }

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr av_find_input_format(string short_name);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr av_guess_format(string short_name, string filename, string mime_type);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_find_best_stream(IntPtr ic, AVMediaType type, int wanted_stream_nb, int related_stream,
                                                     IntPtr decoder_ret, int flags);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr av_find_program_from_stream(IntPtr ic, IntPtr last, int s);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_format_inject_global_side_data(IntPtr s);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_read_frame(IntPtr s, ref AVPacket pkt);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_read_play(IntPtr s);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_read_pause(IntPtr s);

        /// <summary>
        /// Timestamps are in the stream's time base, or AV_TIME_BASE units when stream_index is
        /// -1; flags take AVSEEK_FLAG_BYTE and the like.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avformat_seek_file(IntPtr s, int stream_index, long min_ts, long ts, long max_ts, int flags);

        [DllImport(nativeLibName, EntryPoint = "av_dump_format", CallingConvention = CallingConvention.Cdecl)]
        static extern void av_dump_format_native(IntPtr ic, int index, byte[] url, int is_output);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_dump_format(IntPtr ic, int index, string url, int is_output);

        public static void av_dump_format(IntPtr ic, int index, byte[] url, int is_output)
        {
            av_dump_format_native(ic, index, zero_terminated(url), is_output);
        }

        [DllImport(nativeLibName, EntryPoint = "av_guess_frame_rate", CallingConvention = CallingConvention.Cdecl)]
        static extern AVRational av_guess_frame_rate_native(IntPtr ctx, IntPtr stream, IntPtr frame);

        /// <summary>
        /// st is a copy of one of ctx's streams; FFmpeg reads the stream's internal codec state,
        /// so the call goes to the stream itself.
        /// </summary>
        public static AVRational av_guess_frame_rate(IntPtr ctx, ref AVStream st, IntPtr frame)
        {
            IntPtr p = stream_pointer(ctx, st);
            if (p != IntPtr.Zero)
                return av_guess_frame_rate_native(ctx, p, frame);
            // Without the stream only its public rates are known.
            AVRational fr = st.r_frame_rate;
            AVRational avg_fr = st.avg_frame_rate;
            if (avg_fr.num > 0 && avg_fr.den > 0 && fr.num > 0 && fr.den > 0 &&
                (double)avg_fr.num / avg_fr.den < 70 && (double)fr.num / fr.den > 210)
                fr = avg_fr;
            return fr;
        }

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern AVRational av_guess_sample_aspect_ratio(IntPtr format, IntPtr stream, IntPtr frame);

        /// <summary>
        /// Reads only the stream's public sample_aspect_ratio and codecpar and the frame's
        /// sample_aspect_ratio, so the copies can be passed as they are.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern AVRational av_guess_sample_aspect_ratio(IntPtr format, ref AVStream stream, ref AVFrame frame);

        [DllImport(nativeLibName, EntryPoint = "av_stream_get_parser", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr av_stream_get_parser_native(IntPtr s);

        /// <summary>
        /// st is a copy of an opened stream; the parser lives inside the library's stream, so
        /// the call goes to that stream. Null when there is none.
        /// </summary>
        public static IntPtr av_stream_get_parser(ref AVStream st)
        {
            IntPtr p = stream_pointer(IntPtr.Zero, st);
            return p == IntPtr.Zero ? IntPtr.Zero : av_stream_get_parser_native(p);
        }

        /// <summary>
        /// The muxer's pts after the last packet written to st, AV_NOPTS_VALUE if none.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern long av_stream_get_end_pts(IntPtr st);

        /// <summary>
        /// tags is an AVOutputFormat.codec_tag table.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern AVCodecID av_codec_get_id(IntPtr tags, uint tag);

        /// <summary>
        /// Returns nonzero when id has a tag in the table, and stores it in tag.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_codec_get_tag2(IntPtr tags, AVCodecID id, ref uint tag);

        [DllImport(nativeLibName, EntryPoint = "avformat_write_header", CallingConvention = CallingConvention.Cdecl)]
        static extern int avformat_write_header_native(IntPtr s, ref IntPtr options);

        /// <summary>
        /// The code fills each output stream's AVStream.codec. As the old muxer did, that context
        /// goes into the stream's codecpar first, and its time base becomes the stream's time
        /// base where the stream has none.
        /// </summary>
        public static int avformat_write_header(IntPtr s, ref IntPtr options)
        {
            lock (cache_lock)
            {
                contexts.Add(s);
                foreach (IntPtr p in stream_pointers_of(s))
                {
                    AVStream st = (AVStream)Marshal.PtrToStructure(p, typeof(AVStream));
                    IntPtr ctx;
                    if (st.codecpar == IntPtr.Zero || !stream_codecs.TryGetValue(st.codecpar, out ctx))
                        continue;
                    if (Marshal.ReadInt32(ctx, CTX_CODEC_TYPE) == AVMEDIA_TYPE_UNKNOWN)
                        continue;
                    int ret = AVCodecDll.avcodec_parameters_from_context(st.codecpar, ctx);
                    if (ret < 0)
                        return ret;
                    int tb_num = Marshal.ReadInt32(ctx, CTX_TIME_BASE);
                    int tb_den = Marshal.ReadInt32(ctx, CTX_TIME_BASE + 4);
                    if (st.time_base.num == 0 && tb_num > 0 && tb_den > 0)
                    {
                        int tb = (int)Marshal.OffsetOf(typeof(AVStream), "time_base");
                        Marshal.WriteInt32(p, tb, tb_num);
                        Marshal.WriteInt32(p, tb + 4, tb_den);
                        Marshal.WriteInt32(p, (int)Marshal.OffsetOf(typeof(AVStream), "pts_wrap_bits"), 64);
                    }
                }
            }
            return avformat_write_header_native(s, ref options);
        }

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_interleaved_write_frame(IntPtr s, ref AVPacket pkt);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_write_trailer(IntPtr s);

        /// <summary>
        /// Logs the packet through av_log; st gives the time base for printing its timestamps.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_pkt_dump_log2(IntPtr avcl, int level, ref AVPacket pkt, int dump_payload, IntPtr st);

        [DllImport(nativeLibName, EntryPoint = "avformat_close_input", CallingConvention = CallingConvention.Cdecl)]
        static extern void avformat_close_input_native(ref IntPtr s);

        /// <summary>
        /// Frees the codec contexts made for the streams' AVStream.codec, then closes the input
        /// and sets s to null.
        /// </summary>
        public static void avformat_close_input(ref IntPtr s)
        {
            if (s != IntPtr.Zero)
                free_stream_codecs(s);
            avformat_close_input_native(ref s);
        }

        [DllImport(nativeLibName, EntryPoint = "avformat_free_context", CallingConvention = CallingConvention.Cdecl)]
        static extern void avformat_free_context_native(IntPtr s);

        /// <summary>
        /// avformat_free_context, which also frees the codec contexts made for the streams'
        /// AVStream.codec. It does not close s.pb.
        /// </summary>
        public static void avformat_free_context1(IntPtr s)
        {
            if (s == IntPtr.Zero)
                return;
            free_stream_codecs(s);
            avformat_free_context_native(s);
        }

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avio_close(IntPtr s);

        /// <summary>
        /// Nonzero when the end of the input was reached or an error occurred.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avio_feof(IntPtr s);

        /// <summary>
        /// whence: 0 SEEK_SET, 1 SEEK_CUR, 2 SEEK_END. Returns the new position or a negative error.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern long avio_seek(IntPtr s, long offset, int whence);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern long avio_size(IntPtr s);

        /// <summary>
        /// An inline function in avio.h: the current position.
        /// </summary>
        public static long avio_tell(IntPtr s)
        {
            return avio_seek(s, 0, 1);
        }

        // ---- AVStream.codec in FFmpeg 5.1 ----

        // AVCodecContext offsets in FFmpeg 5.1 (avcodec.h, checked with offsetof; the same on
        // x86-64 and arm64).
        const int CTX_CODEC_TYPE = 12;
        const int CTX_TIME_BASE = 100;
        const int CTX_SAMPLE_RATE = 352;
        const int CTX_FRAMERATE = 712;
        const int CTX_PKT_TIMEBASE = 724;
        const int AVMEDIA_TYPE_UNKNOWN = -1;
        const int AVMEDIA_TYPE_VIDEO = 0;
        const int AVMEDIA_TYPE_AUDIO = 1;

        static readonly object cache_lock = new object();
        // Codec context made for AVStream.codec, by the stream's codecpar.
        static readonly Dictionary<IntPtr, IntPtr> stream_codecs = new Dictionary<IntPtr, IntPtr>();
        // The library's AVStream, by its codecpar, for calls that get a copy of the stream.
        static readonly Dictionary<IntPtr, IntPtr> streams = new Dictionary<IntPtr, IntPtr>();
        // Format contexts whose streams may be looked up.
        static readonly HashSet<IntPtr> contexts = new HashSet<IntPtr>();

        /// <summary>
        /// AVStream.codec: made on first use from codecpar and kept until the format context is
        /// closed or freed.
        /// </summary>
        internal static IntPtr stream_codec(AVStream st)
        {
            if (st.codecpar == IntPtr.Zero)
                return IntPtr.Zero;
            lock (cache_lock)
            {
                IntPtr ctx;
                if (stream_codecs.TryGetValue(st.codecpar, out ctx))
                    return ctx;
                ctx = AVCodecDll.avcodec_alloc_context3(IntPtr.Zero);
                if (ctx == IntPtr.Zero)
                    return IntPtr.Zero;
                fill_stream_codec(ctx, st);
                stream_codecs[st.codecpar] = ctx;
                return ctx;
            }
        }

        /// <summary>
        /// Copies the stream's parameters into ctx and sets the timing the old demuxer gave
        /// AVStream.codec: a video time base of one frame at the average frame rate, an audio
        /// time base of one sample, otherwise the stream's time base; framerate from the
        /// average frame rate; the packet time base from the stream.
        /// </summary>
        static void fill_stream_codec(IntPtr ctx, AVStream st)
        {
            if (AVCodecDll.avcodec_parameters_to_context(ctx, st.codecpar) < 0)
                return;
            int type = Marshal.ReadInt32(ctx, CTX_CODEC_TYPE);
            int sample_rate = Marshal.ReadInt32(ctx, CTX_SAMPLE_RATE);
            AVRational tb = st.time_base;
            if (type == AVMEDIA_TYPE_VIDEO && st.avg_frame_rate.num > 0 && st.avg_frame_rate.den > 0)
                tb = new AVRational { num = st.avg_frame_rate.den, den = st.avg_frame_rate.num };
            else if (type == AVMEDIA_TYPE_AUDIO && sample_rate > 0)
                tb = new AVRational { num = 1, den = sample_rate };
            Marshal.WriteInt32(ctx, CTX_TIME_BASE, tb.num);
            Marshal.WriteInt32(ctx, CTX_TIME_BASE + 4, tb.den);
            Marshal.WriteInt32(ctx, CTX_FRAMERATE, st.avg_frame_rate.num);
            Marshal.WriteInt32(ctx, CTX_FRAMERATE + 4, st.avg_frame_rate.den);
            Marshal.WriteInt32(ctx, CTX_PKT_TIMEBASE, st.time_base.num);
            Marshal.WriteInt32(ctx, CTX_PKT_TIMEBASE + 4, st.time_base.den);
        }

        /// <summary>
        /// The library's AVStream of which st is a copy, found by its codecpar among the streams
        /// of the known format contexts (ctx, when given, becomes one). Null if not found.
        /// </summary>
        internal static IntPtr stream_pointer(IntPtr ctx, AVStream st)
        {
            if (st.codecpar == IntPtr.Zero)
                return IntPtr.Zero;
            lock (cache_lock)
            {
                if (ctx != IntPtr.Zero)
                    contexts.Add(ctx);
                IntPtr p;
                if (streams.TryGetValue(st.codecpar, out p))
                    return p;
                // Streams can be added while reading, so every known context is looked at again.
                foreach (IntPtr c in contexts)
                    stream_pointers_of(c);
                return streams.TryGetValue(st.codecpar, out p) ? p : IntPtr.Zero;
            }
        }

        // The stream pointers of format context s, noting each by its codecpar. Called with
        // cache_lock held.
        static IntPtr[] stream_pointers_of(IntPtr s)
        {
            if (s == IntPtr.Zero)
                return new IntPtr[0];
            int nb = Marshal.ReadInt32(s, (int)Marshal.OffsetOf(typeof(AVFormatContext), "nb_streams"));
            IntPtr array = Marshal.ReadIntPtr(s, (int)Marshal.OffsetOf(typeof(AVFormatContext), "streams"));
            IntPtr[] result = new IntPtr[nb > 0 && array != IntPtr.Zero ? nb : 0];
            if (result.Length > 0)
                Marshal.Copy(array, result, 0, result.Length);
            int codecpar = (int)Marshal.OffsetOf(typeof(AVStream), "codecpar");
            foreach (IntPtr p in result)
            {
                IntPtr par = Marshal.ReadIntPtr(p, codecpar);
                if (par != IntPtr.Zero)
                    streams[par] = p;
            }
            return result;
        }

        static void context_opened(IntPtr old, IntPtr s)
        {
            lock (cache_lock)
            {
                if (old != IntPtr.Zero && old != s)
                    contexts.Remove(old);
                if (s != IntPtr.Zero)
                    contexts.Add(s);
            }
        }

        // Frees the codec contexts made for s's streams and forgets s and its streams.
        static void free_stream_codecs(IntPtr s)
        {
            lock (cache_lock)
            {
                int codecpar = (int)Marshal.OffsetOf(typeof(AVStream), "codecpar");
                foreach (IntPtr p in stream_pointers_of(s))
                {
                    IntPtr par = Marshal.ReadIntPtr(p, codecpar);
                    if (par == IntPtr.Zero)
                        continue;
                    streams.Remove(par);
                    IntPtr ctx;
                    if (stream_codecs.TryGetValue(par, out ctx))
                    {
                        stream_codecs.Remove(par);
                        AVCodecDll.avcodec_free_context(ref ctx);
                    }
                }
                contexts.Remove(s);
            }
        }

        static byte[] zero_terminated(byte[] s)
        {
            if (s == null || (s.Length > 0 && s[s.Length - 1] == 0))
                return s;
            byte[] z = new byte[s.Length + 1];
            Array.Copy(s, z, s.Length);
            return z;
        }
    }
}
