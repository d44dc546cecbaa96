/*
 * FKF_NB, at 5, follows the last value and equals the number of values.
 */
namespace Zenvitor.Media.FFMpeg
{
    public enum forced_keyframes_const
    {
        FKF_N,
        FKF_N_FORCED,
        FKF_PREV_FORCED_N,
        FKF_PREV_FORCED_T,
        FKF_T,
        FKF_NB
    }
}
