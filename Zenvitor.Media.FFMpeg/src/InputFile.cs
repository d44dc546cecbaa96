using System;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// One opened input (ffmpeg.h InputFile). Times are in AV_TIME_BASE (microseconds);
    /// long.MinValue is AV_NOPTS_VALUE and long.MaxValue means no limit.
    /// </summary>
    public class InputFile
    {
        public IntPtr ctx = IntPtr.Zero;        // AVFormatContext *
        public int eof_reached = 0;
        public int eagain = 0;
        public int ist_index = 0;               // index of the first stream in input_streams
        public long input_ts_offset = 0;        // -itsoffset
        public long ts_offset = 0;
        public long last_ts = long.MinValue;
        public long start_time = long.MinValue; // -ss
        public long recording_time = long.MaxValue; // -t
        public int nb_streams = 0;              // streams that ffmpeg is aware of
        public int nb_streams_warn = 0;
        public int rate_emu = 0;
        public int accurate_seek = 1;
    }
}
