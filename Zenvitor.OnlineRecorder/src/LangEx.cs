namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Texts for the newer windows: like Lang.Get, with the "[#NewLine#]" marks the texts carry
    /// turned into line breaks, so a text can be shown as it is.
    /// </summary>
    public static class LangEx
    {
        public static string Get(string key)
        {
            return Lang.Get(key, true, false);
        }
    }
}
