using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// One key/value pair of an AVDictionary, read with Marshal.PtrToStructure from the pointer
    /// av_dict_get returns. The strings are copies; the entry itself stays owned by the dictionary,
    /// so never write it back with StructureToPtr.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AVDictionaryEntry
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public string key;
        [MarshalAs(UnmanagedType.LPStr)]
        public string value;
    }
}
