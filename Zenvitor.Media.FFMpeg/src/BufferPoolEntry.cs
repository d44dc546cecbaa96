/*
 * Holds one pooled native buffer: its data pointer, an opaque value given to the cdecl free
 * callback with that data, its pool, and the next entry.
 */
using System;

namespace Zenvitor.Media.FFMpeg
{
    public struct BufferPoolEntry
    {
        public nint data;
        public nint opaque;

        [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate void FreeCallback(nint opaque, nint data);
        public FreeCallback free;

        public nint pool;
        public volatile nint next;
    }
}
