// Stand-in for the Win32 type of the maker's Zenvitor.WinAPI library (not available), written from
// its callers: the WM_COPYDATA message by which another program (the launcher) sends commands, and
// the structure its lParam points to. Under Mono nothing sends that message; the definitions let the
// receiving code run.
using System;
using System.Runtime.InteropServices;

namespace Zenvitor.WinAPI
{
    public static class Win32
    {
        public const int WM_COPYDATA = 0x004A;

        [StructLayout(LayoutKind.Sequential)]
        public struct CopyDataStruct
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }
    }
}
