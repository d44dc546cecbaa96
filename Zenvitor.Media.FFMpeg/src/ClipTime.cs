/*
 * Three 64-bit clip time values, laid out sequentially so native code reads them in field order.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct ClipTime
    {
        public long start_time;
        public long clip_duration;
        public long stop_time;
    }
}
