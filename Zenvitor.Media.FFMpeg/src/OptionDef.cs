namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// One command line option (cmdutils.h OptionDef). u holds either a handler (func_arg), the
    /// name of the field it sets (off) or the value it stands for (dst_ptr); flags say which.
    /// </summary>
    public class OptionDef
    {
        public const int HAS_ARG = 0x0001;
        public const int OPT_BOOL = 0x0002;
        public const int OPT_EXPERT = 0x0004;
        public const int OPT_STRING = 0x0008;
        public const int OPT_VIDEO = 0x0010;
        public const int OPT_AUDIO = 0x0020;
        public const int OPT_INT = 0x0080;
        public const int OPT_FLOAT = 0x0100;
        public const int OPT_SUBTITLE = 0x0200;
        public const int OPT_INT64 = 0x0400;
        public const int OPT_EXIT = 0x0800;
        public const int OPT_DATA = 0x1000;
        /// <summary>
        /// The option is per-file (currently ffmpeg-only); implied by OPT_OFFSET or OPT_SPEC.
        /// </summary>
        public const int OPT_PERFILE = 0x2000;
        public const int OPT_OFFSET = 0x4000;
        public const int OPT_SPEC = 0x8000;
        public const int OPT_TIME = 0x10000;
        public const int OPT_DOUBLE = 0x20000;
        public const int OPT_INPUT = 0x40000;
        public const int OPT_OUTPUT = 0x80000;

        public string name;
        public int flags;
        public UStruct1 u;
        public string help;
        public string argname;
    }
}
