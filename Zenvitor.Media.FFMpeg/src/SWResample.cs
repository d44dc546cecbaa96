using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// Every entry point loads swresample-1.dll, so that file must be present next to the program
    /// at run time.
    /// </summary>
    public static class SWResample
    {
        const string nativeLibName = "swresample-1.dll";

        /// <summary>
        /// Takes the context by reference, so the native side can clear the caller's handle when
        /// freeing it.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void swr_free(ref IntPtr s);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void swr_close(IntPtr s);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr swr_alloc();

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int swr_init(IntPtr s);

        /// <summary>
        /// Returns nonzero when the context has been initialised.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int swr_is_initialized(IntPtr s); /**< Checks if the given swr context is initialized */

        /// <summary>
        /// Passing IntPtr.Zero as s allocates a new context; the result must still go through
        /// swr_init before converting.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr swr_alloc_set_opts(IntPtr s,            ///< existing Swr context if available, or NULL if not
                                                       Int64 out_ch_layout, AVSampleFormat out_sample_fmt, int out_sample_rate,
                                                       Int64 in_ch_layout, AVSampleFormat in_sample_fmt, int in_sample_rate,
                                                       int log_offset, IntPtr log_ctx); ///< parent logging context, can be NULL

        /// <summary>
        /// Counts are in samples per channel, not bytes; out1 points to the output plane pointer.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int swr_convert(IntPtr s,
                                             ref IntPtr out1, int out_count,    ///< Number of frames the output can store at maximum
                                             IntPtr in1, int in_count);         ///< Number of frames in the in_buffer, 

        //虽是分开写，但实际是指向重置对象流数组，即0-7，表示8个通道
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int swr_convert(IntPtr s,
                                             ref IntPtr out1, UInt32 out_count,    ///< Number of frames the output can store at maximum
                                             IntPtr[] in1, int in_count);         ///< Number of frames in the in_buffer


        /// <summary>
        /// Adjusts sample timing by sample_delta spread over compensation_distance samples.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int swr_set_compensation(IntPtr s,
                                                      int sample_delta, int compensation_distance);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr swr_get_class();
    }
}
