/*
 * Int-backed 3D mode values, from d2 at 0 to arccr at 10.
 */
namespace Zenvitor.Media.FFMpeg
{
    public enum Type3D : int
    {
        d2,
        arcc,
        sbsl,
        sbs2l,
        abl,
        ab2l,
        sbsr,
        sbs2r,
        abr,
        ab2r,
        arccr
    }
}
