/*
 * Cdecl callback that takes a context, source and destination pointers with strides, and a source
 * slice's start row and height.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int SwsFunc(IntPtr context, IntPtr src, IntPtr srcStride, int srcSliceY, int srcSliceH, IntPtr dst, IntPtr dstStride);
}
