using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// The leading part of FFmpeg 5.1's AVProgram, up to nb_stream_indexes. It is written back
    /// with StructureToPtr, so it must stay no larger than the native struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AVProgram
    {
        public int id;
        public int flags;
        public AVDiscard discard;           ///< selects which program to discard and which to feed to the caller
        public IntPtr stream_index;         ///< unsigned int *, nb_stream_indexes entries
        public uint nb_stream_indexes;
    }
}
