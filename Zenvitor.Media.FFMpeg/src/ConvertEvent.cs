/*
 * Handler signatures for conversion progress and error notifications, each given its payload plus
 * EventArgs.
 */
using System;

namespace Zenvitor.Media.FFMpeg
{
    public delegate void VideoConvertProgressEventHandler(Progress_EventData data, EventArgs e);
    public delegate void VideoConvertErrorEventHandler(ErrorData data, EventArgs e);
}
