// Stand-in for the maker's Zenvitor.CommUtilities library (not available): its Lang class, written
// from its callers in the recorder (Get with one or three arguments, GetLangCode). It reads the
// program's language files:
//   <folder of the program>/Languages/<code>.lang   (e.g. Languages/en.lang, Languages/zh-CN.lang)
//   UTF-8 (a BOM is allowed), one "Key=Value" a line, split at the first '='; key and value are
//   trimmed; blank lines and lines starting with '#' or ';' are skipped. A line break inside a
//   text is written as the mark "[#NewLine#]" (as the texts carry it; callers replace it).
// The language is CultureInfo.CurrentUICulture (to switch every thread, set
// CultureInfo.DefaultThreadCurrentUICulture, e.g. to new CultureInfo(GetLangCode("German"))): its
// full name is tried first (zh-CN), then its two-letter name (zh), then "en". A key missing from that file is looked up in en.lang, and a key
// found nowhere comes back as the key itself (callers use the text at once, e.g. .Replace(...)).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using log4net;

namespace Zenvitor.CommUtilities
{
    public static class Lang
    {
        const string FolderName = "Languages";
        const string FileExtension = ".lang";
        const string DefaultCode = "en";
        const string NewLineMark = "[#NewLine#]";

        static readonly ILog log = LogManager.GetLogger(typeof(Lang));
        static readonly object sync = new object();
        static readonly Dictionary<string, Dictionary<string, string>> tables =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public static string Get(string key)
        {
            return Get(key, false, false);
        }

        /// <summary>
        /// replaceNewLine turns the "[#NewLine#]" marks the texts carry into line breaks;
        /// addColon appends a colon (label form). Every caller passes false for both.
        /// </summary>
        public static string Get(string key, bool replaceNewLine, bool addColon)
        {
            if (string.IsNullOrEmpty(key)) return "";

            string text;
            if (!Find(CurrentTable(), key, out text) && !Find(Table(DefaultCode), key, out text))
            {
                text = key;
            }

            if (replaceNewLine) text = text.Replace(NewLineMark, "\n");
            if (addColon) text += ":";
            return text;
        }

        /// <summary>
        /// The code of a language named as the program's configuration names it ("English",
        /// "ChineseSimplified", ...); it is also the name of that language's file. An unknown or
        /// empty name gives "en".
        /// </summary>
        public static string GetLangCode(string languageName)
        {
            switch (languageName)
            {
                case "ChineseSimplified": return "zh-CN";
                case "ChineseTraditional": return "zh-TW";
                case "Czech": return "cs";
                case "Danish": return "da";
                case "Dutch": return "nl";
                case "Finnish": return "fi";
                case "French": return "fr";
                case "German": return "de";
                case "Greek": return "el";
                case "Hungarian": return "hu";
                case "Italian": return "it";
                case "Japanese": return "ja";
                case "Norwegian": return "no";
                case "Polish": return "pl";
                case "Portuguese": return "pt";
                case "PortugueseBrazil": return "pt-BR";
                case "Spanish": return "es";
                case "Swedish": return "sv";
                case "Turkish": return "tr";
                case "English":
                default:
                    return DefaultCode;
            }
        }

        static bool Find(Dictionary<string, string> table, string key, out string text)
        {
            text = null;
            return table != null && table.TryGetValue(key, out text);
        }

        static Dictionary<string, string> CurrentTable()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            return Table(culture.Name) ?? Table(culture.TwoLetterISOLanguageName) ?? Table(DefaultCode);
        }

        /// <summary>The texts of one language file, read once; null when there is no such file.</summary>
        static Dictionary<string, string> Table(string code)
        {
            if (string.IsNullOrEmpty(code)) return null;

            lock (sync)
            {
                Dictionary<string, string> table;
                if (tables.TryGetValue(code, out table)) return table;

                table = Read(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FolderName, code + FileExtension));
                tables[code] = table;
                return table;
            }
        }

        static Dictionary<string, string> Read(string path)
        {
            if (!File.Exists(path)) return null;

            var table = new Dictionary<string, string>(StringComparer.Ordinal);
            try
            {
                foreach (string rawLine in File.ReadAllLines(path, Encoding.UTF8))
                {
                    string line = rawLine.Trim();
                    if (line.Length == 0 || line[0] == '#' || line[0] == ';') continue;

                    int at = line.IndexOf('=');
                    if (at <= 0) continue;

                    string key = line.Substring(0, at).Trim();
                    if (key.Length > 0) table[key] = line.Substring(at + 1).Trim();
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Error in reading language file {0}: {1}", path, ex.Message);
            }
            return table;
        }
    }
}
