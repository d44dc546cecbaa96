using System;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// One output (ffmpeg.h OutputFile). Times are in AV_TIME_BASE (microseconds).
    /// </summary>
    public class OutputFile
    {
        public IntPtr ctx = IntPtr.Zero;        // AVFormatContext *
        public IntPtr opts = IntPtr.Zero;       // AVDictionary * of muxer options
        public int ost_index = 0;               // index of the first stream in output_streams
        public long recording_time = long.MaxValue; // -t
        public long start_time = long.MinValue;     // -ss
        public ulong limit_filesize = ulong.MaxValue; // -fs
        public int shortest = 0;
    }
}
