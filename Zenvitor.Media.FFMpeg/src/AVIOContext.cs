using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// The leading part of FFmpeg 5.1's AVIOContext (avio.h), up to the error field. It is
    /// written back with StructureToPtr, so it must stay no larger than the native struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AVIOContext
    {
        public IntPtr av_class;
        public IntPtr buffer;       ///< Start of the buffer.
        public int buffer_size;     ///< Maximum buffer size
        public IntPtr buf_ptr;      ///< Current position in the buffer
        public IntPtr buf_end;      ///< End of the data
        public IntPtr opaque;
        public IntPtr read_packet;
        public IntPtr write_packet;
        public IntPtr seek;
        public long pos;            ///< position in the file of the current buffer
        public int eof_reached;     ///< true if was unable to read due to error or eof
        public int error;           ///< contains the error code or 0 if no error happened
    }
}
