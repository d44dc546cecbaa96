// Stand-in for the RecAudio type of the maker's Zenvitor.Utils.Record library (not available),
// written from its callers: the sound devices, their volume, mute and level meter. The stand-in knows
// no sound devices (its lists are empty): it keeps the volume and mute values it is given, its meter
// reads silence and its level events never fire.
using System;

namespace Zenvitor.Utils.Record
{
    public static class RecAudio
    {
        static readonly int[] volumes = { 100, 100 };
        static readonly bool[] mutes = new bool[2];

        /// <summary>Level (0 to short.MaxValue) of the system sound; never raised, there is no device.</summary>
        public static event Action<int> SystemSoundVolumeMonitorValueChanged;

        /// <summary>Level (0 to short.MaxValue) of the microphone; never raised, there is no device.</summary>
        public static event Action<int> MicrophoneVolumeMonitorValueChanged;

        /// <summary>Names of the sound devices of a kind: none here.</summary>
        public static string[] GetDeviceNames(enumAudioDeviceType type)
        {
            return new string[0];
        }

        public static bool MuteGet(enumAudioDeviceType type)
        {
            return mutes[(int)type];
        }

        public static void MuteSet(enumAudioDeviceType type, bool mute)
        {
            mutes[(int)type] = mute;
        }

        /// <summary>Volume from 0 to 100.</summary>
        public static int VolumeGet(enumAudioDeviceType type)
        {
            return volumes[(int)type];
        }

        public static void VolumeSet(enumAudioDeviceType type, int volume)
        {
            volumes[(int)type] = Math.Max(0, Math.Min(100, volume));
        }

        /// <summary>The latest count levels (0 to short.MaxValue) of the sound being recorded: silence.</summary>
        public static int[] GetWaveData(int count)
        {
            return new int[count];
        }
    }
}
