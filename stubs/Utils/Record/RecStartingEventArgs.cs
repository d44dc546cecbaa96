// Stand-in for the RecStartingEventArgs type of the maker's Zenvitor.Utils.Record library (not
// available), written from its callers: the argument of the program's RecordHelper.StartingRec
// event; a handler sets Cancel to keep the recording from starting.
using System.ComponentModel;

namespace Zenvitor.Utils.Record
{
    public class RecStartingEventArgs : CancelEventArgs
    {
    }
}
