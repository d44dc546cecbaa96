// Stand-in for the enumErrorCode type of the maker's Zenvitor.Utils.Record library (not available),
// written from its callers: the error passed to Rec.onError.
namespace Zenvitor.Utils.Record
{
    public enum enumErrorCode
    {
        /// <summary>Any failure other than a full disk (the message says what).</summary>
        Unknown,
        /// <summary>The disk of the output file is full; the message names the drive.</summary>
        OutOfDiskSpace
    }
}
