using System;
using System.Collections.Generic;
using log4net;
using Newtonsoft.Json.Linq;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Reads what a caller tells the program: the command line, or the launcher's answer to the
    /// handshake. Both name the same values:
    /// <list type="bullet">
    /// <item>LauncherHandle: the launcher's window handle (decimal);</item>
    /// <item>RecPreferedType: "Fullscreen" to record the whole screen;</item>
    /// <item>RecPreferedRegion: the region to record, "x,y,width,height";</item>
    /// <item>RecAutoRecord: "true" to start recording at once;</item>
    /// <item>VideoEditorType, VideoEditorPath, VideoEditorRecorderName (command line only): the
    /// video editor that started the recorder (see Program).</item>
    /// </list>
    /// On the command line each value is one argument "-Name=Value" (or "/Name=Value"); in the
    /// handshake they are the members of "V": {"K":"ResponseHandshaked","V":{"RecAutoRecord":true}}.
    /// </summary>
    public static class ArgumentHelper
    {
        private static ILog log = LogManager.GetLogger(typeof(ArgumentHelper));

        /// <summary>
        /// The values of a command line by name (names without regard to case); arguments of
        /// another form are skipped.
        /// </summary>
        public static Dictionary<string, string> ParseCommandLine(string[] args)
        {
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string arg in args ?? new string[0])
            {
                if (string.IsNullOrEmpty(arg) || (arg[0] != '-' && arg[0] != '/'))
                {
                    log.WarnFormat("Unknown argument: {0}.", arg);
                    continue;
                }

                string body = arg.TrimStart('-', '/');
                int sep = body.IndexOf('=');
                string name = sep < 0 ? body : body.Substring(0, sep);
                // "-RecAutoRecord" alone means true.
                string value = sep < 0 ? "true" : body.Substring(sep + 1).Trim('"');
                values[name.Trim()] = value;
            }

            ApplySettings(values);
            return values;
        }

        /// <summary>
        /// Takes the values of the launcher's handshake answer into the settings of this run.
        /// </summary>
        public static void ParseHandshakedArgs(string jsonArgs)
        {
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                var v = JObject.Parse(jsonArgs)["V"] as JObject;
                if (v == null)
                {
                    return;
                }

                foreach (var property in v.Properties())
                {
                    values[property.Name] = property.Value.Type == JTokenType.Boolean
                        ? property.Value.ToString().ToLowerInvariant()
                        : property.Value.ToString();
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Error in parsing handshaked args, {0}.", ex.Message);
                return;
            }

            ApplySettings(values);
        }

        private static void ApplySettings(Dictionary<string, string> values)
        {
            string value;
            if (values.TryGetValue("LauncherHandle", out value))
            {
                AppConfig.LauncherHandle = value;
            }
            if (values.TryGetValue("RecPreferedType", out value))
            {
                AppConfig.RecPreferedType = value;
            }
            if (values.TryGetValue("RecPreferedRegion", out value))
            {
                AppConfig.RecPreferedRegion = value;
            }
            if (values.TryGetValue("RecAutoRecord", out value))
            {
                AppConfig.RecAutoRecord = string.Equals(value, "true", StringComparison.OrdinalIgnoreCase) || value == "1";
            }
        }
    }
}
