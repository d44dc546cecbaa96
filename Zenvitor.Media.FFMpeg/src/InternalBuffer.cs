/*
 * Holds a buffer's description: eight base and eight data pointers with eight line sizes, all
 * marshalled inline; picture size and pixel format; and the audio data size and channel count.
 */
using System;

namespace Zenvitor.Media.FFMpeg
{
    public struct InternalBuffer
    {
        /// <summary>
        /// Each of these arrays must hold exactly 8 elements to marshal.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 8)]
        public nint[] base1;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 8)]
        public nint[] data;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] linesize;
        public int width, height;
        public AVPixelFormat pix_fmt;
        public nint extended_data;
        public int audio_data_size;
        public int nb_channels;
    }
}
