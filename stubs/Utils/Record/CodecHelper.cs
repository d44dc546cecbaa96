// Stand-in for the CodecHelper type of the maker's Zenvitor.Utils.Record library (not available),
// written from its callers: remembers the encoder the user prefers for each output format, in a
// small file under the user's local application data.
using System;
using System.Collections.Generic;
using System.IO;

namespace Zenvitor.Utils.Record
{
    public static class CodecHelper
    {
        static readonly string storeFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Zenvitor", "PreferredCodecs.txt");

        static readonly object sync = new object();

        /// <summary>The preferred encoder of a format (any case), or "" if none was set (the options page compares it).</summary>
        public static string GetPreferredCodec(string format)
        {
            string codec;
            lock (sync)
            {
                return Load().TryGetValue(format.ToUpperInvariant(), out codec) ? codec : "";
            }
        }

        public static void SetPreferredCodec(string format, string codec)
        {
            lock (sync)
            {
                var all = Load();
                all[format.ToUpperInvariant()] = codec;
                Directory.CreateDirectory(Path.GetDirectoryName(storeFile));
                var lines = new List<string>();
                foreach (var kv in all)
                {
                    lines.Add(kv.Key + "=" + kv.Value);
                }
                File.WriteAllLines(storeFile, lines);
            }
        }

        static Dictionary<string, string> Load()
        {
            var all = new Dictionary<string, string>();
            if (File.Exists(storeFile))
            {
                foreach (var line in File.ReadAllLines(storeFile))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                    {
                        all[line.Substring(0, eq)] = line.Substring(eq + 1);
                    }
                }
            }
            return all;
        }
    }
}
