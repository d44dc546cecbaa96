/*
 * Holds option parsing state (global options, group lists counted by nb_groups, and the current
 * group), plus the output/input group and text-move enums.
 */
namespace Zenvitor.Media.FFMpeg
{
    public struct OptionParseContext
    {
        public OptionGroup global_opts;
        public OptionGroupList[] groups;
        public int nb_groups;

        /* parsing state */
        public OptionGroup cur_group;
    }

    public enum OptGroup
    {
        GROUP_OUTFILE = 0,
        GROUP_INFILE
    }

    public enum DrawTextMoveType
    {
        none = 0,
        left,
        right,
        up,
        down
    }
}
