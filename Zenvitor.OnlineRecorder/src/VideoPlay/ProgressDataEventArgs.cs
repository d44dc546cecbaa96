/*
 * Declares a two-state task enum and a progress callback delegate.
 */
using System;

namespace Zenvitor.OnlineRecorder.VideoPlay
{
    public enum Taskstate
    {
        TASK_PROCESS,
        TASK_FINISH
    }

    public delegate void VideoPlayProgressEventHandler(ProgressEventData data, EventArgs e);
    
}
