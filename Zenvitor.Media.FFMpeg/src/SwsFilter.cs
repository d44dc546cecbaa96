/*
 * Four native pointers: lumH, lumV, chrH and chrV, horizontal and vertical.
 */
using System;

namespace Zenvitor.Media.FFMpeg
{
    public struct SwsFilter
    {
        public IntPtr lumH;
        public IntPtr lumV;
        public IntPtr chrH;
        public IntPtr chrV;
    }
}
