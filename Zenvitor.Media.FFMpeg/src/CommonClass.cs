/*
 * Static helpers for the FFmpeg wrapper. They cover ports of FFmpeg C macros (tags, rounding,
 * min/max, fixed-point RGB-to-YCbCr, palette reads and alpha blending), time and number
 * formatting, Windows version detection through P/Invoke, and media probing that fills a
 * ConvertTask from MediaInfo and libavformat. InitFFMpegDll must run first: it registers the
 * FFmpeg components, optionally starts SDL and sets InitDllDone, which CheckInputMedia checks
 * before opening anything; FFMpegQuit clears it again. Higher-level jobs (snapshot, concatenation,
 * audio replacement, GIF, images to video) build a ConvertTask and pass it to a VideoConvert
 * through ResourceCleanupRegister and then VideoConvertInit. Subscribers attached through InitFish
 * hear the outcome of initialization and font-cache building, while ContactVideoAndAudio keeps its
 * own static progress state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using Zenvitor.Infrastructure.Utility;
using System.IO;
using System.Globalization;

namespace Zenvitor.Media.FFMpeg
{
    public class CommonClass
    {
        /// <summary>
        /// Managed layout of the Win32 OSVERSIONINFOEX structure, passed by reference to
        /// GetVersionEx. The caller must first store the struct's marshalled size in
        /// dwOSVersionInfoSize, as GetOperateSystemName does.
        /// </summary>
        public struct OSVERSIONINFOEX
        {
            public uint dwOSVersionInfoSize;
            public uint dwMajorVersion;
            public uint dwMinorVersion;
            public uint dwBuildNumber;
            public uint dwPlatformId;
            /// <summary>
            /// Inline fixed array of 128 characters, matching the service-pack string buffer
            /// embedded in the native struct; because it is marshalled by value, Marshal.SizeOf
            /// counts all 128 elements.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public char[] szCSDVersion;
            public ushort wServicePackMajor;
            public ushort wServicePackMinor;
            public ushort wSuiteMask;
            /// <summary>
            /// Compared with 1 (the VER_NT_WORKSTATION value) in GetOperateSystemName to tell
            /// client editions from server editions.
            /// </summary>
            public byte wProductType;
            public byte wReserved;
        }

        /// <summary>
        /// Raw block copy between unmanaged addresses, used by CropAVPicture once per row; nothing
        /// checks bounds, so Length bytes must be valid at both addresses.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern void CopyMemory(IntPtr Destination, IntPtr Source, int Length);

        [DllImport("kernel32.dll")]
        public static extern bool GetVersionEx(ref OSVERSIONINFOEX lpVersionInfo);

        /// <summary>
        /// Queried with SM_SERVERR2 to tell Server 2003 R2 from plain Server 2003.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int GetSystemMetrics(int nIndex);

        /// <summary>
        /// Fixed-point precision for the RGB_TO_* converters: coefficients are scaled by 2^10 =
        /// 1024, and ONE_HALF (512) is added before the right shift so results round to nearest
        /// instead of truncating.
        /// </summary>
        public const int SCALEBITS = 10;
        public const int ONE_HALF = (1 << (SCALEBITS - 1));

        public static readonly object pic_lock = new object();
        /// <summary>
        /// Serializes the FFmpeg calls that open codecs (avcodec_open2 and
        /// avformat_find_stream_info, through the Lock_ wrappers below), so that two conversions
        /// don't open codecs at the same moment.
        /// </summary>
        internal static readonly object codec_lock = new object();
        /// <summary>
        /// Held by InitFonts while it checks and builds the font cache, so two callers cannot build
        /// it at the same time.
        /// </summary>
        internal static readonly object fontcache_lock = new object();

        internal static bool bplay = false;

        /// <summary>
        /// Backing delegate for the InitFish event. InitFFMpegDll and InitFonts invoke it directly
        /// to report TASK_ERROR or TASK_FINISH. It is null when nobody has subscribed, so each
        /// invocation checks for null first.
        /// </summary>
        private static VideoConvertProgressEventHandler am = null;

        public static event VideoConvertProgressEventHandler InitFish
        {
            add
            {
                // Lock-free subscription: read the current delegate, build the combined one, and
                // publish it with CompareExchange only if am still holds what was read. If another
                // thread changed am in between, eh receives the new value and the loop retries
                // with it, so no concurrent subscription is lost.
                VideoConvertProgressEventHandler eh = am;
                VideoConvertProgressEventHandler eh1;
                do
                {
                    eh1 = eh;
                    VideoConvertProgressEventHandler eh2 = (VideoConvertProgressEventHandler)System.Delegate.Combine(eh1, value);
                    eh = System.Threading.Interlocked.CompareExchange(ref am, eh2, eh1);
                }
                while ((object)eh != (object)eh1);
            }
            remove
            {
                // Same compare-and-swap retry as add, using Delegate.Remove; removing a handler
                // that isn't subscribed leaves the invocation list unchanged.
                VideoConvertProgressEventHandler eh = am;
                VideoConvertProgressEventHandler eh1;
                do
                {
                    eh1 = eh;
                    VideoConvertProgressEventHandler eh2 = (VideoConvertProgressEventHandler)System.Delegate.Remove(eh1, value);
                    eh = System.Threading.Interlocked.CompareExchange(ref am, eh2, eh1);
                }
                while ((object)eh != (object)eh1);
            }
        }

        /// <summary>
        /// Set by InitFFMpegDll once registration (and SDL start-up, when requested) succeeds;
        /// CheckInputMedia refuses to run while it is false, and FFMpegQuit resets it.
        /// </summary>
        public static bool InitDllDone = false;

        /// <summary>
        /// Whether the last InitFFMpegDll started SDL; FFMpegQuit calls SDL_Quit only when this is
        /// true.
        /// </summary>
        internal static bool bInitSDL = true;

        /// <summary>
        /// 是否为服务器版操作系统
        /// </summary>
        public static bool bServerSystem = false;

        /// <summary>
        /// 操作系统名称
        /// </summary>
        public static string SystemName = "";

        /// <summary>
        /// Win32 constants for version detection. GetOperateSystemName queries SM_SERVERR2 and
        /// compares wProductType with the literal 1, which is the VER_NT_WORKSTATION value; the
        /// VER_SUITE_* values are bit masks for wSuiteMask.
        /// </summary>
        public const int SM_SERVERR2 = 89; //Windows Server 2003 R2
        public const int VER_NT_DOMAIN_CONTROLLER = 2;
        public const int VER_NT_SERVER = 3;
        public const int VER_NT_WORKSTATION = 1;
        public const int VER_SUITE_BACKOFFICE = 4;
        public const int VER_SUITE_BLADE = 1024;
        public const int VER_SUITE_COMPUTE_SERVER = 16384;
        public const int VER_SUITE_DATACENTER = 128;
        public const int VER_SUITE_ENTERPRISE = 2;
        public const int VER_SUITE_EMBEDDEDNT = 64;
        public const int VER_SUITE_PERSONAL = 512;
        public const int VER_SUITE_SINGLEUSERTS = 256;
        public const int VER_SUITE_SMALLBUSINESS = 1;
        public const int VER_SUITE_SMALLBUSINESS_RESTRICTED = 32;
        public const int VER_SUITE_STORAGE_SERVER = 8192;
        public const int VER_SUITE_TERMINAL = 16;
        public const int VER_SUITE_WH_SERVER = 32768;

        /// <summary>
        /// Opens a codec context with avcodec_open2 while holding codec_lock. options is passed by
        /// reference because FFmpeg may replace the dictionary with the entries it did not consume.
        /// Returns FFmpeg's result: 0 on success, a negative error code otherwise.
        /// </summary>
        internal static int Lock_Avcodec_Open(IntPtr avctx, IntPtr codec, ref IntPtr options)
        {
            lock (codec_lock)
            {
                return AVCodecDll.avcodec_open2(avctx, codec, ref options);
            }
        }

        /// <summary>
        /// Runs avformat_find_stream_info under codec_lock, because probing stream information
        /// opens decoders internally; a null options array means no per-stream options, and a
        /// negative return means failure.
        /// </summary>
        internal static int Lock_Avformat_Find_Stream_Info(IntPtr ic, IntPtr[] options)
        {
            lock (codec_lock)
            {
                return AVFormatDll.avformat_find_stream_info(ic, options);
            }
        }

        /// <summary>
        /// Matches the signature of FFmpeg's lock-manager callback and backs it with SDL mutexes.
        /// CREATE stores a new mutex in pmtx, OBTAIN and RELEASE lock and unlock it, and DESTROY
        /// frees it. Returns 0 on success and nonzero on failure; an unknown op gives -1.
        /// </summary>
        internal static int LockMgr(ref IntPtr pmtx, AVLockOp op)
        {
            AVLockOp op2 = op;

            if (op2 == AVLockOp.AV_LOCK_CREATE)
            {
                pmtx = SDL.SDL_CreateMutex();
                // A null handle means SDL could not create the mutex, and -1 tells the caller that
                // creation failed.
                if (pmtx == IntPtr.Zero)
                {
                    return -1;
                }
                return 0;
            }
            else if (op2 == AVLockOp.AV_LOCK_OBTAIN)
            {
                // SDL_LockMutex returns 0 on success and a negative value on error, the same
                // convention the callback reports.
                return SDL.SDL_LockMutex(pmtx);
            }
            else if (op2 == AVLockOp.AV_LOCK_RELEASE)
            {
                return SDL.SDL_UnlockMutex(pmtx);
            }
            else if (op2 == AVLockOp.AV_LOCK_DESTROY)
            {
                // Guard so that destroying a slot that was never created is a no-op that still
                // returns 0.
                if (pmtx != IntPtr.Zero)
                {
                    SDL.SDL_DestroyMutex(pmtx);
                }
                return 0;
            }
            return -1;
        }

        /// <summary>
        /// Packs four characters into a little-endian FourCC with a in the lowest byte; for example
        /// MKTAG('a','b','c','d') = 0x64636261. The uint cast keeps the result positive when d is
        /// 0x80 or above, where the int shift alone would turn negative.
        /// </summary>
        public static long MKTAG(char a, char b, char c, char d)
        {
            return (long)((uint)(a | (b << 8) | (c << 16) | (d << 24)));
        }

        /// <summary>
        /// Big-endian variant with a in the highest byte, so MKBETAG('a','b','c','d') = 0x64636261
        /// reversed, that is 0x61626364.
        /// </summary>
        public static long MKBETAG(char a, char b, char c, char d)
        {
            return (long)((uint)((d) | ((c) << 8) | ((b) << 16) | ((a) << 24)));
        }

        /// <summary>
        /// Builds an FFmpeg-style error code by negating the MKTAG value; tags whose last character
        /// is below 0x80 give a negative int.
        /// </summary>
        public static int FFERRTAG(char a, char b, char c, char d)
        {
            return -(int)(MKTAG(a, b, c, d));
        }

        /// <summary>
        /// FFmpeg's AVERROR_EXPERIMENTAL: the codec is experimental and needs -strict -2.
        /// </summary>
        public const int AVERROR_EXPERIMENTAL = -0x2bb2afa8;

        /// <summary>
        /// Returns a when the two compare equal; works for any IComparable&lt;T&gt;, for example
        /// FFMIN(3, 7) = 3.
        /// </summary>
        public static T FFMIN<T>(T a, T b) where T : IComparable<T>
        {
            if (a.CompareTo(b) <= 0)
            {
                return a;
            }
            return b;
        }

        /// <summary>
        /// Returns b on ties; FFMAX(3, 7) = 7. GetCropRect uses it to keep each rectangle side at
        /// least 1.
        /// </summary>
        public static T FFMAX<T>(T a, T b) where T : IComparable<T>
        {
            if (a.CompareTo(b) <= 0)
            {
                return b;
            }
            return a;
        }

        /// <summary>
        /// Non-negative values round half up by adding 0.5 before truncation toward zero: 2.5 gives
        /// 3 and 2.4 gives 2. Negative values subtract 0.4 before truncation: -2.6 gives -3 and
        /// -2.5 gives -2.
        /// </summary>
        public static int lrint(double f)
        {
            return f >= 0.0 ? (int)(f + 0.5) : (int)(f - 0.4);
        }

        /// <summary>
        /// Same rounding as lrint, except that the negative offset is the float literal 0.4f, which
        /// widens to slightly more than 0.4 as a double.
        /// </summary>
        public static int lrintf(double f)
        {
            return f >= 0.0 ? (int)(f + 0.5) : (int)(f - 0.4f);
        }

        /// <summary>
        /// 64-bit counterpart of lrint with the same offsets: 0.5 for non-negative values, 0.4 for
        /// negative ones.
        /// </summary>
        public static long llrintf(double f)
        {
            return f >= 0.0 ? (long)(f + 0.5) : (long)(f - 0.4);
        }

        /// <summary>
        /// 64-bit counterpart of lrintf, using the float offset 0.4f on the negative side.
        /// </summary>
        public static long llrint(double f)
        {
            return f >= 0.0 ? (long)(f + 0.5) : (long)(f - 0.4f);
        }

        /// <summary>
        /// Parses the leading number in str, much like strtol. When nbase is 0 the base comes from
        /// the prefix ("0x"/"0X" gives 16, a leading '0' gives 8, anything else 10); a nonzero
        /// nbase overrides it. index receives the position of the first rejected character, or -1
        /// when the whole string was consumed or parsing failed. Returns 0 for null or empty input,
        /// when nothing parses, or when Convert throws.
        /// </summary>
        internal static long ConvertToLong(string str, out int index, int nbase)
        {
            index = -1;
            int len = 0;

            if (string.IsNullOrEmpty(str))
            {
                return 0;
            }
            // Characters accepted while scanning; the hex branch widens the set to a–f and A–F.
            string penStr = "0123456789";
            int i = 0;
            if (str.Length > 2)
            {
                // For strings of three or more characters, decide the base and how many prefix
                // characters scanning skips; for example "0x1Fz" gets base 16, with scanning
                // starting at position 2.
                if (str[0] == '0')
                {
                    if (str[1] == 'x' || str[1] == 'X')
                    {
                        len = 16;
                        penStr = "0123456789abcdefABCDEF";
                        i = 2;
                    }
                    else
                    {
                        len = 8;
                        i = 1;
                    }
                }
                else if (str[0] == '-' || str[0] == '+')
                {
                    len = 10;
                    i = 1;
                }
                else
                {
                    len = 10;
                    i = 0;
                }
            }
            else
            {
                // One- or two-character strings never get a hex prefix; a leading '0' selects base
                // 8, and scanning still starts at position 0.
                if (str[0] == '0')
                {
                    len = 8;
                }
                else
                {
                    len = 10;
                    i = 0;
                }
            }

            // Stops at the first character outside penStr and records its position in index. For
            // "0x1Fz" it stops at 'z', so i = index = 4 and the prefix "0x1F" is converted.
            for (; i<str.Length; )
            {
                if (!penStr.Contains(str[i] + ""))
                {
                    index = i;
                    break;
                }

                i++;
            }

            // i is 0 only when the very first character was rejected (a letter or a lone sign, for
            // example), so nothing can be converted.
            if (i == 0)
            {
                index = -1;
                return 0;
            }

            try
            {
                // Convert.ToInt64 with base 16 accepts the "0x" prefix, so the skipped characters
                // can stay in the substring: "0x1F" gives 31, and "-12" in base 10 gives -12.
                return nbase == 0 ? Convert.ToInt64(str.Substring(0, i), len) : Convert.ToInt64(str.Substring(0, i), nbase);
            }
            catch (FormatException ex)
            {
                index = -1;
                Log.E(ex);
            }
            catch (OverflowException ex)
            {
                index = -1;
                Log.E(ex);
            }
            
            return 0;
        }

        /// <summary>
        /// Parses the leading integer of str into num and reports success, like a C atoi that can
        /// fail. A sign is allowed only at position 0, and the string is cut at the first later
        /// non-digit, so "42px" gives 42 and true, while "-x" gives false. An empty string, a lone
        /// sign or a value outside the int range fails in TryParse, which sets num to 0.
        /// </summary>
        internal static bool atoi(string str, ref int num)
        {
            int i = 0;
            while (i < str.Length)
            {
                if (str[i] < '0' || str[i] > '9')
                {
                    if( i == 0 )
                    {
                        if (str[i] != '-' && str[i] != '+')
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // A sign directly followed by a non-digit leaves no digits to parse.
                        if (str[i-1] == '-' || str[i-1] == '+')
                        {
                            return false;
                        }
                        str = str.Substring(0, i);
                        break;
                    }
                }
                i++;
            }

            // By this point str is at most a sign followed by digits, so the extra allowances of
            // NumberStyles.Number (white space, thousands separators) don't come into play.
            if (!int.TryParse(str, NumberStyles.Number | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out num))
            {
                return false;
            }
                

            return true;
        }

        /// <summary>
        /// 根据指针计算字符串或数据的长度
        /// 输出：字符串或数据的长度
        /// </summary>
        /// <param name="ptr"></param>
        public static int IntptrBytesLen(IntPtr ptr)
        {
            // Counts bytes up to the first zero byte, like strlen, without counting the
            // terminator. Returns -1 for a null pointer or when reading raises a managed
            // exception.
            int len = 0;

            if (ptr == IntPtr.Zero)
            {
                Log.E("IntptrBytesLen error: ptr=IntPtr.Zero");
                return -1;
            }

            try
            {
                unsafe
                {
                    byte* charPtr = (byte*)ptr.ToPointer();
                    // Walks one byte at a time, so the caller must make sure a zero byte lies
                    // inside readable memory.
                    while (*charPtr != '\0')
                    {
                        len++;
                        charPtr = (byte*)(charPtr+1);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.E("IntptrBytesLen error: " + ex);
                len = -1;
            }

            return len;
        }

        /// <summary>
        /// Maps the major and minor version, platform id and product type from GetVersionEx to a
        /// display name stored in system_name, and sets server_flag for server editions. Returns
        /// false only when GetVersionEx fails, leaving system_name as passed in. Combinations
        /// without a case, such as version 6.4 on a server or major 10 with a nonzero minor, also
        /// leave system_name unchanged, while majors other than 4, 5, 6 and 10 get a fixed fallback
        /// name.
        /// </summary>
        public static bool GetOperateSystemName(ref string system_name, out bool server_flag)
        {

            server_flag = false;

            OSVERSIONINFOEX osInfo = new OSVERSIONINFOEX();
            // GetVersionEx reads this size to know which structure layout it is filling; the call
            // fails if it is left at 0.
            osInfo.dwOSVersionInfoSize = (uint)Marshal.SizeOf(typeof(OSVERSIONINFOEX));
            if (GetVersionEx(ref osInfo))
            {
                switch (osInfo.dwMajorVersion)
                {
                    case 4:
                        switch (osInfo.dwMinorVersion)
                        {
                            case 0:
                                // Platform id 2 is the NT family and 1 the 9x family; any other id
                                // leaves the name unset.
                                switch (osInfo.dwPlatformId)
                                {
                                    case 2:
                                        system_name = "Microsoft Windows NT 4.0";
                                        break;
                                    case 1:
                                        system_name = "Microsoft Windows 95";
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            case 10:
                                system_name = "Microsoft Windows 98";
                                break;
                            case 90:
                                system_name = "Microsoft Windows Me";
                                break;
                            default:
                                break;
                        }
                        break;
                    case 5:
                        switch (osInfo.dwMinorVersion)
                        {
                            case 0:
                                system_name = "Microsoft Windows 2000";
                                break;
                            case 1:
                                system_name = "Microsoft Windows XP";
                                break;
                            case 2:
                                // Version 5.2 is shared by XP x64 and Server 2003. A workstation
                                // product type on a 64-bit OS picks XP x64; otherwise SM_SERVERR2
                                // separates R2 (nonzero) from plain 2003.
                                if (osInfo.wProductType == 1 && Environment.Is64BitOperatingSystem)
                                    system_name = "Microsoft Windows XP Professional x64 Edition";
                                else if (GetSystemMetrics(SM_SERVERR2) == 0)
                                {
                                    system_name = "Microsoft Windows Server 2003";
                                    server_flag = true;
                                }
                                else if (GetSystemMetrics(SM_SERVERR2) != 0)
                                {
                                    system_name = "Microsoft Windows Server 2003 R2";
                                    server_flag = true;
                                }
                                break;
                            default:
                                break;
                        }
                        break;
                    case 6:
                        switch (osInfo.dwMinorVersion)
                        {
                            case 0:
                                // For 6.x, product type 1 marks a client edition; any other value
                                // (domain controller or server) is reported under the server name
                                // with server_flag set.
                                if (osInfo.wProductType == 1)
                                    system_name = "Microsoft Windows Vista";
                                else
                                {
                                    system_name = "Microsoft Windows Server 2008";
                                    server_flag = true;
                                }
                                break;
                            case 1:
                                if (osInfo.wProductType == 1)
                                    system_name = "Microsoft Windows 7";
                                else
                                {
                                    system_name = "Microsoft Windows Server 2008 R2";
                                    server_flag = true;
                                }
                                break;
                            case 2:
                                if (osInfo.wProductType == 1)
                                    system_name = "Microsoft Windows 8";
                                else
                                {
                                    system_name = "Microsoft Windows Server 2012";
                                    server_flag = true;
                                }
                                break;
                            case 3:
                                if (osInfo.wProductType == 1)
                                    system_name = "Microsoft Windows 8.1";
                                else
                                {
                                    system_name = "Microsoft Windows Server 2012 R2";
                                    server_flag = true;
                                }
                                break;
                            case 4:
                                // Version 6.4 is named only for workstations; on a server,
                                // system_name keeps its incoming value and server_flag stays
                                // false.
                                if(osInfo.wProductType==1)
                                    system_name = "Microsoft Windows 10";
                                break;
                                
                            default:
                                break;
                        }
                        break;
                    case 10:
                        switch (osInfo.dwMinorVersion)
                        {
                            case 0:
                                if (osInfo.wProductType == 1)
                                {
                                    system_name = "Microsoft Windows 10";
                                }                                   
                                break;

                            default:
                                break;
                        }
                        break;
                    default:
                        // Majors not handled above get a fixed fallback name, and the method still
                        // returns true.
                        system_name = "未知操作系统";
                        break;
                }
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 将微秒为单位的时间转换为可读形式的时间
        /// </summary>
        /// <param name="microseconds">微秒为单位的时间</param>
        public static string ConvertMicrosecondsToTime(long microseconds)
        {
            // Negative input yields an empty string rather than a negative time.
            if (microseconds < 0)
            {
                return "";
            }

            string time;

            // Example: 3,723,456,789 µs gives 3723 whole seconds, formatted as "01:02:03.456".
            // Hours don't wrap at 24, and D2 widens past 99, so 100 hours prints as
            // "100:00:00.000".
            long temp_int = microseconds / 1000000;
            time = string.Format("{0:D2}:{1:D2}:{2:D2}.{3:D3}", temp_int / 3600, (temp_int % 3600) / 60, temp_int % 60, (microseconds % 1000000) / 1000);

            return time;
        }

        /// <summary>
        /// 将毫秒为单位的时间转换为可读形式的时间
        /// </summary>
        public static string ConvertMillisecondToTime(long millisecond)
        {
            // Negative input gives an empty string. Example: 3,723,456 ms gives 3723 s plus a
            // remainder of 456 ms, formatted as "01:02:03.456".
            if (millisecond < 0)
            {
                return "";
            }

            string time;

            long temp = millisecond / 1000;
            time = string.Format("{0:D2}:{1:D2}:{2:D2}.{3:D3}", temp / 3600, (temp % 3600) / 60, temp % 60, millisecond % 1000);
            return time;
        }

        /// <summary>
        /// 将微秒为单位的时间转换为秒为单位的时间
        /// </summary>
        /// <param name="microseconds">微秒为单位的时间</param>
        public static string ConvertToSeconds(long microseconds)
        {
            // Negative input gives an empty string.
            if (microseconds < 0)
            {
                return "";
            }

            string time;

            // Whole seconds, a period, then three-digit milliseconds; anything below a millisecond
            // is truncated. Examples: 1,500,000 µs gives "1.500", and 999 µs gives "0.000".
            long temp_int = microseconds / 1000000;
            time = "";
            time = time + temp_int; 
            time = time + ".";
            time = time + ((microseconds % 1000000) / 1000).ToString("D3");

            return time;
        }

        /// <summary>
        /// Modulo that avoids the negative remainder of C#'s %: with a = -7 and b = 3, -7 % 3 is
        /// -1, and adding b gives 2. Non-negative a uses % directly. b must be positive; 0 throws
        /// DivideByZeroException.
        /// </summary>
        public static int compute_mod(int a, int b)
        {
            return a < 0 ? a % b + b : a % b;
        }

        /// <summary>
        /// Rounds half away from zero: 2.5 gives 3, -2.5 gives -3, and 2.49 gives 2.
        /// </summary>
        public static long rint(double x)
        {
            return x >= 0 ? (long)(x + 0.5) : (long)(x - 0.5);
        }

        /// <summary>
        /// 基于System.Reflection.PropertyInfo类拷贝辅助类中属性值到本对象的相同字段属性。
        /// </summary>
        /// <param name="origin">辅助类对象</param>
        /// <param name="target">接收辅助类属性值的对象</param>
        /// <returns>返回0，表示成功拷贝属性值。</returns>
        public static int CopyValue(object origin, object target)
        {
            // Property copy by reflection: for each public property of origin, every writable
            // target property with the same name receives origin's value. Types are not compared,
            // so a same-named property of an incompatible type makes SetValue throw. The nested
            // loops cost origin count × target count comparisons. Returns 0 whenever it completes.
            System.Reflection.PropertyInfo[] targetPropertyes = target.GetType().GetProperties();
            System.Reflection.PropertyInfo[] originPropertyes = origin.GetType().GetProperties();
            int i = 0, j = 0;
            for (i = 0; i < originPropertyes.Length; i++)
            {
                for (j = 0; j < targetPropertyes.Length; j++)
                {
                    if (originPropertyes[i].Name == targetPropertyes[j].Name && targetPropertyes[j].CanWrite)
                    {
                        targetPropertyes[j].SetValue(target, originPropertyes[i].GetValue(origin, null), null);
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Three-way comparison with an absolute tolerance of 0.00001, so differences up to 1e-5
        /// count as equal. Examples: (1.000001, 1) gives 0, (1.1, 1) gives 1, (0.9, 1) gives -1.
        /// The tolerance does not scale with the magnitude of the inputs.
        /// </summary>
        public static int CompareDouble(double d1, double d2)
        {
            double epsilon = 0.00001;
            double res = d1 - d2;
            if (Math.Abs(res) <= epsilon)
            {
                return 0;
            }
            else if (res < epsilon)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Copies a width×height rectangle with top-left corner (left, top) from plane 0 of src_pic
        /// into plane 0 of dst_pic, one row at a time. Source rows advance by the source linesize,
        /// while destination rows are packed back to back at the byte width of a width-pixel row.
        /// Nothing is validated, so the rectangle must fit both buffers. Returns 0.
        /// </summary>
        public static int CropAVPicture(ref AVPicture src_pic, ref AVPicture dst_pic, int left, int top, int width, int height, AVPixelFormat pix_fmt)
        {
            int i = 0;
            IntPtr src_ptr = IntPtr.Zero;
            IntPtr dst_ptr = IntPtr.Zero;

            // Byte size of one pixel in a packed format, used to turn left into a byte offset.
            // Example for RGB24: ixe = 3, so left = 10 becomes 30 bytes, and width = 100 gives
            // linesize2 = 300 bytes per copied row.
            int ixe = AVUtil.av_image_get_linesize(pix_fmt, 1, 0);
            int linesize1 = src_pic.linesize[0];
            int linesize2 = AVUtil.av_image_get_linesize(pix_fmt, width, 0);
            for (i = top; i < top + height; i++)
            {
                src_ptr = (IntPtr)src_pic.data[0] + linesize1 * i + ixe * left;
                dst_ptr = (IntPtr)dst_pic.data[0] + linesize2 * (i - top);
                CommonClass.CopyMemory(dst_ptr, src_ptr, linesize2);
            }
            return 0;
        }

        /// <summary>
        /// Centres the largest rectangle with the given aspect ratio (width / height) inside a
        /// scr_width × scr_height area and writes it into rect. Here the local height holds the
        /// horizontal size and width the vertical one. Returns -1 when any input is zero.
        /// </summary>
        public static int GetCropRect(ref Rectangle rect, int scr_width, int scr_height, double aspect_ratio)
        {
            if (scr_width == 0 || scr_height == 0 || aspect_ratio == 0)
            {
                return -1;
            }

            // Start from the full area height and take the matching horizontal size, rounded down
            // to an even number. Example: a 1920×1080 area with ratio 4/3 gives rint(1080 × 1.333)
            // = 1440, which fits, so x = (1920 − 1440) / 2 = 240 and y = 0, giving a 1440×1080
            // rectangle at (240, 0).
            int width = scr_height;
            int height = (int)rint(width * aspect_ratio) & ~1;
            // When the horizontal size overflows, pin it to the area width and recompute the
            // vertical size. Example: a 1080×1920 area with ratio 16/9 needs 3413 > 1080, so the
            // sizes become 1080 and rint(1080 / 1.778) = 608, and y = (1920 − 608) / 2 = 656.
            if (height > scr_width)
            {
                height = scr_width;
                // & ~1 clears the lowest bit, rounding down to an even number (607 becomes 606).
                width = (int)rint(height / aspect_ratio) & ~1;
            }
            int x = (scr_width - height) / 2;
            int y = (scr_height - width) / 2;
            rect.X = x;
            rect.Y = y;
            // FFMAX keeps each side at least 1 when a tiny area rounds down to 0.
            rect.Width = FFMAX(height, 1);
            rect.Height = FFMAX(width, 1);

            return 0;
        }

        /// <summary>
        /// Returns true only for the subtitle codec ids listed in the condition; any other id gives
        /// false.
        /// </summary>
        internal static bool IS_SUBTITLE_BITMAP(AVCodecID id)
        {
            if (id == AVCodecID.AV_CODEC_ID_DVB_SUBTITLE ||
                id == AVCodecID.AV_CODEC_ID_FIRST_SUBTITLE ||
                id == AVCodecID.AV_CODEC_ID_FIRST_SUBTITLE ||
                id == AVCodecID.AV_CODEC_ID_XSUB ||
                id == AVCodecID.AV_CODEC_ID_HDMV_PGS_SUBTITLE)
                return true;

            return false;
        }
        /// <summary>
        /// 设置环境变量
        /// </summary>
        /// <param name="lpName">新持有的环境变量</param>
        /// <param name="pathValue">环境变量值</param>
        /// <returns>如果不存在再添加成功则返回true</returns>
        public static bool SetPath(string lpName, string pathValue)
        {
            // Appends pathValue to the machine-scope variable lpName unless an entry between ';'
            // separators already equals it exactly, with case counting. Example: "C:\a;C:\b;" plus
            // "C:\c" becomes "C:\a;C:\b;C:\c"; a missing or empty variable is set to pathValue
            // alone. Writing machine scope needs administrative rights, and without them
            // SetEnvironmentVariable throws SecurityException.
            string str = Environment.GetEnvironmentVariable(lpName, EnvironmentVariableTarget.Machine);
            bool exists = false;
            if (str != null)
            {
                string[] strArr = str.Split(';');
                foreach (string s in strArr)
                {
                    if (s == pathValue)
                    {
                        exists = true;
                    }
                }
            }
            if (!exists)
            {
                Environment.SetEnvironmentVariable(lpName, string.IsNullOrEmpty(str) ? pathValue : str.TrimEnd(';') + ";" + pathValue, EnvironmentVariableTarget.Machine);
            }

            return !exists;
        }

        /// <summary>
        /// Unpacks one 32-bit pixel read at s whose value holds alpha in bits 24–31, then red and
        /// green, with blue in bits 0–7. Example: 0x80FF4020 gives a = 128, r = 255, g = 64, b =
        /// 32.
        /// </summary>
        public static void RGBA_IN(ref int r, ref int g, ref int b, ref int a, IntPtr s)
        {
            uint v = (uint)Marshal.ReadInt32(s);
            a = (int)((v >> 24) & 0xff);
            r = (int)((v >> 16) & 0xff);
            g = (int)((v >> 8) & 0xff);
            b = (int)(v & 0xff);
        }

        /// <summary>
        /// Mixes oldp and newp by alpha a in the range 0–255: (oldp·2^s·(255−a) + newp·a) /
        /// (255·2^s). newp may be a sum of 2^s samples, which the 2^s divisor averages. Example
        /// with s = 0, a = 128, oldp = 0, newp = 200: 200·128/255 = 100. a = 255 returns newp
        /// &gt;&gt; s, and a = 0 returns oldp.
        /// </summary>
        public static byte ALPHA_BLEND(int a, byte oldp, int newp, int s)
        {
            return (byte)(((oldp << s) * (255 - (a)) + (newp) * (a)) / (255 << s));
        }

        /// <summary>
        /// Reads one palette index byte at s and loads the 32-bit entry at pal + index·4, unpacked
        /// as A in the top byte, then Y, U and V. Example: index 3 reads bytes 12–15 of the
        /// palette.
        /// </summary>
        public static void YUVA_IN(out int y, out int u, out int v, out int a, IntPtr s, IntPtr pal)
        {
            uint x = (uint)Marshal.ReadInt32(pal, Marshal.ReadByte(s) * 4);
            a = (int)((x >> 24) & 0xff);
            y = (int)((x >> 16) & 0xff);
            u = (int)((x >> 8) & 0xff);
            v = (int)(x & 0xff);
        }

        /// <summary>
        /// Inverse of the YUVA_IN packing: writes A, Y, U and V from high byte to low as one 32-bit
        /// value at d. Each input must stay within 0–255, since a larger value spills into the
        /// neighbouring byte.
        /// </summary>
        public static void YUVA_OUT(IntPtr d, int y, int u, int v, int a)
        {
            Marshal.WriteInt32(d, (a << 24) | (y << 16) | (u << 8) | v);
        }

        /// <summary>
        /// Converts a real coefficient to 10-bit fixed point with rounding: FIX(65.481 / 255) =
        /// round(262.94) = 263.
        /// </summary>
        public static int FIX(double x)
        {
            return (int)(x * (1.0 * ((ulong)1 << SCALEBITS)) + 0.5);
        }

        /// <summary>
        /// Converts full-range RGB (0–255) to studio-range luma (16–235) with fixed-point
        /// coefficients 263, 516 and 100. Black gives (512 + 16·1024) &gt;&gt; 10 = 16. White gives
        /// 879·255 + 16896 = 241041, and 241041 &gt;&gt; 10 = 235.
        /// </summary>
        public static int RGB_TO_Y_CCIR(int r, int g, int b)
        {
            return (FIX(65.481 / 255.0) * r + FIX(128.553 / 255.0) * g + FIX(24.966 / 255.0) * b + (ONE_HALF + (16 << SCALEBITS))) >> SCALEBITS;
        }

        /// <summary>
        /// Chroma U from RGB, where r1, g1 and b1 may each be the sum of 2^shift pixels and the
        /// extra shift divides that sum back down. The fixed-point coefficients −152, −298 and +450
        /// sum to zero, so any gray input gives ((512 &lt;&lt; shift) − 1) &gt;&gt; (10 + shift) =
        /// 0 plus 128, i.e. 128.
        /// </summary>
        public static int RGB_TO_U_CCIR(int r1, int g1, int b1, int shift)
        {
            return ((-FIX(37.79776 / 255.0) * r1 - FIX(74.20224 / 255.0) * g1 + FIX(112.0 / 255.0) * b1 + (ONE_HALF << shift) - 1) >> (SCALEBITS + shift)) + 128;
        }

        /// <summary>
        /// Same scheme for V, with coefficients 450, −377 and −73, which also cancel for gray, so
        /// gray input gives 128.
        /// </summary>
        public static int RGB_TO_V_CCIR(int r1, int g1, int b1, int shift)
        {
            return ((FIX(112.0 / 255.0) * r1 - FIX(93.78656 / 255.0) * g1 - FIX(18.21344 / 255.0) * b1 + (ONE_HALF << shift) - 1) >> (SCALEBITS + shift)) + 128;
        }

        /// <summary>
        /// Probes task.in_file and fills the task's input description: stream indices and lists,
        /// resolution, codec names, frame rate, audio layout, bitrate and duration. When bmi is
        /// true and the task is neither 3D nor images-to-video, stream counts and a duration come
        /// from MediaInfo; otherwise audio and video are assumed present. libavformat then supplies
        /// the per-stream details. Returns 0, or -1 when initialization is missing, the file
        /// doesn't exist, no stream is found or FFmpeg cannot open the file.
        /// </summary>
        public static int CheckInputMedia(ConvertTask task, bool bmi = true)
        {
            if (!InitDllDone)
            {
                Log.E("Dlls don't init");
                return -1;
            }

            Console.WriteLine("开始打开视频" + task.in_file);

            string path = task.in_file;
            // Reset before probing so that a re-probed task keeps no stale indices; -1 means no
            // such stream.
            task.video_stream = -1;
            task.audio_stream = -1;
            task.subtitle_stream = -1;

            string mi_duration = null;
            long file_duration = 0;
            if (!File.Exists(path))
            {
                return -1;
            }

            int audio_stream_count = 0;
            int video_stream_count = 0;
            bool isgif = false;
            // A GIF input skips MediaInfo and counts as one video stream with no audio, so any
            // audio stream found later is ignored.
            if (string.Compare(Path.GetExtension(path), ".gif", true) == 0)
            {
                isgif = true;
            }

            MediaInfo MI;
            if (isgif)
            {
                video_stream_count = 1;
            }
            else if (bmi)
            {
                if (task.info_3D == null && task.info_ImagesToVideo == null)
                {
                    MI = new MediaInfo();
                    MI.Open(path);
                    audio_stream_count = MI.Count_Get(StreamKind.Audio);
                    video_stream_count = MI.Count_Get(StreamKind.Video);
                    int subtitle_stream_count = MI.Count_Get(StreamKind.Text);
                    if (audio_stream_count <= 0 && video_stream_count <= 0)
                    {
                        MI.Close();
                        return -1;
                    }

                    // MediaInfo reports Duration in milliseconds, and × 1000 converts it to the
                    // microseconds FFmpeg uses (12345 becomes 12,345,000). If parsing fails,
                    // file_duration stays 0.
                    mi_duration = MI.Get(StreamKind.General, 0, "Duration");
                    long.TryParse(mi_duration, NumberStyles.Number | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out file_duration);
                    file_duration = file_duration * 1000;

                    task.in_fname = MI.Get(StreamKind.General, 0, "Format");

                    MI.Close();
                }
                else
                {
                    audio_stream_count = 1;
                    video_stream_count = 1;
                }
            }
            else
            {
                audio_stream_count = 1;
                video_stream_count = 1;
            }

            IntPtr ps = IntPtr.Zero;
            AVFormatContext ic;
            int i;
            AVCodecContext acc = new AVCodecContext();
            AVCodecContext acc2 = new AVCodecContext();

            byte[] bytes = Encoding.UTF8.GetBytes(path);
            // The path is passed as UTF-8 bytes, the encoding FFmpeg expects for file names.
            if (AVFormatDll.avformat_open_input(ref ps, bytes, IntPtr.Zero, IntPtr.Zero) < 0)     // Open file
            {
                Log.E("error on avformat_open_input");
                return -1;
            }

            if (CommonClass.Lock_Avformat_Find_Stream_Info(ps, null) < 0)     // Retrieve stream information
            {
                Log.E("error on avformat_find_stream_info");
                return -1;
            }

            // Copies the native AVFormatContext into a managed struct, which is only read from
            // here on.
            ic = (AVFormatContext)Marshal.PtrToStructure(ps, typeof(AVFormatContext));

            int video_stream = -1;
            task.audioList = null;
            task.subList = null;

            // ic.streams points to an array of nb_streams AVStream pointers, copied out before
            // each stream is read.
            IntPtr[] streams = new IntPtr[ic.nb_streams];
            if (ic.nb_streams > 0)
            {
                Marshal.Copy(ic.streams, streams, 0, (int)ic.nb_streams);
            }

            AVStream video_st = new AVStream();
            for (i = 0; i < ic.nb_streams; i++)     // Find first audio and video stream
            {
                AVStream st = (AVStream)Marshal.PtrToStructure(streams[i], typeof(AVStream));
                // Turns the stream's "language" metadata tag into an English language name by
                // comparing it with each neutral culture's three-letter ISO name. The last
                // matching culture wins, and a missing or unknown tag leaves st_lang null.
                IntPtr lang = AVUtil.av_dict_get(st.metadata, "language", IntPtr.Zero, 0);
                string st_lang = null;
                if (lang!=IntPtr.Zero)
                {
                    AVDictionaryEntry msg = (AVDictionaryEntry)Marshal.PtrToStructure(lang, typeof(AVDictionaryEntry));
                    CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.NeutralCultures);
                    foreach (CultureInfo culture in cultures)
                    {
                        if (string.Compare(culture.ThreeLetterISOLanguageName, msg.value) == 0)
                        {
                            st_lang = culture.EnglishName;
                        }
                    }
                }
                AVCodecContext ffmpeg_context = (AVCodecContext)Marshal.PtrToStructure(st.codec, typeof(AVCodecContext));
                string cocde_name = Marshal.PtrToStringAnsi(AVCodecDll.avcodec_get_name(ffmpeg_context.codec_id));
                // Streams with codec id 0 are skipped entirely and appear in no list.
                if (ffmpeg_context.codec_id == 0)
                {
                    continue;
                }
                switch (ffmpeg_context.codec_type)
                {
                    case AVMediaType.AVMEDIA_TYPE_AUDIO:
                        // The first audio stream becomes the default audio_stream, and its codec
                        // context supplies the audio details below; every audio stream is added to
                        // audioList.
                        if (audio_stream_count > 0)
                        {
                            if (task.audio_stream == -1)
                            {
                                task.audio_stream = i;
                                acc2 = ffmpeg_context;
                            }
                            if(task.audioList==null)
                                task.audioList = new List<StreamInfo>();
                            StreamInfo audioInfo = new StreamInfo() { index = i, language = st_lang, codec_name = cocde_name, codec_id = ffmpeg_context.codec_id };
                            task.audioList.Add(audioInfo);
                        }
                        break;
                    case AVMediaType.AVMEDIA_TYPE_VIDEO:
                        if (video_stream_count > 0)
                        {
                            // video_stream counts the video streams seen so far, so
                            // task.video_stream receives the ordinal, among video streams, of the
                            // one av_find_best_stream picks, while video_info.index keeps the
                            // absolute index. Example: streams [audio, video, video] with best
                            // stream 2 give task.video_stream = 1 and video_info.index = 2.
                            video_stream++;
                            int index = AVFormatDll.av_find_best_stream(ps, AVMediaType.AVMEDIA_TYPE_VIDEO, -1, -1, IntPtr.Zero, 0);
                            if (i == index)
                            {
                                task.video_stream = video_stream;
                                video_st = st;
                                acc = ffmpeg_context;
                                task.video_info = new StreamInfo() { index = i, language = st_lang, codec_name = cocde_name, codec_id = ffmpeg_context.codec_id};
                            }
                        }
                        break;
                    case AVMediaType.AVMEDIA_TYPE_SUBTITLE:
                        // Subtitle streams are collected regardless of the MediaInfo counts, and
                        // the first one becomes the default.
                        if (task.subtitle_stream == -1)
                        {
                            task.subtitle_stream = i;
                        }
                        if(task.subList==null)
                            task.subList= new List<StreamInfo>();
                        StreamInfo subInfo = new StreamInfo() { index = i, language = st_lang, codec_name = cocde_name, codec_id = ffmpeg_context.codec_id };
                            task.subList.Add(subInfo);
                        break;

                    default:
                        break;
                }
            }

            // With no usable stream, a message box is shown and the call fails.
            if (task.audio_stream == -1 && task.video_stream == -1 && task.subtitle_stream==-1)
            {
                MessageBox.Show("无效的视频流/音频流！");
                return -1;
            }

            if (task.video_stream != -1)
            {
                task.in_reso_h = acc.height;
                task.in_reso_w = acc.width;
                task.in_vbitrate = (int)acc.bit_rate;
                task.in_vcname = Marshal.PtrToStringAnsi(AVCodecDll.avcodec_get_name(acc.codec_id));
                // Real frame rate as a ratio, for example 30000/1001 ≈ 29.97. Inputs above 60 fps
                // get an output rate of 25; otherwise out_framerate keeps its previous value.
                task.in_framerate = (double)video_st.r_frame_rate.num / (double)video_st.r_frame_rate.den;
                if (task.in_framerate > 60d)
                {
                    task.out_framerate = 25d;
                }
            }

            if (task.audio_stream != -1)
            {
                task.in_acname = Marshal.PtrToStringAnsi(AVCodecDll.avcodec_get_name(acc2.codec_id));
                task.in_samplerate = acc2.sample_rate;
                // 128-byte native buffer for the channel layout description, freed right after the
                // string has been copied out.
                IntPtr sptr = Marshal.AllocHGlobal(128);
                AVUtil.av_get_channel_layout_string(sptr, 128, acc2.channels, acc2.channel_layout);
                task.in_channel_layout = Marshal.PtrToStringAnsi(sptr);
                Marshal.FreeHGlobal(sptr);
                task.in_abitrate = (int)acc2.bit_rate;
            }

            task.bitrate = ic.bit_rate;
            // Keeps the larger of FFmpeg's container duration and the MediaInfo duration; both are
            // in microseconds, and the MediaInfo value is 0 when unavailable.
            if (ic.duration <= file_duration)
            {
                task.duration = file_duration;
            }
            else
            {
                task.duration = ic.duration;
            }

            // Without MediaInfo, the format name becomes the previous in_fname followed by "-" and
            // libavformat's long format name.
            if (!bmi)
            {
                AVInputFormat avip = (AVInputFormat)Marshal.PtrToStructure(ic.iformat, typeof(AVInputFormat));
                task.in_fname = task.in_fname + "-" + Marshal.PtrToStringAnsi(avip.long_name);
            }
            if (task.video_stream != -1)
            {
                AVCodecDll.avcodec_close(ref acc);
            }
            if (task.audio_stream != -1)
            {
                AVCodecDll.avcodec_close(ref acc2);
            }
            // Closes the input and resets ps to null.
            AVFormatDll.avformat_close_input(ref ps);

            Console.WriteLine("结束打开视频" + task.in_file);

            return 0;
        }

        /// <summary>
        /// Returns the duration in microseconds. With bmi set, MediaInfo is tried first: no audio
        /// or video stream gives -1, and a parsable Duration in ms is returned × 1000. Otherwise,
        /// or when the MediaInfo value doesn't parse, the file is opened with libavformat and its
        /// container duration is returned; a failure to open or probe gives -1.
        /// </summary>
        public static long GetMediaDuration(string path, bool bmi = true)
        {
            long file_duration = 0;
            if(bmi)
            {
                MediaInfo MI = new MediaInfo();
                MI.Open(path);
                int audio_stream_count = MI.Count_Get(StreamKind.Audio);
                int video_stream_count = MI.Count_Get(StreamKind.Video);
                if (audio_stream_count <= 0 && video_stream_count <= 0)
                {
                    MI.Close();
                    return -1;
                }

                string mi_duration = MI.Get(StreamKind.General, 0, "Duration");
                if (long.TryParse(mi_duration, NumberStyles.Number | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out file_duration))
                {
                    file_duration = file_duration * 1000;
                    MI.Close();
                    return file_duration;
                }
                MI.Close();
            }

            IntPtr ps = IntPtr.Zero;
            AVFormatContext ic;
            
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(path);
            if (AVFormatDll.avformat_open_input(ref ps, bytes, IntPtr.Zero, IntPtr.Zero) < 0)     // Open file
            {
                Log.E("error on avformat_open_input");
                return -1;
            }

            if (CommonClass.Lock_Avformat_Find_Stream_Info(ps, null) < 0)     // Retrieve stream information
            {
                Log.E("error on avformat_find_stream_info");
                return -1;
            }

            ic = (AVFormatContext)Marshal.PtrToStructure(ps, typeof(AVFormatContext));
            // AVFormatContext.duration is in microseconds (AV_TIME_BASE units); when the duration
            // is unknown it holds FFmpeg's no-value constant, which is negative.
            file_duration = ic.duration;

            AVFormatDll.avformat_close_input(ref ps);

            return file_duration;
        }

        /// <summary>
        /// Returns MediaInfo's full text report for the file.
        /// </summary>
        public static string GetMediaInformation(string media_path)
        {
            string inform = null;
            MediaInfo mediainfo = new MediaInfo();
            mediainfo.Open(media_path);
            inform = mediainfo.Inform();
            mediainfo.Close();
            return inform;
        }

        /// <summary>
        /// General-section Format field from MediaInfo, such as the container or image format name.
        /// </summary>
        public static string GetPictureFormat(string pic_path)
        {
            string format = null;
            MediaInfo mediainfo = new MediaInfo();
            mediainfo.Open(pic_path);
            format = mediainfo.Get(StreamKind.General, 0, "Format");
            mediainfo.Close();
            return format;
        }

        /// <summary>
        /// Grabs one still from video_path into pic_path by running a CaptureImage conversion with
        /// a single clip whose start is start_time. Returns VideoConvertInit's result, or -1 when
        /// it throws.
        /// </summary>
        public static int CapturePicture(string video_path, string pic_path, long start_time)
        {
            int ret = -1;

            try
            {
                Console.WriteLine("开始截图" + video_path);
                List<ClipTime> list = new List<ClipTime>();
                list.Add(new ClipTime() { start_time = start_time });
                ConvertTask task = new ConvertTask() { in_file = video_path, out_file = pic_path, clip_time_list = list, convert_type = ConvertType.CaptureImage };
                VideoConvert vc = new VideoConvert();
                vc.ResourceCleanupRegister(task);
                ret = vc.VideoConvertInit(task);
                Console.WriteLine("结束截图" + video_path);
            }
            catch (Exception ex)
            {
                Log.E("error on capture picture: " + ex);
                return -1;
            }
            if (ret < 0)
            {
                Log.E("error on capture picture:source= " + video_path);
            }
            return ret;
        }

        /// <summary>
        /// 将视频文件连接为一个视频文件
        /// </summary>
        /// <param name="out_path"></param>
        /// <param name="in_file_list"></param>
        public static int ContactFiles(string out_path, List<string> in_file_list)
        {
            // Joins two or more existing media files into out_path. Each input's duration is read
            // through libavformat, and the sum becomes the task duration. A ".dv" output uses
            // FFmpeg's concat protocol with stream copy; any other extension writes a
            // concat-demuxer list file in the temp folder and converts it with
            // ConvertType.ContactFiles. Returns -1 on any failed check or exception.
            if (string.IsNullOrEmpty(out_path)) return -1;

            int ret = 0;
            //pathroot为最外层的目标目录文件夹
            string pathroot = Path.Combine(Path.GetTempPath(), "Zenvitor", "Video Converter Studio");
            try
            {

                if (!Directory.Exists(pathroot))
                {
                    Directory.CreateDirectory(pathroot);
                }


                // Checked after the temp folder has been created, so the folder exists even when
                // this check fails.
                if (in_file_list == null || in_file_list.Count <= 1)
                {
                    Log.E("concat files error:input files count must be >= 2");
                    return -1;
                }

                foreach (string item in in_file_list)
                {
                    if (!File.Exists(item))
                    {
                        Log.E(string.Format("concat files error:{0} doesn't exist", item));
                        return -1;
                    }
                }

                long total_duration = 0;
                foreach (string item in in_file_list)
                {
                    // bmi false forces the libavformat path; a zero or negative duration,
                    // including FFmpeg's unknown-duration value, aborts the join.
                    long duration = GetMediaDuration(item, false);
                    if (duration <= 0)
                    {
                        Log.E(string.Format("concat files error:get {0}'s duration fail", item));
                        return -1;
                    }
                    total_duration += duration;
                }

                ConvertTask task = new ConvertTask() { out_file = out_path, duration = total_duration, volume = 256 };

                if (string.Compare(Path.GetExtension(out_path), ".dv", true) == 0)
                {
                    // Concat protocol input: "concat:" followed by the paths separated by '|',
                    // such as "concat:a.dv|b.dv", with the trailing '|' cut off. Audio and video
                    // are both copied, and stream 0 is selected for each.
                    task.in_file = "concat:";
                    foreach (string item in in_file_list)
                    {
                        task.in_file = task.in_file + item + "|";
                    }
                    task.in_file = task.in_file.Substring(0, task.in_file.Length - 1);
                    task.out_acname = "copy";
                    task.out_vcname = "copy";
                    task.audio_stream = 0;
                    task.video_stream = 0;
                }
                else
                {
                    // Concat-demuxer list with one quoted line per input. Backslashes are doubled
                    // and each single quote becomes '\'' to survive the demuxer's quoting, so
                    // C:\v\it's.mp4 is written as file 'C:\\v\\it'\''s.mp4'. The list file is
                    // overwritten on each call.
                    string file = Path.Combine(pathroot, "temp.txt");
                    StreamWriter sw = new StreamWriter(file, false);
                    foreach (string item in in_file_list)
                    {
                        sw.WriteLine("file '" + item.Replace("\\", "\\\\").Replace("'", "'\\''") + "'");
                    }
                    sw.Flush();
                    sw.Close();

                    if (!File.Exists(file))
                    {
                        Log.E(string.Format("concat files error:create {0} fail", file));
                        return -1;
                    }

                    task.in_file = file;
                    task.convert_type = ConvertType.ContactFiles;
                }



                // ResourceCleanupRegister receives the task before VideoConvertInit, the order
                // every conversion started in this class follows.
                VideoConvert vc = new VideoConvert();
                vc.ResourceCleanupRegister(task);
                ret = vc.VideoConvertInit(task);

            }
            catch (Exception ex)
            {
                Log.E(ex);
                return -1;
            }

            return ret;

        }

        /// <summary>
        /// State shared by the two progress adapters below and set by ContactVideoAndAudio. temp is
        /// the caller's handler, video_finish tells whether the first pass is over, and
        /// video_audio_ratio is the share of progress given to the second pass. Being static, these
        /// values are overwritten by each call.
        /// </summary>
        static VideoConvertProgressEventHandler temp;
        static bool video_finish = false;
        static double video_audio_ratio = 0.5;
        /// <summary>
        /// Maps the progress of both passes onto one 0…duration scale. During the first pass
        /// currentTime is scaled by (1 − ratio); during the second it is scaled by ratio and offset
        /// by (1 − ratio)·duration. Example with ratio 0.25 and duration 60: the first pass at 60
        /// reports 45, and the second pass reports 45 at 0 and 60 at 60.
        /// </summary>
        private static void SetContactVideoAndAudio_ConvertProgress(Progress_EventData data, EventArgs e)
        {
            if (data.duration > 0 && data.currentTime >= 0 && temp != null && video_finish == false)
            {
                temp(new Progress_EventData() { 
                    currentTime = data.currentTime * (1 - video_audio_ratio), 
                    duration = data.duration, 
                    taskstate = Taskstate.TASK_PROCESS,  
                }, null);
            }

            if (data.duration > 0 && data.currentTime >= 0 && temp != null && video_finish == true)
            {
                temp(new Progress_EventData()
                {
                    currentTime = data.currentTime * video_audio_ratio + data.duration * (1 - video_audio_ratio),
                    duration = data.duration,
                    taskstate = Taskstate.TASK_PROCESS,
                }, null);
            }
        }

        /// <summary>
        /// Forwards progress unchanged, and only while video_finish is false; used by the
        /// single-pass no-convert path.
        /// </summary>
        private static void SetContactVideoAndAudio_ConvertProgress1(Progress_EventData data, EventArgs e)
        {
            if (data.duration > 0 && data.currentTime >= 0 && temp != null && video_finish == false)
            {
                temp(new Progress_EventData()
                {
                    currentTime = data.currentTime, 
                    duration = data.duration, 
                    taskstate = Taskstate.TASK_PROCESS,  
                }, null);
            }
        }
        /// <summary>
        /// 替换转化后视频文件的音频文件
        /// </summary>
        /// <param name="task"></param>
        /// <param name="VideoConvertProgressEvent"></param>
        /// <param name="vc"></param>
        /// <param name="bconvert"></param>
        public static int ContactVideoAndAudio(ConvertTask task, VideoConvertProgressEventHandler VideoConvertProgressEvent, ref VideoConvert vc, bool bconvert = true)
        {
            // Replaces the audio of a video with task.external_audioinfo. With bconvert, a first
            // pass converts the video without audio into a temporary file next to the output, and
            // a second pass copies that video into the real output with
            // ConvertType.ContactVideoandAudio; otherwise one pass runs on the input as it is. vc
            // receives each new VideoConvert in turn, so the caller can see the current one. A
            // final TASK_FINISH or TASK_ERROR event is sent at the end.
            if (task == null || task.video_stream == -1) return -1;
            if (task.external_audioinfo == null || string.IsNullOrEmpty(task.external_audioinfo.audio_path) || task.duration <= 0) return -1;
            int ret = 0;

            if (bconvert)
            {
                // The extension is whatever follows the last '.', so the temporary file keeps the
                // output's container type; a name without a '.' fails.
                string[] inarray = task.out_file.Split(new char[] { '.' });
                if (inarray == null || 1 >= inarray.Length)
                {
                    return -1;
                }
                string ext = inarray[inarray.Length - 1];
                // The temp folder name is the output directory path with "temp" appended: output
                // C:\out\a.mp4 gives the folder C:\outtemp.
                string targetFolder = System.IO.Path.GetDirectoryName(task.out_file) + "temp";
                if (!Directory.Exists(targetFolder))
                {
                    Directory.CreateDirectory(targetFolder);
                }
                long total_duration = 0;

                string path1 = Path.Combine(targetFolder, "temp." + ext);
                // First pass: no audio, a normal conversion, and output redirected to the
                // temporary file, with the real output path kept in path2.
                task.audio_stream = -1;
                string path2 = task.out_file ?? "";
                video_finish = false;
                task.convert_type = ConvertType.Normal;
                task.out_file = path1;
                // Length of the video the first pass produces: the whole input, or the sum of the
                // clip durations.
                if (task.clip_time_list == null || task.clip_time_list.Count == 0)
                {
                    total_duration = task.duration;
                }
                else
                {
                    for (int i = 0; i < task.clip_time_list.Count; i++)
                    {
                        total_duration += task.clip_time_list[i].clip_duration;
                    }
                }

                // Share of progress for the second pass: the audio's fraction of video plus audio,
                // capped at 0.5 when the audio is longer than the video. Example: 60 s of video
                // and 20 s of audio give 20 / 80 = 0.25.
                if (task.external_audioinfo.duration > total_duration)
                {
                    video_audio_ratio = 0.5;
                }
                else
                {
                    video_audio_ratio = (double)task.external_audioinfo.duration / (total_duration + task.external_audioinfo.duration);
                }

                vc = new VideoConvert();
                temp = VideoConvertProgressEvent;
                vc.VideoConvertProgressEvent += SetContactVideoAndAudio_ConvertProgress;
                vc.ResourceCleanupRegister(task);
                ret = vc.VideoConvertInit(task);
                // Switches the adapter to second-pass scaling, which also makes the 1/1 completion
                // call below report the full scale: 1·ratio + 1·(1 − ratio) = 1.
                video_finish = true;

                // A stopped first pass ends the job here: a final 1/1 progress is sent and 0 is
                // returned, skipping the second pass, the removal of the temp folder and the
                // closing event.
                if (vc == null || vc.ConvertState == Taskstate.TASK_STOP)
                {
                    SetContactVideoAndAudio_ConvertProgress(new Progress_EventData() { duration = 1, currentTime = 1 }, null);
                    return 0;
                }

                task.out_file = path2;
                task.convert_type = ConvertType.ContactVideoandAudio;
                
                // Second-pass task: a property copy of task, then overrides. The duration is
                // measured from the temporary file, the input is that file, video is copied, clips
                // and subtitles are cleared, audio stream index 0 is used, and the output is the
                // original path.
                ConvertTask task2 = new ConvertTask();
                CopyValue(task, task2);
                task2.convert_type = task.convert_type;
                total_duration = GetMediaDuration(path1, false);
                task2.duration = total_duration;
                task2.in_file = path1;
                task2.out_vcname = "copy";
                if (task2.clip_time_list != null)
                {
                    task2.clip_time_list.Clear();
                }

                task2.subtitle_stream = -1;
                task2.sub_info = null;
                if (task2.subList != null)
                {
                    task2.subList.Clear();
                    task2.subList = null;
                }
                task2.audio_stream = 0;
                task2.out_file = path2;
                if (vc == null || vc.ConvertState == Taskstate.TASK_STOP)
                {
                    SetContactVideoAndAudio_ConvertProgress(new Progress_EventData() { duration = 1, currentTime = 1 }, null);
                    return 0;
                }

                vc = new VideoConvert();
                temp = VideoConvertProgressEvent;
                vc.VideoConvertProgressEvent += SetContactVideoAndAudio_ConvertProgress;
                vc.ResourceCleanupRegister(task2);
                ret = vc.VideoConvertInit(task2);
                // Back to false, the state the first-pass and no-convert adapters expect.
                video_finish = false;
                // Removes the temp folder and everything in it after the second pass.
                if (Directory.Exists(targetFolder))
                {
                    Directory.Delete(targetFolder, true);
                }
            }
            else
            {
                ret=ContactVideoAndAudioNoConvert(task, VideoConvertProgressEvent, ref vc);
            }
            // Final event with progress 1/1; a negative ret reports TASK_ERROR, and
            // VideoConvertProgressEvent must not be null here.
            VideoConvertProgressEvent(new Progress_EventData() { currentTime = 1, duration = 1, taskstate = ret < 0 ? Taskstate.TASK_ERROR : Taskstate.TASK_FINISH,remaining_time = 0,elapsed_time = 0},null);
            return ret;
        }

        /// <summary>
        /// Single pass that sets up task for ConvertType.ContactVideoandAudio on the unchanged
        /// input. The duration is re-read from in_file through libavformat, audio and video are
        /// copied at volume 256, clips and subtitles are cleared, and audio stream 0 is selected.
        /// Progress passes through SetContactVideoAndAudio_ConvertProgress1 unchanged.
        /// </summary>
        private static int ContactVideoAndAudioNoConvert(ConvertTask task, VideoConvertProgressEventHandler VideoConvertProgressEvent, ref VideoConvert vc)
        {
            task.convert_type = ConvertType.ContactVideoandAudio;

            long total_duration = 0;
            total_duration = GetMediaDuration(task.in_file, false);
            task.duration = total_duration;
            task.out_vcname = "copy";
            task.out_acname = "copy";
            task.volume = 256;
            if (task.clip_time_list != null)
            {
                task.clip_time_list.Clear();
            }

            task.subtitle_stream = -1;
            task.sub_info = null;
            if (task.subList != null)
            {
                task.subList.Clear();
                task.subList = null;
            }
            task.audio_stream = 0;
            vc = new VideoConvert();
            temp = VideoConvertProgressEvent;
            vc.VideoConvertProgressEvent += SetContactVideoAndAudio_ConvertProgress1;
            vc.ResourceCleanupRegister(task);
            int ret = vc.VideoConvertInit(task);
            return ret;
        }

        /// <summary>
        /// Creates the directory if needed; returns 0, or -1 when creation throws, for example on a
        /// null or invalid path.
        /// </summary>
        private static int SetCachePath(string path)
        {
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Returns the text between &lt;cachedir&gt; and &lt;/cachedir&gt; on the first line of the
        /// file that contains the opening tag; for example
        /// "&lt;cachedir&gt;C:\cache&lt;/cachedir&gt;" gives "C:\cache". Returns null when no line
        /// has the tag, when the file cannot be read, or when the closing tag is not on the same
        /// line (Substring then throws, and the exception is logged).
        /// </summary>
        public static string GetFontCachePath(string path)
        {
            try
            {
                StreamReader sr = new StreamReader(path);
                string line = "";
                int n = -1;
                while ((line = sr.ReadLine()) != null)
                {
                    if ((n = line.IndexOf("<cachedir>")) >= 0)
                    {
                        sr.Close();
                        line = line.Substring(n + "<cachedir>".Length);
                        n = line.IndexOf("</cachedir>");
                        line = line.Substring(0, n);

                        return line;
                    }
                }
                sr.Close();
            }
            catch (Exception e)
            {
                Log.E(e);
            }

            return null;
        }

        /// <summary>
        /// One-time setup of the FFmpeg libraries and, when bsdl is true, of SDL video. Returns 0
        /// at once if setup has already completed. On SDL failure it notifies InitFish subscribers
        /// with TASK_ERROR and returns SDL's negative code without setting InitDllDone, so a later
        /// call runs the registrations again.
        /// </summary>
        public static int InitFFMpegDll(bool bsdl = true)
        {
            if (InitDllDone)
            {
                return 0;
            }

            int ret = 0;

            AVCodecDll.avcodec_register_all();
            AVFilterDll.avfilter_register_all();
            AVFormatDll.av_register_all();
            AVDevice.avdevice_register_all();
            AVFormatDll.avformat_network_init();
            CMDUtils.register_exit(null);

            bInitSDL = bsdl;
            if (bsdl)
            {
                uint flags = (uint)SDL.SDL_InitFlags.SDL_INIT_VIDEO;
                // Set before SDL_Init so SDL does not install its own signal handlers in the host
                // process.
                SDL.SDL_SetHint("SDL_NO_SIGNAL_HANDLERS", "1");
                ret = SDL.SDL_Init(flags);
                if (ret < 0)
                {
                    if (am != null)
                    {
                        am(new Progress_EventData() { taskstate = Taskstate.TASK_ERROR }, null);
                    }
                    return ret;
                }
                // Disables queuing of window-manager and user events, and keeps the screen saver
                // off while SDL is active.
                SDL.SDL_EventState(SDL.SDL_EventType.SDL_SYSWMEVENT, 0);
                SDL.SDL_EventState(SDL.SDL_EventType.SDL_USEREVENT, 0);
                SDL.SDL_DisableScreenSaver();
            }
            
            InitDllDone = true;
            return 0;
        }

        /// <summary>
        /// 检查字体缓存，如果没有字体缓存文件则生成字体缓存。
        /// </summary>
        /// <returns>返回0表示成功，小于0表示失败。</returns>
        public static int InitFonts()
        {
            // Builds the font cache if the cache directory named in etc\fonts\fonts.conf under the
            // application folder is missing or empty. To do so, it creates a throwaway filter
            // graph with a buffersink, initializes the subtitles filter on the sample test.srt,
            // and frees the graph. InitFish subscribers receive TASK_FINISH or TASK_ERROR. Returns
            // 0 on success or when the cache already exists, and a negative value otherwise.
            int ret = 0;
            IntPtr filter_graph;
            IntPtr buffersink_ctx;
            IntPtr filt_out = IntPtr.Zero;
            string font_path = CommonClass.GetFontCachePath(Application.StartupPath.ToString() + "\\etc\\fonts\\fonts.conf");

            string srt_path = Path.Combine(Application.StartupPath, "test.srt");
            // test.srt must sit next to the executable; without it the call fails before any cache
            // check.
            if (!File.Exists(srt_path))
            {
                if (am != null)
                {
                    am(new Progress_EventData() { taskstate = Taskstate.TASK_ERROR }, null);
                }
                Log.E("InitFonts error:test.srt does not exit!");
                return -1;
            }

            // The check and the build both run under fontcache_lock, so concurrent callers wait
            // rather than building the cache at the same time.
            lock (CommonClass.fontcache_lock)
            {
                if (!Directory.Exists(font_path) || Directory.GetFiles(font_path).Length == 0)
                {

                    CommonClass.SetCachePath(font_path);
                    filter_graph = AVFilterDll.avfilter_graph_alloc();
                    SubtitleInfo sub_info = new SubtitleInfo() { subtitles_path = srt_path };
                    
                    buffersink_ctx = IntPtr.Zero;
                    filt_out = IntPtr.Zero;

                    // The subtitles filter is attached to this buffersink; if creating the sink
                    // fails, the filter step is skipped and ret stays negative.
                    ret = AVFilterDll.avfilter_graph_create_filter(ref filt_out, AVFilterDll.avfilter_get_by_name("buffersink"), "ffplay_buffersink", null, IntPtr.Zero, filter_graph);
                    if (ret >= 0)
                    {
                        buffersink_ctx = filt_out;
                        ret = AVUtil.init_ass_new2(filter_graph, "subtitles", "'" + srt_path + "'", ref sub_info.subtitle_params, ref buffersink_ctx, 0, 0, 1);
                    }
                    // The graph is freed whether or not the filter initialized.
                    AVFilterDll.avfilter_graph_free(ref filter_graph);
                    if (am != null)
                    {
                        am(new Progress_EventData() { taskstate = ret < 0 ? Taskstate.TASK_ERROR : Taskstate.TASK_FINISH }, null);
                    }
                }
                else
                {
                    if (am != null)
                    {
                        am(new Progress_EventData() { taskstate = Taskstate.TASK_FINISH }, null);
                    }
                }
            }
            if (ret < 0)
            {
                Log.E("InitFonts error");
            }
            return ret;
        }

        public static void FFMpegQuit()
        {
            // Calls SDL_Quit only if InitFFMpegDll started SDL; clearing both flags lets
            // InitFFMpegDll run its setup again.
            if (bInitSDL)
            {
                SDL.SDL_Quit();
            }
            InitDllDone = false;
            bInitSDL = false;
        }

        public static long GetVideoFrameCount(ConvertTask task)
        {
            // Estimated frames = duration (µs) × fps / 1,000,000, truncated; for example
            // 10,000,000 µs at 25 fps gives 250. Returns -1 when the duration isn't positive or
            // the frame rate is within 1e-5 of 0.
            if (task.duration <= 0 || CommonClass.CompareDouble(task.in_framerate,0)==0) return -1;

            long numoffra = 0;
            numoffra = (long)(task.duration * task.in_framerate / 1000000);

            return numoffra;
        }

        public static int Set3DParam(ConvertTask task)
        {
            // Fails with -1 when task or its 3D info is missing, or when VideoTo3DParam returns
            // null; otherwise returns 0.
            if (task == null || task.info_3D == null)
            {
                Log.E("Set3DParam error:task or info_3D=null");
                return -1;
            }

            if (task.info_3D != null && task.info_3D.VideoTo3DParam(task) == null)
            {
                Log.E("Set3DParam failed:VideoTo3DParam error");
                return -1;
            }
            return 0;
        }

        /// <summary>用图片制作视频，设置转换参数</summary>
        /// <param name="info">InfoImagesToVideo对象</param>
        /// <param name="task">ConvertTask对象</param>
        /// <param name="bconvert">true|false，特效部分转换|不转换</param>
        /// <returns>返回0或-1，0表示生成成功，-1表示失败</returns>
        public static int SetParamsForImagesToVideo(InfoImagesToVideo info, ConvertTask task, bool bconvert)
        {
            // Turns an images-to-video description into a ConvertTask whose input is the script
            // returned by ImagesToVideoAVS. Stream 0 is rawvideo at the background size and 25
            // fps, and stream 1 is PCM audio when an audio path is set and PresentOneImage is off.
            // duration = image count × DurationPerImage × 1,000,000, so 12 images at 3 give
            // 36,000,000 µs. An empty script path gives -1.
            if (info == null || task == null)
            {
                Log.E("SetParamsForImagesToVideo params error");
                return -1;
            }

            task.in_file = info.ImagesToVideoAVS(bconvert);
            if (string.IsNullOrEmpty(task.in_file))
            {
                Log.E("create script failed");
                return -1;
            }

            task.video_info = new StreamInfo() { index = 0, language = null, codec_name = "rawvideo", codec_id = AVCodecID.AV_CODEC_ID_RAWVIDEO };
            task.in_reso_h = info.Back_Height;
            task.in_reso_w = info.Back_Width;
            task.in_vcname = "rawvideo";
            task.in_framerate = 25;
            task.video_stream = 0;
            // Aspect ratio as an invariant-culture decimal, such as 1280/800 giving "1.6", so the
            // separator is a period whatever the locale.
            task.aspect_ratio = ((double)info.Back_Width / (double)info.Back_Height).ToString(CultureInfo.InvariantCulture);
            
            if (!info.PresentOneImage && !string.IsNullOrEmpty(info.Audio_Path))
            {
                task.audio_stream = 1;
                StreamInfo audioInfo = new StreamInfo() { index = 1, language = null, codec_name = "pcm_s16le", codec_id = AVCodecID.AV_CODEC_ID_FIRST_AUDIO };
                task.audioList = new List<StreamInfo>();
                task.audioList.Add(audioInfo);
            }
            else
                task.audio_stream = -1;
            
            task.duration = info.ListImages.Count * info.DurationPerImage * 1000000L;
            return 0;
        }

        /// <summary>用图片制作视频，设置转换参数</summary>
        /// <param name="info">InfoImagesToVideo对象</param>
        /// <param name="task">ConvertTask对象</param>
        /// <param name="bconvert">true|false，特效部分转换|不转换</param>
        /// <returns>返回0或-1，0表示生成成功，-1表示失败</returns>
        public static int SetParamsForImagesToVideo1(InfoImagesToVideo info, ConvertTask task, bool bconvert)
        {
            // Same set-up as SetParamsForImagesToVideo(info, task, bconvert), except that the
            // script comes from ImagesToVideoAVS1.
            if (info == null || task == null)
            {
                Log.E("SetParamsForImagesToVideo params error");
                return -1;
            }

            task.in_file = info.ImagesToVideoAVS1(bconvert);
            if(string.IsNullOrEmpty(task.in_file))
            {
                Log.E("create script failed");
                return -1;
            }
            
            task.video_info = new StreamInfo() { index = 0, language = null, codec_name = "rawvideo", codec_id = AVCodecID.AV_CODEC_ID_RAWVIDEO };
            task.in_reso_h = info.Back_Height;
            task.in_reso_w = info.Back_Width;
            task.in_vcname = "rawvideo";
            task.in_framerate = 25;
            task.video_stream = 0;
            task.aspect_ratio = ((double)info.Back_Width / (double)info.Back_Height).ToString(CultureInfo.InvariantCulture);

            if (!info.PresentOneImage && !string.IsNullOrEmpty(info.Audio_Path))
            {
                task.audio_stream = 1;
                StreamInfo audioInfo = new StreamInfo() { index = 1, language = null, codec_name = "pcm_s16le", codec_id = AVCodecID.AV_CODEC_ID_FIRST_AUDIO };
                task.audioList = new List<StreamInfo>();
                task.audioList.Add(audioInfo);
            }
            else
                task.audio_stream = -1;

            task.duration = info.ListImages.Count * info.DurationPerImage * 1000000L;
            return 0;
        }

        public static int SetParamsForImagesToVideo(InfoImagesToVideo info, ConvertTask task)
        {
            // Same set-up again, with the script from ImagesToVideoAVS(false).
            if (info == null || task == null)
            {
                Log.E("SetParamsForImagesToVideo params error");
                return -1;
            }

            task.in_file = info.ImagesToVideoAVS(false);
            if (string.IsNullOrEmpty(task.in_file))
            {
                Log.E("create script failed");
                return -1;
            }

            task.video_info = new StreamInfo() { index = 0, language = null, codec_name = "rawvideo", codec_id = AVCodecID.AV_CODEC_ID_RAWVIDEO };
            task.in_reso_h = info.Back_Height;
            task.in_reso_w = info.Back_Width;
            task.in_vcname = "rawvideo";
            task.in_framerate = 25;
            task.video_stream = 0;
            task.aspect_ratio = ((double)info.Back_Width / (double)info.Back_Height).ToString(CultureInfo.InvariantCulture);

            if (!info.PresentOneImage && !string.IsNullOrEmpty(info.Audio_Path))
            {
                task.audio_stream = 1;
                StreamInfo audioInfo = new StreamInfo() { index = 1, language = null, codec_name = "pcm_s16le", codec_id = AVCodecID.AV_CODEC_ID_FIRST_AUDIO };
                task.audioList = new List<StreamInfo>();
                task.audioList.Add(audioInfo);
            }
            else
                task.audio_stream = -1;

            task.duration = info.ListImages.Count * info.DurationPerImage * 1000000L;
            return 0;
        }

        public static int GetImageSize(string path, ref int width, ref int height)
        {
            // Reads an image's pixel size through MediaInfo. Each dimension is clamped separately,
            // to at most 1920 wide and 1080 high, without keeping the aspect ratio, so a 3840×1600
            // image reports 1920×1080. Returns -1 for a missing file or a dimension that doesn't
            // parse.
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                Log.E(string.Format("ImageWidthAndHeight {0} error", path));
                return -1;
            }
            MediaInfo mi = new MediaInfo();
            mi.Open(path);
            string str = mi.Get(StreamKind.Image, 0, "Width");
            if (!int.TryParse(str, NumberStyles.Number, CultureInfo.InvariantCulture, out width))
            {
                Log.E(string.Format("ImageWidthAndHeight {0} width error", path));
                return -1;
            }

            if (width > 1920)
            {
                width = 1920;
            }

            str = mi.Get(StreamKind.Image, 0, "Height");
            if (!int.TryParse(str, NumberStyles.Number, CultureInfo.InvariantCulture, out height))
            {
                Log.E(string.Format("ImageWidthAndHeight {0} height error", path));
                return -1;
            }
            if (height > 1080)
            {
                height = 1080;
            }
            return 0;
        }

        internal static string SetDrawTextCMD(List<VFDrawText> list_texts)
        {
            // Writes an FFmpeg sendcmd script to temp.cmd in the temp folder (UTF-8 without BOM)
            // that re-initializes a drawtext filter at each text's times, and returns the script's
            // path. A text with EndTime > StartTime gets a "start-end" interval that sets it on
            // entry and blanks it on leave; EndTime 0 sets it at StartTime with no leave. Other
            // texts, null entries and empty GetDrawText results are skipped. Returns null when
            // nothing was written or on an exception.
            string path=null;
            StreamWriter sw=null;
            string str=null;
            string text=null;

            try
            {
                string pathroot = Path.Combine(Path.GetTempPath(), "Zenvitor", "Video Converter Studio");
                if (!Directory.Exists(pathroot))
                {
                    Directory.CreateDirectory(pathroot);
                }
                path = Path.Combine(pathroot, "temp.cmd");
                sw = new StreamWriter(path, false, new UTF8Encoding(false));
                foreach (VFDrawText drawtext in list_texts)
                {
                    if (drawtext != null)
                    {
                        text = drawtext.GetDrawText();
                        if (!string.IsNullOrEmpty(text))
                        {
                            if (CommonClass.CompareDouble(drawtext.EndTime, drawtext.StartTime) > 0)
                            {
                                // Example with StartTime 1.5 and EndTime 4: "1.5-4 [enter]
                                // drawtext reinit '<text>'," followed by the leave command ending
                                // in ';'. Commands of one interval are separated by ',' and each
                                // interval ends with ';'; invariant culture keeps the decimal
                                // point.
                                str = string.Format(CultureInfo.InvariantCulture, "{0}-{1} [enter] drawtext reinit '{2}',", drawtext.StartTime, drawtext.EndTime, text);
                                sw.WriteLine(str);
                                str = string.Format("        [leave] drawtext reinit 'text=';");
                                sw.WriteLine(str);
                            }
                            else if (CommonClass.CompareDouble(drawtext.EndTime, 0) == 0)
                            {
                                str = string.Format(CultureInfo.InvariantCulture, "{0} [enter] drawtext reinit '{1}';", drawtext.StartTime, text);
                                sw.WriteLine(str);
                            }
                        }
                    }
                }
                // str is set only when a command line was written, so null means the file holds no
                // commands; the file stays on disk, but its path is not returned.
                if(str==null)
                    path = null;
            }
            catch (Exception ex)
            {
                Log.E(ex);
                path = null;
            }
            finally
            {
                // Closing in finally flushes and releases the file even after a caught exception.
                if (sw != null)
                {
                    sw.Flush();
                    sw.Close();
                }
            }
            return path;
        }

        /// <summary>
        /// 补充未设置的输出视频信息参数值
        /// </summary>
        /// <param name="outfileinfo">OutputMediaFileInfo 对象</param>
        /// <param name="baudio">是否为音频文件转音频文件</param>
        public static int GetOutputVideoInfo(OutputMediaFileInfo outfileinfo, bool baudio)
        {
            // Validates an output description and fills in defaults. Duration must be positive,
            // and for video output so must width, height and frame rate. Audio-to-audio (baudio)
            // takes the recommended audio bitrate when none is set and zeroes all the video
            // fields; video output takes the recommended video bitrate when Video_bitrate is 0 and
            // leaves Audio_bitrate unchanged. Returns 0 or -1.
            if (outfileinfo == null)
            {
                Log.E("GetOutputVideoInfo error:outfileinfo = null");
                return -1;
            }

            if (outfileinfo.Duration <= 0)
            {
                Log.E("GetOutputVideoInfo error:Duration={0}", outfileinfo.Duration);
                return -1; 
            }

            if (!baudio)
            {
                if(outfileinfo.Width <= 0 || outfileinfo.Height <= 0 || outfileinfo.Framerate <= 0)
                {
                    Log.E("GetOutputVideoInfo error:Width={0},Height={1},Framerata={2}",outfileinfo.Width,outfileinfo.Height,outfileinfo.Framerate);
                    return -1; 
                }
            }

            if (baudio)
            {
                if (outfileinfo.Audio_bitrate == 0)
                {
                    outfileinfo.Audio_bitrate = outfileinfo.Recommended_AudioBitrate;
                }
                outfileinfo.Video_bitrate = 0;
                outfileinfo.Width = 0;
                outfileinfo.Height = 0;
                outfileinfo.Framerate = 0;
            }

            if (!baudio && outfileinfo.Video_bitrate == 0)
            {
                outfileinfo.Video_bitrate = outfileinfo.Recommended_VideoBitrate;
            }
            return 0;
        }

        public static int VideoToGIF(InfoVideoToGIF info, VideoConvert vc)
        {
            // Lets info fill a fresh ConvertTask through SetGifParams, then runs it on the
            // caller's VideoConvert, so vc must not be null. A negative result from either step is
            // returned, and a failed conversion is logged with the source path.
            int ret = 0;
            if (info == null)
            {
                Log.E("VideoToGIF error:info=null");
                return -1;
            }
            ConvertTask task = new ConvertTask();
            ret = info.SetGifParams(task);
            if (ret < 0)
            {
                return ret;
            }

            vc.ResourceCleanupRegister(task);
            ret = vc.VideoConvertInit(task);
            if (ret < 0)
            {
                Log.E("VideoToGIF error:source= " + info.Video_path);
            }
            return ret;
        }

    }
}
