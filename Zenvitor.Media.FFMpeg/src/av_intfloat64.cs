/*
 * Both fields share offset 0, so writing f exposes the double's raw IEEE bits in i.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    [StructLayout(LayoutKind.Explicit)]//联合类型
    struct av_intfloat64
    {
        [FieldOffset(0)]
        public UInt64 i;

        [FieldOffset(0)]
        public double f;
    } 
}
