using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// Picture planes as the old avcodec.h AVPicture: 8 plane pointers and 8 line sizes. The same
    /// two arrays open AVFrame's layout, so a frame's data/linesize can be handed over as they are.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AVPicture
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public IntPtr[] data;     ///< pointers to the image data planes
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] linesize;    ///< number of bytes per line
    }
}
