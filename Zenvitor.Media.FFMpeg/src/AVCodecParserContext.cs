using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// FFmpeg 5.1's AVCodecParserContext (libavcodec/avcodec.h) up to repeat_pict, the last field
    /// the code reads. Read it only with PtrToStructure.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AVCodecParserContext
    {
        public IntPtr /*void **/ priv_data;
        public IntPtr /*const AVCodecParser **/ parser;
        public long frame_offset; /* offset of the current frame */
        public long cur_offset; /* current offset (incremented by each av_parser_parse()) */
        public long next_frame_offset; /* offset of the next frame */
        public int pict_type;
        /// <summary>
        /// How much longer the current frame lasts than a normal one:
        /// frame_duration = (1 + repeat_pict) * time_base.
        /// </summary>
        public int repeat_pict;
    }
}
