/*
 * Mirrors FFmpeg's bitstream filter descriptor and its per-use context as sequential structs, so
 * native memory maps onto these fields in declaration order. The nested delegates use the C
 * calling convention, so native code can call them.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg {
    [StructLayout(LayoutKind.Sequential)]
    public struct AVBitStreamFilter {
        public IntPtr /*const char **/ name;
        public int priv_data_size;
        /// <summary>
        /// Because this field is a delegate type, marshalling converts it to and from a native
        /// function pointer.
        /// </summary>
        public FilterCallback filter;
        public CloseCallback close;
        public IntPtr /*AVBitStreamFilter **/ next;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void CloseCallback ( ref AVBitStreamFilterContext bsfc ) ;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int FilterCallback ( ref AVBitStreamFilterContext bsfc, ref AVCodecContext avctx, IntPtr /*const char **/ args, IntPtr /*uint8_t **/ poutbuf, IntPtr  /*int **/ poutbuf_size, IntPtr /*const uint8_t **/ buf, int buf_size, int keyframe ) ;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct AVBitStreamFilterContext {
        public IntPtr /*void **/ priv_data;
        public IntPtr /*const AVBitStreamFilter **/ filter;
        public IntPtr /*AVCodecParserContext **/ parser;
        public IntPtr /*AVBitStreamFilterContext **/ next;
    };
}
