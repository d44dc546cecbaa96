using System;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// A buffer sink of a filter graph and the output stream it feeds.
    /// </summary>
    public class OutputFilter
    {
        public IntPtr filter = IntPtr.Zero;     // AVFilterContext * (buffersink / abuffersink)
        public OutputStream ost = null;
        public FilterGraph graph = null;
        public string name = null;

        /// <summary>
        /// Unconnected output pad of a complex graph (AVFilterInOut *), kept until the output
        /// stream that takes it is known.
        /// </summary>
        public IntPtr out_tmp = IntPtr.Zero;
    }
}
