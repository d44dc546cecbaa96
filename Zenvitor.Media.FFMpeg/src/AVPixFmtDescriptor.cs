using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// Head of FFmpeg 5.1's AVPixFmtDescriptor (libavutil/pixdesc.h), up to flags, read with
    /// Marshal.PtrToStructure from av_pix_fmt_desc_get.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AVPixFmtDescriptor
    {
        public IntPtr/*const char **/ name;
        public byte nb_components;  ///< The number of components each pixel has, (1-4)
        public byte log2_chroma_w;  ///< Amount to shift the luma width right to find the chroma width.
        public byte log2_chroma_h;  ///< Amount to shift the luma height right to find the chroma height.
        public ulong flags;         ///< Combination of AV_PIX_FMT_FLAG_... flags.
    }
}
