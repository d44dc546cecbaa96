namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// Audio sample formats, values as libavutil/samplefmt.h of FFmpeg 5.1.
    /// </summary>
    public enum AVSampleFormat
    {
        /// <summary>
        /// NONE is -1, so U8 is 0, DBL is 4, the planar U8P starts at 5, and S64P is 11.
        /// </summary>
        AV_SAMPLE_FMT_NONE = -1,
        AV_SAMPLE_FMT_U8,          ///< unsigned 8 bits
        AV_SAMPLE_FMT_S16,         ///< signed 16 bits
        AV_SAMPLE_FMT_S32,         ///< signed 32 bits
        AV_SAMPLE_FMT_FLT,         ///< float
        AV_SAMPLE_FMT_DBL,         ///< double

        AV_SAMPLE_FMT_U8P,         ///< unsigned 8 bits, planar
        AV_SAMPLE_FMT_S16P,        ///< signed 16 bits, planar
        AV_SAMPLE_FMT_S32P,        ///< signed 32 bits, planar
        AV_SAMPLE_FMT_FLTP,        ///< float, planar
        AV_SAMPLE_FMT_DBLP,        ///< double, planar
        AV_SAMPLE_FMT_S64,         ///< signed 64 bits
        AV_SAMPLE_FMT_S64P,        ///< signed 64 bits, planar

        /// <summary>
        /// NB is 12. It is a count and not a format; encoder format lists end with NONE and not
        /// with NB.
        /// </summary>
        AV_SAMPLE_FMT_NB           ///< Number of sample formats.
    }
}
