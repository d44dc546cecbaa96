using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// Every entry point loads swscale-3.dll.
    /// </summary>
    public static class SwsCale
    {
        const string nativeLibName = "swscale-3.dll";

        /// <summary>
        /// Returns a scaling context from srcW x srcH in srcFormat to dstW x dstH in dstFormat, or
        /// IntPtr.Zero. flags holds SWS_* (16 = SWS_BICUBIC); filters and param may be IntPtr.Zero.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr sws_getContext(int srcW, int srcH, AVPixelFormat srcFormat,
                                                   int dstW, int dstH, AVPixelFormat dstFormat,
                                                   int flags, IntPtr srcFilter, IntPtr dstFilter, IntPtr param);

        /// <summary>
        /// Scales the slice of srcSliceH rows starting at srcSliceY; the plane arrays hold at
        /// least as many entries as the formats have planes. Returns the height of the output slice.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int sws_scale(IntPtr c, IntPtr[] srcSlice, int[] srcStride,
                                           int srcSliceY, int srcSliceH,
                                           IntPtr[] dst, int[] dstStride);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void sws_freeContext(IntPtr swsContext);
    }
}
