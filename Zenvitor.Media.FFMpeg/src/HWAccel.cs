/*
 * Describes a hardware acceleration method: its name, an init callback that takes a codec context
 * by reference, its ID and its pixel format.
 */
namespace Zenvitor.Media.FFMpeg
{
    public struct HWAccel
    {
        public string name;

        public delegate int InitCallback(ref AVCodecContext s);
        public InitCallback init;

        public HWAccelID id;
        public AVPixelFormat pix_fmt;
    }

    public enum HWAccelID
    {
        HWACCEL_NONE =0,
        HWACCEL_AUTO,
        HWACCEL_VDPAU,
        HWACCEL_DXVA2,
        HWACCEL_VDA,
    }
}
