// Stand-in for the RecVideo type of the maker's Zenvitor.Utils.Record library (not available),
// written from its callers: the video encoders offered for each output format. The names are those
// of the encoders of Debian's ffmpeg program, which the stand-in recording engine runs.
using System.Collections.Generic;

namespace Zenvitor.Utils.Record
{
    public static class RecVideo
    {
        static readonly Dictionary<string, string[]> codecs = new Dictionary<string, string[]>
        {
            { "mp4", new[] { "libx264", "mpeg4" } },
            { "mkv", new[] { "libx264", "mpeg4" } },
            { "mov", new[] { "libx264", "mpeg4" } },
            { "avi", new[] { "mpeg4", "mjpeg" } },
            { "flv", new[] { "flv" } },
            { "wmv", new[] { "wmv2" } },
            { "webm", new[] { "libvpx" } },
            { "gif", new[] { "gif" } }
        };

        /// <summary>Encoders for a format given in lower case (e.g. "mp4"), the default first; empty if none is known.</summary>
        public static string[] GetVideoCodecs(string format)
        {
            string[] list;
            return format != null && codecs.TryGetValue(format.ToLowerInvariant(), out list) ? (string[])list.Clone() : new string[0];
        }
    }
}
