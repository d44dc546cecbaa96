/*
 * Selects a cosine or sine transform variant; DCT_II is 0 and the rest follow.
 */
namespace Zenvitor.Media.FFMpeg
{
    public enum DCTTransformType
    {
        DCT_II = 0,
        DCT_III,
        DCT_I,
        DST_I,
    }
}
