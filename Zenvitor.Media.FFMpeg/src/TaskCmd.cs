/*
 * Declares three command values without explicit numbers, so CMD_PROCESS is 0, CMD_PAUSE 1 and
 * CMD_STOP 2.
 */
namespace Zenvitor.Media.FFMpeg
{
    public enum TaskCmd
    {
        CMD_PROCESS, CMD_PAUSE, CMD_STOP
    }
}
