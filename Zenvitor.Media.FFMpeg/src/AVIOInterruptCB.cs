using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// Mirrors FFmpeg's AVIOInterruptCB: a function FFmpeg polls during blocking I/O, and the
    /// opaque pointer handed to it. A nonzero return aborts the operation.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AVIOInterruptCB
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int Callback(IntPtr opaque);

        IntPtr callback_ptr;
        public IntPtr opaque;

        // The struct is copied in and out of native memory, so it holds only the function
        // pointer. The delegates behind those pointers are kept here for the life of the program,
        // since FFmpeg may call them from any later read.
        static readonly Dictionary<Callback, IntPtr> pointers = new Dictionary<Callback, IntPtr>();
        static readonly Dictionary<IntPtr, Callback> delegates = new Dictionary<IntPtr, Callback>();

        public Callback callback
        {
            get
            {
                if (callback_ptr == IntPtr.Zero)
                    return null;
                lock (pointers)
                {
                    Callback d;
                    if (delegates.TryGetValue(callback_ptr, out d))
                        return d;
                }
                return (Callback)Marshal.GetDelegateForFunctionPointer(callback_ptr, typeof(Callback));
            }
            set
            {
                if (value == null)
                {
                    callback_ptr = IntPtr.Zero;
                    return;
                }
                lock (pointers)
                {
                    IntPtr p;
                    if (!pointers.TryGetValue(value, out p))
                    {
                        p = Marshal.GetFunctionPointerForDelegate(value);
                        pointers[value] = p;
                        delegates[p] = value;
                    }
                    callback_ptr = p;
                }
            }
        }
    }
}
