using System;
using System.Drawing;
using System.Text.RegularExpressions;
using Zenvitor.Utils.Record;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// What the recording can use here: sound and camera devices, output formats, and the lists
    /// the option windows offer.
    /// </summary>
    public static class RecordEnv
    {
        private static readonly object sync = new object();
        private static WebCamDevice[] webCamDevices;

        /// <summary>
        /// The output formats, as the settings store them; GIF is offered for saving only.
        /// </summary>
        public static readonly string[] VideoFileFormats = { "MP4", "AVI", "FLV", "WMV", "MKV", "MOV", "WEBM", "GIF" };

        /// <summary>
        /// Bitrates offered (kbit/s); the first, 0, is automatic.
        /// </summary>
        public static readonly int[] Bitrates = { 0, 500, 1000, 2000, 4000, 8000, 16000 };

        /// <summary>
        /// Frame rates offered; the first, 0, is automatic.
        /// </summary>
        public static readonly int[] FrameRates = { 0, 5, 10, 15, 20, 25, 30, 60 };

        /// <summary>
        /// Region sizes offered, "widthxheight (aspect)".
        /// </summary>
        public static readonly string[] PresetRegions =
        {
            "320x240 (4:3)", "640x480 (4:3)", "800x600 (4:3)", "854x480 (16:9)",
            "1024x768 (4:3)", "1280x720 (16:9)", "1920x1080 (16:9)"
        };

        /// <summary>
        /// Whether the recording engine lists a sound device of the kind.
        /// </summary>
        public static bool HasPlaybackDevice
        {
            get { return RecAudio.GetDeviceNames(enumAudioDeviceType.Playback).Length > 0; }
        }

        public static bool HasRecordingDevice
        {
            get { return RecAudio.GetDeviceNames(enumAudioDeviceType.Recording).Length > 0; }
        }

        /// <summary>
        /// The cameras: one stand-in camera that draws its own pictures.
        /// </summary>
        public static WebCamDevice[] WebCamDevices
        {
            get
            {
                lock (sync)
                {
                    if (webCamDevices == null)
                    {
                        webCamDevices = new[] { new WebCamDevice("Virtual Camera") };
                    }
                    return webCamDevices;
                }
            }
        }

        /// <summary>
        /// The sound a recording takes from the settings: none when sound is off or "None";
        /// "System" records the playback device (AudioInput), "Microphone" the microphone
        /// (UseMicrophoneAudio) and "Both" the two mixed (MixerInput).
        /// </summary>
        public static enumAudioInput UsingAudioInput
        {
            get
            {
                if (AppConfig.RecDisableAudio)
                {
                    return enumAudioInput.NoAudioInput;
                }

                switch (AppConfig.RecAudioInput)
                {
                    case "System":
                        return enumAudioInput.AudioInput;
                    case "Microphone":
                        return enumAudioInput.UseMicrophoneAudio;
                    case "Both":
                        return enumAudioInput.MixerInput;
                    default:
                        return enumAudioInput.NoAudioInput;
                }
            }
        }

        /// <summary>
        /// The size a preset names: "1280x720 (16:9)" gives 1280x720; Size.Empty if it names
        /// none.
        /// </summary>
        public static Size GetPresetRegionSize(string preset)
        {
            if (string.IsNullOrEmpty(preset))
            {
                return Size.Empty;
            }

            Match m = Regex.Match(preset, @"(\d+)\s*x\s*(\d+)");
            int width, height;
            if (m.Success && int.TryParse(m.Groups[1].Value, out width) && int.TryParse(m.Groups[2].Value, out height))
            {
                return new Size(width, height);
            }

            return Size.Empty;
        }
    }
}
