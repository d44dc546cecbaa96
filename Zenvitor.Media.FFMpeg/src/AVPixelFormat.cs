namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// Pixel formats, with FFmpeg 5.1's values (libavutil/pixfmt.h). Only the formats the code names
    /// are listed; other values still pass through as numbers.
    /// </summary>
    public enum AVPixelFormat
    {
        AV_PIX_FMT_NONE = -1,
        AV_PIX_FMT_YUV420P = 0,   ///< planar YUV 4:2:0, 12bpp
        AV_PIX_FMT_GRAY8 = 8,     ///< Y, 8bpp
        AV_PIX_FMT_BGRA = 28,     ///< packed BGRA 8:8:8:8, 32bpp
    }
}
