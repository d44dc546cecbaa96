/*
 * System states: prepare at 0, then process, then pause.
 */
namespace Zenvitor.Media.FFMpeg
{
    public enum Systemstate
    {
        SYSTEM_PREPARE,
        SYSTEM_PROCESS,
        SYSTEM_PAUSE
    };
}
