namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// The value kinds that CMDUtils.parse_number_or_die checks, with the OptionDef flag values.
    /// </summary>
    public static class OptionType
    {
        public const int OPT_INT = OptionDef.OPT_INT;
        public const int OPT_FLOAT = OptionDef.OPT_FLOAT;
        public const int OPT_INT64 = OptionDef.OPT_INT64;
        public const int OPT_DOUBLE = OptionDef.OPT_DOUBLE;
    }
}
