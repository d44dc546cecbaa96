using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// FFmpeg 5.1's AVFilterInOut: one open pad of a filter, in a linked list, for
    /// avfilter_graph_parse_ptr.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AVFilterInOut
    {
        public IntPtr name;         ///< char *, allocated with av_malloc/av_strdup
        public IntPtr filter_ctx;   ///< AVFilterContext *
        public int pad_idx;
        public IntPtr next;         ///< AVFilterInOut *
    }
}
