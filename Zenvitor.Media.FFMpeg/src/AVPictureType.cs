namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// Picture (frame) types, values as libavutil/avutil.h of FFmpeg 5.1.
    /// </summary>
    public enum AVPictureType
    {
        /// <summary>
        /// Values count up from 0 in declaration order to match the native enum. A member inserted
        /// mid-list would shift every later value.
        /// </summary>
        AV_PICTURE_TYPE_NONE = 0, ///< Undefined
        AV_PICTURE_TYPE_I,        ///< Intra
        AV_PICTURE_TYPE_P,        ///< Predicted
        AV_PICTURE_TYPE_B,        ///< Bi-dir predicted
        AV_PICTURE_TYPE_S,        ///< S(GMC)-VOP MPEG-4
        AV_PICTURE_TYPE_SI,       ///< Switching Intra
        AV_PICTURE_TYPE_SP,       ///< Switching Predicted
        AV_PICTURE_TYPE_BI,       ///< BI type
    }
}
