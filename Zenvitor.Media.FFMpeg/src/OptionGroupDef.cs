namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// A kind of option group (cmdutils.h OptionGroupDef): output files end at a plain argument
    /// (sep null), input files at "-i".
    /// </summary>
    public class OptionGroupDef
    {
        public string name;
        public string sep;
        public int flags;
    }
}
