using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// FFmpeg 5.1's AVFormatContext (avformat.h) up to interrupt_callback. Callers copy it out
    /// with PtrToStructure and back with StructureToPtr, so it holds only plain values and
    /// pointers and stays smaller than the native struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AVFormatContext
    {
        public IntPtr av_class;
        public IntPtr iformat;      ///< const AVInputFormat *, demuxing only
        public IntPtr oformat;      ///< const AVOutputFormat *, muxing only
        public IntPtr priv_data;
        public IntPtr pb;           ///< AVIOContext *
        public int ctx_flags;
        public uint nb_streams;     ///< number of elements in streams
        public IntPtr streams;      ///< AVStream **
        public IntPtr url;          ///< char *, input or output URL
        public long start_time;     ///< position of the first frame, AV_TIME_BASE units
        public long duration;       ///< AV_TIME_BASE units
        public long bit_rate;       ///< total stream bitrate in bit/s, 0 if not available
        public uint packet_size;
        public int max_delay;
        public int flags;           ///< AVFMT_FLAG_*
        public long probesize;
        public long max_analyze_duration;
        public IntPtr key;
        public int keylen;
        public uint nb_programs;
        public IntPtr programs;     ///< AVProgram **
        public AVCodecID video_codec_id;
        public AVCodecID audio_codec_id;
        public AVCodecID subtitle_codec_id;
        public uint max_index_size;
        public uint max_picture_buffer;
        public uint nb_chapters;
        public IntPtr chapters;     ///< AVChapter **
        public IntPtr metadata;     ///< AVDictionary *
        public long start_time_realtime;
        public int fps_probe_size;
        public int error_recognition;
        public AVIOInterruptCB interrupt_callback;

        /// <summary>
        /// FFmpeg 5.1 dropped the fixed char filename[1024] for the url pointer. This gives the
        /// url's bytes as the old field held them, ending in a zero byte.
        /// </summary>
        public byte[] filename
        {
            get
            {
                if (url == IntPtr.Zero)
                    return new byte[1];
                int n = 0;
                while (Marshal.ReadByte(url, n) != 0)
                    n++;
                byte[] bytes = new byte[n + 1];
                Marshal.Copy(url, bytes, 0, n);
                return bytes;
            }
        }
    }
}
