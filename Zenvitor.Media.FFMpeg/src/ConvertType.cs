/*
 * Conversion job kinds as bit flags, so they combine; for example, Normal | CaptureImage gives
 * 0x03.
 */
using System;

namespace Zenvitor.Media.FFMpeg
{
    [Flags]
    [Serializable]
    public enum ConvertType
    {
        Normal = 0x01,
        CaptureImage = 0x02,
        ExtracSubtitle = 0x04,
        ContactFiles = 0x10,
        ContactVideoandAudio = 0x20,
        Convert3D = 0x40,
        VideotoGIF = 0x80,
    };
}
