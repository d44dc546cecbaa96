/*
 * One complex value as single-precision parts, re first and then im.
 */
namespace Zenvitor.Media.FFMpeg
{
    public struct FFTComplex
    {
        public float re, im;
    }
}
