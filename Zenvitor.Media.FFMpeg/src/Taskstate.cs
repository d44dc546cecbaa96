/*
 * Task states numbered 0 to 6, from TASK_PREPARE to TASK_INIT_FINISH.
 */
namespace Zenvitor.Media.FFMpeg
{
    public enum Taskstate
    {
        TASK_PREPARE,
        TASK_PROCESS,
        TASK_PAUSE,
        TASK_STOP,
        TASK_FINISH,
        TASK_ERROR,
        TASK_INIT_FINISH
    };
}
