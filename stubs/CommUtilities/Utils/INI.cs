// Stand-in for the maker's Zenvitor.CommUtilities library (not available): the INI class of its
// Utils namespace, written from its caller in the recorder (Ini.cs: GetINI(section, key, default,
// path) and WriteINI(section, key, value, path)). It reads and writes the INI file itself, the way
// Windows' private profile functions do: "[Section]" headers and "Key=Value" lines, names matched
// without regard to case, values trimmed (one pair of enclosing quotes dropped), lines starting
// with ';' are comments. The file is UTF-8.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using log4net;

namespace Zenvitor.CommUtilities.Utils
{
    public static class INI
    {
        static readonly ILog log = LogManager.GetLogger(typeof(INI));
        static readonly object sync = new object();

        /// <summary>The value of the key in the section, or defaultValue when the file, section or key is missing.</summary>
        public static string GetINI(string section, string keyName, string defaultValue, string filePath)
        {
            if (string.IsNullOrEmpty(section) || string.IsNullOrEmpty(keyName) || string.IsNullOrEmpty(filePath))
                return defaultValue;

            lock (sync)
            {
                List<string> lines = ReadLines(filePath);
                int start, end;
                if (lines == null || !FindSection(lines, section, out start, out end)) return defaultValue;

                for (int i = start; i < end; i++)
                {
                    string value;
                    if (IsKeyLine(lines[i], keyName, out value)) return Unquote(value.Trim());
                }
                return defaultValue;
            }
        }

        /// <summary>
        /// Sets the key in the section, adding the section and the key as needed; a null value
        /// removes the key.
        /// </summary>
        public static void WriteINI(string section, string keyName, string value, string filePath)
        {
            if (string.IsNullOrEmpty(section) || string.IsNullOrEmpty(keyName) || string.IsNullOrEmpty(filePath))
                return;

            lock (sync)
            {
                try
                {
                    List<string> lines = ReadLines(filePath) ?? new List<string>();
                    string newLine = value == null ? null : keyName + "=" + value;

                    int start, end;
                    if (!FindSection(lines, section, out start, out end))
                    {
                        if (newLine == null) return;
                        lines.Add("[" + section + "]");
                        lines.Add(newLine);
                    }
                    else
                    {
                        int found = -1, lastKey = start - 1;
                        for (int i = start; i < end; i++)
                        {
                            string old;
                            if (IsKeyLine(lines[i], keyName, out old)) { found = i; break; }
                            if (lines[i].Trim().Length > 0) lastKey = i;
                        }

                        if (found >= 0)
                        {
                            if (newLine == null) lines.RemoveAt(found);
                            else lines[found] = newLine;
                        }
                        else if (newLine != null)
                        {
                            lines.Insert(lastKey + 1, newLine);
                        }
                    }

                    string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
                    if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
                    File.WriteAllLines(filePath, lines, new UTF8Encoding(false));
                }
                catch (Exception ex)
                {
                    log.ErrorFormat("Error in writing {0} [{1}] {2}: {3}", filePath, section, keyName, ex.Message);
                }
            }
        }

        static List<string> ReadLines(string filePath)
        {
            try
            {
                return File.Exists(filePath) ? new List<string>(File.ReadAllLines(filePath, Encoding.UTF8)) : null;
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Error in reading {0}: {1}", filePath, ex.Message);
                return null;
            }
        }

        /// <summary>start: first line after the header; end: the next header or the end of the file.</summary>
        static bool FindSection(List<string> lines, string section, out int start, out int end)
        {
            start = end = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string name;
                if (!IsHeader(lines[i], out name)) continue;

                if (start >= 0) { end = i; return true; }
                if (string.Equals(name, section.Trim(), StringComparison.OrdinalIgnoreCase)) start = i + 1;
            }
            if (start < 0) return false;
            end = lines.Count;
            return true;
        }

        static bool IsHeader(string line, out string name)
        {
            name = null;
            string s = line.Trim();
            if (s.Length < 2 || s[0] != '[') return false;
            int close = s.IndexOf(']');
            if (close < 0) return false;
            name = s.Substring(1, close - 1).Trim();
            return true;
        }

        static bool IsKeyLine(string line, string keyName, out string value)
        {
            value = null;
            string s = line.TrimStart();
            if (s.Length == 0 || s[0] == ';') return false;
            int at = s.IndexOf('=');
            if (at < 0 || !string.Equals(s.Substring(0, at).Trim(), keyName.Trim(), StringComparison.OrdinalIgnoreCase))
                return false;
            value = s.Substring(at + 1);
            return true;
        }

        static string Unquote(string value)
        {
            if (value.Length >= 2 && (value[0] == '"' || value[0] == '\'') && value[value.Length - 1] == value[0])
                return value.Substring(1, value.Length - 2);
            return value;
        }
    }
}
