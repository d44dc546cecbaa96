/*
 * Selects which streams a concatenation combines; none is -1 and VideoAndAudio is 0.
 */
namespace Zenvitor.Media.FFMpeg
{
    public enum ConcatType
    {
        none = -1,
        VideoAndAudio,
        Video,
        Audio
    }
}
