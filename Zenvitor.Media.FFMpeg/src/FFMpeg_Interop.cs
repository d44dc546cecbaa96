/*
 * Declares an exit callback that takes an int, and a frame pool layout whose arrays are marshalled
 * inline as 4 pools, 8 alignments and 4 line sizes.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    public delegate void ExitCallback(int ret);

    /// <summary>
    /// Mem pool for decoding 
    /// </summary>
    public struct FramePool
    {
        /// <summary>
        /// Each ByValArray must have exactly its SizeConst length when marshalled, or marshalling
        /// fails.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public IntPtr[] pools;
        public int format;
        public int width, height;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] stride_align;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public int[] linesize;
        public int planes;
        public int channels;
        public int samples;
    }


}
