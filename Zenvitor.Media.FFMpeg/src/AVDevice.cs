using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// Every entry point loads avdevice-56.dll.
    /// </summary>
    public static class AVDevice
    {
        const string nativeLibName = "avdevice-56.dll";

        /// <summary>
        /// Registers the input and output devices (x11grab, lavfi, ...) with libavformat.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void avdevice_register_all();
    }
}
