// Stand-in for the enumAudioInput type of the maker's Zenvitor.Utils.Record library (not available),
// written from its callers: which sound source a recording takes. The stand-in records no sound.
namespace Zenvitor.Utils.Record
{
    public enum enumAudioInput
    {
        NoAudioInput,
        AudioInput,
        MixerInput,
        UseMicrophoneAudio
    }
}
