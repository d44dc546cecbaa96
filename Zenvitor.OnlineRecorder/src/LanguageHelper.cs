using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using log4net;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Switches the interface language. The language is AppConfig.AppLanguage; switching sets
    /// the UI culture of every thread to its code (Lang reads the texts of that culture) and then
    /// raises LanguageChanged, on which the windows set their texts again.
    /// </summary>
    public static class LanguageHelper
    {
        private static ILog log = LogManager.GetLogger(typeof(LanguageHelper));

        /// <summary>
        /// The language names AppConfig.AppLanguage takes, in menu order.
        /// </summary>
        private static readonly string[] languageNames =
        {
            "English", "ChineseSimplified", "ChineseTraditional", "Czech", "Danish", "Dutch",
            "Finnish", "French", "German", "Greek", "Hungarian", "Italian", "Japanese",
            "Norwegian", "Polish", "Portuguese", "PortugueseBrazil", "Spanish", "Swedish", "Turkish"
        };

        /// <summary>
        /// Raised (on the thread that switched) after the language has changed.
        /// </summary>
        public static event Action LanguageChanged = delegate { };

        /// <summary>
        /// Sets the UI culture to the configured language, without raising LanguageChanged (the
        /// windows read their texts when they are built). Called once at startup.
        /// </summary>
        public static void ApplyConfiguredLanguage()
        {
            SetCulture(Lang.GetLangCode(AppConfig.AppLanguage));
        }

        /// <summary>
        /// Switches to a language (a name as AppConfig.AppLanguage takes it); nothing happens
        /// when it is the current one.
        /// </summary>
        public static void ChangeLanguage(string languageName)
        {
            if (string.IsNullOrEmpty(languageName) || languageName == AppConfig.AppLanguage)
            {
                return;
            }

            log.InfoFormat("Language changed to {0}.", languageName);
            AppConfig.AppLanguage = languageName;
            SetCulture(Lang.GetLangCode(languageName));
            LanguageChanged();
        }

        /// <summary>
        /// Fills a menu with one item for each language the program has texts for (a language
        /// file beside the program), the current one checked; clicking an item switches to it.
        /// </summary>
        public static void LoadUILangItems(ToolStripMenuItem menu)
        {
            menu.DropDownItems.Clear();
            string langDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages");

            foreach (string name in languageNames)
            {
                string code = Lang.GetLangCode(name);
                if (!File.Exists(Path.Combine(langDir, code + ".lang")))
                {
                    continue;
                }

                var item = new ToolStripMenuItem(GetDisplayName(code))
                {
                    Tag = name,
                    Checked = name == AppConfig.AppLanguage
                };
                item.Click += (s, e) => ChangeLanguage((string)((ToolStripMenuItem)s).Tag);
                menu.DropDownItems.Add(item);
            }

            // The check follows the language, also when it is switched from elsewhere.
            menu.DropDownOpening += (s, e) =>
            {
                foreach (ToolStripItem item in menu.DropDownItems)
                {
                    var langItem = item as ToolStripMenuItem;
                    if (langItem != null)
                    {
                        langItem.Checked = (langItem.Tag as string) == AppConfig.AppLanguage;
                    }
                }
            };
        }

        /// <summary>
        /// The language's own name, e.g. "Deutsch"; the code if the system does not know it.
        /// </summary>
        private static string GetDisplayName(string code)
        {
            try
            {
                var culture = new CultureInfo(code);
                string name = culture.NativeName;
                return string.IsNullOrEmpty(name) ? code : char.ToUpper(name[0]) + name.Substring(1);
            }
            catch (CultureNotFoundException)
            {
                return code;
            }
        }

        private static void SetCulture(string code)
        {
            try
            {
                var culture = new CultureInfo(code);
                CultureInfo.DefaultThreadCurrentUICulture = culture;
                Thread.CurrentThread.CurrentUICulture = culture;
            }
            catch (CultureNotFoundException ex)
            {
                log.WarnFormat("Unknown language code {0}: {1}.", code, ex.Message);
            }
        }
    }
}
