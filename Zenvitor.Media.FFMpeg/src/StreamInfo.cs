namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// One stream of an input file as CheckInputMedia lists it: its absolute index in the file,
    /// its language (English culture name, or null), and its codec.
    /// </summary>
    public class StreamInfo
    {
        public int index;
        public string language;
        public string codec_name;
        public AVCodecID codec_id;
    }
}
