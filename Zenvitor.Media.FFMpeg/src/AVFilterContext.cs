using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// The leading part of FFmpeg 5.1's AVFilterContext (avfilter.h), up to inputs. Only read.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AVFilterContext
    {
        public IntPtr av_class;
        public IntPtr filter;       ///< const AVFilter *, the filter of which this is an instance
        public IntPtr name;         ///< char *, name of this filter instance
        public IntPtr input_pads;   ///< array of input pads
        public IntPtr inputs;       ///< AVFilterLink **, array of pointers to input links
    }
}
