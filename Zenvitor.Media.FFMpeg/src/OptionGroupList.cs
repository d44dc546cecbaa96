using System.Collections.Generic;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// All groups of one kind (cmdutils.h OptionGroupList), e.g. every input file.
    /// </summary>
    public class OptionGroupList
    {
        public OptionGroupDef group_def;

        public List<OptionGroup> groups = new List<OptionGroup>();
        public int nb_groups;
    }
}
