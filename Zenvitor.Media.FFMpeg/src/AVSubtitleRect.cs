using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// FFmpeg 5.1's AVSubtitleRect (libavcodec/avcodec.h). The old pict member is gone from 5.1;
    /// pict gives the same planes (data[0] the indices, data[1] the palette) as an AVPicture.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AVSubtitleRect
    {
        public int x;         ///< top left corner  of pict, undefined when pict is not set
        public int y;         ///< top left corner  of pict, undefined when pict is not set
        public int w;         ///< width            of pict, undefined when pict is not set
        public int h;         ///< height           of pict, undefined when pict is not set
        public int nb_colors; ///< number of colors in pict, undefined when pict is not set

        /// <summary>
        /// ByValArray with SizeConst 4 lays the four pointers and four line sizes inline, the same
        /// as uint8_t *data[4] and int linesize[4].
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public IntPtr[] /*uint8_t *[4]*/ data;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public int[] linesize;

        public AVSubtitleType type;
        public IntPtr /*char **/ text;   ///< 0 terminated plain UTF-8 text
        public IntPtr /*char **/ ass;
        public int flags;

        public AVPicture pict
        {
            // Copies the entries into eight-entry arrays. Entries 4 to 7 stay zero, and a default
            // struct with null arrays gives all zeros.
            get
            {
                AVPicture p = new AVPicture();
                p.data = new IntPtr[8];
                p.linesize = new int[8];
                if (data != null)
                    Array.Copy(data, p.data, data.Length);
                if (linesize != null)
                    Array.Copy(linesize, p.linesize, linesize.Length);
                return p;
            }
        }
    }
}
