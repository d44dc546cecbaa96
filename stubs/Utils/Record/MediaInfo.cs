// Stand-in for the MediaInfo type of the maker's Zenvitor.Utils.Record library (not available),
// written from its callers: what Rec.onCompleted hands over about the finished recording.
namespace Zenvitor.Utils.Record
{
    public class MediaInfo
    {
        public MediaInfo(string fileName)
        {
            FileName = fileName;
        }

        /// <summary>Full path of the recorded file.</summary>
        public string FileName { get; private set; }
    }
}
