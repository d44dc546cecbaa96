using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// Sequential layout with a 32-bit float for quality_factor.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 0)]
    public struct RcOverride
    {
        public int start_frame;

        public int end_frame;

        /// <summary>
        /// Zero switches to quality_factor instead of a fixed qscale.
        /// </summary>
        public int qscale; // If this is 0 then quality_factor will be used instead.

        [MarshalAs(UnmanagedType.R4)]
        public float quality_factor;
    }
}
