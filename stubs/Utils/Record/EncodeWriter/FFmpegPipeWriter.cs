// Part of the stand-in for the maker's Zenvitor.Utils.Record library (not available): the encoder
// that writes the recording. It hands raw BGRA frames to Debian's ffmpeg program through its
// standard input; ffmpeg writes the output file in the format of its extension.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace Zenvitor.Utils.Record.EncodeWriter
{
    internal sealed class FFmpegPipeWriter : IDisposable
    {
        readonly Process process;
        readonly Stream input;
        readonly Queue<string> errorLines = new Queue<string>();

        /// <param name="codec">ffmpeg encoder name; null leaves it to the output format.</param>
        /// <param name="bitrate">Video bitrate in kbit/s; 0 leaves it to the encoder.</param>
        public FFmpegPipeWriter(int width, int height, int frameRate, string codec, int bitrate, string outputFile)
        {
            var args = new List<string>
            {
                "-hide_banner", "-loglevel", "error", "-y",
                "-f", "rawvideo", "-pix_fmt", "bgra",
                "-s", width + "x" + height,
                "-r", frameRate.ToString(CultureInfo.InvariantCulture),
                "-i", "-", "-an"
            };
            if (codec != null)
            {
                args.Add("-c:v");
                args.Add(codec);
            }
            if (bitrate > 0)
            {
                args.Add("-b:v");
                args.Add(bitrate + "k");
            }
            if (codec == "libx264")
            {
                // Fast enough to keep up with the screen while it is being recorded.
                args.Add("-preset");
                args.Add("veryfast");
            }
            if (codec != "gif" && codec != "mjpeg")
            {
                args.Add("-pix_fmt");
                args.Add("yuv420p");
                // A key frame every second, so that the player can seek in the recording.
                args.Add("-g");
                args.Add(frameRate.ToString(CultureInfo.InvariantCulture));
            }
            args.Add(outputFile);

            var psi = new ProcessStartInfo("ffmpeg", JoinArguments(args))
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardError = true,
                CreateNoWindow = true
            };
            process = new Process { StartInfo = psi };
            process.ErrorDataReceived += (s, e) =>
            {
                if (e.Data == null) return;
                lock (errorLines)
                {
                    errorLines.Enqueue(e.Data);
                    while (errorLines.Count > 20) errorLines.Dequeue();
                }
            };
            process.Start();
            process.BeginErrorReadLine();
            input = process.StandardInput.BaseStream;
        }

        /// <summary>What ffmpeg printed on its error output (last lines).</summary>
        public string ErrorText
        {
            get { lock (errorLines) return string.Join("\n", errorLines); }
        }

        /// <summary>Writes one frame of width * height * 4 bytes; throws IOException if ffmpeg has gone.</summary>
        public void WriteFrame(byte[] frame)
        {
            input.Write(frame, 0, frame.Length);
        }

        /// <summary>Closes ffmpeg's input and waits for it to finish the file; true if it succeeded.</summary>
        public bool Finish()
        {
            try
            {
                input.Flush();
                input.Close();
            }
            catch (IOException)
            {
            }
            process.WaitForExit();
            return process.ExitCode == 0;
        }

        public void Dispose()
        {
            try
            {
                if (!process.HasExited)
                {
                    process.Kill();
                    process.WaitForExit();
                }
            }
            catch (InvalidOperationException)
            {
            }
            process.Dispose();
        }

        static string JoinArguments(IEnumerable<string> args)
        {
            var quoted = new List<string>();
            foreach (var a in args)
            {
                quoted.Add(a.IndexOfAny(new[] { ' ', '"', '\t' }) >= 0 ? "\"" + a.Replace("\"", "\\\"") + "\"" : a);
            }
            return string.Join(" ", quoted);
        }
    }
}
