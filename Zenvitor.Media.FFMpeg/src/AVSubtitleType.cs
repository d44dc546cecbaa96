namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// Values run from 0 to 3 in declaration order, matching the native enum.
    /// </summary>
    public enum AVSubtitleType
    {
        SUBTITLE_NONE,
        SUBTITLE_BITMAP,                ///< A bitmap, pict will be set
        SUBTITLE_TEXT,                  ///< Plain text, the text field must be set by the decoder
        SUBTITLE_ASS,                   ///< Formatted text, the ass field must be set by the decoder
    }
}
