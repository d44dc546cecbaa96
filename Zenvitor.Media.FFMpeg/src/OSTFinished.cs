/*
 * Bit flags, so both can be set at once, which gives 3.
 */
using System;

namespace Zenvitor.Media.FFMpeg
{
    [Flags]
    public enum OSTFinished
    {
        ENCODER_FINISHED = 1,
        MUXER_FINISHED = 2
    }
}
