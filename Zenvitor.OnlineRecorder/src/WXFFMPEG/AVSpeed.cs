/*
 * Names four speed levels with explicit values 50, 100, 150 and 200.
 */
namespace Zenvitor.OnlineRecorder.WXFFMPEG
{
    public enum AVSpeed
    {
        Slow = 50,
        Normal = 100,
        Speed = 150,
        Fast = 200
    }
}
