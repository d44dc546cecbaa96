/*
 * Stream kinds, with General at 0, followed by Video, Audio, Text, Chapters and Image.
 */
namespace Zenvitor.Media.FFMpeg
{
    public enum StreamKind
    {
        General = 0x00,
        Video,
        Audio,
        Text,
        Chapters,
        Image,
    };
}
