// Stand-in for the enumRecStatus type of the maker's Zenvitor.Utils.Record library (not available),
// written from its callers: the state of the recording engine that Rec.Status reports.
namespace Zenvitor.Utils.Record
{
    public enum enumRecStatus
    {
        /// <summary>Not recording (the engine's state before a start and after a stop).</summary>
        Stopped,
        /// <summary>Recording.</summary>
        Playing,
        /// <summary>Paused.</summary>
        Hanging
    }
}
