/*
 * Declares the SDL2 calls the player makes, as P/Invoke entry points and as enums and structs that
 * copy SDL's C memory layouts, so field order, sizes and padding must match the native headers
 * byte for byte. Strings go in as NUL-terminated UTF-8 byte arrays built by UTF8 and come back
 * through UTF8ToString, which reads up to the first zero byte. SDL_CreateThread runs a managed
 * delegate and argument on a native thread by passing a GCHandle through SDL's void* parameter,
 * and ThreadStart unpacks it on the new thread. SDL expects SDL_Init with the needed subsystems
 * before windows, renderers or audio are created.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// The SDL2 calls the player makes. Every entry point loads SDL2.dll, which the dll.config
    /// maps to the system's SDL2. Strings cross as UTF-8.
    /// </summary>
    public static class SDL
    {
        /// <summary>
        /// Every DllImport in this class names this one string, so changing it changes the library
        /// for all of them.
        /// </summary>
        const string nativeLibName = "SDL2.dll";

        #region constants

        /// <summary>
        /// SDL_DEFINE_PIXELFOURCC('I', 'Y', 'U', 'V'): planar Y, then U, then V.
        /// </summary>
        public const uint SDL_PIXELFORMAT_IYUV = 0x56555949;

        /// <summary>
        /// Bit 15 marks signed samples, bit 12 marks big-endian and the low byte is the sample size
        /// in bits (0x10 = 16), so the two values differ only by 0x1000.
        /// </summary>
        const ushort AUDIO_S16LSB = 0x8010;
        const ushort AUDIO_S16MSB = 0x9010;

        /// <summary>
        /// Signed 16-bit samples in the machine's byte order.
        /// </summary>
        public static readonly ushort AUDIO_S16SYS = BitConverter.IsLittleEndian ? AUDIO_S16LSB : AUDIO_S16MSB;

        #endregion

        #region enums

        /// <summary>
        /// Backed by uint because SDL's event type is a Uint32; as the first field of every event
        /// struct it has to stay 4 bytes wide.
        /// </summary>
        public enum SDL_EventType : uint
        {
            /// <summary>
            /// FIRSTEVENT and LASTEVENT bound a range that covers every type when passed to
            /// SDL_PeepEvents or SDL_FlushEvents.
            /// </summary>
            SDL_FIRSTEVENT = 0,
            SDL_WINDOWEVENT = 0x200,
            SDL_SYSWMEVENT = 0x201,
            SDL_KEYDOWN = 0x300,
            /// <summary>
            /// The player's own events are SDL_USEREVENT plus a small number.
            /// </summary>
            SDL_USEREVENT = 0x8000,
            SDL_LASTEVENT = 0xFFFF
        }

        /// <summary>
        /// Members are OR-ed together and cast to uint for SDL_Init.
        /// </summary>
        [Flags]
        public enum SDL_InitFlags : uint
        {
            SDL_INIT_TIMER = 0x00000001,
            SDL_INIT_AUDIO = 0x00000010,
            SDL_INIT_VIDEO = 0x00000020
        }

        [Flags]
        public enum SDL_WindowFlags : uint
        {
            SDL_WINDOW_MAXIMIZED = 0x00000080
        }

        [Flags]
        public enum SDL_RendererFlags : uint
        {
            SDL_RENDERER_SOFTWARE = 0x00000001,
            SDL_RENDERER_ACCELERATED = 0x00000002
        }

        /// <summary>
        /// A streaming texture is one whose pixels are replaced often, such as once per video frame
        /// through SDL_UpdateTexture.
        /// </summary>
        public enum SDL_TextureAccess
        {
            SDL_TEXTUREACCESS_STREAMING = 1
        }

        /// <summary>
        /// Backed by byte because the C field is a Uint8; a wider type would move the padding and
        /// data1 away from their native offsets.
        /// </summary>
        public enum SDL_WindowEventID : byte
        {
            SDL_WINDOWEVENT_EXPOSED = 3,
            SDL_WINDOWEVENT_MOVED = 4,
            SDL_WINDOWEVENT_RESIZED = 5
        }

        /// <summary>
        /// SDL_GETEVENT takes the matched events out of the queue as it returns them.
        /// </summary>
        public enum SDL_eventaction
        {
            SDL_GETEVENT = 2
        }

        /// <summary>
        /// Printable keys are their character; the others are their scancode with bit 30 set.
        /// </summary>
        public enum SDL_Keycode
        {
            SDLK_SPACE = ' ',
            SDLK_f = 'f',
            SDLK_p = 'p',
            SDLK_s = 's',
            /// <summary>
            /// A non-printable key is its scancode OR 1 &lt;&lt; 30, so 79 becomes 0x4000004F.
            /// </summary>
            SDLK_RIGHT = 79 | (1 << 30),
            SDLK_LEFT = 80 | (1 << 30)
        }

        #endregion

        #region structs

        /// <summary>
        /// Four ints, 16 bytes, in C order; passed by ref to SDL_RenderCopy and SDL_RenderFillRect.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SDL_Rect
        {
            public int x;
            public int y;
            public int w;
            public int h;
        }

        /// <summary>
        /// An array of n points given to SDL_RenderDrawLines draws n - 1 connected segments.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SDL_Point
        {
            public int x;
            public int y;
        }

        /// <summary>
        /// unicode is the field SDL 2.0.0 had there (now called unused); SDL leaves it alone, so the
        /// player carries its pause flag in it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SDL_Keysym
        {
            /// <summary>
            /// With sym and unicode each 4 bytes and mod 2 bytes followed by 2 bytes of alignment,
            /// the keysym is 16 bytes.
            /// </summary>
            public int scancode;
            public SDL_Keycode sym;
            public ushort mod;
            public uint unicode;
        }

        /// <summary>
        /// type, timestamp and windowID take bytes 0-11, state, repeat and the two padding bytes
        /// 12-15, so keysym starts at offset 16 and the event is 32 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SDL_KeyboardEvent
        {
            public SDL_EventType type;
            public uint timestamp;
            public uint windowID;
            public byte state;
            public byte repeat;
            /// <summary>
            /// These padding bytes are what keep keysym at offset 16 as in the C struct.
            /// </summary>
            private byte padding2;
            private byte padding3;
            public SDL_Keysym keysym;
        }

        /// <summary>
        /// windowEvent sits at offset 12 and data1/data2 at 16 and 20; for SDL_WINDOWEVENT_RESIZED
        /// they carry the new width and height.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SDL_WindowEvent
        {
            public SDL_EventType type;
            public uint timestamp;
            public uint windowID;
            public SDL_WindowEventID windowEvent;
            private byte padding1;
            private byte padding2;
            private byte padding3;
            public int data1;
            public int data2;
        }

        /// <summary>
        /// code sits at offset 12; on a 64-bit process data1 is aligned to offset 16 and data2 to
        /// 24, and on a 32-bit one they sit at 16 and 20. Both carry whatever pointers the sender
        /// pushed.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SDL_UserEvent
        {
            public SDL_EventType type;
            public uint timestamp;
            public uint windowID;
            public int code;
            public IntPtr data1;
            public IntPtr data2;
        }

        /// <summary>
        /// The union SDL_Event, 56 bytes: every member starts with the event type.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 56)]
        public struct SDL_Event
        {
            /// <summary>
            /// All members overlay offset 0, so the caller reads type first to learn which member
            /// holds valid data; Size = 56 gives room for the full union SDL writes.
            /// </summary>
            [FieldOffset(0)]
            public SDL_EventType type;
            [FieldOffset(0)]
            public SDL_WindowEvent window;
            [FieldOffset(0)]
            public SDL_KeyboardEvent key;
            [FieldOffset(0)]
            public SDL_UserEvent user;
        }

        /// <summary>
        /// The head of SDL's internal texture record (SDL_sysrender.h), up to its size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SDL_Texture
        {
            /// <summary>
            /// The offsets follow the pointer size: on 64-bit magic takes bytes 0-7 and format,
            /// access, w and h follow at 8, 12, 16 and 20. Only a pointer to a live texture may be
            /// read through this struct.
            /// </summary>
            public IntPtr magic;
            public uint format;
            public int access;
            public int w;
            public int h;
        }

        /// <summary>
        /// len is in bytes; SDL expects the whole stream to be filled on every call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void SDL_AudioCallback(IntPtr userdata, IntPtr stream, int len);

        /// <summary>
        /// On 64-bit: freq 0, format 4, channels 6, silence 7, samples 8, padding 10, size 12,
        /// callback 16, userdata 24. SDL fills silence and size itself in the obtained spec.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SDL_AudioSpec
        {
            public int freq;
            public ushort format;
            public byte channels;
            public byte silence;
            public ushort samples;
            public ushort padding;
            public uint size;
            /// <summary>
            /// Marshalled as a native function pointer; the delegate object must stay referenced
            /// from managed code for as long as the device is open, because SDL calls it from its
            /// own audio thread and the garbage collector does not see the native copy.
            /// </summary>
            public SDL_AudioCallback callback;
            public IntPtr userdata;
        }

        #endregion

        #region threads

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int SDL_ThreadFunction(IntPtr data);

        /// <summary>
        /// A thread body that takes a managed argument.
        /// </summary>
        public delegate int SDL_ThreadFunction2(object data);

        [DllImport(nativeLibName, EntryPoint = "SDL_CreateThread", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr INTERNAL_SDL_CreateThread(SDL_ThreadFunction fn, byte[] name, IntPtr data);

        /// <summary>
        /// Held in a static field so the one delegate, and the function pointer made from it, live
        /// as long as the class; a delegate built per call could be collected while a thread still
        /// runs it.
        /// </summary>
        static readonly SDL_ThreadFunction threadStart = ThreadStart;

        /// <summary>
        /// Runs on the new thread: the handle is freed before the body is called, so it is released
        /// whatever fn does, and fn's return value becomes the thread's exit status.
        /// </summary>
        static int ThreadStart(IntPtr data)
        {
            GCHandle handle = GCHandle.FromIntPtr(data);
            Tuple<SDL_ThreadFunction2, object> start = (Tuple<SDL_ThreadFunction2, object>)handle.Target;
            handle.Free();
            return start.Item1(start.Item2);
        }

        /// <summary>
        /// Runs fn(data) on a new SDL thread. Returns the thread handle, or IntPtr.Zero on failure.
        /// </summary>
        public static IntPtr SDL_CreateThread(SDL_ThreadFunction2 fn, string name, object data)
        {
            // A normal GCHandle keeps the tuple reachable while only its IntPtr crosses into
            // native code; once the thread starts, ThreadStart owns the handle and frees it.
            GCHandle handle = GCHandle.Alloc(Tuple.Create(fn, data));
            IntPtr thread = INTERNAL_SDL_CreateThread(threadStart, UTF8(name), GCHandle.ToIntPtr(handle));
            // If creation fails ThreadStart never runs, so the handle is freed here; otherwise the
            // tuple would stay alive forever.
            if (thread == IntPtr.Zero)
            {
                handle.Free();
            }
            return thread;
        }

        /// <summary>
        /// Blocks until the thread ends; status is IntPtr.Zero to discard the exit code, or a
        /// pointer to an int that receives it.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SDL_WaitThread(IntPtr thread, IntPtr status);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SDL_Delay(uint ms);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr SDL_CreateMutex();

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SDL_DestroyMutex(IntPtr mutex);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_LockMutex(IntPtr mutex);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_UnlockMutex(IntPtr mutex);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr SDL_CreateCond();

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SDL_DestroyCond(IntPtr cond);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_CondSignal(IntPtr cond);

        /// <summary>
        /// The caller must hold mutex; SDL releases it while waiting and takes it again before
        /// returning, so the awaited condition should be checked again in a loop.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_CondWait(IntPtr cond, IntPtr mutex);

        /// <summary>
        /// Returns 0 when signalled and 1 (SDL_MUTEX_TIMEDOUT) when ms passed first.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_CondWaitTimeout(IntPtr cond, IntPtr mutex, uint ms);

        #endregion

        #region init, events, strings

        /// <summary>
        /// flags come from SDL_InitFlags cast to uint; returns 0 on success and a negative value on
        /// failure, with the reason in SDL_GetError.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_Init(uint flags);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SDL_Quit();

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SDL_DisableScreenSaver();

        [DllImport(nativeLibName, EntryPoint = "SDL_GetError", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr INTERNAL_SDL_GetError();

        /// <summary>
        /// Text of the last error SDL recorded on the calling thread.
        /// </summary>
        public static string SDL_GetError()
        {
            return UTF8ToString(INTERNAL_SDL_GetError());
        }

        [DllImport(nativeLibName, EntryPoint = "SDL_getenv", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr INTERNAL_SDL_getenv(byte[] name);

        /// <summary>
        /// Returns null when the variable is not set.
        /// </summary>
        public static string SDL_getenv(string name)
        {
            return UTF8ToString(INTERNAL_SDL_getenv(UTF8(name)));
        }

        /// <summary>
        /// A null name or value reaches SDL as a NULL pointer, because UTF8 maps null to null.
        /// </summary>
        [DllImport(nativeLibName, EntryPoint = "SDL_SetHint", CallingConvention = CallingConvention.Cdecl)]
        static extern int INTERNAL_SDL_SetHint(byte[] name, byte[] value);

        /// <summary>
        /// Returns 1 (SDL_TRUE) when the hint was set.
        /// </summary>
        public static int SDL_SetHint(string name, string value)
        {
            return INTERNAL_SDL_SetHint(UTF8(name), UTF8(value));
        }

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr SDL_memset(IntPtr dst, int c, uint len);

        /// <summary>
        /// SDL_PeepEvents does not gather input from the system by itself, so this is called first
        /// to move pending window and key events into the queue.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SDL_PumpEvents();

        /// <summary>
        /// Returns the number of events stored or taken, or a negative error code.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_PeepEvents(ref SDL_Event events, int numevents, SDL_eventaction action, SDL_EventType minType, SDL_EventType maxType);

        /// <summary>
        /// Returns 1 on success, 0 when the event was filtered, negative on error.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_PushEvent(ref SDL_Event e);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SDL_FlushEvents(SDL_EventType minType, SDL_EventType maxType);

        /// <summary>
        /// state: 0 ignores the type, 1 enables it, -1 only queries.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern byte SDL_EventState(SDL_EventType type, int state);

        /// <summary>
        /// toggle 1 shows the cursor, 0 hides it, -1 only queries; the return value is the
        /// resulting state.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_ShowCursor(int toggle);

        #endregion

        #region video

        /// <summary>
        /// Wraps an existing native window (an X window or HWND, such as a control's Handle).
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr SDL_CreateWindowFrom(IntPtr data);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SDL_DestroyWindow(IntPtr window);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SDL_GetWindowSize(IntPtr window, out int w, out int h);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SDL_SetWindowSize(IntPtr window, int w, int h);

        /// <summary>
        /// flags 0 returns the window to windowed mode.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_SetWindowFullscreen(IntPtr window, uint flags);

        /// <summary>
        /// index -1 takes the first driver that supports flags.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr SDL_CreateRenderer(IntPtr window, int index, uint flags);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SDL_DestroyRenderer(IntPtr renderer);

        /// <summary>
        /// format is a pixel format such as SDL_PIXELFORMAT_IYUV and access a SDL_TextureAccess
        /// value cast to int.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr SDL_CreateTexture(IntPtr renderer, uint format, int access, int w, int h);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SDL_DestroyTexture(IntPtr texture);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_QueryTexture(IntPtr texture, out uint format, out int access, out int w, out int h);

        /// <summary>
        /// For planar formats the planes follow each other in pixels, each chroma plane with half
        /// the pitch.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_UpdateTexture(IntPtr texture, IntPtr rect, IntPtr pixels, int pitch);

        /// <summary>
        /// The colour set here is what SDL_RenderClear and SDL_RenderFillRect draw with.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_SetRenderDrawColor(IntPtr renderer, byte r, byte g, byte b, byte a);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_RenderClear(IntPtr renderer);

        /// <summary>
        /// srcrect IntPtr.Zero takes the whole texture, which is scaled to fill dstrect.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_RenderCopy(IntPtr renderer, IntPtr texture, IntPtr srcrect, ref SDL_Rect dstrect);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_RenderFillRect(IntPtr renderer, ref SDL_Rect rect);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_RenderDrawLines(IntPtr renderer, [In] SDL_Point[] points, int count);

        /// <summary>
        /// Shows everything drawn since the previous present.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SDL_RenderPresent(IntPtr renderer);

        #endregion

        #region audio

        /// <summary>
        /// Opens the default device and starts it paused. obtained receives what was granted.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_OpenAudio(ref SDL_AudioSpec desired, out SDL_AudioSpec obtained);

        /// <summary>
        /// The device opens paused, so the callback only starts running after a call with 0; any
        /// nonzero value pauses it again.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SDL_PauseAudio(int pause_on);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SDL_CloseAudio();

        /// <summary>
        /// Mixes src into dst at volume 0-128, in the format of the open device.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SDL_MixAudio(IntPtr dst, IntPtr src, uint len, int volume);

        #endregion

        /// <summary>
        /// Appends the terminator before encoding so native code sees a C string: "abc" becomes the
        /// four bytes 61 62 63 00, and a non-ASCII character takes two or more bytes. null stays
        /// null so it can be passed as a NULL pointer.
        /// </summary>
        static byte[] UTF8(string s)
        {
            if (s == null)
            {
                return null;
            }
            return Encoding.UTF8.GetBytes(s + "\0");
        }

        /// <summary>
        /// Counts bytes up to the first zero, copies exactly that many and decodes them as UTF-8: a
        /// pointer to "ok" followed by a zero byte gives len 2 and the string "ok". A NULL pointer
        /// gives null rather than an empty string.
        /// </summary>
        static string UTF8ToString(IntPtr p)
        {
            if (p == IntPtr.Zero)
            {
                return null;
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
