// Stand-in for the enumRecType type of the maker's Zenvitor.Utils.Record library (not available),
// written from its callers: the kind of recording the program's RecordFactory creates. The two
// record toolbars of the program name the kinds differently, so both sets of names are here.
namespace Zenvitor.Utils.Record
{
    public enum enumRecType
    {
        RegionRec,
        FullscreenRec,
        WebcamRec,
        Region,
        Fullscreen
    }
}
