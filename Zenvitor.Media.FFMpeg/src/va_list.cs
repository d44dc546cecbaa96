/*
 * Holds a native pointer and an integer offset under the name va_list.
 */
using System;

namespace Zenvitor.Media.FFMpeg
{
    public struct va_list
    {
        public nint a0;
        public int offset;
    }
}
