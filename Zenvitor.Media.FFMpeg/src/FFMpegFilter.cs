using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using Zenvitor.Infrastructure.Utility;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// Port of the ffmpeg_filter.c parts the converter calls: building the filter graphs between
    /// decoded input streams and encoders. A graph starts with one buffer/abuffer source per
    /// input stream and ends with one buffersink/abuffersink per output stream; the chain before
    /// each sink gives the encoder the size, pixel/sample format, rate and layout it needs.
    /// </summary>
    public static class FFMpegFilter
    {
        /// <summary>
        /// All three libraries must come from the same build, because the struct offsets read below
        /// assume their layout.
        /// </summary>
        const string avfilterLibName = "avfilter-5.dll";
        const string avformatLibName = "avformat-56.dll";
        const string avutilLibName = "avutil-54.dll";

        /// <summary>
        /// ist.decoding_needed bit: the stream feeds a filter graph.
        /// </summary>
        internal const int DECODING_FOR_FILTER = 2;

        /// <summary>
        /// The lists returned in inputs and outputs belong to the caller and must be freed with
        /// inout_free on every path.
        /// </summary>
        [DllImport(avfilterLibName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int avfilter_graph_parse2(IntPtr graph, string filters, out IntPtr inputs, out IntPtr outputs);

        /// <summary>
        /// Frees the whole list and sets the pointer to zero, so a second call on the same variable
        /// does nothing.
        /// </summary>
        [DllImport(avfilterLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "avfilter_inout_free")]
        private static extern void inout_free(ref IntPtr inout);

        [DllImport(avfilterLibName, CallingConvention = CallingConvention.Cdecl)]
        private static extern AVMediaType avfilter_pad_get_type(IntPtr pads, int pad_idx);

        [DllImport(avfilterLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "avfilter_link")]
        private static extern int link(IntPtr src, uint srcpad, IntPtr dst, uint dstpad);

        [DllImport(avfilterLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "avfilter_graph_create_filter")]
        private static extern int create_filter(out IntPtr filt_ctx, IntPtr filt, string name, string args, IntPtr opaque, IntPtr graph_ctx);

        [DllImport(avfilterLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "avfilter_graph_alloc_filter")]
        private static extern IntPtr graph_alloc_filter(IntPtr graph, IntPtr filter, string name);

        [DllImport(avfilterLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "avfilter_init_str")]
        private static extern int filter_init_str(IntPtr ctx, string args);

        [DllImport(avfilterLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "avfilter_get_by_name")]
        private static extern IntPtr get_by_name(string name);

        [DllImport(avformatLibName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int avformat_match_stream_specifier(IntPtr s, IntPtr st, string spec);

        [DllImport(avformatLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "av_guess_frame_rate")]
        private static extern AVRational guess_frame_rate(IntPtr ctx, IntPtr stream, IntPtr frame);

        [DllImport(avutilLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "av_opt_set_int")]
        private static extern int opt_set_int(IntPtr obj, string name, long val, int search_flags);

        [DllImport(avutilLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "av_opt_set")]
        private static extern int opt_set(IntPtr obj, string name, string val, int search_flags);

        [DllImport(avutilLibName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr av_get_pix_fmt_name(int pix_fmt);

        [DllImport(avutilLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "av_get_pix_fmt")]
        private static extern AVPixelFormat pix_fmt_by_name(string name);

        [DllImport(avutilLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "av_get_sample_fmt_name")]
        private static extern IntPtr get_sample_fmt_name(int sample_fmt);

        [DllImport(avutilLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "av_frame_alloc")]
        private static extern IntPtr frame_alloc();

        private const int AV_OPT_SEARCH_CHILDREN = 1;
        private const int AVDISCARD_NONE = -16;

        /* AVFilterInOut: name, filter_ctx, pad_idx, next */
        private static IntPtr inout_filter_ctx(IntPtr inout) { return Marshal.ReadIntPtr(inout, IntPtr.Size); }
        /// <summary>
        /// AVFilterInOut holds name, then filter_ctx, then an int pad_idx that is padded to pointer
        /// size, then next. On 64-bit these sit at 0, 8, 16 and 24.
        /// </summary>
        private static int inout_pad_idx(IntPtr inout) { return Marshal.ReadInt32(inout, 2 * IntPtr.Size); }
        private static IntPtr inout_next(IntPtr inout) { return Marshal.ReadIntPtr(inout, 3 * IntPtr.Size); }
        /// <summary>
        /// Null for an unlabeled pad.
        /// </summary>
        private static string inout_name(IntPtr inout)
        {
            IntPtr p = Marshal.ReadIntPtr(inout, 0);
            return p == IntPtr.Zero ? null : Marshal.PtrToStringAnsi(p);
        }

        /* AVFilterContext (5.1): av_class, filter, name, input_pads, inputs, nb_inputs, output_pads */
        private static IntPtr filter_input_pads(IntPtr ctx) { return Marshal.ReadIntPtr(ctx, 3 * IntPtr.Size); }
        /// <summary>
        /// After av_class, filter, name, input_pads and inputs comes nb_inputs, an unsigned int
        /// padded to pointer size. That puts input_pads in slot 3 and output_pads in slot 6 (24 and
        /// 48 on 64-bit).
        /// </summary>
        private static IntPtr filter_output_pads(IntPtr ctx) { return Marshal.ReadIntPtr(ctx, 6 * IntPtr.Size); }

        /* AVCodec (5.1): name, long_name, type, id, capabilities, max_lowres, supported_framerates, pix_fmts, ... */
        private static IntPtr codec_pix_fmts(IntPtr codec) { return Marshal.ReadIntPtr(codec, 3 * IntPtr.Size + 16); }
        /// <summary>
        /// On 64-bit: name 0, long_name 8, type 16, id 20, capabilities 24, max_lowres 28, then
        /// supported_framerates padded to 32. So pix_fmts is at 3*8+16 = 40, supported_samplerates
        /// at 48, sample_fmts at 56 and channel_layouts at 64.
        /// </summary>
        private static IntPtr codec_supported_samplerates(IntPtr codec) { return Marshal.ReadIntPtr(codec, 4 * IntPtr.Size + 16); }
        private static IntPtr codec_sample_fmts(IntPtr codec) { return Marshal.ReadIntPtr(codec, 5 * IntPtr.Size + 16); }
        private static IntPtr codec_channel_layouts(IntPtr codec) { return Marshal.ReadIntPtr(codec, 6 * IntPtr.Size + 16); }

        /// <summary>
        /// Makes the one-input, one-output graph that links ist to ost, and adds it to
        /// filtergraphs. Its description is ost.avfilter (null/anull by default), set up by
        /// configure_filtergraph.
        /// </summary>
        public static int init_simple_filtergraph(InputStream ist, OutputStream ost, out FilterGraph fg, ref int nb_filtergraphs, List<FilterGraph> filtergraphs)
        {
            // The index is the count before this graph is added. nb_filtergraphs and
            // filtergraphs.Count rise together.
            fg = new FilterGraph();
            fg.index = nb_filtergraphs;

            OutputFilter ofilter = new OutputFilter { ost = ost, graph = fg };
            fg.outputs.Add(ofilter);
            fg.nb_outputs = 1;
            // The stream points back to its graph output, so the graph can be found again from the
            // stream.
            ost.filter = ofilter;

            InputFilter ifilter = new InputFilter { ist = ist, graph = fg };
            fg.inputs.Add(ifilter);
            fg.nb_inputs = 1;

            if (ist == null)
            {
                Log.E("init_simple_filtergraph: no input stream");
                return -1;
            }
            if (ist.filters == null)
                ist.filters = new List<InputFilter>();
            ist.filters.Add(ifilter);
            // nb_filters is kept equal to ist.filters.Count.
            ist.nb_filters++;

            filtergraphs.Add(fg);
            nb_filtergraphs++;
            return 0;
        }

        /// <summary>
        /// Builds (or rebuilds) the filter graph fg. A simple graph, or a graph configured
        /// before, is built whole and configured. A -filter_complex graph seen for the first time
        /// gets its inputs bound to input streams and configured; its outputs are kept open
        /// (OutputFilter.out_tmp) until the output streams that take them exist (see
        /// configure_output_filter), and transcode_init configures it. Returns 0 or a negative
        /// error.
        /// </summary>
        public static int configure_filtergraph(FilterGraph fg, List<OutputFile> output_files, ConvertTask task, List<InputFile> input_files, int nb_input_files, List<InputStream> input_streams, int nb_input_streams)
        {
            IntPtr inputs = IntPtr.Zero, outputs = IntPtr.Zero, cur;
            int ret, i;
            // True on the first build only. Later calls rebuild a graph whose inputs and outputs
            // are already known.
            bool init = fg.graph == IntPtr.Zero;
            // A simple graph has no description of its own; the output stream's avfilter is used.
            bool simple = fg.graph_desc == null;
            string graph_desc = fg.graph_desc;

            if (simple)
            {
                OutputStream ost = fg.outputs[0].ost;
                graph_desc = ost.avfilter;
                // An empty description becomes a pass-through, so the graph still has exactly one
                // input and one output.
                if (string.IsNullOrEmpty(graph_desc))
                    graph_desc = ost_media_type(ost) == AVMediaType.AVMEDIA_TYPE_AUDIO ? "anull" : "null";
            }

            // The filter contexts held in fg.inputs and fg.outputs are freed with the old graph;
            // they are set again when the pads are configured below.
            AVFilterDll.avfilter_graph_free(ref fg.graph);
            fg.graph = AVFilterDll.avfilter_graph_alloc();
            if (fg.graph == IntPtr.Zero)
                return AVUtil.AVERROR_ENOMEM();

            // These flags go to the scale filters the graph inserts by itself during format
            // negotiation.
            opt_set(fg.graph, "scale_sws_opts", "flags=bicubic", 0);
            if (simple)
            {
                OutputStream ost = fg.outputs[0].ost;
                StringBuilder args = new StringBuilder();
                IntPtr e = IntPtr.Zero;
                // Flag 2 (AV_DICT_IGNORE_SUFFIX) with an empty key walks every entry. For example,
                // two entries a=1 and b=2 give "a=1:b=2:", and the trailing ':' is dropped below.
                while ((e = AVUtil.av_dict_get(ost.swr_opts, "", e, 2)) != IntPtr.Zero)
                {
                    string key, value;
                    CMDUtils.dict_entry(e, out key, out value);
                    args.AppendFormat("{0}={1}:", key, value);
                }
                if (args.Length > 0)
                {
                    args.Length--;
                    opt_set(fg.graph, "aresample_swr_opts", args.ToString(), 0);
                }
            }

            // On success, inputs and outputs list the pads the description leaves unconnected.
            if ((ret = avfilter_graph_parse2(fg.graph, graph_desc, out inputs, out outputs)) < 0)
            {
                Log.E(string.Format("Error parsing filtergraph '{0}': {1}", graph_desc, AVUtil.av_err2str(ret)));
                return ret;
            }

            // A description such as "split" that leaves two outputs is rejected here, because a
            // simple graph has one stream on each side.
            if (simple && (inputs == IntPtr.Zero || inout_next(inputs) != IntPtr.Zero || outputs == IntPtr.Zero || inout_next(outputs) != IntPtr.Zero))
            {
                Log.E(string.Format("Simple filtergraph '{0}' does not have exactly one input and output.", graph_desc));
                inout_free(ref inputs);
                inout_free(ref outputs);
                return AVUtil.AVERROR(AVUtil.EINVAL);
            }

            // Inputs are bound to streams only for a -filter_complex graph on its first build. On
            // a rebuild, fg.inputs already holds them.
            for (cur = inputs; !simple && init && cur != IntPtr.Zero; cur = inout_next(cur))
            {
                if ((ret = init_input_filter(fg, cur, input_files, input_streams, nb_input_streams)) < 0)
                {
                    inout_free(ref inputs);
                    inout_free(ref outputs);
                    return ret;
                }
            }

            // The i-th open pad pairs with fg.inputs[i], so pads must come back in the same order
            // as on the first build.
            for (cur = inputs, i = 0; cur != IntPtr.Zero; cur = inout_next(cur), i++)
            {
                if (i >= fg.nb_inputs)
                {
                    Log.E("Filter graph has more inputs than before.");
                    ret = AVUtil.AVERROR(AVUtil.EINVAL);
                }
                else
                    ret = configure_input_filter(fg, fg.inputs[i], cur, input_files, input_streams, nb_input_streams);
                if (ret < 0)
                {
                    inout_free(ref inputs);
                    inout_free(ref outputs);
                    return ret;
                }
            }
            // outputs stays alive. In the else branch each of its entries is handed to an
            // OutputFilter.
            inout_free(ref inputs);

            if (!init || simple)
            {
                /* the mappings between graph outputs and output streams are known */
                for (cur = outputs, i = 0; cur != IntPtr.Zero; cur = inout_next(cur), i++)
                {
                    // The i-th open output pairs with fg.outputs[i]. A graph rebuilt before its
                    // outputs are mapped fails here.
                    if (i >= fg.nb_outputs || fg.outputs[i].ost == null)
                    {
                        Log.E("Filter graph output is not connected to an output stream.");
                        ret = AVUtil.AVERROR(AVUtil.EINVAL);
                    }
                    else
                        ret = configure_output_filter(fg, fg.outputs[i], cur, output_files, task);
                    if (ret < 0)
                    {
                        inout_free(ref outputs);
                        return ret;
                    }
                }
                inout_free(ref outputs);

                // Format negotiation happens here. It needs every pad linked, so it must come
                // after all sinks are attached.
                if ((ret = AVFilterDll.avfilter_graph_config(fg.graph, IntPtr.Zero)) < 0)
                {
                    Log.E(string.Format("Error configuring filtergraph: {0}", AVUtil.av_err2str(ret)));
                    return ret;
                }

                /* a graph rebuilt while transcoding must again give fixed-frame-size audio
                   encoders (already opened) frames of exactly their frame size */
                foreach (OutputFilter ofilter in fg.outputs)
                {
                    OutputStream ost = ofilter.ost;
                    if (ost == null || ost.enc == IntPtr.Zero || ost.enc_ctx == IntPtr.Zero)
                        continue;
                    AVCodecContext enc = (AVCodecContext)Marshal.PtrToStructure(ost.enc_ctx, typeof(AVCodecContext));
                    // capabilities sits at offset 24 on 64-bit; see the AVCodec layout above.
                    int capabilities = Marshal.ReadInt32(ost.enc, 2 * IntPtr.Size + 8);
                    // frame_size is only set once the encoder is open. For example, with a frame
                    // size of 1024, the sink then hands out frames of exactly 1024 samples, and
                    // only the last may be shorter.
                    if (enc.codec_type == AVMediaType.AVMEDIA_TYPE_AUDIO && enc.frame_size > 0 &&
                        (capabilities & AVUtil.AV_CODEC_CAP_VARIABLE_FRAME_SIZE) == 0)
                        AVFilterDll.av_buffersink_set_frame_size(ofilter.filter, (uint)enc.frame_size);
                }
            }
            else
            {
                /* wait until the output mappings are processed */
                for (cur = outputs; cur != IntPtr.Zero; )
                {
                    // next is read before it is cleared on the following line.
                    IntPtr next = inout_next(cur);
                    // Cutting next makes each pad a one-entry list, so configure_pending_output
                    // frees only its own pad.
                    Marshal.WriteIntPtr(cur, 3 * IntPtr.Size, IntPtr.Zero);
                    // ost stays null until the output mapping assigns a stream.
                    OutputFilter ofilter = new OutputFilter { graph = fg, out_tmp = cur, name = inout_name(cur) };
                    fg.outputs.Add(ofilter);
                    fg.nb_outputs++;
                    cur = next;
                }
            }

            return 0;
        }

        /// <summary>
        /// Binds an input pad of a -filter_complex graph to the input stream its label names
        /// ("[file:specifier]", e.g. "0:v:0"), or to the first unused stream of the pad's type
        /// when it has no label. Subtitle streams may feed video pads (drawn onto a canvas).
        /// </summary>
        private static int init_input_filter(FilterGraph fg, IntPtr inout, List<InputFile> input_files, List<InputStream> input_streams, int nb_input_streams)
        {
            InputStream ist = null;
            IntPtr fctx = inout_filter_ctx(inout);
            // The type is that of the pad this entry names on its filter.
            AVMediaType type = avfilter_pad_get_type(filter_input_pads(fctx), inout_pad_idx(inout));
            string name = inout_name(inout);

            if (type != AVMediaType.AVMEDIA_TYPE_VIDEO && type != AVMediaType.AVMEDIA_TYPE_AUDIO)
            {
                Log.E("Only video and audio filters supported currently.");
                return AVUtil.AVERROR(AVUtil.EINVAL);
            }

            if (!string.IsNullOrEmpty(name))
            {
                int p = 0;
                // Leading digits give the file index and the rest is the stream specifier. For
                // example, "0:v:0" gives file 0 and spec "v:0", and "1a" gives file 1 and spec
                // "a".
                while (p < name.Length && char.IsDigit(name[p]))
                    p++;
                int file_idx;
                // NumberStyles.None rejects signs, and a number too large for int fails TryParse,
                // so both count as invalid indexes.
                if (p == 0 || !int.TryParse(name.Substring(0, p), NumberStyles.None, CultureInfo.InvariantCulture, out file_idx) ||
                    input_files == null || file_idx >= input_files.Count)
                {
                    Log.E(string.Format("Invalid file index {0} in filtergraph description {1}.", name, fg.graph_desc));
                    return AVUtil.AVERROR(AVUtil.EINVAL);
                }
                string spec = p < name.Length && name[p] == ':' ? name.Substring(p + 1) : name.Substring(p);
                InputFile f = input_files[file_idx];
                for (int i = 0; i < f.nb_streams; i++)
                {
                    InputStream cand = input_streams[f.ist_index + i];
                    AVMediaType stream_type = CMDUtils.stream_type(cand.st_ptr);
                    // A subtitle stream may feed a video pad; it is drawn onto a canvas by
                    // sub2video.
                    if (stream_type != type && !(stream_type == AVMediaType.AVMEDIA_TYPE_SUBTITLE && type == AVMediaType.AVMEDIA_TYPE_VIDEO))
                        continue;
                    // Only 1 means a match. 0 (no match) and a negative result (bad specifier)
                    // both move on to the next stream.
                    if (avformat_match_stream_specifier(f.ctx, cand.st_ptr, spec) == 1)
                    {
                        ist = cand;
                        break;
                    }
                }
                if (ist == null)
                {
                    Log.E(string.Format("Stream specifier '{0}' in filtergraph description {1} matches no streams.", spec, fg.graph_desc));
                    return AVUtil.AVERROR(AVUtil.EINVAL);
                }
            }
            else
            {
                /* find the first unused stream of corresponding type */
                for (int i = 0; i < nb_input_streams; i++)
                {
                    InputStream cand = input_streams[i];
                    // A stream still discarded is one no mapping uses yet. Taking it sets discard
                    // to 0 below, so the next unlabeled pad gets a different stream.
                    if (CMDUtils.stream_type(cand.st_ptr) == type && cand.discard != 0)
                    {
                        ist = cand;
                        break;
                    }
                }
                if (ist == null)
                {
                    Log.E(string.Format("Cannot find a matching stream for unlabeled input pad of filtergraph {0}", fg.graph_desc));
                    return AVUtil.AVERROR(AVUtil.EINVAL);
                }
            }

            // Marks the stream as used and as needing decoding for a filter.
            ist.discard = 0;
            ist.decoding_needed |= DECODING_FOR_FILTER;

            InputFilter ifilter = new InputFilter { ist = ist, graph = fg, name = name };
            fg.inputs.Add(ifilter);
            fg.nb_inputs++;

            if (ist.filters == null)
                ist.filters = new List<InputFilter>();
            ist.filters.Add(ifilter);
            ist.nb_filters++;
            return 0;
        }

        /// <summary>
        /// Media type of what ost encodes (or copies).
        /// </summary>
        private static AVMediaType ost_media_type(OutputStream ost)
        {
            // When there is no stream yet, enc_ctx must point at a context.
            if (ost.st != IntPtr.Zero)
                return CMDUtils.stream_type(ost.st);
            AVCodecContext enc = (AVCodecContext)Marshal.PtrToStructure(ost.enc_ctx, typeof(AVCodecContext));
            return enc.codec_type;
        }

        private static int configure_input_filter(FilterGraph fg, InputFilter ifilter, IntPtr inout, List<InputFile> input_files, List<InputStream> input_streams, int nb_input_streams)
        {
            IntPtr fctx = inout_filter_ctx(inout);
            ifilter.filter = IntPtr.Zero;
            switch (avfilter_pad_get_type(filter_input_pads(fctx), inout_pad_idx(inout)))
            {
                case AVMediaType.AVMEDIA_TYPE_VIDEO:
                    return configure_input_video_filter(fg, ifilter, inout, input_files, input_streams, nb_input_streams);
                case AVMediaType.AVMEDIA_TYPE_AUDIO:
                    return configure_input_audio_filter(fg, ifilter, inout, input_files);
                default:
                    Log.E("configure_input_filter: unsupported pad type");
                    return AVUtil.AVERROR(AVUtil.EINVAL);
            }
        }

        /// <summary>
        /// Sets up a subtitle stream to be drawn as video: a BGRA canvas the size of the subtitle
        /// codec, or of the largest video of the same file (720x576 when there is none).
        /// </summary>
        private static int sub2video_prepare(InputStream ist, List<InputFile> input_files, List<InputStream> input_streams)
        {
            AVCodecContext dec = (AVCodecContext)Marshal.PtrToStructure(ist.dec_ctx, typeof(AVCodecContext));
            int w = dec.width, h = dec.height;

            // The canvas takes the largest width and height over the file's video streams. For
            // example, 1920x1080 and 1280x720 give 1920x1080.
            if (w == 0 || h == 0)
            {
                InputFile f = input_files[ist.file_index];
                for (int i = 0; i < f.nb_streams; i++)
                {
                    InputStream other = input_streams[f.ist_index + i];
                    AVCodecContext oc = (AVCodecContext)Marshal.PtrToStructure(other.dec_ctx, typeof(AVCodecContext));
                    if (oc.codec_type == AVMediaType.AVMEDIA_TYPE_VIDEO)
                    {
                        w = Math.Max(w, oc.width);
                        h = Math.Max(h, oc.height);
                    }
                }
                // Math.Max keeps any dimension that is already nonzero and fills only the zero
                // one.
                if (w == 0 || h == 0)
                {
                    w = Math.Max(w, 720);
                    h = Math.Max(h, 576);
                }
            }
            // The resample size and format are set too, so the buffer source below is built for
            // the canvas and not for the subtitle stream.
            ist.sub2video.w = ist.resample_width = w;
            ist.sub2video.h = ist.resample_height = h;

            /* rectangles are PAL8, but their palettes may differ, so the canvas is BGRA */
            ist.resample_pix_fmt = (int)AVPixelFormat.AV_PIX_FMT_BGRA;
            // The frame is kept across rebuilds and is made only once.
            if (ist.sub2video.frame == IntPtr.Zero)
                ist.sub2video.frame = frame_alloc();
            if (ist.sub2video.frame == IntPtr.Zero)
                return AVUtil.AVERROR_ENOMEM();
            return 0;
        }

        private static int configure_input_video_filter(FilterGraph fg, InputFilter ifilter, IntPtr inout, List<InputFile> input_files, List<InputStream> input_streams, int nb_input_streams)
        {
            InputStream ist = ifilter.ist;
            InputFile f = input_files[ist.file_index];
            IntPtr last_filter;
            int pad_idx = 0;
            int ret;

            AVCodecContext dec = (AVCodecContext)Marshal.PtrToStructure(ist.dec_ctx, typeof(AVCodecContext));
            if (dec.codec_type == AVMediaType.AVMEDIA_TYPE_SUBTITLE)
            {
                if ((ret = sub2video_prepare(ist, input_files, input_streams)) < 0)
                    return ret;
            }

            // A forced input rate sets the time base to its inverse; for example, 25/1 gives 1/25.
            // Otherwise the stream's time base is used.
            AVRational tb = ist.framerate.num != 0 ? AVUtil.av_inv_q(ist.framerate) : ist.st.time_base;
            AVRational fr = ist.framerate;
            // The guess may come back with a zero numerator, and then frame_rate is left out of
            // the arguments.
            if (fr.num == 0)
                fr = guess_frame_rate(f.ctx, ist.st_ptr, IntPtr.Zero);

            AVRational sar = ist.st.sample_aspect_ratio.num != 0 ? ist.st.sample_aspect_ratio : dec.sample_aspect_ratio;
            // A zero denominator is not a valid rational. 0/1 stands for an unknown aspect ratio.
            if (sar.den == 0)
                sar = new AVRational { num = 0, den = 1 };

            // Frames retrieved from a hardware decoder arrive in the retrieved format and not in
            // the decoder's.
            int pix_fmt = ist.hwaccel_retrieve_data != null ? (int)ist.hwaccel_retrieved_pix_fmt : ist.resample_pix_fmt;
            // The invariant culture keeps the numbers in plain ASCII digits whatever the locale.
            // For example: time_base=1/25:pixel_aspect=1/1.
            string args = string.Format(CultureInfo.InvariantCulture, "video_size={0}x{1}:pix_fmt={2}:time_base={3}/{4}:pixel_aspect={5}/{6}",
                ist.resample_width, ist.resample_height, pix_fmt, tb.num, tb.den, sar.num, sar.den);
            if (fr.num != 0 && fr.den != 0)
                args += string.Format(CultureInfo.InvariantCulture, ":frame_rate={0}/{1}", fr.num, fr.den);

            // Filter names must be unique within a graph. The graph, file and stream indexes make
            // each name unique.
            string name = string.Format(CultureInfo.InvariantCulture, "graph {0} input from stream {1}:{2}", fg.index, ist.file_index, ist.st.index);
            if ((ret = create_filter(out ifilter.filter, get_by_name("buffer"), name, args, IntPtr.Zero, fg.graph)) < 0)
            {
                Log.E(string.Format("Cannot create buffer source '{0}': {1}", args, AVUtil.av_err2str(ret)));
                return ret;
            }
            last_filter = ifilter.filter;

            // With a forced input rate, the fps filter makes the stream constant-rate before
            // anything else sees it.
            if (ist.framerate.num != 0)
            {
                IntPtr setpts;
                name = string.Format(CultureInfo.InvariantCulture, "force CFR for input from stream {0}:{1}", ist.file_index, ist.st.index);
                string fps_args = string.Format(CultureInfo.InvariantCulture, "fps={0}/{1}", ist.framerate.num, ist.framerate.den);
                if ((ret = create_filter(out setpts, get_by_name("fps"), name, fps_args, IntPtr.Zero, fg.graph)) < 0)
                    return ret;
                if ((ret = link(last_filter, 0, setpts, 0)) < 0)
                    return ret;
                last_filter = setpts;
            }

            /* input -ss (accurate seek) and -t are cut here: timestamps were shifted so the seek
               point is 0 */
            name = string.Format(CultureInfo.InvariantCulture, "trim for input stream {0}:{1}", ist.file_index, ist.st.index);
            // long.MinValue means no start. Without accurate seek only the recording time, if set,
            // is cut.
            ret = insert_trim(fg, (f.start_time == long.MinValue || f.accurate_seek == 0) ? long.MinValue : 0,
                f.recording_time, ref last_filter, ref pad_idx, name, true);
            if (ret < 0)
                return ret;

            // The chain ends at the pad that parse2 left open.
            if ((ret = link(last_filter, (uint)pad_idx, inout_filter_ctx(inout), (uint)inout_pad_idx(inout))) < 0)
                return ret;
            return 0;
        }

        private static int configure_input_audio_filter(FilterGraph fg, InputFilter ifilter, IntPtr inout, List<InputFile> input_files)
        {
            InputStream ist = ifilter.ist;
            InputFile f = input_files[ist.file_index];
            IntPtr last_filter;
            int pad_idx = 0;
            int ret;

            AVCodecContext dec = (AVCodecContext)Marshal.PtrToStructure(ist.dec_ctx, typeof(AVCodecContext));
            if (dec.codec_type != AVMediaType.AVMEDIA_TYPE_AUDIO)
            {
                Log.E("Cannot connect video filter to audio input");
                return AVUtil.AVERROR(AVUtil.EINVAL);
            }

            // The time base is one tick per sample; for example, 44100 Hz gives time_base=1/44100.
            string args = string.Format(CultureInfo.InvariantCulture, "time_base={0}/{1}:sample_rate={2}:sample_fmt={3}",
                1, dec.sample_rate, dec.sample_rate, Marshal.PtrToStringAnsi(get_sample_fmt_name((int)dec.sample_fmt)));
            // A zero layout means the layout is unknown, so only the channel count is given, for
            // example channels=2.
            if ((ulong)dec.channel_layout != 0)
                args += string.Format(CultureInfo.InvariantCulture, ":channel_layout=0x{0:x}", (ulong)dec.channel_layout);
            else
                args += string.Format(CultureInfo.InvariantCulture, ":channels={0}", dec.channels);

            string name = string.Format(CultureInfo.InvariantCulture, "graph {0} input from stream {1}:{2}", fg.index, ist.file_index, ist.st.index);
            if ((ret = create_filter(out ifilter.filter, get_by_name("abuffer"), name, args, IntPtr.Zero, fg.graph)) < 0)
            {
                Log.E(string.Format("Cannot create abuffer source '{0}': {1}", args, AVUtil.av_err2str(ret)));
                return ret;
            }
            last_filter = ifilter.filter;

            // The converter's volume (percent) is applied by the volume filter the task writes
            // into its own filter description, so no volume filter is added here.

            name = string.Format(CultureInfo.InvariantCulture, "trim for input stream {0}:{1}", ist.file_index, ist.st.index);
            ret = insert_trim(fg, (f.start_time == long.MinValue || f.accurate_seek == 0) ? long.MinValue : 0,
                f.recording_time, ref last_filter, ref pad_idx, name, false);
            if (ret < 0)
                return ret;

            if ((ret = link(last_filter, (uint)pad_idx, inout_filter_ctx(inout), (uint)inout_pad_idx(inout))) < 0)
                return ret;
            return 0;
        }

        /// <summary>
        /// Adds a trim/atrim filter after last_filter that keeps [start_time, start_time +
        /// duration) (microseconds); nothing when neither is set.
        /// </summary>
        private static int insert_trim(FilterGraph fg, long start_time, long duration, ref IntPtr last_filter, ref int pad_idx, string filter_name, bool video)
        {
            // A duration of long.MaxValue and a start of long.MinValue both mean unset, so with
            // neither set no filter is added.
            if (duration == long.MaxValue && start_time == long.MinValue)
                return 0;

            IntPtr trim = get_by_name(video ? "trim" : "atrim");
            if (trim == IntPtr.Zero)
            {
                Log.E(string.Format("{0} filter not present, cannot limit recording time.", video ? "trim" : "atrim"));
                return AVUtil.AVERROR(AVUtil.EINVAL);
            }

            // The times are set as integers (microseconds); as text they would be read as seconds.
            IntPtr ctx = graph_alloc_filter(fg.graph, trim, filter_name);
            if (ctx == IntPtr.Zero)
                return AVUtil.AVERROR_ENOMEM();
            int ret = 0;
            // durationi and starti are the integer-microsecond variants of duration and start.
            if (duration != long.MaxValue)
                ret = opt_set_int(ctx, "durationi", duration, AV_OPT_SEARCH_CHILDREN);
            // ret >= 0 keeps the first failure and skips the second set.
            if (ret >= 0 && start_time != long.MinValue)
                ret = opt_set_int(ctx, "starti", start_time, AV_OPT_SEARCH_CHILDREN);
            if (ret < 0)
            {
                Log.E(string.Format("Error configuring the {0} filter", video ? "trim" : "atrim"));
                return ret;
            }
            // The filter is initialised with no arguments because its options are already set.
            if ((ret = filter_init_str(ctx, null)) < 0)
                return ret;

            ret = link(last_filter, (uint)pad_idx, ctx, 0);
            if (ret < 0)
                return ret;

            // The next filter links to the trim filter's only output, pad 0.
            last_filter = ctx;
            pad_idx = 0;
            return 0;
        }

        /// <summary>
        /// Ends the open output pad inout of fg in a sink for ofilter.ost, with the filters that
        /// give the encoder what it takes.
        /// </summary>
        internal static int configure_output_filter(FilterGraph fg, OutputFilter ofilter, IntPtr inout, List<OutputFile> output_files, ConvertTask task)
        {
            IntPtr fctx = inout_filter_ctx(inout);
            ofilter.filter = IntPtr.Zero;
            // On this side the pad belongs to the filter's outputs, so output_pads is read and not
            // input_pads.
            switch (avfilter_pad_get_type(filter_output_pads(fctx), inout_pad_idx(inout)))
            {
                case AVMediaType.AVMEDIA_TYPE_VIDEO:
                    return configure_output_video_filter(fg, ofilter, inout, output_files, task);
                case AVMediaType.AVMEDIA_TYPE_AUDIO:
                    return configure_output_audio_filter(fg, ofilter, inout, output_files);
                default:
                    Log.E("configure_output_filter: unsupported pad type");
                    return AVUtil.AVERROR(AVUtil.EINVAL);
            }
        }

        /// <summary>
        /// Quotes a filter argument value so ':' '\' and ',' in it are taken literally.
        /// </summary>
        private static string quote_arg(string s)
        {
            // A ' inside the value closes the quote, adds an escaped quote and reopens it. For
            // example, a'b becomes 'a'\''b'. Inside quotes, ':' '\' and ',' are literal.
            return "'" + s.Replace("'", "'\\''") + "'";
        }

        /// <summary>
        /// Links last_filter at pad_idx into the new filter's pad 0 and then moves the chain end to
        /// the new filter.
        /// </summary>
        private static int add_filter(FilterGraph fg, string filter, string name, string args, ref IntPtr last_filter, ref int pad_idx)
        {
            IntPtr ctx;
            IntPtr f = get_by_name(filter);
            if (f == IntPtr.Zero)
            {
                Log.E(string.Format("Filter {0} not found.", filter));
                return AVUtil.AVERROR(AVUtil.EINVAL);
            }
            int ret = create_filter(out ctx, f, name, args, IntPtr.Zero, fg.graph);
            if (ret < 0)
            {
                Log.E(string.Format("Cannot create filter {0}={1}: {2}", filter, args, AVUtil.av_err2str(ret)));
                return ret;
            }
            if ((ret = link(last_filter, (uint)pad_idx, ctx, 0)) < 0)
                return ret;
            last_filter = ctx;
            pad_idx = 0;
            return 0;
        }

        private static int configure_output_video_filter(FilterGraph fg, OutputFilter ofilter, IntPtr inout, List<OutputFile> output_files, ConvertTask task)
        {
            OutputStream ost = ofilter.ost;
            OutputFile of = output_files[ost.file_index];
            IntPtr last_filter = inout_filter_ctx(inout);
            int pad_idx = inout_pad_idx(inout);
            int ret;

            string name = string.Format(CultureInfo.InvariantCulture, "output stream {0}:{1}", ost.file_index, ost.index);
            // The sink is made first. The chain grows from the graph's open pad and is linked to
            // the sink at the end.
            if ((ret = create_filter(out ofilter.filter, get_by_name("buffersink"), name, null, IntPtr.Zero, fg.graph)) < 0)
                return ret;

            // Subtitles of the task (an external file, or an embedded text track extracted to a
            // temporary file) are burned into the picture.
            if (task != null && task.sub_info != null && !string.IsNullOrEmpty(task.sub_info.sub_temp_path) &&
                System.IO.File.Exists(task.sub_info.sub_temp_path))
            {
                // Subtitles come before the scaler, so they are burned in at source size and
                // scaled with the picture.
                string sub_filter = task.sub_info.subtitles_type == "ass" ? "ass" : "subtitles";
                name = string.Format(CultureInfo.InvariantCulture, "subtitles for output stream {0}:{1}", ost.file_index, ost.index);
                if ((ret = add_filter(fg, sub_filter, name, "filename=" + quote_arg(task.sub_info.sub_temp_path), ref last_filter, ref pad_idx)) < 0)
                    return ret;
            }

            // In scale, a 0 in one dimension keeps the input value for that dimension.
            if (ost.width != 0 || ost.height != 0)
            {
                name = string.Format(CultureInfo.InvariantCulture, "scaler for output stream {0}:{1}", ost.file_index, ost.index);
                string args = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:flags=bicubic", ost.width, ost.height);
                if ((ret = add_filter(fg, "scale", name, args, ref last_filter, ref pad_idx)) < 0)
                    return ret;
            }

            // The format filter comes after scale, so conversion happens once, at the output size.
            string pix_fmts = choose_pix_fmts(ost);
            if (pix_fmts != null)
            {
                name = string.Format(CultureInfo.InvariantCulture, "pixel format for output stream {0}:{1}", ost.file_index, ost.index);
                if ((ret = add_filter(fg, "format", name, pix_fmts, ref last_filter, ref pad_idx)) < 0)
                    return ret;
            }

            name = string.Format(CultureInfo.InvariantCulture, "trim for output stream {0}:{1}", ost.file_index, ost.index);
            if ((ret = insert_trim(fg, of.start_time, of.recording_time, ref last_filter, ref pad_idx, name, true)) < 0)
                return ret;

            if ((ret = link(last_filter, (uint)pad_idx, ofilter.filter, 0)) < 0)
                return ret;
            return 0;
        }

        /// <summary>
        /// The pixel formats the encoder may get, as a "format" filter argument: the one given
        /// with -pix_fmt (if the encoder takes it), or every format the encoder lists. Null when
        /// the encoder takes anything.
        /// </summary>
        private static string choose_pix_fmts(OutputStream ost)
        {
            IntPtr list = ost.enc != IntPtr.Zero ? codec_pix_fmts(ost.enc) : IntPtr.Zero;
            List<int> fmts = new List<int>();
            // With normal standard compliance, JPEG encoders take only the full-range (J)
            // formats.
            AVCodecID id = ost.enc != IntPtr.Zero ? (AVCodecID)Marshal.ReadInt32(ost.enc, 2 * IntPtr.Size + 4) : (AVCodecID)0;
            // For these two encoders the fixed list replaces whatever the encoder itself lists.
            string[] compliant = id == AVCodecID.AV_CODEC_ID_MJPEG ? new string[] { "yuvj420p", "yuvj422p", "yuvj444p" } :
                id == (AVCodecID)8 /* AV_CODEC_ID_LJPEG */ ? new string[] { "bgr24", "bgra", "bgr0", "yuvj420p", "yuvj444p", "yuvj422p", "yuv420p", "yuv444p", "yuv422p" } : null;
            if (compliant != null)
            {
                foreach (string n in compliant)
                    fmts.Add((int)pix_fmt_by_name(n));
            }
            else if (list != IntPtr.Zero)
            {
                for (int i = 0; ; i++)
                {
                    // The encoder's list is 4-byte ints ending with NONE.
                    int f = Marshal.ReadInt32(list, i * 4);
                    if (f == (int)AVPixelFormat.AV_PIX_FMT_NONE)
                        break;
                    fmts.Add(f);
                }
            }

            if (ost.pix_fmt != AVPixelFormat.AV_PIX_FMT_NONE)
            {
                int want = (int)ost.pix_fmt;
                // A requested format missing from a non-empty list falls back to the first listed
                // format. With no list, the request is used as it is.
                if (fmts.Count > 0 && !fmts.Contains(want))
                {
                    Log.W(string.Format("Incompatible pixel format '{0}' for the encoder; using '{1}'",
                        Marshal.PtrToStringAnsi(av_get_pix_fmt_name(want)), Marshal.PtrToStringAnsi(av_get_pix_fmt_name(fmts[0]))));
                    want = fmts[0];
                }
                return Marshal.PtrToStringAnsi(av_get_pix_fmt_name(want));
            }
            if (fmts.Count == 0)
                return null;

            StringBuilder sb = new StringBuilder();
            foreach (int f in fmts)
            {
                string n = Marshal.PtrToStringAnsi(av_get_pix_fmt_name(f));
                // Values with no known name are skipped, so the result holds only names, for
                // example "yuv420p|yuv422p".
                if (n == null)
                    continue;
                if (sb.Length > 0)
                    sb.Append('|');
                sb.Append(n);
            }
            return sb.Length > 0 ? sb.ToString() : null;
        }

        private static int configure_output_audio_filter(FilterGraph fg, OutputFilter ofilter, IntPtr inout, List<OutputFile> output_files)
        {
            OutputStream ost = ofilter.ost;
            OutputFile of = output_files[ost.file_index];
            IntPtr last_filter = inout_filter_ctx(inout);
            int pad_idx = inout_pad_idx(inout);
            int ret;

            string name = string.Format(CultureInfo.InvariantCulture, "output stream {0}:{1}", ost.file_index, ost.index);
            if ((ret = create_filter(out ofilter.filter, get_by_name("abuffersink"), name, null, IntPtr.Zero, fg.graph)) < 0)
                return ret;
            // Lets the sink take any channel count, including counts with no layout. aformat below
            // narrows what is actually allowed.
            if ((ret = opt_set_int(ofilter.filter, "all_channel_counts", 1, AV_OPT_SEARCH_CHILDREN)) < 0)
                return ret;

            string sample_fmts = null, sample_rates = null, channel_layouts = null;
            IntPtr list;
            if (ost.enc != IntPtr.Zero)
            {
                list = codec_sample_fmts(ost.enc);
                if (list != IntPtr.Zero)
                {
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; ; i++)
                    {
                        int f = Marshal.ReadInt32(list, i * 4);
                        if (f == (int)AVSampleFormat.AV_SAMPLE_FMT_NONE)
                            break;
                        if (sb.Length > 0)
                            sb.Append('|');
                        sb.Append(Marshal.PtrToStringAnsi(get_sample_fmt_name(f)));
                    }
                    sample_fmts = sb.Length > 0 ? sb.ToString() : null;
                }
            }

            // An explicit output rate wins over the encoder's list. That list ends with 0.
            if (ost.sample_rate != 0)
                sample_rates = ost.sample_rate.ToString(CultureInfo.InvariantCulture);
            else if (ost.enc != IntPtr.Zero && (list = codec_supported_samplerates(ost.enc)) != IntPtr.Zero)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; ; i++)
                {
                    int r = Marshal.ReadInt32(list, i * 4);
                    if (r == 0)
                        break;
                    if (sb.Length > 0)
                        sb.Append('|');
                    sb.Append(r.ToString(CultureInfo.InvariantCulture));
                }
                sample_rates = sb.Length > 0 ? sb.ToString() : null;
            }

            if (ost.channel_layout != 0)
                channel_layouts = string.Format(CultureInfo.InvariantCulture, "0x{0:x}", ost.channel_layout);
            else if (ost.enc != IntPtr.Zero && (list = codec_channel_layouts(ost.enc)) != IntPtr.Zero)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; ; i++)
                {
                    // Layouts are 8-byte values ending with 0.
                    long l = Marshal.ReadInt64(list, i * 8);
                    if (l == 0)
                        break;
                    if (sb.Length > 0)
                        sb.Append('|');
                    sb.AppendFormat(CultureInfo.InvariantCulture, "0x{0:x}", l);
                }
                channel_layouts = sb.Length > 0 ? sb.ToString() : null;
            }

            if (sample_fmts != null || sample_rates != null || channel_layouts != null)
            {
                StringBuilder args = new StringBuilder();
                if (sample_fmts != null)
                    args.AppendFormat("sample_fmts={0}:", sample_fmts);
                if (sample_rates != null)
                    args.AppendFormat("sample_rates={0}:", sample_rates);
                if (channel_layouts != null)
                    args.AppendFormat("channel_layouts={0}:", channel_layouts);
                // Drops the trailing ':'. At least one part was appended, so the length is never 0
                // here. For example: sample_fmts=fltp:sample_rates=44100|48000.
                args.Length--;

                name = string.Format(CultureInfo.InvariantCulture, "audio format for output stream {0}:{1}", ost.file_index, ost.index);
                if ((ret = add_filter(fg, "aformat", name, args.ToString(), ref last_filter, ref pad_idx)) < 0)
                    return ret;
            }

            if (!string.IsNullOrEmpty(ost.apad))
            {
                name = string.Format(CultureInfo.InvariantCulture, "apad for output stream {0}:{1}", ost.file_index, ost.index);
                if ((ret = add_filter(fg, "apad", name, ost.apad, ref last_filter, ref pad_idx)) < 0)
                    return ret;
            }

            name = string.Format(CultureInfo.InvariantCulture, "trim for output stream {0}:{1}", ost.file_index, ost.index);
            // Trim comes after apad, so a recording time bounds the padded stream.
            if ((ret = insert_trim(fg, of.start_time, of.recording_time, ref last_filter, ref pad_idx, name, false)) < 0)
                return ret;

            if ((ret = link(last_filter, (uint)pad_idx, ofilter.filter, 0)) < 0)
                return ret;
            return 0;
        }

        /// <summary>
        /// Called once the output stream that takes a -filter_complex output exists: ends that
        /// output in its sink and drops the kept pad.
        /// </summary>
        internal static int configure_pending_output(OutputFilter ofilter, List<OutputFile> output_files, ConvertTask task)
        {
            // ofilter.out_tmp is zero after this, so pending_output_type may only be called before
            // it.
            int ret = configure_output_filter(ofilter.graph, ofilter, ofilter.out_tmp, output_files, task);
            inout_free(ref ofilter.out_tmp);
            return ret;
        }

        /// <summary>
        /// Media type of the open output pad of a -filter_complex graph.
        /// </summary>
        internal static AVMediaType pending_output_type(OutputFilter ofilter)
        {
            return avfilter_pad_get_type(filter_output_pads(inout_filter_ctx(ofilter.out_tmp)), inout_pad_idx(ofilter.out_tmp));
        }
    }
}
