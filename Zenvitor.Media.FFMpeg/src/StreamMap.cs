namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// One -map entry: an input stream (file_index, stream_index) or a filter graph output
    /// (linklabel).
    /// </summary>
    public class StreamMap
    {
        public int disabled;
        public int file_index;
        public int stream_index;
        public int sync_file_index;
        public int sync_stream_index;
        public string linklabel;
    }
}
