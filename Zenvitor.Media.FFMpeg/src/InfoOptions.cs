using System;

namespace Zenvitor.Media.FFMpeg
{
    public enum InfoOptions
    {
        /// <summary>
        /// Values are plain indexes from 0 to 3, not bits.
        /// </summary>
        ShowInInform = 0x00, //Show we need, but needs "Complete" or internal usage
        Support = 0x01, //Show only support
        ShowInSupported = 0x02, //Show in the output of "Info_Capacities()"
        /// <summary>
        /// Value kinds: 1 number, 2 float, 3 ratio.
        /// </summary>
        TypeOfValue = 0x03, //Type of values (1=number, 2=float, 3=ratio)
    }
}
