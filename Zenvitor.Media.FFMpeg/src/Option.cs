/*
 * Pairs an option definition with the key and value text it was given.
 */
namespace Zenvitor.Media.FFMpeg
{
    public struct Option
    {
        public OptionDef opt;
        public string key;
        public string val;
    }
}
