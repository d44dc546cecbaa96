/*
 * Cdecl callback that takes a checksum, a buffer and its size, and returns a 32-bit value.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate UInt32 UpdateChecksumCallback(uint checksum, IntPtr buf, uint size);
}
