using System;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// A buffer source of a filter graph and the input stream that feeds it.
    /// </summary>
    public class InputFilter
    {
        public IntPtr filter = IntPtr.Zero;     // AVFilterContext * (buffer / abuffer)
        public InputStream ist = null;
        public FilterGraph graph = null;
        public string name = null;
    }
}
