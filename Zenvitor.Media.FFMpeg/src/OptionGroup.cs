using System;
using System.Collections.Generic;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// The options of one input or output file, or the global options (cmdutils.h OptionGroup).
    /// The dictionaries hold the AVOptions (codec, format, scaler, resampler) given for the file.
    /// </summary>
    public class OptionGroup
    {
        public OptionGroupDef group_def;
        public string arg;

        public List<Option> opts = new List<Option>();
        public int nb_opts;

        public IntPtr codec_opts = IntPtr.Zero;
        public IntPtr format_opts = IntPtr.Zero;
        public IntPtr resample_opts = IntPtr.Zero;
        public IntPtr sws_opts = IntPtr.Zero;
        public IntPtr swr_opts = IntPtr.Zero;
    }
}
