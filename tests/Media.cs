using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;

// FFmpeg, SDL and the forms share process-wide state, as in the program: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Zenvitor.Tests
{
    /// <summary>Makes test media with Debian's ffmpeg program and reads results back with ffprobe.</summary>
    public static class Media
    {
        public static readonly string Dir = Path.Combine(Path.GetTempPath(), "zenvitor-tests-" + Process.GetCurrentProcess().Id);

        public static string Run(string program, string args)
        {
            var psi = new ProcessStartInfo(program, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0) throw new InvalidOperationException(program + " " + args + " failed");
                return output.Trim();
            }
        }

        /// <summary>A clip of the test pattern with a sine tone, made once per name.</summary>
        public static string Clip(string name = "clip.mp4", string size = "320x240", int seconds = 3, bool audio = true)
        {
            Directory.CreateDirectory(Dir);
            string path = Path.Combine(Dir, name);
            if (!File.Exists(path))
                Run("ffmpeg", "-v error -y -f lavfi -i testsrc=size=" + size + ":rate=25" + (audio ? " -f lavfi -i sine" : "") +
                    " -t " + seconds + " -pix_fmt yuv420p \"" + path + "\"");
            return path;
        }

        public static string Out(string name)
        {
            Directory.CreateDirectory(Dir);
            string path = Path.Combine(Dir, name);
            File.Delete(path);
            return path;
        }

        /// <summary>The first video stream's width and height, and the file's duration in seconds.</summary>
        public static (int width, int height, double duration) Probe(string path)
        {
            string[] v = Run("ffprobe", "-v error -select_streams v:0 -show_entries stream=width,height -of csv=p=0 \"" + path + "\"").Split(',');
            string d = Run("ffprobe", "-v error -show_entries format=duration -of csv=p=0 \"" + path + "\"");
            return (int.Parse(v[0]), int.Parse(v[1]), double.Parse(d, CultureInfo.InvariantCulture));
        }

        /// <summary>The frame at the given second of a video, as a bitmap (extracted with ffmpeg).</summary>
        public static Bitmap Frame(string video, double seconds)
        {
            string png = Path.Combine(Dir, "frame-" + Guid.NewGuid().ToString("N") + ".png");
            Run("ffmpeg", "-v error -y -ss " + seconds.ToString(CultureInfo.InvariantCulture) + " -i \"" + video + "\" -frames:v 1 \"" + png + "\"");
            using (var b = new Bitmap(png))
                return new Bitmap(b);
        }

        public static string Streams(string path)
        {
            return Run("ffprobe", "-v error -show_entries stream=codec_type -of csv=p=0 \"" + path + "\"").Replace("\n", ",");
        }
    }
}
