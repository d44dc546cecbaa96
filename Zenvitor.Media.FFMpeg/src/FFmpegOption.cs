/*
 * Turns an ffmpeg-style argument list into the opened inputs, filter graphs and outputs held on a
 * VideoConvert. ffmpeg_parse_options builds an OptionParseContext, and split_commandline cuts the
 * arguments into global options and one group per file. A group closes at each "-i file" or plain
 * filename and takes along the AVOptions that opt_default gathered on the VideoConvert's
 * dictionaries. Global options are applied first; then open_files runs each group's options
 * through the option table into a fresh OptionsContext and opens every input before any output, so
 * -map indexes and automatic stream selection can read vc.input_files and vc.input_streams. Native
 * libav structs are handled through Marshal copies, so a changed copy only takes effect once it is
 * written back with StructureToPtr.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Zenvitor.Infrastructure.Utility;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// Port of the ffmpeg_opt.c parts the converter and player call. ffmpeg_parse_options reads
    /// the ffmpeg-style argument list a ConvertTask builds, opens its inputs, creates its
    /// outputs and streams on the VideoConvert, as ffmpeg_opt.c does. Handled options: -i, -f,
    /// -ss, -t, -map, -filter_complex, -c/-codec/-vcodec/-acodec/-scodec, -an, -vn, -sn, -dn,
    /// -s, -r, -pix_fmt, -aspect, -ar, -ac, -channel_layout, -qscale/-q, -vframes/-frames,
    /// -shortest, -y, -n, -vf/-af, -itsoffset, -re; any other "-name value" is an AVOption of
    /// the codec, format, scaler or resampler (opt_default), e.g. -b:v, -preset, -crf,
    /// -threads, -profile:v, -level.
    /// </summary>
    public static class FFmpegOption
    {
        /// <summary>
        /// DllImport resolves these library names the first time an imported method is called, so a
        /// missing library shows up then as a DllNotFoundException rather than when the class
        /// loads.
        /// </summary>
        const string avformatLibName = "avformat-56.dll";
        const string avcodecLibName = "avcodec-56.dll";
        const string avutilLibName = "avutil-54.dll";
        const string swscaleLibName = "swscale-3.dll";
        const string swresampleLibName = "swresample-1.dll";

        /// <summary>
        /// Hardware decoders; none is used, the table holds only its terminating entry.
        /// </summary>
        public static HWAccel[] hwaccels = new HWAccel[] { new HWAccel() };

        /// <summary>
        /// Picks the output format from format_name when it is given, otherwise from the filename's
        /// extension; ctx stays zero when neither names a known format.
        /// </summary>
        [DllImport(avformatLibName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int avformat_alloc_output_context2(out IntPtr ctx, IntPtr oformat, string format_name, string filename);

        [DllImport(avformatLibName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr avformat_new_stream(IntPtr s, IntPtr c);

        /// <summary>
        /// The options dictionary goes in by reference; on return it holds only the entries the
        /// protocol did not use.
        /// </summary>
        [DllImport(avformatLibName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int avio_open2(out IntPtr s, string url, int flags, IntPtr int_cb, ref IntPtr options);

        [DllImport(avformatLibName, CallingConvention = CallingConvention.Cdecl)]
        private static extern AVCodecID av_guess_codec(IntPtr fmt, string short_name, string filename, string mime_type, AVMediaType type);

        /// <summary>
        /// Returns a positive value when stream st matches spec, 0 when it does not, and a negative
        /// error when spec cannot be parsed; opt_map and match_per_stream_opt rely on all three
        /// cases.
        /// </summary>
        [DllImport(avformatLibName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int avformat_match_stream_specifier(IntPtr s, IntPtr st, string spec);

        [DllImport(avformatLibName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr avformat_get_class();

        [DllImport(avcodecLibName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr avcodec_get_class();

        [DllImport(swscaleLibName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr sws_get_class();

        [DllImport(swresampleLibName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr swr_get_class();

        /// <summary>
        /// With a search flag of AV_OPT_SEARCH_FAKE_OBJ, av_opt_find expects a pointer to an
        /// AVClass pointer rather than an object, which is why the class pointer is passed by
        /// reference.
        /// </summary>
        [DllImport(avutilLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "av_opt_find")]
        private static extern IntPtr opt_find(ref IntPtr obj, string name, string unit, int opt_flags, int search_flags);

        /// <summary>
        /// av_opt_set parses the string into the option's own type, so rationals and flag strings
        /// such as "+qscale" can be set through this one entry point.
        /// </summary>
        [DllImport(avutilLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "av_opt_set")]
        private static extern int opt_set(IntPtr obj, string name, string val, int search_flags);

        [DllImport(avutilLibName, CallingConvention = CallingConvention.Cdecl, EntryPoint = "av_opt_set_int")]
        private static extern int opt_set_int(IntPtr obj, string name, long val, int search_flags);

        [DllImport(avutilLibName, CallingConvention = CallingConvention.Cdecl)]
        private static extern AVPixelFormat av_get_pix_fmt(string name);

        [DllImport(avutilLibName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int av_parse_video_size(out int width, out int height, string str);

        [DllImport(avutilLibName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int av_parse_video_rate(out AVRational rate, string str);

        [DllImport(avutilLibName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int av_parse_ratio(out AVRational q, string str, int max, int log_offset, IntPtr log_ctx);

        /// <summary>
        /// Opens the output for writing in avio_open2.
        /// </summary>
        private const int AVIO_FLAG_WRITE = 2;
        /// <summary>
        /// An output format with this flag writes no file of its own, so open_output_file neither
        /// checks nor opens a path for it.
        /// </summary>
        private const int AVFMT_NOFILE = 0x0001;
        /// <summary>
        /// Formats with this flag need the codec headers once, in the container header, so encoders
        /// of their streams get "+global_header".
        /// </summary>
        private const int AVFMT_GLOBALHEADER = 0x0040;
        /// <summary>
        /// With an empty key this makes av_dict_get match every entry, which is how the loops below
        /// walk whole dictionaries.
        /// </summary>
        private const int AV_DICT_IGNORE_SUFFIX = 2;
        /// <summary>
        /// Appends the new value to an existing entry instead of replacing it; dict_flags uses it
        /// for "+flag" and "-flag" values.
        /// </summary>
        private const int AV_DICT_APPEND = 32;
        private const int AV_OPT_TYPE_FLAGS = 0;
        /// <summary>
        /// Converts a -q value into the encoder's lambda scale: -q:v 2 gives a global_quality of
        /// 118 × 2 = 236.
        /// </summary>
        private const int FF_QP2LAMBDA = 118;

        /// <summary>
        /// The position of each entry is used as an OptGroup index
        /// (octx.groups[(int)OptGroup.GROUP_INFILE]), so the order must agree with that enum. The
        /// flags are what parse_optgroup checks an option against; sep "i" marks the input group
        /// that "-i" closes.
        /// </summary>
        private static readonly OptionGroupDef[] groups = new OptionGroupDef[]
        {
            new OptionGroupDef { name = "output url", sep = null, flags = OptionDef.OPT_OUTPUT },
            new OptionGroupDef { name = "input url", sep = "i", flags = OptionDef.OPT_INPUT },
        };

        /// <summary>
        /// Its flags are 0, so parse_optgroup never rejects an option as belonging to the wrong
        /// kind of file in this group.
        /// </summary>
        private static readonly OptionGroupDef global_group = new OptionGroupDef { name = "global" };

        /// <summary>
        /// Codec options that FFmpeg 5.1 no longer has. The converter still asks for them
        /// (side_data_only_packets is how 5.1 always behaves); they are dropped instead of
        /// failing the open.
        /// </summary>
        private static readonly string[] removed_options = new string[] { "side_data_only_packets", "refcounted_frames" };

        #region options table

        /// <summary>
        /// Built once by get_options on first use and then shared by every later parse.
        /// </summary>
        private static OptionDef[] options = null;

        private static OptionDef[] get_options()
        {
            if (options != null)
                return options;
            // Local aliases keep the table rows below readable; the values are those of OptionDef.
            const int HAS_ARG = OptionDef.HAS_ARG, OPT_BOOL = OptionDef.OPT_BOOL, OPT_SPEC = OptionDef.OPT_SPEC,
                OPT_OFFSET = OptionDef.OPT_OFFSET, OPT_PERFILE = OptionDef.OPT_PERFILE, OPT_INPUT = OptionDef.OPT_INPUT,
                OPT_OUTPUT = OptionDef.OPT_OUTPUT, OPT_VIDEO = OptionDef.OPT_VIDEO, OPT_AUDIO = OptionDef.OPT_AUDIO,
                OPT_SUBTITLE = OptionDef.OPT_SUBTITLE, OPT_EXPERT = OptionDef.OPT_EXPERT;
            // HAS_ARG options take the next argument; OPT_BOOL options take none and receive "1",
            // or "0" when written as -noname. Any of OPT_PERFILE, OPT_SPEC or OPT_OFFSET makes
            // add_opt file the option in the current file's group; options without them (-y, -n,
            // -filter_complex) are global. OPT_INPUT and OPT_OUTPUT say which kind of file may
            // carry the option.
            options = new OptionDef[]
            {
                new OptionDef { name = "f", flags = HAS_ARG | OPT_OFFSET | OPT_INPUT | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_format }, help = "force format", argname = "fmt" },
                new OptionDef { name = "y", flags = OPT_BOOL, u = new UStruct1 { func_arg = opt_overwrite }, help = "overwrite output files" },
                new OptionDef { name = "n", flags = OPT_BOOL, u = new UStruct1 { func_arg = opt_no_overwrite }, help = "never overwrite output files" },
                new OptionDef { name = "c", flags = HAS_ARG | OPT_SPEC | OPT_INPUT | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_codec }, help = "codec name", argname = "codec" },
                new OptionDef { name = "codec", flags = HAS_ARG | OPT_SPEC | OPT_INPUT | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_codec }, help = "codec name", argname = "codec" },
                new OptionDef { name = "map", flags = HAS_ARG | OPT_EXPERT | OPT_PERFILE | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_map }, help = "set input stream mapping", argname = "[-]input_file_id[:stream_specifier][,sync_file_id[:stream_specifier]]" },
                new OptionDef { name = "t", flags = HAS_ARG | OPT_OFFSET | OPT_INPUT | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_recording_time }, help = "record or transcode \"duration\" seconds of audio/video", argname = "duration" },
                new OptionDef { name = "ss", flags = HAS_ARG | OPT_OFFSET | OPT_INPUT | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_start_time }, help = "set the start time offset", argname = "time_off" },
                new OptionDef { name = "itsoffset", flags = HAS_ARG | OPT_OFFSET | OPT_INPUT, u = new UStruct1 { func_arg = opt_input_ts_offset }, help = "set the input ts offset", argname = "time_off" },
                new OptionDef { name = "re", flags = OPT_BOOL | OPT_OFFSET | OPT_INPUT, u = new UStruct1 { func_arg = opt_rate_emu }, help = "read input at native frame rate" },
                new OptionDef { name = "shortest", flags = OPT_BOOL | OPT_OFFSET | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_shortest }, help = "finish encoding within shortest input" },
                new OptionDef { name = "filter_complex", flags = HAS_ARG | OPT_EXPERT, u = new UStruct1 { func_arg = opt_filter_complex }, help = "create a complex filtergraph", argname = "graph_description" },
                new OptionDef { name = "frames", flags = HAS_ARG | OPT_SPEC | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_max_frames }, help = "set the number of frames to output", argname = "number" },
                new OptionDef { name = "vframes", flags = HAS_ARG | OPT_VIDEO | OPT_PERFILE | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_video_frames }, help = "set the number of video frames to output", argname = "number" },
                new OptionDef { name = "q", flags = HAS_ARG | OPT_EXPERT | OPT_SPEC | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_qscale }, help = "use fixed quality scale (VBR)", argname = "q" },
                new OptionDef { name = "qscale", flags = HAS_ARG | OPT_EXPERT | OPT_PERFILE | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_qscale }, help = "use fixed quality scale (VBR)", argname = "q" },
                new OptionDef { name = "filter", flags = HAS_ARG | OPT_SPEC | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_filter }, help = "set stream filtergraph", argname = "filter_graph" },
                new OptionDef { name = "vf", flags = HAS_ARG | OPT_VIDEO | OPT_PERFILE | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_video_filters }, help = "set video filters", argname = "filter_graph" },
                new OptionDef { name = "af", flags = HAS_ARG | OPT_AUDIO | OPT_PERFILE | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_audio_filters }, help = "set audio filters", argname = "filter_graph" },
                /* video options */
                new OptionDef { name = "r", flags = HAS_ARG | OPT_VIDEO | OPT_SPEC | OPT_INPUT | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_frame_rate }, help = "set frame rate (Hz value, fraction or abbreviation)", argname = "rate" },
                new OptionDef { name = "s", flags = HAS_ARG | OPT_VIDEO | OPT_SPEC | OPT_INPUT | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_frame_size }, help = "set frame size (WxH or abbreviation)", argname = "size" },
                new OptionDef { name = "aspect", flags = HAS_ARG | OPT_VIDEO | OPT_SPEC | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_aspect }, help = "set aspect ratio (4:3, 16:9 or 1.3333, 1.7777)", argname = "aspect" },
                new OptionDef { name = "pix_fmt", flags = HAS_ARG | OPT_VIDEO | OPT_EXPERT | OPT_SPEC | OPT_INPUT | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_pix_fmt }, help = "set pixel format", argname = "format" },
                new OptionDef { name = "vn", flags = OPT_VIDEO | OPT_BOOL | OPT_OFFSET | OPT_INPUT | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_video_disable }, help = "disable video" },
                new OptionDef { name = "vcodec", flags = OPT_VIDEO | HAS_ARG | OPT_PERFILE | OPT_INPUT | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_video_codec }, help = "force video codec ('copy' to copy stream)", argname = "codec" },
                /* audio options */
                new OptionDef { name = "ar", flags = HAS_ARG | OPT_AUDIO | OPT_SPEC | OPT_INPUT | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_audio_sample_rate }, help = "set audio sampling rate (in Hz)", argname = "rate" },
                new OptionDef { name = "ac", flags = HAS_ARG | OPT_AUDIO | OPT_SPEC | OPT_INPUT | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_audio_channels }, help = "set number of audio channels", argname = "channels" },
                new OptionDef { name = "an", flags = OPT_AUDIO | OPT_BOOL | OPT_OFFSET | OPT_INPUT | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_audio_disable }, help = "disable audio" },
                new OptionDef { name = "acodec", flags = OPT_AUDIO | HAS_ARG | OPT_PERFILE | OPT_INPUT | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_audio_codec }, help = "force audio codec ('copy' to copy stream)", argname = "codec" },
                new OptionDef { name = "channel_layout", flags = OPT_AUDIO | HAS_ARG | OPT_EXPERT | OPT_PERFILE | OPT_INPUT | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_channel_layout }, help = "set channel layout", argname = "layout" },
                /* subtitle / data options */
                new OptionDef { name = "sn", flags = OPT_SUBTITLE | OPT_BOOL | OPT_OFFSET | OPT_INPUT | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_subtitle_disable }, help = "disable subtitle" },
                new OptionDef { name = "scodec", flags = OPT_SUBTITLE | HAS_ARG | OPT_PERFILE | OPT_INPUT | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_subtitle_codec }, help = "force subtitle codec ('copy' to copy stream)", argname = "codec" },
                new OptionDef { name = "dn", flags = OPT_BOOL | OPT_VIDEO | OPT_OFFSET | OPT_INPUT | OPT_OUTPUT, u = new UStruct1 { func_arg = opt_data_disable }, help = "disable data" },
            };
            return options;
        }

        /// <summary>
        /// "opt:spec" → spec, "opt" → "".
        /// </summary>
        private static string spec_of(string opt)
        {
            // Splits at the first colon, so "b:v:0" gives "v:0".
            int p = opt.IndexOf(':');
            return p >= 0 ? opt.Substring(p + 1) : "";
        }

        /// <summary>
        /// Entries are appended in command-line order; match_per_stream_opt keeps the last one that
        /// matches, so an option given later overrides an earlier one for the same stream.
        /// </summary>
        private static void add_spec(List<SpecifierOpt> list, string spec, string str)
        {
            SpecifierOpt so = new SpecifierOpt();
            so.specifier = spec;
            so.u.str = str;
            list.Add(so);
        }

        /// <summary>
        /// The same o.format serves both as the forced demuxer name of an input and as the muxer
        /// name passed to avformat_alloc_output_context2 for an output.
        /// </summary>
        private static int opt_format(OptionsContext o, string opt, string arg, BaseClass obj) { o.format = arg; return 0; }
        /// <summary>
        /// Boolean handlers receive "1" from -y, or "0" from -noy; any value other than "0" turns
        /// the setting on.
        /// </summary>
        private static int opt_overwrite(OptionsContext o, string opt, string arg, BaseClass obj) { ((VideoConvert)obj).file_overwrite = arg == "0" ? 0 : 1; return 0; }
        private static int opt_no_overwrite(OptionsContext o, string opt, string arg, BaseClass obj) { ((VideoConvert)obj).no_file_overwrite = arg == "0" ? 0 : 1; return 0; }
        /// <summary>
        /// The specifier comes from the key as typed: "-c:v libx264" stores spec "v", while "-c
        /// copy" stores "" and so matches every stream.
        /// </summary>
        private static int opt_codec(OptionsContext o, string opt, string arg, BaseClass obj) { add_spec(o.codec_names, spec_of(opt), arg); return 0; }
        /// <summary>
        /// The -vcodec, -acodec and -scodec forms are stored exactly like -c:v, -c:a and -c:s.
        /// </summary>
        private static int opt_video_codec(OptionsContext o, string opt, string arg, BaseClass obj) { add_spec(o.codec_names, "v", arg); return 0; }
        private static int opt_audio_codec(OptionsContext o, string opt, string arg, BaseClass obj) { add_spec(o.codec_names, "a", arg); return 0; }
        private static int opt_subtitle_codec(OptionsContext o, string opt, string arg, BaseClass obj) { add_spec(o.codec_names, "s", arg); return 0; }
        private static int opt_rate_emu(OptionsContext o, string opt, string arg, BaseClass obj) { o.rate_emu = arg == "0" ? 0 : 1; return 0; }
        private static int opt_shortest(OptionsContext o, string opt, string arg, BaseClass obj) { o.shortest = arg == "0" ? 0 : 1; return 0; }
        private static int opt_video_disable(OptionsContext o, string opt, string arg, BaseClass obj) { o.video_disable = arg == "0" ? 0 : 1; return 0; }
        private static int opt_audio_disable(OptionsContext o, string opt, string arg, BaseClass obj) { o.audio_disable = arg == "0" ? 0 : 1; return 0; }
        private static int opt_subtitle_disable(OptionsContext o, string opt, string arg, BaseClass obj) { o.subtitle_disable = arg == "0" ? 0 : 1; return 0; }
        private static int opt_data_disable(OptionsContext o, string opt, string arg, BaseClass obj) { o.data_disable = arg == "0" ? 0 : 1; return 0; }
        private static int opt_frame_rate(OptionsContext o, string opt, string arg, BaseClass obj) { add_spec(o.frame_rates, spec_of(opt), arg); return 0; }
        private static int opt_frame_size(OptionsContext o, string opt, string arg, BaseClass obj) { add_spec(o.frame_sizes, spec_of(opt), arg); return 0; }
        private static int opt_aspect(OptionsContext o, string opt, string arg, BaseClass obj) { add_spec(o.frame_aspect_ratios, spec_of(opt), arg); return 0; }
        private static int opt_pix_fmt(OptionsContext o, string opt, string arg, BaseClass obj) { add_spec(o.frame_pix_fmts, spec_of(opt), arg); return 0; }
        private static int opt_audio_sample_rate(OptionsContext o, string opt, string arg, BaseClass obj) { add_spec(o.audio_sample_rate, spec_of(opt), arg); return 0; }
        private static int opt_audio_channels(OptionsContext o, string opt, string arg, BaseClass obj) { add_spec(o.audio_channels, spec_of(opt), arg); return 0; }
        /// <summary>
        /// A layout always applies to audio streams, whatever key it was given with.
        /// </summary>
        private static int opt_channel_layout(OptionsContext o, string opt, string arg, BaseClass obj) { add_spec(o.channel_layouts, "a", arg); return 0; }
        private static int opt_max_frames(OptionsContext o, string opt, string arg, BaseClass obj) { add_spec(o.max_frames, spec_of(opt), arg); return 0; }
        /// <summary>
        /// -vframes N is stored as -frames:v N.
        /// </summary>
        private static int opt_video_frames(OptionsContext o, string opt, string arg, BaseClass obj) { add_spec(o.max_frames, "v", arg); return 0; }
        /// <summary>
        /// "-qscale" is treated as video-only, while "-q:a 4" keeps spec "a" and a bare "-q" gets
        /// "" for all streams.
        /// </summary>
        private static int opt_qscale(OptionsContext o, string opt, string arg, BaseClass obj) { add_spec(o.qscale, opt.StartsWith("qscale") ? "v" : spec_of(opt), arg); return 0; }
        private static int opt_filter(OptionsContext o, string opt, string arg, BaseClass obj) { add_spec(o.filters, spec_of(opt), arg); return 0; }
        private static int opt_video_filters(OptionsContext o, string opt, string arg, BaseClass obj) { add_spec(o.filters, "v", arg); return 0; }
        private static int opt_audio_filters(OptionsContext o, string opt, string arg, BaseClass obj) { add_spec(o.filters, "a", arg); return 0; }

        private static int opt_recording_time(OptionsContext o, string opt, string arg, BaseClass obj)
        {
            // The time is stored in AV_TIME_BASE units, the same scale open_input_file adds to the
            // demuxer's start time.
            return CMDUtils.parse_time_or_die(opt, arg, 1, out o.recording_time, obj);
        }

        private static int opt_start_time(OptionsContext o, string opt, string arg, BaseClass obj)
        {
            return CMDUtils.parse_time_or_die(opt, arg, 1, out o.start_time, obj);
        }

        private static int opt_input_ts_offset(OptionsContext o, string opt, string arg, BaseClass obj)
        {
            return CMDUtils.parse_time_or_die(opt, arg, 1, out o.input_ts_offset, obj);
        }

        /// <summary>
        /// Being a global option, this runs before any input is opened, so it only records the
        /// description; configure_complex_filters builds the graph when the first output is opened.
        /// The graph's index is its position in vc.filtergraphs.
        /// </summary>
        private static int opt_filter_complex(OptionsContext o, string opt, string arg, BaseClass obj)
        {
            VideoConvert vc = (VideoConvert)obj;
            if (vc.filtergraphs == null)
                vc.filtergraphs = new List<FilterGraph>();
            FilterGraph fg = new FilterGraph { index = vc.nb_filtergraphs, graph_desc = arg };
            vc.filtergraphs.Add(fg);
            vc.nb_filtergraphs++;
            return 0;
        }

        /// <summary>
        /// -map: "[label]" takes a -filter_complex output; "file[:specifier]" takes every stream
        /// of input file that matches the specifier (a leading '-' removes such streams from
        /// the maps given before).
        /// </summary>
        private static int opt_map(OptionsContext o, string opt, string arg, BaseClass obj)
        {
            // Runs while an output group is parsed, which happens after every input file is
            // opened, so vc.input_files already holds the files this map can refer to.
            VideoConvert vc = (VideoConvert)obj;
            bool negative = false;
            string map = arg;
            // A leading '-' turns "-0:a" into a removal of audio maps of file 0 that were given
            // earlier for this output.
            if (map.StartsWith("-"))
            {
                negative = true;
                map = map.Substring(1);
            }
            // A sync part is dropped: "0:v,1:v" is treated as "0:v".
            int comma = map.IndexOf(',');
            if (comma >= 0)
                map = map.Substring(0, comma);   // sync streams are not used

            // "[out]" stores linklabel "out"; file and stream indexes of -1 mark the map as a
            // filter-graph output rather than an input stream.
            if (map.StartsWith("["))
            {
                int end = map.IndexOf(']');
                // A label with no closing ']' is rejected.
                if (end < 0)
                {
                    Log.E(string.Format("Invalid output link label: {0}.", map));
                    return -1;
                }
                o.stream_maps.Add(new StreamMap { linklabel = map.Substring(1, end - 1), file_index = -1, stream_index = -1, sync_file_index = -1, sync_stream_index = -1 });
                return 0;
            }

            // The leading digits are the input file index: for "1:a:0" p ends at 1, file_idx is 1
            // and the specifier is "a:0"; for "1" the specifier is "" and matches every stream.
            int p = 0;
            while (p < map.Length && char.IsDigit(map[p]))
                p++;
            int file_idx;
            // NumberStyles.None rejects signs and spaces, and a digit run too long for an int
            // fails TryParse, so both end in the same error as an index past the last opened
            // input.
            if (p == 0 || !int.TryParse(map.Substring(0, p), NumberStyles.None, CultureInfo.InvariantCulture, out file_idx) ||
                file_idx >= vc.nb_input_files || file_idx < 0)
            {
                Log.E(string.Format("Invalid input file index: {0}.", map));
                return -1;
            }
            // The colon is optional: "1a" yields specifier "a" as well.
            string spec = p < map.Length && map[p] == ':' ? map.Substring(p + 1) : map.Substring(p);

            InputFile f = vc.input_files[file_idx];
            bool matched = false;
            // A negative map only marks earlier file maps of the same file whose stream matches
            // the specifier; it adds nothing and succeeds even when nothing matched.
            if (negative)
            {
                /* disable some already defined maps */
                foreach (StreamMap m in o.stream_maps)
                {
                    // Map stream indexes are relative to their file, so f.ist_index is added to
                    // find the stream in vc.input_streams.
                    if (m.file_index == file_idx && m.linklabel == null &&
                        avformat_match_stream_specifier(f.ctx, vc.input_streams[f.ist_index + m.stream_index].st_ptr, spec) > 0)
                        m.disabled = 1;
                }
                return 0;
            }

            // One StreamMap is added per matching stream, in stream order, each syncing to itself.
            for (int i = 0; i < f.nb_streams; i++)
            {
                InputStream ist = vc.input_streams[f.ist_index + i];
                int r = avformat_match_stream_specifier(f.ctx, ist.st_ptr, spec);
                // An unparsable specifier aborts the whole map rather than skipping the stream.
                if (r < 0)
                {
                    Log.E(string.Format("Invalid stream specifier: {0}.", spec));
                    return -1;
                }
                if (r == 0)
                    continue;
                o.stream_maps.Add(new StreamMap { file_index = file_idx, stream_index = i, sync_file_index = file_idx, sync_stream_index = i });
                matched = true;
            }
            // A positive map that matches no stream of the file is an error.
            if (!matched)
            {
                Log.E(string.Format("Stream map '{0}' matches no streams.", arg));
                return -1;
            }
            return 0;
        }

        #endregion

        #region command line splitting

        /// <summary>
        /// Splits the arguments into the global options and one group of options per input
        /// ("-i file") and output (a plain argument) file, as split_commandline does. Unknown
        /// options go through opt_default into obj's dictionaries, which each group then takes
        /// over.
        /// </summary>
        private static int split_commandline(ref OptionParseContext octx, int argc, List<string> argv, OptionDef[] options, BaseClass obj)
        {
            // Index 0 holds the program name and is skipped.
            int optindex = 1;
            bool dashdash = false;

            // argc cannot go past the list, so a count larger than argv is clamped.
            if (argc > argv.Count)
                argc = argv.Count;

            while (optindex < argc)
            {
                string opt = argv[optindex++];
                // Null entries in the list are ignored.
                if (opt == null)
                    continue;

                // After "--" every remaining argument is taken as an output filename, even if it
                // starts with '-'.
                if (opt.Length > 1 && opt[0] == '-' && opt[1] == '-' && opt.Length == 2)
                {
                    dashdash = true;
                    continue;
                }
                /* unnamed group separators, e.g. output filename */
                if (opt.Length < 2 || opt[0] != '-' || dashdash)
                {
                    // A plain argument, or a lone "-", is an output filename: it closes the
                    // current group, so every per-file option given before it belongs to that
                    // output.
                    finish_group(ref octx, (int)OptGroup.GROUP_OUTFILE, opt, obj);
                    continue;
                }
                // The leading dash is dropped; keys are stored without it, such as "c:v".
                opt = opt.Substring(1);

                /* named group separators, e.g. -i */
                if (opt == "i")
                {
                    // "-i" needs a filename after it; the options and AVOptions gathered so far
                    // then become that input's group, which is why input options must come before
                    // their -i.
                    if (optindex >= argc)
                    {
                        Log.E("Missing argument for option 'i'.");
                        return AVUtil.AVERROR(AVUtil.EINVAL);
                    }
                    finish_group(ref octx, (int)OptGroup.GROUP_INFILE, argv[optindex++], obj);
                    continue;
                }

                /* normal options */
                OptionDef po = CMDUtils.find_option(options, opt);
                if (po != null)
                {
                    string arg;
                    // An OPT_EXIT option takes the next argument only when there is one.
                    if ((po.flags & OptionDef.OPT_EXIT) != 0)
                        arg = optindex < argc ? argv[optindex++] : null;
                    else if ((po.flags & OptionDef.HAS_ARG) != 0)
                    {
                        if (optindex >= argc)
                        {
                            Log.E(string.Format("Missing argument for option '{0}'.", opt));
                            return AVUtil.AVERROR(AVUtil.EINVAL);
                        }
                        arg = argv[optindex++];
                    }
                    else
                        arg = "1";

                    // The key goes in as typed, e.g. "c:v", so the handler can take the stream
                    // specifier from it.
                    add_opt(ref octx, po, opt, arg);
                    continue;
                }

                /* AVOptions */
                if (optindex < argc)
                {
                    int ret = opt_default(null, opt, argv[optindex], obj);
                    if (ret >= 0)
                    {
                        optindex++;
                        continue;
                    }
                    else if (ret != AVUtil.AVERROR_OPTION_NOT_FOUND())
                    {
                        Log.E(string.Format("Error parsing option '{0}' with argument '{1}'.", opt, argv[optindex]));
                        return ret;
                    }
                }

                /* boolean -nofoo options */
                if (opt.StartsWith("no"))
                {
                    po = CMDUtils.find_option(options, opt.Substring(2));
                    if (po != null && (po.flags & OptionDef.OPT_BOOL) != 0)
                    {
                        add_opt(ref octx, po, opt, "0");
                        continue;
                    }
                }

                Log.E(string.Format("Unrecognized option '{0}'.", opt));
                return AVUtil.AVERROR_OPTION_NOT_FOUND();
            }

            // Options after the last filename stay in the unfinished group or in obj's
            // dictionaries and are never applied; this only warns about them.
            if (octx.cur_group.nb_opts > 0 || obj.codec_opts != IntPtr.Zero || obj.format_opts != IntPtr.Zero)
                Log.W("Trailing options were found on the commandline.");

            return 0;
        }

        /// <summary>
        /// Closes the group being filled: it becomes a group of the given kind for file arg and
        /// takes the AVOptions gathered so far.
        /// </summary>
        private static void finish_group(ref OptionParseContext octx, int group_idx, string arg, BaseClass obj)
        {
            // The group being filled moves into the list for its kind, and a new empty group takes
            // its place at the end.
            OptionGroupList l = octx.groups[group_idx];
            OptionGroup g = octx.cur_group;
            g.group_def = l.group_def;
            g.arg = arg;
            // The AVOption dictionaries move to the group, and obj's fields are zeroed so the next
            // file starts empty and each dictionary has one owner. Scaler options are set directly
            // on obj.sws_opts by opt_default, so the group gets none.
            g.codec_opts = obj.codec_opts;
            g.format_opts = obj.format_opts;
            g.resample_opts = obj.resample_opts;
            g.sws_opts = IntPtr.Zero;
            g.swr_opts = obj.swr_opts;
            obj.codec_opts = IntPtr.Zero;
            obj.format_opts = IntPtr.Zero;
            obj.resample_opts = IntPtr.Zero;
            obj.swr_opts = IntPtr.Zero;

            l.groups.Add(g);
            l.nb_groups++;
            octx.cur_group = new OptionGroup();
        }

        /// <summary>
        /// Adds an option to the group it belongs to: per-file options to the group being
        /// filled, the others to the global options.
        /// </summary>
        private static void add_opt(ref OptionParseContext octx, OptionDef opt, string key, string val)
        {
            // For example, -y has none of these flags and goes to the global options, while -c:v
            // (OPT_SPEC) and -ss (OPT_OFFSET) stay with the file being described.
            bool global = (opt.flags & (OptionDef.OPT_PERFILE | OptionDef.OPT_SPEC | OptionDef.OPT_OFFSET)) == 0;
            OptionGroup g = global ? octx.global_opts : octx.cur_group;
            g.opts.Add(new Option { opt = opt, key = key, val = val });
            g.nb_opts++;
        }

        /// <summary>
        /// Applies the options of one group, checking that input-only and output-only options
        /// are used on the right kind of file.
        /// </summary>
        private static int parse_optgroup(OptionsContext optctx, OptionGroup g, BaseClass obj)
        {
            foreach (Option o in g.opts)
            {
                // A group with flags 0, such as the global group, accepts any option. For a file
                // group, an option lacking that kind's flag fails; for example, -itsoffset
                // (OPT_INPUT only) placed before an output filename.
                if (g.group_def != null && g.group_def.flags != 0 && (g.group_def.flags & o.opt.flags) == 0)
                {
                    Log.E(string.Format("Option {0} ({1}) cannot be applied to {2} {3} -- you are trying to apply an input option to an output file or vice versa. Move this option before the file it belongs to.",
                        o.key, o.opt.help, g.group_def.name, g.arg));
                    return AVUtil.AVERROR(AVUtil.EINVAL);
                }
                // For the global group optctx is null; the handlers of the table's global options
                // (-y, -n, -filter_complex) only use obj.
                if (CMDUtils.write_option(optctx, o.opt, o.key, o.val, obj) < 0)
                    return -1;
            }
            return 0;
        }

        #endregion

        /// <summary>
        /// Reads the argument list (argv[0] is the program name) into vc: opens every input file
        /// with its input streams, prepares the -filter_complex graphs, and creates every output
        /// file with its streams, encoders and option dictionaries, ready for transcode.
        /// Returns 0 or a negative error.
        /// </summary>
        public static int ffmpeg_parse_options(int argc, List<string> argv, VideoConvert vc)
        {
            int ret;
            // The table is built on the first call and reused afterwards.
            OptionDef[] opts = get_options();

            // The lists are created only when missing, so files and streams from this parse are
            // appended to whatever the VideoConvert already holds.
            if (vc.input_streams == null) vc.input_streams = new List<InputStream>();
            if (vc.input_files == null) vc.input_files = new List<InputFile>();
            if (vc.output_streams == null) vc.output_streams = new List<OutputStream>();
            if (vc.output_files == null) vc.output_files = new List<OutputFile>();
            if (vc.filtergraphs == null) vc.filtergraphs = new List<FilterGraph>();

            // One OptionGroupList per entry of groups, in the same order, so the OptGroup indexes
            // used below address the right list.
            OptionParseContext octx = new OptionParseContext();
            octx.groups = new OptionGroupList[groups.Length];
            for (int i = 0; i < groups.Length; i++)
                octx.groups[i] = new OptionGroupList { group_def = groups[i] };
            octx.nb_groups = groups.Length;
            octx.global_opts = new OptionGroup { group_def = global_group };
            octx.cur_group = new OptionGroup();

            // Prepares vc's option state before split_commandline starts collecting AVOptions into
            // it.
            CMDUtils.init_opts(vc);

            /* split the commandline into an internal representation */
            ret = split_commandline(ref octx, argc, argv, opts, vc);
            if (ret < 0)
            {
                Log.E("Error splitting the argument list");
                goto fail;
            }

            /* apply global options */
            ret = parse_optgroup(null, octx.global_opts, vc);
            if (ret < 0)
            {
                Log.E("Error parsing global options");
                goto fail;
            }

            /* open input files */
            ret = open_files(octx.groups[(int)OptGroup.GROUP_INFILE], "input", vc, true);
            if (ret < 0)
            {
                Log.E("Error opening input files");
                goto fail;
            }

            /* open output files */
            ret = open_files(octx.groups[(int)OptGroup.GROUP_OUTFILE], "output", vc, false);
            if (ret < 0)
            {
                Log.E("Error opening output files");
                goto fail;
            }

        // Every path ends here; on success ret is the 0 of the last open_files call. Dictionaries
        // handed over during opening, such as an output's format options, were zeroed in their
        // group and are not freed by this cleanup.
        fail:
            uninit_parse_context(ref octx);
            return ret;
        }

        private static void uninit_parse_context(ref OptionParseContext octx)
        {
            // Frees the dictionaries left in every finished group, then those of the global group
            // and of the unfinished group after the last filename.
            for (int i = 0; i < octx.nb_groups; i++)
            {
                foreach (OptionGroup g in octx.groups[i].groups)
                    free_group(g);
            }
            free_group(octx.global_opts);
            free_group(octx.cur_group);
        }

        private static void free_group(OptionGroup g)
        {
            // av_dict_free accepts an empty dictionary and zeroes the field it is given, so
            // freeing a group twice or freeing empty fields does no harm.
            if (g == null)
                return;
            AVUtil.av_dict_free(ref g.codec_opts);
            AVUtil.av_dict_free(ref g.format_opts);
            AVUtil.av_dict_free(ref g.resample_opts);
            AVUtil.av_dict_free(ref g.sws_opts);
            AVUtil.av_dict_free(ref g.swr_opts);
        }

        private static int open_files(OptionGroupList l, string inout, VideoConvert vc, bool input)
        {
            // Each file gets a fresh OptionsContext, so per-file options never carry over from one
            // file to the next; o.g keeps the group so the file can reach its dictionaries. The
            // loop stops at the first failure, and files opened before it stay in vc.
            foreach (OptionGroup g in l.groups)
            {
                OptionsContext o = new OptionsContext();
                o.g = g;
                int ret = parse_optgroup(o, g, vc);
                if (ret < 0)
                {
                    Log.E(string.Format("Error parsing options for {0} file {1}.", inout, g.arg));
                    return ret;
                }
                ret = input ? open_input_file(o, g.arg, vc) : open_output_file(o, g.arg, vc);
                if (ret < 0)
                {
                    Log.E(string.Format("Error opening {0} file {1}.", inout, g.arg));
                    return ret;
                }
            }
            return 0;
        }

        #region input

        private static int open_input_file(OptionsContext o, string filename, VideoConvert vc)
        {
            IntPtr ic = IntPtr.Zero;
            IntPtr file_iformat = IntPtr.Zero;
            int err, ret;

            // -f placed before -i forces the demuxer; a name the library does not know fails the
            // whole input.
            if (!string.IsNullOrEmpty(o.format))
            {
                file_iformat = AVFormatDll.av_find_input_format(o.format);
                if (file_iformat == IntPtr.Zero)
                {
                    Log.E(string.Format("Unknown input format: '{0}'", o.format));
                    return AVUtil.AVERROR(AVUtil.EINVAL);
                }
            }
            // "-" reads from standard input through the pipe protocol.
            if (filename == "-")
                filename = "pipe:";

            // The converter writes concat lists itself, with absolute paths, which the concat
            // demuxer refuses unless it is told the list is safe.
            if (o.format == "concat" && AVUtil.av_dict_get(o.g.format_opts, "safe", IntPtr.Zero, 0) == IntPtr.Zero)
                AVUtil.av_dict_set(ref o.g.format_opts, "safe", "0", 0);

            /* open the input file with generic avformat function */
            err = AVFormatDll.avformat_open_input(ref ic, Encoding.UTF8.GetBytes(filename), file_iformat, ref o.g.format_opts);
            // The path goes to libavformat as UTF-8 bytes, so non-ASCII paths keep their
            // characters. When opening fails, avformat_open_input frees what it allocated, so
            // there is nothing to close here.
            if (err < 0)
            {
                Log.E(string.Format("{0}: {1}", filename, AVUtil.av_err2str(err)));
                return err;
            }
            // After the open, format_opts holds only the options the demuxer did not use; only the
            // first leftover is reported, and only as a warning.
            IntPtr e = AVUtil.av_dict_get(o.g.format_opts, "", IntPtr.Zero, AV_DICT_IGNORE_SUFFIX);
            if (e != IntPtr.Zero)
            {
                string key, value;
                CMDUtils.dict_entry(e, out key, out value);
                Log.W(string.Format("Option {0} not used by the demuxer of {1}.", key, filename));
            }

            // This is a managed copy of the context; orig_nb_streams remembers how many per-stream
            // dictionaries are built, since finding stream info may add streams.
            AVFormatContext ctx = (AVFormatContext)Marshal.PtrToStructure(ic, typeof(AVFormatContext));
            int orig_nb_streams = (int)ctx.nb_streams;
            // One codec option dictionary per stream, used while probing the streams' parameters.
            IntPtr[] opts = setup_find_stream_info_opts(ref ctx, o.g.codec_opts);

            /* If not enough info to get the stream parameters, we decode the first frames to get
               it. (used in mpeg case for example) */
            ret = CommonClass.Lock_Avformat_Find_Stream_Info(ic, opts);
            // The dictionaries are freed for exactly the streams they were built for, whether or
            // not probing succeeded.
            if (opts != null)
            {
                for (int i = 0; i < orig_nb_streams; i++)
                    AVUtil.av_dict_free(ref opts[i]);
            }
            if (ret < 0)
            {
                Log.E(string.Format("{0}: could not find codec parameters", filename));
                AVFormatDll.avformat_close_input(ref ic);
                return ret;
            }
            // Read again, because probing can change the stream count and the start time.
            ctx = (AVFormatContext)Marshal.PtrToStructure(ic, typeof(AVFormatContext));

            // long.MinValue means "not set" here. With -ss 10 and a demuxer start time of 1.4 s,
            // the target is 11.4 s in AV_TIME_BASE units; without -ss it is just the demuxer's
            // start time.
            long timestamp = (o.start_time == long.MinValue) ? 0 : o.start_time;
            /* add the stream start time */
            if (ctx.start_time != long.MinValue)
                timestamp += ctx.start_time;

            /* if seeking requested, we execute it */
            if (o.start_time != long.MinValue)
            {
                long seek_timestamp = timestamp;
                // Stream index -1 makes the timestamps AV_TIME_BASE based; the allowed range runs
                // from the earliest time up to the target, so the seek lands at or before it. A
                // failed seek is only a warning.
                ret = AVFormatDll.avformat_seek_file(ic, -1, long.MinValue, seek_timestamp, seek_timestamp, 0);
                if (ret < 0)
                    Log.W(string.Format("{0}: could not seek to position {1:0.000}", filename, (double)timestamp / AVUtil.AV_TIME_BASE));
            }

            /* update the current parameters so that they match the one of the input stream */
            if ((ret = add_input_streams(o, ic, vc)) < 0)
            {
                AVFormatDll.avformat_close_input(ref ic);
                return ret;
            }

            InputFile f = new InputFile();
            f.ctx = ic;
            // This file's streams are the last ones just appended: if earlier inputs added 2
            // streams and this one adds 3, nb_input_streams is 5 and ist_index is 2.
            f.ist_index = vc.nb_input_streams - (int)ctx.nb_streams;
            f.start_time = o.start_time;
            f.recording_time = o.recording_time;
            f.input_ts_offset = o.input_ts_offset;
            // Without copy_ts the input is shifted to start at zero plus -itsoffset: with no
            // -itsoffset and a target of 11.4 s, ts_offset is −11.4 s; with copy_ts only
            // -itsoffset applies.
            f.ts_offset = o.input_ts_offset - (vc.copy_ts != 0 ? 0 : timestamp);
            f.nb_streams = (int)ctx.nb_streams;
            f.rate_emu = o.rate_emu;
            f.accurate_seek = o.accurate_seek;
            // The file is added only after its streams, so the file_index each stream took from
            // nb_input_files matches this file's position.
            vc.input_files.Add(f);
            vc.nb_input_files++;
            return 0;
        }

        /// <summary>
        /// Makes an InputStream with a decoder context for every stream of the opened input ic.
        /// Streams are not decoded or copied unless an output takes them (discard stays set).
        /// </summary>
        private static int add_input_streams(OptionsContext o, IntPtr ic, VideoConvert vc)
        {
            AVFormatContext ctx = (AVFormatContext)Marshal.PtrToStructure(ic, typeof(AVFormatContext));
            int nb = (int)ctx.nb_streams;
            // ctx.streams points to a native array of AVStream pointers; it is copied into a
            // managed array to walk it.
            IntPtr[] streams = new IntPtr[nb];
            if (nb > 0)
                Marshal.Copy(ctx.streams, streams, 0, nb);

            for (int i = 0; i < nb; i++)
            {
                IntPtr st_ptr = streams[i];
                InputStream ist = new InputStream();
                ist.st_ptr = st_ptr;
                // ist.st is a snapshot copy of the native stream taken now; ist.st_ptr is the live
                // one.
                ist.st = (AVStream)Marshal.PtrToStructure(st_ptr, typeof(AVStream));
                ist.file_index = vc.nb_input_files;
                // new_output_stream clears this when an output stream takes this input stream.
                ist.discard = 1;
                ist.ts_scale = 1.0;
                ist.reinit_filters = -1;
                ist.filter_in_rescale_delta_last = long.MinValue;

                AVCodecID codec_id = CMDUtils.stream_codec_id(st_ptr);
                // The decoder may be zero when the library has none for the codec; a context is
                // still allocated for it below.
                ist.dec = AVCodecDll.avcodec_find_decoder(codec_id);

                ist.dec_ctx = AVCodecDll.avcodec_alloc_context3(ist.dec);
                if (ist.dec_ctx == IntPtr.Zero)
                {
                    Log.E("Error allocating the decoder context.");
                    return AVUtil.AVERROR_ENOMEM();
                }
                // Copies the stream's codec parameters (size, format, extradata and the like) into
                // the new decoder context.
                int ret = AVCodecDll.avcodec_parameters_to_context(ist.dec_ctx, ist.st.codecpar);
                if (ret < 0)
                {
                    Log.E("Error initializing the decoder context.");
                    return ret;
                }
                // The packets and the decoder's timestamps are in the stream's time base.
                set_ctx_rational(ist.dec_ctx, "pkt_timebase", ist.st.time_base);

                // Only the group's codec options that apply to this stream and decoder end up in
                // its decoder options.
                ist.decoder_opts = CMDUtils.filter_codec_opts(o.g.codec_opts, codec_id, ref ctx, st_ptr, ist.dec);

                // A managed copy of the context; each branch writes its changes back with
                // StructureToPtr, or they would be lost.
                AVCodecContext dec = (AVCodecContext)Marshal.PtrToStructure(ist.dec_ctx, typeof(AVCodecContext));
                switch (dec.codec_type)
                {
                    case AVMediaType.AVMEDIA_TYPE_VIDEO:
                        if (ist.dec == IntPtr.Zero)
                            ist.dec = AVCodecDll.avcodec_find_decoder(dec.codec_id);
                        // The decoder's time base is what the old demuxer gave: one frame, or one
                        // field for interlaced material, at the stream's frame rate.
                        if (ist.st.avg_frame_rate.num > 0 && ist.st.avg_frame_rate.den > 0)
                        {
                            // For example, an average rate of 30000/1001 gives 1001/30000, and 2
                            // ticks per frame make it 1001/60000.
                            dec.time_base = AVUtil.av_inv_q(ist.st.avg_frame_rate);
                            if (dec.ticks_per_frame > 1)
                                dec.time_base.den *= dec.ticks_per_frame;
                        }
                        else
                            dec.time_base = ist.st.time_base;
                        Marshal.StructureToPtr(dec, ist.dec_ctx, true);

                        // Records the size and pixel format the stream starts with.
                        ist.resample_height = dec.height;
                        ist.resample_width = dec.width;
                        ist.resample_pix_fmt = (int)dec.pix_fmt;
                        ist.top_field_first = -1;
                        ist.hwaccel_id = HWAccelID.HWACCEL_NONE;
                        ist.hwaccel_pix_fmt = AVPixelFormat.AV_PIX_FMT_NONE;
                        break;
                    case AVMediaType.AVMEDIA_TYPE_AUDIO:
                        // Audio counts in samples: 48000 Hz gives 1/48000; an unknown rate of 0
                        // falls back to 1/1 so the denominator is never zero.
                        dec.time_base = new AVRational { num = 1, den = dec.sample_rate > 0 ? dec.sample_rate : 1 };
                        Marshal.StructureToPtr(dec, ist.dec_ctx, true);
                        // guess_input_channel_layout reads and writes the native context itself,
                        // so the copy is read again before the audio fields are taken from it.
                        guess_input_channel_layout(ist);
                        dec = (AVCodecContext)Marshal.PtrToStructure(ist.dec_ctx, typeof(AVCodecContext));
                        ist.resample_sample_fmt = (int)dec.sample_fmt;
                        ist.resample_sample_rate = dec.sample_rate;
                        ist.resample_channels = dec.channels;
                        ist.resample_channel_layout = dec.channel_layout;
                        break;
                    case AVMediaType.AVMEDIA_TYPE_SUBTITLE:
                        dec.time_base = ist.st.time_base;
                        Marshal.StructureToPtr(dec, ist.dec_ctx, true);
                        ist.fix_sub_duration = 0;
                        break;
                    default:
                        break;
                }

                vc.input_streams.Add(ist);
                vc.nb_input_streams++;
            }
            return 0;
        }

        /// <summary>
        /// Sets a rational AVOption of a codec context (e.g. pkt_timebase).
        /// </summary>
        private static void set_ctx_rational(IntPtr ctx, string name, AVRational q)
        {
            // The rational is written as "num/den" with the invariant culture, e.g. "1/90000", for
            // av_opt_set to parse; its result is not checked.
            opt_set(ctx, name, string.Format(CultureInfo.InvariantCulture, "{0}/{1}", q.num, q.den), 0);
        }

        #endregion

        #region output

        /// <summary>
        /// The value of the last entry of so whose specifier matches stream st of s.
        /// </summary>
        private static string match_per_stream_opt(List<SpecifierOpt> so, IntPtr s, IntPtr st)
        {
            // Later matches replace earlier ones: with "-c copy -c:v libx264" a video stream gets
            // libx264 and an audio stream gets copy. A null specifier is treated as "", which
            // matches every stream; an invalid one is only logged.
            string ret = null;
            foreach (SpecifierOpt opt in so)
            {
                int r = avformat_match_stream_specifier(s, st, opt.specifier ?? "");
                if (r > 0)
                    ret = opt.u.str;
                else if (r < 0)
                    Log.E(string.Format("Invalid stream specifier: {0}", opt.specifier));
            }
            return ret;
        }

        private static int choose_encoder(OptionsContext o, IntPtr s, OutputStream ost, AVMediaType type, string filename)
        {
            // Without any matching -c, the encoder is the output format's default for this media
            // type, taken from the format and the filename's extension.
            string codec_name = match_per_stream_opt(o.codec_names, s, ost.st);
            if (codec_name == null)
            {
                AVFormatContext oc = (AVFormatContext)Marshal.PtrToStructure(s, typeof(AVFormatContext));
                AVCodecID id = av_guess_codec(oc.oformat, null, filename, null, type);
                ost.enc = AVCodecDll.avcodec_find_encoder(id);
                if (ost.enc == IntPtr.Zero)
                {
                    Log.E(string.Format("Automatic encoder selection failed for output stream #{0}:{1}. Default encoder for format is probably disabled. Please choose an encoder manually.",
                        ost.file_index, ost.index));
                    return AVUtil.AVERROR(AVUtil.EINVAL);
                }
            }
            else if (codec_name == "copy")
            {
                // Stream copy leaves ost.enc zero, so benc below becomes false.
                ost.stream_copy = 1;
            }
            else
            {
                ost.enc = AVCodecDll.avcodec_find_encoder_by_name(codec_name);
                if (ost.enc == IntPtr.Zero)
                {
                    Log.E(string.Format("Unknown encoder '{0}'", codec_name));
                    return AVUtil.AVERROR(AVUtil.EINVAL);
                }
            }
            ost.benc = ost.enc != IntPtr.Zero;
            return 0;
        }

        private static OutputStream new_output_stream(OptionsContext o, IntPtr oc, AVMediaType type, int source_index, VideoConvert vc, string filename)
        {
            // The native stream is created inside oc; oc's stream count read just below already
            // includes it, so index is count − 1.
            IntPtr st = avformat_new_stream(oc, IntPtr.Zero);
            if (st == IntPtr.Zero)
            {
                Log.E("Could not alloc stream.");
                return null;
            }
            // codec_type is the first field of AVCodecParameters, so the media type is written at
            // offset 0.
            IntPtr par = CMDUtils.stream_codecpar(st);
            if (par != IntPtr.Zero)
                Marshal.WriteInt32(par, 0, (int)type);

            AVFormatContext ctx = (AVFormatContext)Marshal.PtrToStructure(oc, typeof(AVFormatContext));

            OutputStream ost = new OutputStream();
            // open_output_file adds the OutputFile before creating any stream, so the newest file
            // is this stream's file.
            ost.file_index = vc.nb_output_files - 1;
            ost.index = (int)ctx.nb_streams - 1;
            ost.st = st;
            ost.source_index = source_index;
            // long.MinValue marks that no packet has been muxed yet.
            ost.last_mux_dts = long.MinValue;

            if (choose_encoder(o, oc, ost, type, filename) < 0)
                return null;

            // For stream copy ost.enc is zero and a generic context is allocated.
            ost.enc_ctx = AVCodecDll.avcodec_alloc_context3(ost.enc);
            if (ost.enc_ctx == IntPtr.Zero)
            {
                Log.E("Error allocating the encoding context.");
                return null;
            }
            AVCodecContext enc = (AVCodecContext)Marshal.PtrToStructure(ost.enc_ctx, typeof(AVCodecContext));
            enc.codec_type = type;
            Marshal.StructureToPtr(enc, ost.enc_ctx, true);

            if (ost.enc != IntPtr.Zero)
            {
                AVCodec codec = (AVCodec)Marshal.PtrToStructure(ost.enc, typeof(AVCodec));
                // The stream's encoder options are the group's codec options that match this
                // stream and encoder.
                ost.encoder_opts = CMDUtils.filter_codec_opts(o.g.codec_opts, codec.id, ref ctx, st, ost.enc);
            }
            else
            {
                ost.encoder_opts = CMDUtils.filter_codec_opts(o.g.codec_opts, (AVCodecID)0, ref ctx, st, IntPtr.Zero);
            }

            // No limit unless -frames or -vframes matches this stream: "-frames:v 100" gives 100.
            string max_frames = match_per_stream_opt(o.max_frames, oc, st);
            ost.max_frames = long.MaxValue;
            if (max_frames != null)
            {
                double d;
                if (CMDUtils.parse_number_or_die("frames", max_frames, OptionDef.OPT_INT64, 0, long.MaxValue, out d) < 0)
                    return null;
                ost.max_frames = (long)d;
            }

            // Only used when encoding; the range is −1 to 255, and a negative value turns fixed
            // quality off. "-q:v 2" sets the qscale flag and global_quality 236.
            string qscale = match_per_stream_opt(o.qscale, oc, st);
            if (qscale != null && ost.enc != IntPtr.Zero)
            {
                double q;
                if (CMDUtils.parse_number_or_die("qscale", qscale, OptionDef.OPT_DOUBLE, -1, 255, out q) < 0)
                    return null;
                if (q >= 0)
                {
                    opt_set(ost.enc_ctx, "flags", "+qscale", 0);
                    opt_set_int(ost.enc_ctx, "global_quality", (long)(FF_QP2LAMBDA * q), 0);
                }
            }

            // Reads AVOutputFormat.flags, which follows the four string pointers and three codec
            // ids at the start of that struct.
            int oformat_flags = Marshal.ReadInt32(ctx.oformat, 4 * IntPtr.Size + 12);
            if ((oformat_flags & AVFMT_GLOBALHEADER) != 0)
                opt_set(ost.enc_ctx, "flags", "+global_header", 0);

            IntPtr e = IntPtr.Zero;
            // Every resampler option of the group is copied into the stream's own dictionary; the
            // group's dictionary keeps its entries and is freed with the group.
            while ((e = AVUtil.av_dict_get(o.g.swr_opts, "", e, AV_DICT_IGNORE_SUFFIX)) != IntPtr.Zero)
            {
                string key, value;
                CMDUtils.dict_entry(e, out key, out value);
                AVUtil.av_dict_set(ref ost.swr_opts, key, value, 0);
            }
            e = IntPtr.Zero;
            while ((e = AVUtil.av_dict_get(o.g.resample_opts, "", e, AV_DICT_IGNORE_SUFFIX)) != IntPtr.Zero)
            {
                string key, value;
                CMDUtils.dict_entry(e, out key, out value);
                AVUtil.av_dict_set(ref ost.resample_opts, key, value, 0);
            }

            ost.copy_prior_start = -1;
            ost.top_field_first = -1;

            // Filter-graph outputs pass −1; a real input stream is marked here so it gets read.
            if (source_index >= 0)
            {
                InputStream ist = vc.input_streams[source_index];
                ist.discard = 0;
            }

            vc.output_streams.Add(ost);
            vc.nb_output_streams++;
            return ost;
        }

        private static OutputStream new_video_stream(OptionsContext o, IntPtr oc, int source_index, VideoConvert vc, string filename)
        {
            OutputStream ost = new_output_stream(o, oc, AVMediaType.AVMEDIA_TYPE_VIDEO, source_index, vc, filename);
            if (ost == null)
                return null;

            // Accepts what av_parse_video_rate accepts, such as "25", "30000/1001" or an
            // abbreviation.
            string frame_rate = match_per_stream_opt(o.frame_rates, oc, ost.st);
            if (frame_rate != null && av_parse_video_rate(out ost.frame_rate, frame_rate) < 0)
            {
                Log.E(string.Format("Invalid framerate value: {0}", frame_rate));
                return null;
            }

            string frame_aspect_ratio = match_per_stream_opt(o.frame_aspect_ratios, oc, ost.st);
            if (frame_aspect_ratio != null)
            {
                AVRational q;
                // "16:9" gives 16/9, and a decimal such as "1.7777" is turned into a ratio with
                // terms up to 255; zero or negative parts are rejected.
                if (av_parse_ratio(out q, frame_aspect_ratio, 255, 0, IntPtr.Zero) < 0 || q.num <= 0 || q.den <= 0)
                {
                    Log.E(string.Format("Invalid aspect ratio: {0}", frame_aspect_ratio));
                    return null;
                }
                ost.frame_aspect_ratio = q;
            }

            // Size, pixel format and filters only matter when encoding; stream copy skips them.
            if (ost.stream_copy == 0)
            {
                string frame_size = match_per_stream_opt(o.frame_sizes, oc, ost.st);
                if (frame_size != null && parse_video_size(frame_size, out ost.width, out ost.height) < 0)
                {
                    Log.E(string.Format("Invalid frame size: {0}.", frame_size));
                    return null;
                }

                string frame_pix_fmt = match_per_stream_opt(o.frame_pix_fmts, oc, ost.st);
                if (frame_pix_fmt != null)
                {
                    ost.pix_fmt = av_get_pix_fmt(frame_pix_fmt);
                    if (ost.pix_fmt == AVPixelFormat.AV_PIX_FMT_NONE)
                    {
                        Log.E(string.Format("Unknown pixel format requested: {0}.", frame_pix_fmt));
                        return null;
                    }
                }

                // Without -s, ost.width and ost.height keep their initial values and those go into
                // the encoder context as they are.
                AVCodecContext enc = (AVCodecContext)Marshal.PtrToStructure(ost.enc_ctx, typeof(AVCodecContext));
                enc.width = ost.width;
                enc.height = ost.height;
                if (ost.pix_fmt != AVPixelFormat.AV_PIX_FMT_NONE)
                    enc.pix_fmt = ost.pix_fmt;
                Marshal.StructureToPtr(enc, ost.enc_ctx, true);

                // The default "null" filter passes frames through unchanged.
                ost.avfilter = match_per_stream_opt(o.filters, oc, ost.st) ?? "null";
            }
            return ost;
        }

        /// <summary>
        /// WxH (also W*H) or an abbreviation such as hd720.
        /// </summary>
        private static int parse_video_size(string s, out int w, out int h)
        {
            // "1280x720" or "1280*720" is parsed here directly; anything else, including "hd720"
            // or a zero dimension, goes to av_parse_video_size.
            w = h = 0;
            int p = s.IndexOfAny(new char[] { 'x', '*' });
            if (p > 0 && int.TryParse(s.Substring(0, p), NumberStyles.None, CultureInfo.InvariantCulture, out w) &&
                int.TryParse(s.Substring(p + 1), NumberStyles.None, CultureInfo.InvariantCulture, out h) && w > 0 && h > 0)
                return 0;
            return av_parse_video_size(out w, out h, s);
        }

        private static OutputStream new_audio_stream(OptionsContext o, IntPtr oc, int source_index, VideoConvert vc, string filename)
        {
            OutputStream ost = new_output_stream(o, oc, AVMediaType.AVMEDIA_TYPE_AUDIO, source_index, vc, filename);
            if (ost == null)
                return null;

            if (ost.stream_copy == 0)
            {
                // When both are given, -channel_layout wins over -ac.
                string channels = match_per_stream_opt(o.audio_channels, oc, ost.st);
                string layout = match_per_stream_opt(o.channel_layouts, oc, ost.st);
                if (layout != null)
                {
                    ost.channel_layout = AVUtil.av_get_channel_layout(layout);
                    // A layout name the library does not know gives 0 and fails the stream.
                    if (ost.channel_layout == 0)
                    {
                        Log.E(string.Format("Unknown channel layout: {0}", layout));
                        return null;
                    }
                }
                else if (channels != null)
                {
                    double d;
                    // -ac must be from 1 to 64; "-ac 2" gives the default layout for two channels.
                    if (CMDUtils.parse_number_or_die("ac", channels, OptionDef.OPT_INT, 1, 64, out d) < 0)
                        return null;
                    ost.channel_layout = (ulong)AVUtil.av_get_default_channel_layout((int)d);
                }

                string sample_rate = match_per_stream_opt(o.audio_sample_rate, oc, ost.st);
                if (sample_rate != null)
                {
                    double d;
                    // The rate must be a positive int, e.g. "-ar 44100".
                    if (CMDUtils.parse_number_or_die("ar", sample_rate, OptionDef.OPT_INT, 1, int.MaxValue, out d) < 0)
                        return null;
                    ost.sample_rate = (int)d;
                }

                // The default "anull" filter passes audio through unchanged.
                ost.avfilter = match_per_stream_opt(o.filters, oc, ost.st) ?? "anull";
            }
            return ost;
        }

        private static OutputStream new_subtitle_stream(OptionsContext o, IntPtr oc, int source_index, VideoConvert vc, string filename)
        {
            // Subtitle streams get no settings beyond those of new_output_stream.
            return new_output_stream(o, oc, AVMediaType.AVMEDIA_TYPE_SUBTITLE, source_index, vc, filename);
        }

        private static OutputStream new_data_stream(OptionsContext o, IntPtr oc, int source_index, VideoConvert vc, string filename)
        {
            OutputStream ost = new_output_stream(o, oc, AVMediaType.AVMEDIA_TYPE_DATA, source_index, vc, filename);
            // The stream is created and added to vc before this refusal, so refusing fails the
            // whole output.
            if (ost != null && ost.stream_copy == 0)
            {
                Log.E("Data stream encoding not supported yet (only streamcopy)");
                return null;
            }
            return ost;
        }

        /// <summary>
        /// Creates the output stream fed by a -filter_complex output and ends that output in
        /// its sink.
        /// </summary>
        private static int init_output_filter(OutputFilter ofilter, OptionsContext o, IntPtr oc, VideoConvert vc, string filename)
        {
            OutputStream ost;
            // The type is that of the graph's output pad that is still waiting for a stream.
            switch (FFMpegFilter.pending_output_type(ofilter))
            {
                case AVMediaType.AVMEDIA_TYPE_VIDEO: ost = new_video_stream(o, oc, -1, vc, filename); break;
                case AVMediaType.AVMEDIA_TYPE_AUDIO: ost = new_audio_stream(o, oc, -1, vc, filename); break;
                default:
                    Log.E("Only video and audio filters are supported currently.");
                    return AVUtil.AVERROR(AVUtil.EINVAL);
            }
            if (ost == null)
                return AVUtil.AVERROR(AVUtil.EINVAL);

            // The stream is fed by the graph, not by an input stream.
            ost.source_index = -1;
            ost.filter = ofilter;
            ofilter.ost = ost;

            if (ost.stream_copy != 0)
            {
                Log.E(string.Format("Streamcopy requested for output stream {0}:{1}, which is fed from a complex filtergraph. Filtering and streamcopy cannot be used together.",
                    ost.file_index, ost.index));
                return AVUtil.AVERROR(AVUtil.EINVAL);
            }

            // Ends the pending pad in a sink configured for this output stream.
            if (FFMpegFilter.configure_pending_output(ofilter, vc.output_files, vc.converttask) < 0)
            {
                Log.E("Error configuring filter.");
                return AVUtil.AVERROR(AVUtil.EINVAL);
            }
            return 0;
        }

        /// <summary>
        /// The first time an output is opened, every -filter_complex graph gets its inputs bound
        /// to input streams; its outputs wait for the streams that -map gives them.
        /// </summary>
        private static int configure_complex_filters(VideoConvert vc)
        {
            for (int i = 0; i < vc.nb_filtergraphs; i++)
            {
                FilterGraph fg = vc.filtergraphs[i];
                // Graphs already built are skipped, so calling this for every output builds each
                // graph once.
                if (fg.graph != IntPtr.Zero || fg.graph_desc == null)
                    continue;
                int ret = FFMpegFilter.configure_filtergraph(fg, vc.output_files, vc.converttask, vc.input_files, vc.nb_input_files, vc.input_streams, vc.nb_input_streams);
                if (ret < 0)
                    return ret;
            }
            return 0;
        }

        private static AVMediaType ist_type(InputStream ist)
        {
            return CMDUtils.stream_type(ist.st_ptr);
        }

        private static int open_output_file(OptionsContext o, string filename, VideoConvert vc)
        {
            int ret;
            IntPtr oc;

            // Runs for every output; the graphs are built on the first call only.
            if (configure_complex_filters(vc) < 0)
            {
                Log.E("Error configuring filters.");
                return AVUtil.AVERROR(AVUtil.EINVAL);
            }

            // Added before any stream so new_output_stream's file_index points at this file.
            OutputFile of = new OutputFile();
            vc.output_files.Add(of);
            vc.nb_output_files++;

            // Index in vc.output_streams of this file's first stream; its streams follow one after
            // another.
            of.ost_index = vc.nb_output_streams;
            of.recording_time = o.recording_time;
            of.start_time = o.start_time;
            of.limit_filesize = o.limit_filesize;
            of.shortest = o.shortest;
            // The output file takes ownership of the format options; zeroing the group's field
            // keeps free_group from freeing them at the end of parsing.
            of.opts = o.g.format_opts;
            o.g.format_opts = IntPtr.Zero;

            if (filename == "-")
                filename = "pipe:";

            // The format comes from -f, or otherwise from the filename; oc stays zero when neither
            // gives one.
            ret = avformat_alloc_output_context2(out oc, IntPtr.Zero, o.format, filename);
            if (oc == IntPtr.Zero)
            {
                Log.E(string.Format("{0}: {1}", filename, AVUtil.av_err2str(ret)));
                return ret < 0 ? ret : AVUtil.AVERROR(AVUtil.EINVAL);
            }
            of.ctx = oc;
            AVFormatContext ctx = (AVFormatContext)Marshal.PtrToStructure(oc, typeof(AVFormatContext));
            // The same AVOutputFormat.flags field that new_output_stream reads.
            int oformat_flags = Marshal.ReadInt32(ctx.oformat, 4 * IntPtr.Size + 12);

            /* create streams for all unlabeled output pads */
            for (int i = 0; i < vc.nb_filtergraphs; i++)
            {
                // Every unlabeled graph output that is still pending becomes a stream of this
                // output, and its media type is then no longer picked automatically: an unlabeled
                // video output stops the best-video selection below.
                FilterGraph fg = vc.filtergraphs[i];
                for (int j = 0; j < fg.nb_outputs; j++)
                {
                    OutputFilter ofilter = fg.outputs[j];
                    if (ofilter.out_tmp == IntPtr.Zero || ofilter.name != null)
                        continue;
                    switch (FFMpegFilter.pending_output_type(ofilter))
                    {
                        case AVMediaType.AVMEDIA_TYPE_VIDEO: o.video_disable = 1; break;
                        case AVMediaType.AVMEDIA_TYPE_AUDIO: o.audio_disable = 1; break;
                        case AVMediaType.AVMEDIA_TYPE_SUBTITLE: o.subtitle_disable = 1; break;
                    }
                    if ((ret = init_output_filter(ofilter, o, oc, vc, filename)) < 0)
                        return ret;
                }
            }

            // Without -map, at most one stream per media type is picked, and only when the output
            // format has a default codec for that type.
            if (o.stream_maps.Count == 0)
            {
                /* pick the "best" stream of each type */

                /* video: highest resolution */
                if (o.video_disable == 0 && av_guess_codec(ctx.oformat, null, filename, null, AVMediaType.AVMEDIA_TYPE_VIDEO) != 0)
                {
                    // The video stream with the largest width × height wins; on a tie the first
                    // one stays, and streams of area 0 are never picked.
                    int area = 0, idx = -1;
                    for (int i = 0; i < vc.nb_input_streams; i++)
                    {
                        InputStream ist = vc.input_streams[i];
                        if (ist_type(ist) != AVMediaType.AVMEDIA_TYPE_VIDEO)
                            continue;
                        AVCodecContext dec = (AVCodecContext)Marshal.PtrToStructure(ist.dec_ctx, typeof(AVCodecContext));
                        int new_area = dec.width * dec.height;
                        if (new_area > area)
                        {
                            area = new_area;
                            idx = i;
                        }
                    }
                    if (idx >= 0 && new_video_stream(o, oc, idx, vc, filename) == null)
                        return AVUtil.AVERROR(AVUtil.EINVAL);
                }

                /* audio: most channels */
                if (o.audio_disable == 0 && av_guess_codec(ctx.oformat, null, filename, null, AVMediaType.AVMEDIA_TYPE_AUDIO) != 0)
                {
                    // The audio stream with the most channels wins, the first one on a tie.
                    int channels = 0, idx = -1;
                    for (int i = 0; i < vc.nb_input_streams; i++)
                    {
                        InputStream ist = vc.input_streams[i];
                        if (ist_type(ist) != AVMediaType.AVMEDIA_TYPE_AUDIO)
                            continue;
                        AVCodecContext dec = (AVCodecContext)Marshal.PtrToStructure(ist.dec_ctx, typeof(AVCodecContext));
                        if (dec.channels > channels)
                        {
                            channels = dec.channels;
                            idx = i;
                        }
                    }
                    if (idx >= 0 && new_audio_stream(o, oc, idx, vc, filename) == null)
                        return AVUtil.AVERROR(AVUtil.EINVAL);
                }

                /* subtitles: pick first */
                if (o.subtitle_disable == 0 && av_guess_codec(ctx.oformat, null, filename, null, AVMediaType.AVMEDIA_TYPE_SUBTITLE) != 0)
                {
                    // The first subtitle stream found is taken.
                    for (int i = 0; i < vc.nb_input_streams; i++)
                    {
                        if (ist_type(vc.input_streams[i]) == AVMediaType.AVMEDIA_TYPE_SUBTITLE)
                        {
                            if (new_subtitle_stream(o, oc, i, vc, filename) == null)
                                return AVUtil.AVERROR(AVUtil.EINVAL);
                            break;
                        }
                    }
                }
            }
            else
            {
                // Maps are turned into streams in command-line order, so that is the order of the
                // output streams; maps disabled by a later negative map are skipped.
                foreach (StreamMap map in o.stream_maps)
                {
                    if (map.disabled != 0)
                        continue;

                    if (map.linklabel != null)
                    {
                        OutputFilter found = null;
                        // Searches every graph for a pending output with that label; an output
                        // already bound to a stream no longer counts.
                        for (int j = 0; j < vc.nb_filtergraphs && found == null; j++)
                        {
                            FilterGraph fg = vc.filtergraphs[j];
                            for (int k = 0; k < fg.nb_outputs; k++)
                            {
                                if (fg.outputs[k].out_tmp != IntPtr.Zero && fg.outputs[k].name == map.linklabel)
                                {
                                    found = fg.outputs[k];
                                    break;
                                }
                            }
                        }
                        if (found == null)
                        {
                            Log.E(string.Format("Output with label '{0}' does not exist in any defined filter graph, or was already used elsewhere.", map.linklabel));
                            return AVUtil.AVERROR(AVUtil.EINVAL);
                        }
                        if ((ret = init_output_filter(found, o, oc, vc, filename)) < 0)
                            return ret;
                    }
                    else
                    {
                        // The map's stream index is relative to its file, so it is added to the
                        // file's first stream index.
                        int src_idx = vc.input_files[map.file_index].ist_index + map.stream_index;
                        InputStream ist = vc.input_streams[src_idx];
                        AVMediaType type = ist_type(ist);
                        // -sn, -an, -vn and -dn also drop streams that were mapped explicitly.
                        if (o.subtitle_disable != 0 && type == AVMediaType.AVMEDIA_TYPE_SUBTITLE)
                            continue;
                        if (o.audio_disable != 0 && type == AVMediaType.AVMEDIA_TYPE_AUDIO)
                            continue;
                        if (o.video_disable != 0 && type == AVMediaType.AVMEDIA_TYPE_VIDEO)
                            continue;
                        if (o.data_disable != 0 && type == AVMediaType.AVMEDIA_TYPE_DATA)
                            continue;

                        OutputStream ost = null;
                        switch (type)
                        {
                            case AVMediaType.AVMEDIA_TYPE_VIDEO: ost = new_video_stream(o, oc, src_idx, vc, filename); break;
                            case AVMediaType.AVMEDIA_TYPE_AUDIO: ost = new_audio_stream(o, oc, src_idx, vc, filename); break;
                            case AVMediaType.AVMEDIA_TYPE_SUBTITLE: ost = new_subtitle_stream(o, oc, src_idx, vc, filename); break;
                            case AVMediaType.AVMEDIA_TYPE_DATA: ost = new_data_stream(o, oc, src_idx, vc, filename); break;
                            default:
                                Log.E(string.Format("Cannot map stream #{0}:{1} - unsupported type.", map.file_index, map.stream_index));
                                return AVUtil.AVERROR(AVUtil.EINVAL);
                        }
                        if (ost == null)
                            return AVUtil.AVERROR(AVUtil.EINVAL);
                    }
                }
            }

            ctx = (AVFormatContext)Marshal.PtrToStructure(oc, typeof(AVFormatContext));
            // For example, -vn -an on an input with only video and audio leaves no stream, and the
            // output fails.
            if (ctx.nb_streams == 0)
            {
                Log.E(string.Format("Output file #{0} does not contain any stream", vc.nb_output_files - 1));
                return AVUtil.AVERROR(AVUtil.EINVAL);
            }

            /* check filename in case of an image number is expected */
            if ((oformat_flags & AVFMT_NOFILE) == 0)
            {
                /* test if it already exists to avoid losing precious files */
                if (vc.no_file_overwrite != 0 && File.Exists(filename))
                {
                    // Only -n is checked here; without it an existing file is opened for writing
                    // by avio_open2 below.
                    Log.E(string.Format("File '{0}' already exists. Exiting.", filename));
                    return AVUtil.AVERROR(AVUtil.EINVAL);
                }

                /* open the file */
                IntPtr pb;
                // The output's format options go to the protocol; the entries it uses are removed
                // from of.opts.
                ret = avio_open2(out pb, filename, AVIO_FLAG_WRITE, IntPtr.Zero, ref of.opts);
                if (ret < 0)
                {
                    Log.E(string.Format("{0}: {1}", filename, AVUtil.av_err2str(ret)));
                    return ret;
                }
                // The opened I/O context is written straight into the native AVFormatContext's pb
                // field.
                Marshal.WriteIntPtr(oc, (int)Marshal.OffsetOf(typeof(AVFormatContext), "pb"), pb);
            }

            /* copy metadata of the first input */
            if (vc.nb_input_files > 0)
            {
                // Metadata comes from the first input only, without its encoder and creation_time
                // entries.
                AVFormatContext ic = (AVFormatContext)Marshal.PtrToStructure(vc.input_files[0].ctx, typeof(AVFormatContext));
                IntPtr md = IntPtr.Zero;
                IntPtr e = IntPtr.Zero;
                while ((e = AVUtil.av_dict_get(ic.metadata, "", e, AV_DICT_IGNORE_SUFFIX)) != IntPtr.Zero)
                {
                    string key, value;
                    CMDUtils.dict_entry(e, out key, out value);
                    if (key != "encoder" && key != "creation_time")
                        AVUtil.av_dict_set(ref md, key, value, 0);
                }
                // The output's metadata is set only when at least one entry was copied.
                if (md != IntPtr.Zero)
                    Marshal.WriteIntPtr(oc, (int)Marshal.OffsetOf(typeof(AVFormatContext), "metadata"), md);
            }

            return 0;
        }

        #endregion

        /// <summary>
        /// Returns -1 (and logs) if any option is left in m, i.e. one the codec or format did
        /// not take. Options that FFmpeg 5.1 removed are dropped first.
        /// </summary>
        public static int assert_avoptions(IntPtr m)
        {
            // Walks every entry; the first key that is not in removed_options fails, so a
            // dictionary holding only removed options passes.
            IntPtr t = IntPtr.Zero;
            while ((t = AVUtil.av_dict_get(m, "", t, AV_DICT_IGNORE_SUFFIX)) != IntPtr.Zero)
            {
                string key, value;
                CMDUtils.dict_entry(t, out key, out value);
                if (Array.IndexOf(removed_options, key) >= 0)
                    continue;
                Log.E(string.Format("Option {0} not found.", key));
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Gives the decoder a default channel layout for its channel count when the stream has
        /// none. Returns 0 when no layout can be found.
        /// </summary>
        public static int guess_input_channel_layout(InputStream ist)
        {
            // With no layout, the default for the channel count is used: 2 channels get the
            // default stereo layout. When the count has no default (e.g. 0), nothing is written
            // and 0 is returned.
            AVCodecContext dec = (AVCodecContext)Marshal.PtrToStructure(ist.dec_ctx, typeof(AVCodecContext));
            if (dec.channel_layout == 0)
            {
                dec.channel_layout = (ulong)AVUtil.av_get_default_channel_layout(dec.channels);
                if (dec.channel_layout == 0)
                    return 0;
                Marshal.StructureToPtr(dec, ist.dec_ctx, true);
            }
            return 1;
        }

        /// <summary>
        /// Handles an option that no option table knows as an AVOption: of the codecs (into
        /// obj.codec_opts; "b:v" style specifiers and v/a/s prefixes allowed), of the formats
        /// (obj.format_opts), of the scaler (set on obj.sws_opts) or of the resampler
        /// (obj.swr_opts). Returns 0, or AVERROR_OPTION_NOT_FOUND when none knows it.
        /// </summary>
        public static int opt_default(OptionsContext optctx, string opt, string arg, BaseClass obj)
        {
            // An empty name or a missing obj is reported as an unknown option.
            if (string.IsNullOrEmpty(opt) || obj == null)
                return AVUtil.AVERROR_OPTION_NOT_FOUND();

            bool consumed = false;
            IntPtr o;
            int p = opt.IndexOf(':');
            // The codec lookup uses the name without its specifier ("b:v" looks up "b"), while the
            // format, scaler and resampler lookups use the name as given.
            string opt_stripped = p >= 0 ? opt.Substring(0, p) : opt;
            // The search runs over the classes themselves, including their child classes, so no
            // codec or format has to exist yet.
            int search = CMDUtils.AV_OPT_SEARCH_CHILDREN | CMDUtils.AV_OPT_SEARCH_FAKE_OBJ;

            IntPtr cc = avcodec_get_class();
            IntPtr fc = avformat_get_class();

            // Besides the plain name, a one-letter media prefix is tried: "vb" looks up "b". The
            // entry is stored under the key as typed, so its specifier or prefix is kept.
            if ((o = find_option(ref cc, opt_stripped, search)) != IntPtr.Zero ||
                ((opt[0] == 'v' || opt[0] == 'a' || opt[0] == 's') &&
                 (o = find_option(ref cc, opt.Substring(1), CMDUtils.AV_OPT_SEARCH_FAKE_OBJ)) != IntPtr.Zero))
            {
                AVUtil.av_dict_set(ref obj.codec_opts, opt, arg, dict_flags(o, arg));
                consumed = true;
            }
            // A name known to both the codecs and the formats is stored in both dictionaries.
            if ((o = find_option(ref fc, opt, search)) != IntPtr.Zero)
            {
                AVUtil.av_dict_set(ref obj.format_opts, opt, arg, dict_flags(o, arg));
                consumed = true;
            }
            IntPtr sc = sws_get_class();
            // The scaler is tried only when no codec or format took the option; its value is set
            // right away on obj.sws_opts, and a bad value is returned as an error.
            if (!consumed && find_option(ref sc, opt, search) != IntPtr.Zero)
            {
                CMDUtils.init_opts(obj);
                int ret = opt_set(obj.sws_opts, opt, arg, 0);
                if (ret < 0)
                {
                    Log.E(string.Format("Error setting option {0}.", opt));
                    return ret;
                }
                consumed = true;
            }
            IntPtr swr_class = swr_get_class();
            // The resampler is tried last, only for names nothing else took.
            if (!consumed && (o = find_option(ref swr_class, opt, search)) != IntPtr.Zero)
            {
                AVUtil.av_dict_set(ref obj.swr_opts, opt, arg, dict_flags(o, arg));
                consumed = true;
            }

            return consumed ? 0 : AVUtil.AVERROR_OPTION_NOT_FOUND();
        }

        /// <summary>
        /// av_opt_find, skipping the constants of named options (flags 0), as cmdutils' opt_find.
        /// </summary>
        private static IntPtr find_option(ref IntPtr cls, string name, int search_flags)
        {
            // The AVOption's flags are read after its two string pointers, its offset and type,
            // its 8-byte default and its min and max doubles.
            IntPtr o = opt_find(ref cls, name, null, 0, search_flags);
            /* AVOption: name, help, offset, type, default_val, min, max, flags */
            if (o != IntPtr.Zero && Marshal.ReadInt32(o, 2 * IntPtr.Size + 8 + 8 + 16) == 0)
                return IntPtr.Zero;
            return o;
        }

        /// <summary>
        /// Flag values starting with + or - are added to what was given before.
        /// </summary>
        private static int dict_flags(IntPtr o, string arg)
        {
            // The type follows the two string pointers and the offset. A value starting with '+'
            // or '-' for a flags option, such as "-flags +global_header", is appended to what was
            // given before.
            int type = Marshal.ReadInt32(o, 2 * IntPtr.Size + 4);
            return (type == AV_OPT_TYPE_FLAGS && !string.IsNullOrEmpty(arg) && (arg[0] == '-' || arg[0] == '+')) ? AV_DICT_APPEND : 0;
        }

        /// <summary>
        /// One dictionary per stream of s, with the codec options of opts that apply to that
        /// stream's decoder (for avformat_find_stream_info). Null when s has no streams.
        /// </summary>
        public static IntPtr[] setup_find_stream_info_opts(ref AVFormatContext s, IntPtr codec_opts)
        {
            // The caller owns the returned dictionaries and must free each of them, as
            // open_input_file does after probing.
            int nb = (int)s.nb_streams;
            if (nb == 0)
                return null;
            IntPtr[] streams = new IntPtr[nb];
            Marshal.Copy(s.streams, streams, 0, nb);
            IntPtr[] opts = new IntPtr[nb];
            for (int i = 0; i < nb; i++)
                opts[i] = CMDUtils.filter_codec_opts(codec_opts, CMDUtils.stream_codec_id(streams[i]), ref s, streams[i], IntPtr.Zero);
            return opts;
        }
    }
}
