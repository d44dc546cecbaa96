namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// FFmpeg 5.1's codec ids (libavcodec/codec_id.h), the ones the code names, with their 5.1
    /// values.
    /// </summary>
    public enum AVCodecID
    {
        AV_CODEC_ID_NONE = 0,

        /* video codecs */
        AV_CODEC_ID_MPEG1VIDEO = 1,
        AV_CODEC_ID_MPEG2VIDEO = 2, ///< preferred ID for MPEG-1/2 video decoding
        AV_CODEC_ID_MJPEG = 7,
        AV_CODEC_ID_MPEG4 = 12,
        AV_CODEC_ID_RAWVIDEO = 13,
        AV_CODEC_ID_H264 = 27,
        AV_CODEC_ID_VC1 = 70,

        /* audio codecs */
        AV_CODEC_ID_FIRST_AUDIO = 0x10000,     ///< A dummy id pointing at the start of audio codecs
        AV_CODEC_ID_MP3 = 0x15001, ///< preferred ID for decoding MPEG audio layer 1, 2 or 3
        AV_CODEC_ID_AC3 = 0x15003,

        /* subtitle codecs */
        AV_CODEC_ID_FIRST_SUBTITLE = 0x17000,          ///< A dummy ID pointing at the start of subtitle codecs.
        AV_CODEC_ID_DVB_SUBTITLE = 0x17001,
        AV_CODEC_ID_XSUB = 0x17003,
        AV_CODEC_ID_HDMV_PGS_SUBTITLE = 0x17006,
    }
}
