// Stand-in for the enumRecStopType type of the maker's Zenvitor.Utils.Record library (not
// available), written from its callers: why a recording ended, passed to onStopping and onStopped.
namespace Zenvitor.Utils.Record
{
    public enum enumRecStopType
    {
        /// <summary>Stopped by Rec.Stop; the file is kept.</summary>
        Normal,
        /// <summary>Cancelled by Rec.Cancel; the file is deleted.</summary>
        Cancel
    }
}
