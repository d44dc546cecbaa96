/*
 * Runs CommonClass, VideoConvert and VideoPlayClass on clips that ffmpeg makes, and judges the
 * results with ffmpeg, ffprobe and screen captures rather than with the library under test. Make
 * caches generated inputs by name, while Frame and Frequency pipe ffmpeg's output straight into
 * memory. Pictures are compared through Difference, a mean channel gap from 0 to 255, so every
 * check is a tolerance: near 0 for the same picture, far above it for a different one. The
 * conversion tests call ResourceCleanupRegister and then VideoConvertInit on one VideoConvert,
 * after the task has been filled by CheckInputMedia or a Set... call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zenvitor.Media.FFMpeg;

namespace Zenvitor.Tests
{
    /// <summary>
    /// Zenvitor.Media.FFMpeg's jobs on real media: play, video to GIF, capture a picture, join,
    /// pictures to video and 3D.
    /// </summary>
    public class MediaJobTests
    {
        /// <summary>
        /// The constructor runs before each fact, so InitFFMpegDll must succeed before any job
        /// starts.
        /// </summary>
        public MediaJobTests()
        {
            Assert.Equal(0, CommonClass.InitFFMpegDll());
        }

        [Fact]
        public void APlayerInAPictureBoxShowsTheVideoAndFollowsPauseStepSeekVolumeAndStop()
        {
            // A keyframe a second, so that a seek lands near its target.
            string clip = Make("keyed.mp4", "-f lavfi -i testsrc=size=320x240:rate=25 -f lavfi -i sine -t 8 -g 25 -pix_fmt yuv420p");
            // The disk audio driver writes what SDL plays into this file; Media.Out deletes any
            // earlier copy, so its length counts only this test's sound.
            string sound = Media.Out("player-sound.raw");
            var player = new VideoPlayClass();
            double time = -1;
            bool closed = false;
            // The handlers only record the latest play time and whether the player closed; the
            // asserts below poll these two values.
            player.VideoPlayProgressEvent += (d, e) => time = d.currentTime;
            player.PlayerCloseEvent += (s, e) => closed = true;
            // The form is made and shown through ProgramHost.Ui; TopMost and a fixed location keep
            // it on screen, because Grab copies pixels from the screen.
            var (form, box) = ProgramHost.Ui(() =>
            {
                var f = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(600, 300), ClientSize = new Size(480, 360), TopMost = true };
                var b = new PictureBox { Dock = DockStyle.Fill, BackColor = Color.DarkBlue };
                f.Controls.Add(b);
                f.Show();
                return (f, b);
            });
            // SDL's disk driver writes what is played into a file; SDL reads the driver when it
            // starts its sound, so the sound part is restarted around this test.
            string driver = Environment.GetEnvironmentVariable("SDL_AUDIODRIVER");
            // The audio subsystem is shut down before the variables change, so that it reads them
            // when it starts again for this player.
            SDL_QuitSubSystem(SDL_INIT_AUDIO);
            Environment.SetEnvironmentVariable("SDL_AUDIODRIVER", "disk");
            Environment.SetEnvironmentVariable("SDL_DISKAUDIOFILE", sound);
            try
            {
                // A task whose file is missing fails and leaves the player free for the next file.
                Assert.Equal(0, player.Open(box, new ConvertTask { in_file = Media.Out("missing.mp4") }));
                ProgramHost.Assert(() => closed);
                Assert.Equal(VideoPlayClass.PlayState.PlayFailed, player.PPlayState);
                closed = false;

                Assert.Equal(0, ProgramHost.Ui(() => player.Open(box, clip)));
                player.audio_volume(100);
                // Playback must pass 1 s before pausing, so the paused picture is a frame of the
                // clip and not the empty box.
                ProgramHost.Assert(() => time > 1);

                Assert.Equal(0, player.Pause());
                Thread.Sleep(500);
                double held = time;
                Bitmap shown = Grab(box);
                Thread.Sleep(700);
                // While paused for 700 ms the reported time must not move at all, and the screen
                // must stay within 0.05 of the first grab.
                Assert.Equal(held, time);
                Assert.InRange(Difference(Grab(box), shown), 0, 0.05);
                // The paused picture must match ffmpeg's own frame at the held time within 15.
                Assert.InRange(Difference(shown, Frame(clip, held, shown.Size)), 0, 15);
                using (var background = new Bitmap(1, 1))
                {
                    background.SetPixel(0, 0, box.BackColor);
                    // A 1x1 bitmap of the box's colour is stretched over the grab; a gap of at
                    // least 60 proves the picture is not the bare dark-blue box.
                    Assert.InRange(Difference(shown, background), 60, 255);
                }
                player.step_to_next_frame();
                Thread.Sleep(500);
                // One frame step must change the screen by more than 0.05, the same bound that
                // counted as unchanged above.
                Assert.InRange(Difference(Grab(box), shown), 0.05, 255);
                // Seeks while paused show the picture sought to (2 s and 6 s are key frames).
                foreach (double at in new[] { 0.25, 0.75, 0.25, 0.75 })
                {
                    // Seek_Bar takes a fraction of the 8 s clip: 0.25 goes to 2 s and 0.75 to 6 s,
                    // and alternating them proves each seek redraws.
                    player.Seek_Bar(at);
                    Thread.Sleep(500);
                    Assert.InRange(Difference(Grab(box), Frame(clip, at * 8, shown.Size)), 0, 15);
                }

                Assert.Equal(0, player.Play());
                ProgramHost.Assert(() => time > held + 0.5);
                // Half of 8 s is 4 s, so the time must land in [4, 5) once playing again.
                player.Seek_Bar(0.5);
                ProgramHost.Assert(() => time >= 4 && time < 5);
                // A step of 2 s lands on the key frame after its target, short of the end.
                player.forward_backward_video(2);
                ProgramHost.Assert(() => time >= 5.9);
                Thread.Sleep(200);
                // The 200 ms wait shows the time stays below 7.9 and does not run on towards the
                // end of the 8 s clip.
                Assert.InRange(time, 5.9, 7.9);

                player.audio_volume(0);
                // The file's length when the volume goes to 0 divides the recording into a loud
                // part and the silent part that should follow.
                long loud = new FileInfo(sound).Length;
                Thread.Sleep(1000);
                ProgramHost.Ui(() => player.Stop());
                ProgramHost.Assert(() => closed);
                Assert.Equal(VideoPlayClass.PlayState.Stopped, player.PPlayState);

                // Sound until the volume went to 0 (what was mixed before may still be written
                // after it), silence for the second after.
                byte[] played = File.ReadAllBytes(sound);
                Assert.InRange(Array.FindIndex(played, x => x != 0), 0, loud);
                // The last non-zero byte may fall up to 16384 bytes past that mark, for sound
                // mixed before the volume change.
                Assert.InRange(Array.FindLastIndex(played, x => x != 0), 0, loud + 16384);
                // More than 32768 bytes must follow the mark, so silence was really written during
                // the last second.
                Assert.True(played.Length > loud + 32768);
            }
            finally
            {
                // Stop is called only when the player has not closed, then the audio subsystem is
                // shut down again and the driver variable put back, so later tests get the earlier
                // driver.
                if (!closed)
                    ProgramHost.Ui(() => player.Stop());
                SDL_QuitSubSystem(SDL_INIT_AUDIO);
                Environment.SetEnvironmentVariable("SDL_AUDIODRIVER", driver);
                ProgramHost.Ui(() => form.Close());
            }
        }

        [Fact]
        public void VideoToGifWritesTheAskedSizeAndClip()
        {
            string clip = HueClip();
            string gif = Media.Out("clip.gif");
            // A single ClipTime in microseconds asks for 1.5 s starting at 1 s, scaled to 160x120.
            var info = new InfoVideoToGIF(clip, gif, 0, CommonClass.GetMediaDuration(clip), 160, 120, 10,
                new List<ClipTime> { new ClipTime { start_time = 1000000, clip_duration = 1500000 } });

            Assert.Equal(0, CommonClass.VideoToGIF(info, new VideoConvert()));

            var (width, height, duration) = Media.Probe(gif);
            Assert.Equal((160, 120), (width, height));
            // The GIF must last about the asked 1.5 s.
            Assert.InRange(duration, 1.4, 1.8);
            using (var first = new Bitmap(gif))
                Assert.True(Difference(first, Frame(clip, 1.0, first.Size)) < Difference(first, Frame(clip, 0.2, first.Size)) / 3);
        }

        [Fact]
        public void CapturePictureWritesTheFrameAtThatTime()
        {
            string clip = HueClip();
            string picture = Media.Out("captured.png");

            // 1200000 µs asks for the frame at 1.2 s.
            Assert.Equal(0, CommonClass.CapturePicture(clip, picture, 1200000));

            using (var captured = new Bitmap(picture))
            {
                Assert.InRange(Difference(captured, Frame(clip, 1.2, captured.Size)), 0, 2);
                // The frame at 0.4 s has a different hue, so a gap of at least 10 shows the
                // capture is not just any frame.
                Assert.InRange(Difference(captured, Frame(clip, 0.4, captured.Size)), 10, 255);
            }
        }

        [Fact]
        public void JoinedClipsLastTheirSumAndAnAudioFileGoesUnderAVideo()
        {
            // The 3 s clip and the 2 s clip joined should last 5 s.
            string first = Media.Clip(), second = Make("two.mp4", "-f lavfi -i testsrc=size=320x240:rate=25 -f lavfi -i sine -t 2 -pix_fmt yuv420p");
            string joined = Media.Out("joined.mp4");
            Assert.Equal(0, CommonClass.ContactFiles(joined, new List<string> { first, second }));
            Assert.InRange(Media.Probe(joined).duration, 4.9, 5.2);

            string tone = Make("tone.mp3", "-f lavfi -i sine=frequency=1000 -t 5");
            var task = new ConvertTask { in_file = first, out_file = Media.Out("dubbed.mp4") };
            Assert.Equal(0, CommonClass.CheckInputMedia(task));
            task.out_vcname = "libx264";
            task.out_acname = "aac";
            // The tone lasts 5 s, longer than the 3 s video it is put under.
            task.external_audioinfo = new ExternalAudioInfo { audio_path = tone, duration = CommonClass.GetMediaDuration(tone, false) };
            var progress = new List<Progress_EventData>();
            VideoConvert vc = null;

            // The second pass is expected to leave the last progress event at TASK_FINISH, which
            // is checked further down.
            Assert.Equal(0, CommonClass.ContactVideoAndAudio(task, (d, e) => progress.Add(d), ref vc));

            Assert.Equal("video,audio", Media.Streams(task.out_file));
            // The output keeps the video's 3 s and not the tone's 5 s.
            Assert.InRange(Media.Probe(task.out_file).duration, 2.9, 3.2);
            // Counting zero crossings shows the new audio is the 1000 Hz tone rather than the
            // clip's own sine.
            Assert.InRange(Frequency(task.out_file), 950, 1050);
            Assert.Equal(Taskstate.TASK_FINISH, progress[progress.Count - 1].taskstate);
            // The first pass's folder beside the output folder is gone, and nothing of it is left.
            string folder = Path.GetDirectoryName(task.out_file);
            Assert.Empty(Directory.GetFileSystemEntries(Path.GetDirectoryName(folder), Path.GetFileName(folder) + "temp*"));
        }

        [Fact]
        public void PicturesBecomeAVideoOfTheirDurationsFittedIntoTheBackground()
        {
            string wide = Picture("wide.png", 200, 100, Color.Red), tall = Picture("tall.png", 100, 200, Color.Blue);
            // Two pictures at 2 s each give the 4 s checked below, on a 320x240 background.
            var info = new InfoImagesToVideo { ListImages = new List<string> { wide, tall }, DurationPerImage = 2, Back_Width = 320, Back_Height = 240 };
            var task = new ConvertTask { out_file = Media.Out("pictures.mp4"), out_vcname = "libx264" };
            Assert.Equal(0, CommonClass.SetParamsForImagesToVideo(info, task, true));

            var vc = new VideoConvert();
            // Cleanup is registered on the task before VideoConvertInit runs the conversion.
            vc.ResourceCleanupRegister(task);
            Assert.True(vc.VideoConvertInit(task) >= 0);

            var (width, height, duration) = Media.Probe(task.out_file);
            Assert.Equal((320, 240), (width, height));
            Assert.InRange(duration, 3.9, 4.1);
            // Frames at 0.5 s, 1.5 s and 3.5 s sample the first picture, the change between the
            // pictures and the second picture.
            using (Bitmap red = Frame(task.out_file, 0.5, new Size(320, 240)), mixed = Frame(task.out_file, 1.5, new Size(320, 240)), blue = Frame(task.out_file, 3.5, new Size(320, 240)))
            {
                // 200x100 fills the width with bars above and below; 100x200 the height with bars beside.
                Assert.True(Red(red.GetPixel(160, 120)) && Black(red.GetPixel(160, 10)) && Red(red.GetPixel(10, 120)));
                // 100x200 scaled to 240 high is 120x240, centred with 100-pixel bars beside it:
                // (20,120) is in a bar, (160,10) is in the picture.
                Assert.True(Blue(blue.GetPixel(160, 120)) && Black(blue.GetPixel(20, 120)) && Blue(blue.GetPixel(160, 10)));
                Color middle = mixed.GetPixel(160, 120);
                // At 1.5 s the centre must hold both red and blue, so that frame must mix the two
                // pictures.
                Assert.True(middle.R > 60 && middle.B > 60);
            }
        }

        [Fact]
        public void PicturesWithASoundBecomeAVideoCarryingTheSoundForTheirDuration()
        {
            // A sound longer than the show is cut, a shorter one is padded with silence: the
            // tone's mean over the 4 s is 1000 Hz, or 750 Hz when it sounds for 3 of them.
            foreach (int seconds in new[] { 6, 3 })
            {
                // Make caches by name, so tone6.mp3 and tone3.mp3 are separate files.
                string sound = Make("tone" + seconds + ".mp3", "-f lavfi -i sine=frequency=1000 -t " + seconds);
                var info = new InfoImagesToVideo { ListImages = new List<string> { Picture("red.png", 200, 100, Color.Red), Picture("blue.png", 100, 200, Color.Blue) }, DurationPerImage = 2, Back_Width = 320, Back_Height = 240, Audio_Path = sound };
                // Both runs write to the same name; Media.Out deletes the first run's result
                // before the second.
                var task = new ConvertTask { out_file = Media.Out("pictures-sound.mp4"), out_vcname = "libx264", out_acname = "aac" };
                Assert.Equal(0, CommonClass.SetParamsForImagesToVideo(info, task, true));

                var vc = new VideoConvert();
                vc.ResourceCleanupRegister(task);
                Assert.True(vc.VideoConvertInit(task) >= 0);

                Assert.Equal("video,audio", Media.Streams(task.out_file));
                Assert.InRange(Media.Probe(task.out_file).duration, 3.9, 4.1);
                // With 6 s the tone fills all 4 s: 1000 * 4 / 4 = 1000; with 3 s it gives 1000 * 3
                // / 4 = 750.
                double tone = 1000.0 * Math.Min(seconds, 4) / 4;
                Assert.InRange(Frequency(task.out_file), tone - 50, tone + 50);
                using (Bitmap red = Frame(task.out_file, 0.5, new Size(320, 240)))
                    Assert.True(Red(red.GetPixel(160, 120)));
            }
        }

        [Fact]
        public void Set3DParamTurnsASideBySideVideoIntoAnAnaglyph()
        {
            // Left view: the test pattern; right view: plain red. The red/cyan anaglyph takes red
            // from the left view and green and blue from the right one, which has none.
            string clip = Make("sbs.mp4", "-f lavfi -i testsrc=size=320x240:rate=25[l];color=red:size=320x240:rate=25[r];[l][r]hstack -t 2 -pix_fmt yuv420p");
            // sbsl reads the 640x240 input as two 320x240 views side by side; arcc is the red/cyan
            // output.
            var task = new ConvertTask { in_file = clip, out_file = Media.Out("anaglyph.mp4"), info_3D = new Info3D { src_type = Type3D.sbsl, dst_type = Type3D.arcc } };
            Assert.Equal(0, CommonClass.CheckInputMedia(task));
            task.out_vcname = "libx264";
            // The output is the size of a single view.
            task.out_reso_w = 320;
            task.out_reso_h = 240;
            task.convert_type = ConvertType.Convert3D;
            Assert.Equal(0, CommonClass.Set3DParam(task));

            var vc = new VideoConvert();
            vc.ResourceCleanupRegister(task);
            Assert.True(vc.VideoConvertInit(task) >= 0);

            var (width, height, duration) = Media.Probe(task.out_file);
            // Rounding to one decimal lets the 2 s duration be checked exactly.
            Assert.Equal((320, 240, 2.0), (width, height, Math.Round(duration, 1)));
            using (Bitmap frame = Frame(task.out_file, 1, new Size(320, 240)))
            {
                var (r, g, b) = Mean(frame);
                // Mean red above 60 with green and blue both under 12 shows that the channels come
                // from the views in the way the comment above describes.
                Assert.True(r > 60 && g < 12 && b < 12, r + " " + g + " " + b);
            }
        }

        /// <summary>
        /// SDL's flag for the audio subsystem, passed to SDL_QuitSubSystem.
        /// </summary>
        const uint SDL_INIT_AUDIO = 0x10;

        /// <summary>
        /// The library is loaded by its Linux file name.
        /// </summary>
        [DllImport("libSDL2-2.0.so.0")]
        static extern void SDL_QuitSubSystem(uint flags);

        /// <summary>
        /// These thresholds accept lossy-encoded solid colours, which are not exactly 255 or 0.
        /// </summary>
        static bool Red(Color c) => c.R > 200 && c.G < 50 && c.B < 50;
        static bool Blue(Color c) => c.B > 200 && c.R < 50 && c.G < 50;
        static bool Black(Color c) => c.R < 30 && c.G < 30 && c.B < 30;

        /// <summary>The test pattern with its hue turning once in 3 s, so each moment looks different.</summary>
        static string HueClip() => Make("hue.mp4", "-f lavfi -i testsrc=size=320x240:rate=25 -vf hue=H=2*PI*t/3 -t 3 -pix_fmt yuv420p");

        /// <summary>
        /// The file is only made when it does not exist yet, so each name in Media.Dir is generated
        /// once per process and reused by later tests.
        /// </summary>
        static string Make(string name, string args)
        {
            string path = Path.Combine(Media.Dir, name);
            if (!File.Exists(path))
                Ffmpeg("-v error -y " + args + " \"" + path + "\"");
            return path;
        }

        /// <summary>
        /// Reads all of standard output before WaitForExit, so a full pipe cannot block ffmpeg; a
        /// non-zero exit fails the test through Assert.
        /// </summary>
        static byte[] Ffmpeg(string args)
        {
            Directory.CreateDirectory(Media.Dir);
            var psi = new ProcessStartInfo("ffmpeg", args) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
            using (var output = new MemoryStream())
            {
                p.StandardOutput.BaseStream.CopyTo(output);
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
                return output.ToArray();
            }
        }

        static string Picture(string name, int width, int height, Color color)
        {
            string path = Media.Out(name);
            using (var bmp = new Bitmap(width, height))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(color);
                bmp.Save(path, ImageFormat.Png);
            }
            return path;
        }

        /// <summary>FFmpeg's own picture of the video at that time, at that size.</summary>
        static Bitmap Frame(string video, double seconds, Size size)
        {
            // ffmpeg scales the frame to the requested size and writes it as one PNG on standard
            // output.
            byte[] png = Ffmpeg(string.Format(CultureInfo.InvariantCulture, "-v error -ss {0} -i \"{1}\" -frames:v 1 -s {2}x{3} -f image2pipe -c:v png -", seconds, video, size.Width, size.Height));
            return new Bitmap(new MemoryStream(png));
        }

        /// <summary>The first audio stream's tone, counted from its zero crossings.</summary>
        static double Frequency(string media)
        {
            // The first audio stream is decoded to 16-bit little-endian mono at 8000 samples per
            // second.
            byte[] pcm = Ffmpeg("-v error -i \"" + media + "\" -map 0:a:0 -ac 1 -ar 8000 -f s16le -");
            int crossings = 0;
            // i steps by two bytes; each sample is compared with the one before it, and a change
            // of sign counts one crossing.
            for (int i = 2; i + 1 < pcm.Length; i += 2)
                if ((BitConverter.ToInt16(pcm, i - 2) < 0) != (BitConverter.ToInt16(pcm, i) < 0))
                    crossings++;
            // Two crossings make one cycle: for 3 s of 1000 Hz there are 48000 bytes, so 24000
            // samples or 3 s, about 6000 crossings, and 6000 / 2 / 3 = 1000.
            return crossings / 2.0 / (pcm.Length / 2 / 8000.0);
        }

        static Bitmap Grab(PictureBox box)
        {
            // The box's client area in screen coordinates is read through ProgramHost.Ui; the
            // pixels are then copied from the screen itself.
            Rectangle area = ProgramHost.Ui(() => box.RectangleToScreen(box.ClientRectangle));
            var bmp = new Bitmap(area.Width, area.Height);
            using (Graphics g = Graphics.FromImage(bmp))
                g.CopyFromScreen(area.Location, Point.Empty, area.Size);
            return bmp;
        }

        /// <summary>The mean difference of the colour channels (0 to 255), b stretched over a.</summary>
        static double Difference(Bitmap a, Bitmap b)
        {
            // b is stretched to a's size, so any two sizes compare, including the 1x1 background
            // colour.
            using (var c = new Bitmap(b, a.Size))
            {
                double sum = 0;
                // Only every second pixel in each direction is read, for speed.
                for (int y = 0; y < a.Height; y += 2)
                    for (int x = 0; x < a.Width; x += 2)
                    {
                        Color p = a.GetPixel(x, y), q = c.GetPixel(x, y);
                        sum += Math.Abs(p.R - q.R) + Math.Abs(p.G - q.G) + Math.Abs(p.B - q.B);
                    }
                // The divisor is the number of sampled pixels times three channels: 320x240 gives
                // 160 * 120 * 3.
                return sum / (3.0 * ((a.Width + 1) / 2) * ((a.Height + 1) / 2));
            }
        }

        /// <summary>
        /// The mean of each channel over every pixel.
        /// </summary>
        static (double r, double g, double b) Mean(Bitmap bmp)
        {
            double r = 0, g = 0, b = 0;
            for (int y = 0; y < bmp.Height; y++)
                for (int x = 0; x < bmp.Width; x++)
                {
                    Color c = bmp.GetPixel(x, y);
                    r += c.R;
                    g += c.G;
                    b += c.B;
                }
            int n = bmp.Width * bmp.Height;
            return (r / n, g / n, b / n);
        }
    }
}
