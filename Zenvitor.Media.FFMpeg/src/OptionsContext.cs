using System.Collections.Generic;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// The parsed options of the file being opened (ffmpeg_opt.h OptionsContext). Per-stream
    /// options are kept as (specifier, value) pairs and matched to each stream when it is created.
    /// Times are in AV_TIME_BASE (microseconds).
    /// </summary>
    public class OptionsContext
    {
        public OptionGroup g;

        /* input/output options */
        public long start_time = long.MinValue;
        public string format = null;

        public List<SpecifierOpt> codec_names = new List<SpecifierOpt>();
        public List<SpecifierOpt> audio_channels = new List<SpecifierOpt>();
        public List<SpecifierOpt> audio_sample_rate = new List<SpecifierOpt>();
        public List<SpecifierOpt> channel_layouts = new List<SpecifierOpt>();
        public List<SpecifierOpt> frame_rates = new List<SpecifierOpt>();
        public List<SpecifierOpt> frame_sizes = new List<SpecifierOpt>();
        public List<SpecifierOpt> frame_pix_fmts = new List<SpecifierOpt>();

        /* input options */
        public long input_ts_offset = 0;
        public int rate_emu = 0;
        public int accurate_seek = 1;

        /* output options */
        public List<StreamMap> stream_maps = new List<StreamMap>();
        public long recording_time = long.MaxValue;
        public ulong limit_filesize = ulong.MaxValue;
        public int shortest = 0;

        public int video_disable = 0;
        public int audio_disable = 0;
        public int subtitle_disable = 0;
        public int data_disable = 0;

        public List<SpecifierOpt> max_frames = new List<SpecifierOpt>();
        public List<SpecifierOpt> qscale = new List<SpecifierOpt>();
        public List<SpecifierOpt> forced_key_frames = new List<SpecifierOpt>();
        public List<SpecifierOpt> frame_aspect_ratios = new List<SpecifierOpt>();
        public List<SpecifierOpt> filters = new List<SpecifierOpt>();
    }
}
