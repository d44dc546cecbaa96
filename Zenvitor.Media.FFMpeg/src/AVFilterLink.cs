using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// The public part of FFmpeg 5.1's AVFilterLink, up to frame_rate. Only read.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AVFilterLink
    {
        public IntPtr src;          ///< source filter
        public IntPtr srcpad;       ///< output pad on the source filter
        public IntPtr dst;          ///< dest filter
        public IntPtr dstpad;       ///< input pad on the dest filter
        public int type;            ///< enum AVMediaType
        /* These parameters apply only to video */
        public int w;               ///< agreed upon image width
        public int h;               ///< agreed upon image height
        public AVRational sample_aspect_ratio;
        /* These parameters apply only to audio */
        public ulong channel_layout; ///< channel layout mask (deprecated in 5.1, still filled)
        public int sample_rate;     ///< samples per second
        public int format;          ///< agreed upon media format (AVPixelFormat or AVSampleFormat)
        public AVRational time_base;

        // AVChannelLayout ch_layout
        public int ch_layout_order;
        public int ch_layout_nb_channels;
        public ulong ch_layout_mask;
        public IntPtr ch_layout_opaque;

        // AVFilterFormatsConfig incfg, outcfg (three pointers each)
        public IntPtr incfg_formats, incfg_samplerates, incfg_channel_layouts;
        public IntPtr outcfg_formats, outcfg_samplerates, outcfg_channel_layouts;

        public int init_state;
        public IntPtr graph;
        public long current_pts;
        public long current_pts_us;
        public int age_index;
        public AVRational frame_rate; ///< frame rate of the stream on the link, 1/0 if unknown or variable
    }
}
