/*
 * Reads and writes typed settings in one INI file named by the shared static IniFilePath, which
 * must be set before any Get or Write. Each getter fetches text through the INI helper and
 * converts it, returning the caller's default when the text is empty or fails to parse. Each
 * writer stores text that its matching getter parses back.
 */
using System;
using System.Windows.Forms;
using Zenvitor.CommUtilities.Utils;

namespace Zenvitor.OnlineRecorder
{
    class Ini
    {
        public static string IniFilePath { get; set; }

        #region Read

        public static string Get(string section, string keyName, string defaultValue)
        {
            // A whitespace-only value trims to "" and so also yields defaultValue.
            string str = INI.GetINI(section, keyName, defaultValue, IniFilePath).Trim();
            if (!string.IsNullOrEmpty(str)) return str;
            else return defaultValue;
        }

        public static int Get(string section, string keyName, int defaultValue)
        {
            int value = 0;
            string str = INI.GetINI(section, keyName, defaultValue.ToString(), IniFilePath);
            if (int.TryParse(str, out value)) return value;
            else return defaultValue;
        }

        public static float Get(string section, string keyName, float defaultValue)
        {
            float value = 0;
            string str = INI.GetINI(section, keyName, defaultValue.ToString(), IniFilePath);
            // ToString and TryParse both follow the current culture, so a value written under
            // another decimal separator may fail to parse and fall back to the default.
            if (float.TryParse(str, out value)) return value;
            else return defaultValue;
        }

        public static bool Get(string section, string keyName, bool defaultValue)
        {
            string str = INI.GetINI(section, keyName, defaultValue.ToString(), IniFilePath).ToLower().Trim();
            // Only "true" in any letter case counts as true; any other non-empty text, such as
            // "yes" or "1", gives false.
            if (!string.IsNullOrEmpty(str)) return str == "true";
            else return defaultValue;
        }

        public static System.Drawing.Color Get(string section, string keyName, System.Drawing.Color defaultValue)
        {
            string str = INI.GetINI(section, keyName, "", IniFilePath).Trim();
            if (string.IsNullOrEmpty(str)) return defaultValue;
            int argb = 0;
            if (int.TryParse(str, out argb)) return System.Drawing.Color.FromArgb(argb);
            else return defaultValue;
        }

        #endregion

        #region Write

        public static void Write(string section, string keyName, string strValue)
        {
            INI.WriteINI(section, keyName, strValue, IniFilePath);
        }

        public static void Write(string section, string keyName, bool boolValue)
        {
            INI.WriteINI(section, keyName, boolValue.ToString(), IniFilePath);
        }

        public static void Write(string section, string keyName, int intValue)
        {
            INI.WriteINI(section, keyName, intValue.ToString(), IniFilePath);
        }

        public static void Write(string section, string keyName, float floatValue)
        {
            INI.WriteINI(section, keyName, floatValue.ToString(), IniFilePath);
        }

        public static void Write(string section, string keyName, System.Drawing.Color colValue)
        {
            // Stored as the signed ARGB integer (opaque red becomes -65536), which the Color
            // getter reads back through FromArgb.
            INI.WriteINI(section, keyName, colValue.ToArgb().ToString(), IniFilePath);
        }
        #endregion
    }
}
