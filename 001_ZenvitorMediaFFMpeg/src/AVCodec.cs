using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// Layout must match the native AVCodec of the loaded library exactly. An offset error moves
    /// every later field, so invoking init, decode or close would call through the wrong pointer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AVCodec
    {
        /// <summary>
        /// Name of the codec implementation.
        /// The name is globally unique among encoders and among decoders (but an
        /// encoder and a decoder can share the same name).
        /// This is the primary way to find a codec from the user perspective.
        /// </summary>
        public IntPtr name; //byte *

        /// <summary>
        /// Descriptive name for the codec, meant to be more human readable than name.
        /// You should use the NULL_IF_CONFIG_SMALL() macro to define it.
        /// </summary>
        public IntPtr long_name;//byte *

        public AVMediaType type;
        public AVCodecID id;

        /// <summary>
        /// Codec capabilities.
        /// @see AV_CODEC_CAP_*
        /// </summary>
        public int capabilities;

        /// <summary>
        /// Read these lists element by element up to the terminator: {0,0} for frame rates, -1 for
        /// pixel and sample formats, and 0 for sample rates and channel layouts. A null pointer
        /// means there is no list.
        /// </summary>
        public IntPtr supported_framerates; /// array of supported framerates, or NULL if any, array is terminated by {0,0}
        public IntPtr pix_fmts;     /// array of supported pixel formats, or NULL if unknown, array is terminated by -1
        public IntPtr supported_samplerates;    /// array of supported audio samplerates, or NULL if unknown, array is terminated by 0
        public IntPtr sample_fmts;  /// array of supported sample formats, or NULL if unknown, array is terminated by -1
        public IntPtr channel_layouts; /// array of support channel layouts, or NULL if unknown. array is terminated by 0

        /// <summary>
        /// Maximum value of lowres supported by the decoder, no direct access, use
        /// av_codec_get_max_lowres()
        /// </summary>
        public byte max_lowres;

        /// <summary>
        /// These are native pointers. next links the registered codecs and is IntPtr.Zero on the
        /// last one.
        /// </summary>
        public IntPtr priv_class; //production to AVClass
        public IntPtr profiles; //production to AVProfile *

        /// <summary>
        /// size of private data, so that it can be allocated in the wrapper
        /// </summary>
        public int priv_data_size;
        public IntPtr next; //production to AVCodec *

        /// <summary>
        /// Callback to copy the states from another thread's context after
        /// CODEC_CAP_UPDATE_THREAD_CONTEXT is set, for thread w/o CODEC_CAP_FRAME_THREADS,
        /// this is not required for now, but should be set properly if any
        /// </summary>
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public InitThreadCopyCallback init_thread_copy;

        /// <summary>
        /// Callback that should be implemented if any state update a every
        /// packet is required
        /// package can be:
        /// h264 slice/nalu,
        /// mpeg2 picture,
        /// theora slice
        /// </summary>
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public UpdateThreadContextCallback update_thread_context;

        //production	const AVOption *
        public IntPtr defaults;


        /// <summary>
        /// Initialize codec static data, called from avcodec_register()
        /// </summary>
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public InitStaticDataCallback init_static_data;

        #region Decoding-specific / Encoding-specific
        /// <summary>
        /// Decoders and encoders fill different callbacks, and any callback not provided arrives as
        /// a null delegate.
        /// </summary>
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public InitCallback init;


        [MarshalAs(UnmanagedType.FunctionPtr)]
        public EncodeSubCallback encode_sub;

        /// <summary>
        /// encode data to an AVPacket
        /// <seealso cref="avcodec_encode_audio2()"/>
        /// <seealso cref="avcodec_encode_video2()"/>
        /// </summary>
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public Encode2Callback encode2;

        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DecodeCallback decode;
        #endregion

        [MarshalAs(UnmanagedType.FunctionPtr)]
        public CloseCallback close;

        /// <summary>
        /// flush buffers.
        /// Will be called when seeking
        /// </summary>
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public FlushCallback flush;


        /// <summary>
        /// With ref AVCodecContext, any changes native code makes to the context are visible in the
        /// struct after the call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int CloseCallback(ref AVCodecContext avctx);

        /// <summary>
        /// outdata_size is a pointer to an int, not the size itself, so read it after the call. The
        /// result is the number of bytes consumed from avpkt, or a negative error.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DecodeCallback(ref AVCodecContext avctx, IntPtr outdata, IntPtr outdata_size, ref AVPacket avpkt);

        /// <summary>
        /// got_packet_ptr tells whether avpkt was filled; 0 means this frame produced no packet.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int Encode2Callback(ref AVCodecContext avctx, ref AVPacket avpkt, ref AVFrame frame, out int got_packet_ptr);

        /// <summary>
        /// buf must point to at least buf_size writable bytes.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int EncodeSubCallback(ref AVCodecContext avctx, IntPtr buf, int buf_size, ref AVSubtitle sub);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void FlushCallback(ref AVCodecContext avctx);


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int InitCallback(ref AVCodecContext avctx);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void InitStaticDataCallback(ref AVCodec codec);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int InitThreadCopyCallback(ref AVCodecContext avctx);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int UpdateThreadContextCallback(ref AVCodecContext dst, ref AVCodecContext src);
    }
}
