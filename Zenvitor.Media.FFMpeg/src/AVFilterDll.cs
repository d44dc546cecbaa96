using System;
using System.Runtime.InteropServices;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// libavfilter (FFmpeg 5.1) as the converter and player call it. Every entry point loads
    /// avfilter-5.dll, which the dll.config maps to Debian's libavfilter. The calls that 5.1 no
    /// longer has are small members over the calls that replaced them.
    /// </summary>
    public static class AVFilterDll
    {
        const string nativeLibName = "avfilter-5.dll";

        /// <summary>
        /// Registration is automatic since FFmpeg 4.0; kept for the callers.
        /// </summary>
        public static void avfilter_register_all()
        {
        }

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr avfilter_get_by_name(string name);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr avfilter_graph_alloc();

        /// <summary>
        /// Frees the graph with all its filters and sets graph to null.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void avfilter_graph_free(ref IntPtr graph);

        /// <summary>
        /// Creates an instance of filt named name in graph_ctx, initialised with args (may be
        /// null), and stores it in filt_ctx.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avfilter_graph_create_filter(ref IntPtr filt_ctx, IntPtr filt, string name, string args,
                                                              IntPtr opaque, IntPtr graph_ctx);

        [DllImport(nativeLibName, EntryPoint = "avfilter_graph_parse_ptr", CallingConvention = CallingConvention.Cdecl)]
        static extern int avfilter_graph_parse_ptr_native(IntPtr graph, byte[] filters, ref IntPtr inputs, ref IntPtr outputs,
                                                          IntPtr log_ctx);

        /// <summary>
        /// filters holds the graph description's bytes; a terminating zero is added when missing.
        /// inputs and outputs are AVFilterInOut lists, updated to the pads left open.
        /// </summary>
        public static int avfilter_graph_parse_ptr(IntPtr graph, byte[] filters, ref IntPtr inputs, ref IntPtr outputs,
                                                   IntPtr log_ctx)
        {
            if (filters != null && (filters.Length == 0 || filters[filters.Length - 1] != 0))
            {
                byte[] z = new byte[filters.Length + 1];
                Array.Copy(filters, z, filters.Length);
                filters = z;
            }
            return avfilter_graph_parse_ptr_native(graph, filters, ref inputs, ref outputs, log_ctx);
        }

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avfilter_graph_config(IntPtr graphctx, IntPtr log_ctx);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avfilter_graph_request_oldest(IntPtr graph);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr avfilter_inout_alloc();

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void avfilter_inout_free(ref IntPtr inout);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int avfilter_link(IntPtr src, uint srcpad, IntPtr dst, uint dstpad);

        /// <summary>
        /// Gone in FFmpeg 5.1: the link's channel count is now in its channel layout.
        /// </summary>
        public static int avfilter_link_get_channels(ref AVFilterLink link)
        {
            return link.ch_layout_nb_channels;
        }

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_buffersrc_add_frame(IntPtr ctx, IntPtr frame);

        /// <summary>
        /// flags take AV_BUFFERSRC_FLAG_KEEP_REF and AV_BUFFERSRC_FLAG_PUSH. A null frame marks
        /// the end of the input.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_buffersrc_add_frame_flags(IntPtr buffer_src, IntPtr frame, int flags);

        /// <summary>
        /// Gone in FFmpeg 5.1 with the buffer references it took. The callers use it only with a
        /// null reference, to mark the end of the input, which av_buffersrc_add_frame_flags does
        /// with a null frame.
        /// </summary>
        public static int av_buffersrc_add_ref(IntPtr buffer_src, IntPtr picref, int flags)
        {
            return av_buffersrc_add_frame_flags(buffer_src, picref, flags);
        }

        /// <summary>
        /// How many times the graph asked this source for a frame it did not have.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint av_buffersrc_get_nb_failed_requests(IntPtr buffer_src);

        /// <summary>
        /// flags take AV_BUFFERSINK_FLAG_NO_REQUEST and AV_BUFFERSINK_FLAG_PEEK. Returns
        /// AVERROR(EAGAIN) when no frame is ready and AVERROR_EOF at the end.
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int av_buffersink_get_frame_flags(IntPtr ctx, IntPtr frame, int flags);

        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern AVRational av_buffersink_get_frame_rate(IntPtr ctx);

        /// <summary>
        /// Makes an audio sink return frames of exactly frame_size samples (the last may be shorter).
        /// </summary>
        [DllImport(nativeLibName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void av_buffersink_set_frame_size(IntPtr ctx, uint frame_size);
    }
}
