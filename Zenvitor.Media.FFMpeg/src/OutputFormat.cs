/*
 * Output format choices numbered from 0, FMT_MPEG1 through FMT_MJPEG.
 */
namespace Zenvitor.Media.FFMpeg
{
    public enum OutputFormat
    {
        FMT_MPEG1,
        FMT_H261,
        FMT_H263,
        FMT_MJPEG
    }
}
