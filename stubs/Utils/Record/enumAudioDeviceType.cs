// Stand-in for the enumAudioDeviceType type of the maker's Zenvitor.Utils.Record library (not
// available), written from its callers: the kind of sound device whose volume RecAudio reads or sets.
namespace Zenvitor.Utils.Record
{
    public enum enumAudioDeviceType
    {
        Recording,
        Playback
    }
}
