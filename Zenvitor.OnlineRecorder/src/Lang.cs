namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// The texts of the interface in the current language, from Zenvitor.CommUtilities.Lang. Files
    /// that import both Zenvitor.CommUtilities and Zenvitor.CommUtilities.Native (each has a Lang)
    /// reach this one, as the program's own namespace comes first.
    /// </summary>
    public static class Lang
    {
        public static string Get(string key)
        {
            return Zenvitor.CommUtilities.Lang.Get(key);
        }

        public static string Get(string key, bool replaceNewLine, bool addColon)
        {
            return Zenvitor.CommUtilities.Lang.Get(key, replaceNewLine, addColon);
        }

        /// <summary>
        /// The code ("en", "de", ...) of a language named as AppConfig.AppLanguage names it.
        /// </summary>
        public static string GetLangCode(string languageName)
        {
            return Zenvitor.CommUtilities.Lang.GetLangCode(languageName);
        }
    }
}
