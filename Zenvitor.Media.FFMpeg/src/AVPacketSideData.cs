using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// FFmpeg 5.1's AVPacketSideData (libavcodec/packet.h). The native size is a size_t; size
    /// gives it as an int, as callers use it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AVPacketSideData
    {
        public IntPtr /*uint8_t **/ data;
        IntPtr /*size_t*/ size_t_size;
        public int /*enum AVPacketSideDataType*/ type;

        public int size
        {
            get { return (int)size_t_size.ToInt64(); }
            set { size_t_size = (IntPtr)value; }
        }
    }
}
