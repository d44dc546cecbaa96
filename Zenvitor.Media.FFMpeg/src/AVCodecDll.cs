using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// libavcodec of FFmpeg 5.1. Functions 5.1 still has are imported by name; the ones it
    /// dropped (the old decode/encode calls, packet and picture helpers, the lock manager ...)
    /// are small members over the 5.1 calls that replaced them, keeping the old contracts.
    /// </summary>
    public static class AVCodecDll
    {
        const string nativeLibName = "avcodec-56.dll";
        const string avutilLibName = "avutil-54.dll";

        public const int AV_CODEC_FLAG2_FAST = 1 << 0;
        const int AV_CODEC_FLAG_GLOBAL_HEADER = 1 << 22;
        const int AV_CODEC_FLAG2_LOCAL_HEADER = 1 << 3;
        const int AV_INPUT_BUFFER_PADDING_SIZE = 64;
        const int AV_PKT_FLAG_KEY = 0x0001;
        const long AV_NOPTS_VALUE = long.MinValue;

        const int AVERROR_EAGAIN = -11;
        const int AVERROR_ENOMEM = -12;
        const int AVERROR_EINVAL = -22;
        const int AVERROR_EOF = -0x20464F45; // FFERRTAG('E','O','F',' ')

        /// <summary>
        /// The old lock manager callback: create, obtain, release or destroy the mutex at *mutex.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int CBCallback(ref IntPtr mutex, AVLockOp op);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate int SplitCallback(IntPtr avctx, IntPtr buf, int buf_size);

        #region registration and locking (gone in 5.1)
        /// <summary>
        /// 5.1 registers every codec itself; nothing to do.
        /// </summary>
        public static void avcodec_register_all()
        {
        }

        /// <summary>
        /// 5.1 has no lock manager (libavcodec serialises what needs it); nothing to register.
        /// </summary>
        public static int av_lockmgr_register(CBCallback cb)
        {
            return 0;
        }
        #endregion

        #region codecs and contexts
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr avcodec_find_decoder(AVCodecID id);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr avcodec_find_decoder_by_name([MarshalAs(UnmanagedType.LPStr)] string name);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr avcodec_find_encoder(AVCodecID id);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr avcodec_find_encoder_by_name([MarshalAs(UnmanagedType.LPStr)] string name);

        /// <summary>
        /// Returns a static string; never free it.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr avcodec_get_name(AVCodecID id);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr avcodec_alloc_context3(IntPtr codec);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "avcodec_free_context")]
        static extern void native_avcodec_free_context(ref IntPtr avctx);

        /// <summary>
        /// Frees the context and everything in it, and clears the caller's pointer.
        /// </summary>
        public static void avcodec_free_context(ref IntPtr avctx)
        {
            AVCodecContext.free_coded_frame(avctx);
            native_avcodec_free_context(ref avctx);
        }

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "avcodec_open2")]
        static extern int native_avcodec_open2(IntPtr avctx, IntPtr codec, ref IntPtr options);

        /// <summary>
        /// 5.1 frames are always reference counted and the "refcounted_frames" option is gone,
        /// so it is taken out of options (as consumed) before the open.
        /// </summary>
        public static int avcodec_open2(IntPtr avctx, IntPtr codec, ref IntPtr options)
        {
            if (av_dict_get(options, "refcounted_frames", IntPtr.Zero, 0) != IntPtr.Zero)
                av_dict_set(ref options, "refcounted_frames", null, 0);
            return native_avcodec_open2(avctx, codec, ref options);
        }

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "avcodec_close")]
        static extern int native_avcodec_close(IntPtr avctx);

        public static int avcodec_close(IntPtr avctx)
        {
            AVCodecContext.free_coded_frame(avctx);
            return native_avcodec_close(avctx);
        }

        /// <summary>
        /// Closes a managed copy of a context. The copy owns nothing of the native context it was
        /// read from, so only its codec is cleared, as avcodec_close leaves it.
        /// </summary>
        public static int avcodec_close(ref AVCodecContext avctx)
        {
            avctx.codec = IntPtr.Zero;
            return 0;
        }

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void avcodec_flush_buffers(IntPtr avctx);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr avcodec_parameters_alloc();

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void avcodec_parameters_free(ref IntPtr par);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avcodec_parameters_copy(IntPtr dst, IntPtr src);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avcodec_parameters_from_context(IntPtr par, IntPtr codec);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avcodec_parameters_to_context(IntPtr codec, IntPtr par);

        /// <summary>
        /// Copies the settings of src into dest (which must not be open): the codec parameters,
        /// extradata included, plus the timing and encoder settings the parameters do not carry.
        /// </summary>
        public static int avcodec_copy_context(IntPtr dest, IntPtr src)
        {
            IntPtr par = avcodec_parameters_alloc();
            if (par == IntPtr.Zero)
                return AVERROR_ENOMEM;
            int ret = avcodec_parameters_from_context(par, src);
            if (ret >= 0)
                ret = avcodec_parameters_to_context(dest, par);
            avcodec_parameters_free(ref par);
            if (ret < 0)
                return ret;

            AVCodecContext s = (AVCodecContext)Marshal.PtrToStructure(src, typeof(AVCodecContext));
            AVCodecContext d = (AVCodecContext)Marshal.PtrToStructure(dest, typeof(AVCodecContext));
            d.time_base = s.time_base;
            d.ticks_per_frame = s.ticks_per_frame;
            d.flags = s.flags;
            d.flags2 = s.flags2;
            d.global_quality = s.global_quality;
            d.gop_size = s.gop_size;
            d.max_b_frames = s.max_b_frames;
            d.rc_buffer_size = s.rc_buffer_size;
            d.rc_max_rate = s.rc_max_rate;
            d.rc_min_rate = s.rc_min_rate;
            Marshal.StructureToPtr(d, dest, false);
            return 0;
        }

        /// <summary>
        /// The maximum lowres the decoder supports (AVCodec.max_lowres).
        /// </summary>
        public static int av_codec_get_max_lowres(ref AVCodec codec)
        {
            return codec.max_lowres;
        }

        public static void av_codec_set_lowres(ref AVCodecContext avctx, int val)
        {
            avctx.lowres = val;
        }

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr avcodec_get_frame_class();

        /// <summary>
        /// For a get_buffer2 callback to pass on what it was given.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avcodec_default_get_buffer2(ref AVCodecContext s, ref AVFrame frame, int flags);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_get_audio_frame_duration(IntPtr avctx, int frame_bytes);
        #endregion

        #region frames (now in libavutil)
        [DllImport(avutilLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "av_frame_alloc")]
        static extern IntPtr av_frame_alloc();

        [DllImport(avutilLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "av_frame_free")]
        static extern void av_frame_free(ref IntPtr frame);

        public static IntPtr avcodec_alloc_frame()
        {
            return av_frame_alloc();
        }

        /// <summary>
        /// Frees the frame and its references, and clears the caller's pointer.
        /// </summary>
        public static void avcodec_free_frame(ref IntPtr frame)
        {
            av_frame_free(ref frame);
        }
        #endregion

        #region send/receive (the 5.1 decode and encode API)
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avcodec_send_packet(IntPtr avctx, ref AVPacket avpkt);

        /// <summary>
        /// avpkt may be IntPtr.Zero to start draining.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avcodec_send_packet(IntPtr avctx, IntPtr avpkt);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avcodec_receive_frame(IntPtr avctx, IntPtr frame);

        /// <summary>
        /// frame may be IntPtr.Zero to start draining.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avcodec_send_frame(IntPtr avctx, IntPtr frame);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avcodec_receive_packet(IntPtr avctx, ref AVPacket avpkt);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avcodec_receive_packet(IntPtr avctx, IntPtr avpkt);
        #endregion

        #region the old decode calls
        /// <summary>
        /// Decodes at most one frame. An empty packet (size 0) drains the decoder one frame a
        /// call. got_frame is nonzero when frame was filled. The result is the number of
        /// packet bytes used (the whole packet once the decoder took it, 0 when it must be given
        /// again), or a negative error.
        /// </summary>
        public static int avcodec_decode_video2(IntPtr avctx, IntPtr frame, ref int got_picture_ptr, ref AVPacket avpkt)
        {
            return decode(avctx, frame, out got_picture_ptr, ref avpkt);
        }

        /// <summary>
        /// As avcodec_decode_video2, for audio: callers move on by the bytes used. As the old call
        /// did, a frame's pts is given in the context's time_base (5.1 gives it in pkt_timebase).
        /// </summary>
        public static int avcodec_decode_audio4(IntPtr avctx, IntPtr frame, out int got_frame_ptr, ref AVPacket avpkt)
        {
            int ret = decode(avctx, frame, out got_frame_ptr, ref avpkt);
            if (got_frame_ptr != 0)
            {
                AVCodecContext c = (AVCodecContext)Marshal.PtrToStructure(avctx, typeof(AVCodecContext));
                int pts_offset = (int)Marshal.OffsetOf(typeof(AVFrame), "pts");
                long pts = Marshal.ReadInt64(frame, pts_offset);
                if (pts != AV_NOPTS_VALUE && c.pkt_timebase.num > 0 && c.pkt_timebase.den > 0 && c.time_base.num > 0 && c.time_base.den > 0)
                    Marshal.WriteInt64(frame, pts_offset, av_rescale_q(pts, c.pkt_timebase, c.time_base));
            }
            return ret;
        }

        static int decode(IntPtr avctx, IntPtr frame, out int got_frame, ref AVPacket avpkt)
        {
            got_frame = 0;
            int ret;

            if (avpkt.size == 0)
            {
                ret = avcodec_send_packet(avctx, IntPtr.Zero);
                if (ret < 0 && ret != AVERROR_EOF)
                    return ret;
                ret = avcodec_receive_frame(avctx, frame);
                if (ret == 0)
                {
                    got_frame = 1;
                    return 0;
                }
                return ret == AVERROR_EAGAIN || ret == AVERROR_EOF ? 0 : ret;
            }

            ret = avcodec_send_packet(avctx, ref avpkt);
            if (ret == AVERROR_EOF)
            {
                // Drained before; new packets start a new stream, as the old calls allowed.
                avcodec_flush_buffers(avctx);
                ret = avcodec_send_packet(avctx, ref avpkt);
            }
            if (ret == AVERROR_EAGAIN)
            {
                // The decoder still holds output: that frame goes out first, then the packet.
                ret = avcodec_receive_frame(avctx, frame);
                if (ret == 0)
                    got_frame = 1;
                else if (ret != AVERROR_EAGAIN)
                    return ret;
                ret = avcodec_send_packet(avctx, ref avpkt);
                if (ret == AVERROR_EAGAIN)
                    return 0;
                if (ret < 0)
                    return ret;
                if (got_frame != 0)
                    return avpkt.size;
            }
            else if (ret < 0)
            {
                return ret;
            }

            ret = avcodec_receive_frame(avctx, frame);
            if (ret == 0)
                got_frame = 1;
            else if (ret != AVERROR_EAGAIN && ret != AVERROR_EOF)
                return ret;
            return avpkt.size;
        }

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avcodec_decode_subtitle2(IntPtr avctx, out AVSubtitle sub, ref int got_sub_ptr, ref AVPacket avpkt);

        /// <summary>
        /// Frees the rectangles of sub and zeroes it.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void avsubtitle_free(ref AVSubtitle sub);
        #endregion

        #region the old encode calls
        /// <summary>
        /// Encodes frame (IntPtr.Zero drains the encoder) and gives at most one packet back in
        /// avpkt; got_packet_ptr is nonzero when it did. Returns 0 or a negative error.
        /// </summary>
        public static int avcodec_encode_video2(IntPtr avctx, ref AVPacket avpkt, IntPtr frame, out int got_packet_ptr)
        {
            return encode(avctx, ref avpkt, frame, out got_packet_ptr);
        }

        public static int avcodec_encode_audio2(IntPtr avctx, ref AVPacket avpkt, IntPtr frame, out int got_packet_ptr)
        {
            return encode(avctx, ref avpkt, frame, out got_packet_ptr);
        }

        /// <summary>
        /// A managed copy of a context cannot reach the encoder behind it; encode through the
        /// context pointer instead. Always fails with AVERROR(EINVAL).
        /// </summary>
        public static int avcodec_encode_video2(ref AVCodecContext avctx, ref AVPacket avpkt, IntPtr frame, out int got_packet_ptr)
        {
            got_packet_ptr = 0;
            return AVERROR_EINVAL;
        }

        /// <summary>
        /// As the video one: a managed copy cannot encode. Always fails with AVERROR(EINVAL).
        /// </summary>
        public static int avcodec_encode_audio2(ref AVCodecContext avctx, ref AVPacket avpkt, IntPtr frame, out int got_packet_ptr)
        {
            got_packet_ptr = 0;
            return AVERROR_EINVAL;
        }

        static int encode(IntPtr avctx, ref AVPacket avpkt, IntPtr frame, out int got_packet)
        {
            got_packet = 0;
            int ret = avcodec_send_frame(avctx, frame);
            if (ret == AVERROR_EAGAIN)
            {
                // The encoder still holds a packet: that one goes out, then the frame goes in.
                ret = avcodec_receive_packet(avctx, ref avpkt);
                if (ret < 0)
                    return ret;
                got_packet = 1;
                ret = avcodec_send_frame(avctx, frame);
                return ret < 0 && ret != AVERROR_EOF ? ret : 0;
            }
            if (ret < 0 && ret != AVERROR_EOF)
                return ret;

            ret = avcodec_receive_packet(avctx, ref avpkt);
            if (ret == 0)
            {
                got_packet = 1;
                return 0;
            }
            return ret == AVERROR_EAGAIN || ret == AVERROR_EOF ? 0 : ret;
        }

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avcodec_encode_subtitle(IntPtr avctx, IntPtr buf, int buf_size, ref AVSubtitle sub);
        #endregion

        #region packets
        /// <summary>
        /// Sets the optional fields to their defaults; data and size are left alone.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_init_packet(ref AVPacket pkt);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_packet_unref(ref AVPacket pkt);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_packet_ref(ref AVPacket dst, ref AVPacket src);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_packet_make_refcounted(ref AVPacket pkt);

        /// <summary>
        /// Releases the packet's buffer and side data and resets it (data null, size 0).
        /// </summary>
        public static void av_free_packet(ref AVPacket pkt)
        {
            av_packet_unref(ref pkt);
        }

        /// <summary>
        /// Gives a packet that points into memory it does not own a buffer of its own. Packets
        /// without data (the drain packets) stay as they are.
        /// </summary>
        public static int av_dup_packet(ref AVPacket pkt)
        {
            if (pkt.buf == IntPtr.Zero && pkt.data != IntPtr.Zero)
                return av_packet_make_refcounted(ref pkt);
            return 0;
        }

        /// <summary>
        /// Makes dst a new reference to src's data, with src's properties and side data.
        /// </summary>
        public static int av_copy_packet(ref AVPacket dst, ref AVPacket src)
        {
            return av_packet_ref(ref dst, ref src);
        }

        /// <summary>
        /// Copies every side data entry of src into dst.
        /// </summary>
        public static int av_copy_packet_side_data(ref AVPacket dst, ref AVPacket src)
        {
            int sdsize = Marshal.SizeOf(typeof(AVPacketSideData));
            for (int i = 0; i < src.side_data_elems; i++)
            {
                AVPacketSideData sd = (AVPacketSideData)Marshal.PtrToStructure(src.side_data + i * sdsize, typeof(AVPacketSideData));
                IntPtr data = av_packet_new_side_data(ref dst, sd.type, sd.size);
                if (data == IntPtr.Zero)
                    return AVERROR_ENOMEM;
                if (sd.size > 0)
                {
                    byte[] bytes = new byte[sd.size];
                    Marshal.Copy(sd.data, bytes, 0, sd.size);
                    Marshal.Copy(bytes, 0, data, sd.size);
                }
            }
            return 0;
        }

        /// <summary>
        /// 5.1 never merges side data into the payload, so there is nothing to split.
        /// </summary>
        public static int av_packet_split_side_data(ref AVPacket pkt)
        {
            return 0;
        }

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "av_packet_new_side_data")]
        static extern IntPtr native_av_packet_new_side_data(ref AVPacket pkt, int type, UIntPtr size);

        /// <summary>
        /// Adds a zeroed side data entry of the given type (an AVPacketSideDataType) and size, and
        /// returns its data, or IntPtr.Zero.
        /// </summary>
        public static IntPtr av_packet_new_side_data(ref AVPacket pkt, int type, int size)
        {
            return native_av_packet_new_side_data(ref pkt, type, (UIntPtr)(uint)size);
        }

        /// <summary>
        /// size, when not IntPtr.Zero, points to a size_t that receives the entry's size.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr av_packet_get_side_data(ref AVPacket pkt, int type, IntPtr size);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_packet_rescale_ts(ref AVPacket pkt, AVRational tb_src, AVRational tb_dst);
        #endregion

        #region parsers
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr av_parser_init(int codec_id);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_parser_close(IntPtr s);

        /// <summary>
        /// Strips in-band headers the parser can split off when avctx wants global headers, and
        /// puts the extradata in front of keyframes when it wants local ones. Returns 1 when
        /// poutbuf is a new av_malloc'd buffer, 0 when it points into buf, or a negative error.
        /// </summary>
        public static int av_parser_change(IntPtr s, IntPtr avctx, ref IntPtr poutbuf, ref int poutbuf_size, IntPtr buf, int buf_size, int keyframe)
        {
            AVCodecContext c = (AVCodecContext)Marshal.PtrToStructure(avctx, typeof(AVCodecContext));
            if (s != IntPtr.Zero)
            {
                IntPtr parser = ((AVCodecParserContext)Marshal.PtrToStructure(s, typeof(AVCodecParserContext))).parser;
                // AVCodecParser: int codec_ids[7]; int priv_data_size; three callbacks; split.
                IntPtr split = Marshal.ReadIntPtr(parser, 8 * sizeof(int) + 3 * IntPtr.Size);
                if (split != IntPtr.Zero && ((c.flags & AV_CODEC_FLAG_GLOBAL_HEADER) != 0 || (c.flags2 & AV_CODEC_FLAG2_LOCAL_HEADER) != 0))
                {
                    SplitCallback f = (SplitCallback)Marshal.GetDelegateForFunctionPointer(split, typeof(SplitCallback));
                    int i = f(avctx, buf, buf_size);
                    buf += i;
                    buf_size -= i;
                }
            }

            poutbuf = buf;
            poutbuf_size = buf_size;
            if (c.extradata != IntPtr.Zero && keyframe != 0 && (c.flags2 & AV_CODEC_FLAG2_LOCAL_HEADER) != 0)
            {
                int size = buf_size + c.extradata_size;
                poutbuf_size = size;
                poutbuf = av_malloc((UIntPtr)(uint)(size + AV_INPUT_BUFFER_PADDING_SIZE));
                if (poutbuf == IntPtr.Zero)
                    return AVERROR_ENOMEM;
                byte[] bytes = new byte[size + AV_INPUT_BUFFER_PADDING_SIZE];
                Marshal.Copy(c.extradata, bytes, 0, c.extradata_size);
                Marshal.Copy(buf, bytes, c.extradata_size, buf_size + AV_INPUT_BUFFER_PADDING_SIZE);
                Marshal.Copy(bytes, 0, poutbuf, bytes.Length);
                return 1;
            }
            return 0;
        }
        #endregion

        #region bitstream filters (over the av_bsf API)
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern int av_bsf_alloc(IntPtr filter, out IntPtr ctx);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern int av_bsf_init(IntPtr ctx);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern int av_bsf_send_packet(IntPtr ctx, ref AVPacket pkt);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern int av_bsf_receive_packet(IntPtr ctx, ref AVPacket pkt);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern void av_bsf_free(ref IntPtr ctx);

        /// <summary>
        /// Runs one packet (buf, buf_size) through the filter of bsfc, an AVBitStreamFilterContext
        /// whose filter is a 5.1 AVBitStreamFilter; its priv_data holds the AVBSFContext, made from
        /// avctx on first use. poutbuf receives the address of the filtered data (a new
        /// av_malloc'd buffer), poutbuf_size its size. Returns 1 when a packet
        /// came out, 0 when none did, or a negative error.
        /// </summary>
        public static int av_bitstream_filter_filter(IntPtr bsfc, ref AVCodecContext avctx, string args, ref IntPtr poutbuf, ref int poutbuf_size, IntPtr buf, int buf_size, int keyframe)
        {
            AVBitStreamFilterContext c = (AVBitStreamFilterContext)Marshal.PtrToStructure(bsfc, typeof(AVBitStreamFilterContext));
            int ret;
            if (c.priv_data == IntPtr.Zero)
            {
                IntPtr ctx;
                if ((ret = av_bsf_alloc(c.filter, out ctx)) < 0)
                    return ret;
                // AVBSFContext: av_class, filter, priv_data, par_in, par_out, time_base_in.
                ret = parameters_from_context(Marshal.ReadIntPtr(ctx, 3 * IntPtr.Size), ref avctx);
                Marshal.StructureToPtr(avctx.time_base, ctx + 5 * IntPtr.Size, false);
                if (ret < 0 || (ret = av_bsf_init(ctx)) < 0)
                {
                    av_bsf_free(ref ctx);
                    return ret;
                }
                c.priv_data = ctx;
                Marshal.StructureToPtr(c, bsfc, false);
            }

            AVPacket pkt = new AVPacket();
            av_init_packet(ref pkt);
            pkt.data = buf;
            pkt.size = buf_size;
            pkt.flags = keyframe != 0 ? AV_PKT_FLAG_KEY : 0;
            if ((ret = av_bsf_send_packet(c.priv_data, ref pkt)) < 0)
                return ret;

            poutbuf = IntPtr.Zero;
            poutbuf_size = 0;

            ret = av_bsf_receive_packet(c.priv_data, ref pkt);
            if (ret == AVERROR_EAGAIN || ret == AVERROR_EOF)
                return 0;
            if (ret < 0)
                return ret;

            IntPtr outbuf = av_mallocz((UIntPtr)(uint)(pkt.size + AV_INPUT_BUFFER_PADDING_SIZE));
            if (outbuf == IntPtr.Zero)
            {
                av_packet_unref(ref pkt);
                return AVERROR_ENOMEM;
            }
            byte[] bytes = new byte[pkt.size];
            Marshal.Copy(pkt.data, bytes, 0, pkt.size);
            Marshal.Copy(bytes, 0, outbuf, pkt.size);
            poutbuf_size = pkt.size;
            poutbuf = outbuf;
            av_packet_unref(ref pkt);

            // Whatever else came out cannot be returned.
            while (ret >= 0)
            {
                ret = av_bsf_receive_packet(c.priv_data, ref pkt);
                av_packet_unref(ref pkt);
            }
            return 1;
        }

        /// <summary>
        /// Frees the filter context made by av_bitstream_filter_filter, then bsfc itself.
        /// </summary>
        public static void av_bitstream_filter_close(IntPtr bsfc)
        {
            if (bsfc == IntPtr.Zero)
                return;
            AVBitStreamFilterContext c = (AVBitStreamFilterContext)Marshal.PtrToStructure(bsfc, typeof(AVBitStreamFilterContext));
            av_bsf_free(ref c.priv_data);
            av_free(bsfc);
        }

        /// <summary>
        /// Fills par from the fields of a managed context, through a scratch native context.
        /// </summary>
        static int parameters_from_context(IntPtr par, ref AVCodecContext avctx)
        {
            IntPtr tmp = avcodec_alloc_context3(IntPtr.Zero);
            if (tmp == IntPtr.Zero)
                return AVERROR_ENOMEM;
            AVCodecContext t = (AVCodecContext)Marshal.PtrToStructure(tmp, typeof(AVCodecContext));
            t.codec_type = avctx.codec_type;
            t.codec_id = avctx.codec_id;
            t.codec_tag = avctx.codec_tag;
            t.bit_rate = avctx.bit_rate;
            t.extradata = avctx.extradata;
            t.extradata_size = avctx.extradata_size;
            t.width = avctx.width;
            t.height = avctx.height;
            t.pix_fmt = avctx.pix_fmt;
            t.sample_aspect_ratio = avctx.sample_aspect_ratio;
            t.field_order = avctx.field_order;
            t.sample_rate = avctx.sample_rate;
            t.channels = avctx.channels;
            t.channel_layout = avctx.channel_layout;
            t.sample_fmt = avctx.sample_fmt;
            t.frame_size = avctx.frame_size;
            t.block_align = avctx.block_align;
            t.profile = avctx.profile;
            t.level = avctx.level;
            Marshal.StructureToPtr(t, tmp, false);
            int ret = avcodec_parameters_from_context(par, tmp);
            // The extradata was only lent.
            t.extradata = IntPtr.Zero;
            t.extradata_size = 0;
            Marshal.StructureToPtr(t, tmp, false);
            native_avcodec_free_context(ref tmp);
            return ret;
        }
        #endregion

        #region pictures (over av_image_* of libavutil)
        [DllImport(avutilLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern int av_image_alloc([In, Out] IntPtr[] pointers, [In, Out] int[] linesizes, int w, int h, AVPixelFormat pix_fmt, int align);

        [DllImport(avutilLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern int av_image_fill_arrays([In, Out] IntPtr[] dst_data, [In, Out] int[] dst_linesize, IntPtr src, AVPixelFormat pix_fmt, int width, int height, int align);

        [DllImport(avutilLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern void av_image_copy([In] IntPtr[] dst_data, [In] int[] dst_linesizes, [In] IntPtr[] src_data, [In] int[] src_linesizes, AVPixelFormat pix_fmt, int width, int height);

        const int AV_NUM_DATA_POINTERS = 8;

        static AVPicture make_picture(IntPtr[] data, int[] linesize)
        {
            AVPicture picture = new AVPicture();
            picture.data = new IntPtr[AV_NUM_DATA_POINTERS];
            picture.linesize = new int[AV_NUM_DATA_POINTERS];
            Array.Copy(data, picture.data, 4);
            Array.Copy(linesize, picture.linesize, 4);
            return picture;
        }

        static IntPtr[] first4(IntPtr[] a)
        {
            IntPtr[] r = new IntPtr[4];
            if (a != null)
                Array.Copy(a, r, Math.Min(4, a.Length));
            return r;
        }

        static int[] first4(int[] a)
        {
            int[] r = new int[4];
            if (a != null)
                Array.Copy(a, r, Math.Min(4, a.Length));
            return r;
        }

        /// <summary>
        /// Allocates one buffer for the whole image and fills in the plane pointers. Returns 0, or
        /// a negative error with picture zeroed. Free with avpicture_free.
        /// </summary>
        public static int avpicture_alloc(out AVPicture picture, AVPixelFormat pix_fmt, int width, int height)
        {
            IntPtr[] data = new IntPtr[4];
            int[] linesize = new int[4];
            int ret = av_image_alloc(data, linesize, width, height, pix_fmt, 1);
            if (ret < 0)
            {
                picture = make_picture(new IntPtr[4], new int[4]);
                return ret;
            }
            picture = make_picture(data, linesize);
            return 0;
        }

        public static void avpicture_free(ref AVPicture picture)
        {
            if (picture.data != null)
                av_freep(ref picture.data[0]);
        }

        /// <summary>
        /// Points the planes of picture into ptr for an image of the given format and size.
        /// Returns the image size in bytes, or a negative error.
        /// </summary>
        public static int avpicture_fill(ref AVPicture picture, IntPtr ptr, AVPixelFormat pix_fmt, int width, int height)
        {
            IntPtr[] data = new IntPtr[4];
            int[] linesize = new int[4];
            int ret = av_image_fill_arrays(data, linesize, ptr, pix_fmt, width, height, 1);
            AVPicture filled = make_picture(data, linesize);
            picture.data = filled.data;
            picture.linesize = filled.linesize;
            return ret;
        }

        /// <summary>
        /// Copies the image of src into the planes of dst.
        /// </summary>
        public static void av_picture_copy(ref AVPicture dst, ref AVFrame src, AVPixelFormat pix_fmt, int width, int height)
        {
            av_image_copy(first4(dst.data), first4(dst.linesize), first4(src.data), first4(src.linesize), pix_fmt, width, height);
        }
        #endregion

        #region rdft
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr av_rdft_init(int nbits, RDFTransformType trans);

        /// <summary>
        /// Transforms the floats at data in place.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_rdft_calc(IntPtr s, IntPtr data);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_rdft_end(IntPtr s);
        #endregion

        #region libavutil helpers used here
        [DllImport(avutilLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern long av_rescale_q(long a, AVRational bq, AVRational cq);

        [DllImport(avutilLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr av_malloc(UIntPtr size);

        [DllImport(avutilLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr av_mallocz(UIntPtr size);

        [DllImport(avutilLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern void av_free(IntPtr ptr);

        [DllImport(avutilLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern void av_freep(ref IntPtr ptr);

        [DllImport(avutilLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr av_dict_get(IntPtr m, [MarshalAs(UnmanagedType.LPStr)] string key, IntPtr prev, int flags);

        [DllImport(avutilLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern int av_dict_set(ref IntPtr pm, [MarshalAs(UnmanagedType.LPStr)] string key, [MarshalAs(UnmanagedType.LPStr)] string value, int flags);
        #endregion
    }
}
