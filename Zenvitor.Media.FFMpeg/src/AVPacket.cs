using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// FFmpeg 5.1's AVPacket (libavcodec/packet.h), the whole public struct, so that a packet
    /// passed by ref to native code is the full native size. Blittable: by-ref calls pass the
    /// caller's own memory and see what the native side writes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AVPacket
    {
        public IntPtr /*AVBufferRef **/ buf;
        public long pts;
        public long dts;
        public IntPtr /*uint8_t **/ data;
        public int size;
        public int stream_index;
        public int flags;
        public IntPtr /*AVPacketSideData **/ side_data;
        public int side_data_elems;
        public long duration;
        public long pos;
        public IntPtr /*void **/ opaque;
        public IntPtr /*AVBufferRef **/ opaque_ref;
        public AVRational time_base;
    }
}
