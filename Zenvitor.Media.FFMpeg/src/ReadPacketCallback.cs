/*
 * Cdecl I/O callback signatures: read and write take an opaque pointer, a buffer and its size;
 * seek takes an offset and whence.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// Keep each delegate referenced while native code holds it, or the garbage collector may
    /// reclaim it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int Read_PacketCallback(IntPtr opaque, IntPtr buf, int buf_size);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int WritePacketCallback(IntPtr opaque, IntPtr buf, int buf_size);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate long SeekCallback(IntPtr opaque, long offset, int whence);
}
