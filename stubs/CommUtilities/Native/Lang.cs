// Stand-in for the maker's Zenvitor.CommUtilities library (not available): the Lang class of its
// Native namespace, written from its callers in the recorder (Get with one or three arguments, through
// "using Zenvitor.CommUtilities.Native;" and "using Lang = Zenvitor.CommUtilities.Native.Lang;").
// It gives the same texts as Zenvitor.CommUtilities.Lang, which reads the language files.
namespace Zenvitor.CommUtilities.Native
{
    public static class Lang
    {
        public static string Get(string key)
        {
            return Zenvitor.CommUtilities.Lang.Get(key);
        }

        /// <summary>The two flags mean what they mean for Zenvitor.CommUtilities.Lang.Get.</summary>
        public static string Get(string key, bool replaceNewLine, bool addColon)
        {
            return Zenvitor.CommUtilities.Lang.Get(key, replaceNewLine, addColon);
        }
    }
}
