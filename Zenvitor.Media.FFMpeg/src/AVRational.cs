using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// A rational number num/den, as libavutil's AVRational (two ints, 8 bytes).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AVRational
    {
        public int num; ///< Numerator
        public int den; ///< Denominator
    }
}
