/*
 * Forward and inverse real transform variants, with DFT_R2C at 0.
 */
namespace Zenvitor.Media.FFMpeg
{
    public enum RDFTransformType
    {
        DFT_R2C,
        IDFT_C2R,
        IDFT_R2C,
        DFT_C2R,
    };
}
