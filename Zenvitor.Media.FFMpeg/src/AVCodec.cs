using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// Layout must match the public part of FFmpeg 5.1's AVCodec exactly; the private part that
    /// follows in the library must not be read.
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
        public byte max_lowres;                     ///< maximum value for lowres supported by the decoder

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
        /// These are native pointers.
        /// </summary>
        public IntPtr priv_class; //production to AVClass
        public IntPtr profiles; //production to AVProfile *
        public IntPtr wrapper_name; //const char *
        public IntPtr ch_layouts; //production to AVChannelLayout *, terminated by a zeroed layout

        /// <summary>
        /// The decoder uses the buffer callback (AV_CODEC_CAP_DR1).
        /// </summary>
        public const int CODEC_CAP_DR1 = 0x0002;

        /// <summary>
        /// Gone in 5.1, where edge emulation is always on; it sets no bit.
        /// </summary>
        public const int CODEC_FLAG_EMU_EDGE = 0;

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
