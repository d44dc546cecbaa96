using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// Reads a media file's properties through MediaInfo.dll (libmediainfo), which the dll.config
    /// maps to the system's library. Uses the char* entry points, so the same code works where
    /// wchar_t is 2 or 4 bytes; the library reads and writes those strings in the C locale's
    /// encoding, which is UTF-8 under a UTF-8 locale such as C.UTF-8. Open a file, read it with
    /// Get, Count_Get or Inform, then Close.
    /// </summary>
    public class MediaInfo
    {
        const string nativeLibName = "MediaInfo.dll";

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr MediaInfoA_New();

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern void MediaInfoA_Delete(IntPtr handle);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern UIntPtr MediaInfoA_Open(IntPtr handle, byte[] fileName);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern void MediaInfoA_Close(IntPtr handle);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr MediaInfoA_Inform(IntPtr handle, UIntPtr reserved);

        /// <summary>
        /// infoKind 1 is the value (Info_Text); searchKind 0 looks the parameter up by name
        /// (Info_Name).
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr MediaInfoA_Get(IntPtr handle, StreamKind streamKind, IntPtr streamNumber, byte[] parameter, int infoKind, int searchKind);

        /// <summary>
        /// streamNumber -1 ((size_t)-1) counts the streams of the kind.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        static extern UIntPtr MediaInfoA_Count_Get(IntPtr handle, StreamKind streamKind, IntPtr streamNumber);

        IntPtr handle;

        public MediaInfo()
        {
            handle = MediaInfoA_New();
        }

        ~MediaInfo()
        {
            MediaInfoA_Delete(handle);
        }

        /// <summary>
        /// Returns 1 when the file was opened and parsed, 0 otherwise.
        /// </summary>
        public int Open(string fileName)
        {
            return (int)MediaInfoA_Open(handle, UTF8(fileName)).ToUInt64();
        }

        public void Close()
        {
            MediaInfoA_Close(handle);
        }

        /// <summary>
        /// The text report of every stream, as MediaInfo's default view shows it.
        /// </summary>
        public string Inform()
        {
            return UTF8ToString(MediaInfoA_Inform(handle, UIntPtr.Zero));
        }

        /// <summary>
        /// The value of parameter (e.g. "Duration", in milliseconds, or "Width") for stream
        /// streamNumber of the kind; empty when there is none.
        /// </summary>
        public string Get(StreamKind streamKind, int streamNumber, string parameter)
        {
            return UTF8ToString(MediaInfoA_Get(handle, streamKind, new IntPtr(streamNumber), UTF8(parameter), 1, 0));
        }

        /// <summary>
        /// The number of streams of the kind in the open file.
        /// </summary>
        public int Count_Get(StreamKind streamKind)
        {
            return (int)MediaInfoA_Count_Get(handle, streamKind, new IntPtr(-1)).ToUInt64();
        }

        static byte[] UTF8(string s)
        {
            return Encoding.UTF8.GetBytes(s + "\0");
        }

        static string UTF8ToString(IntPtr p)
        {
            if (p == IntPtr.Zero)
            {
                return string.Empty;
            }
            int len = 0;
            while (Marshal.ReadByte(p, len) != 0)
            {
                len++;
            }
            byte[] bytes = new byte[len];
            Marshal.Copy(p, bytes, 0, len);
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
