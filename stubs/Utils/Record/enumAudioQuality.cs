// Stand-in for the enumAudioQuality type of the maker's Zenvitor.Utils.Record library (not
// available), written from its callers: the audio quality the options store by name.
namespace Zenvitor.Utils.Record
{
    public enum enumAudioQuality
    {
        High,
        Standard,
        Low
    }
}
