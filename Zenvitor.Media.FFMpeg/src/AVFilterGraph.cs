using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// The leading part of FFmpeg 5.1's AVFilterGraph, up to nb_filters. It is written back with
    /// StructureToPtr, so it must stay no larger than the native struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AVFilterGraph
    {
        public IntPtr av_class;
        public IntPtr filters;      ///< AVFilterContext **
        public uint nb_filters;
    }
}
