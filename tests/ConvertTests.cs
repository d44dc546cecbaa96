/*
 * Checks VideoConvert end to end: each test builds a ConvertTask over media that the Media helper
 * makes with the ffmpeg program, runs the conversion, and checks the output file with ffprobe or
 * by reading back a frame's pixels. Every test first needs CommonClass.InitFFMpegDll to succeed,
 * and each task goes through CheckInputMedia before its output fields are set. Progress is
 * observed through VideoConvertProgressEvent. The last test drives pause, restart and stop from
 * the test thread while the conversion runs on another thread.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Xunit;
using Zenvitor.Media.FFMpeg;

namespace Zenvitor.Tests
{
    public class ConvertTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so the FFmpeg set-up assertion runs before
        /// every test.
        /// </summary>
        public ConvertTests()
        {
            Assert.Equal(0, CommonClass.InitFFMpegDll());
        }

        static ConvertTask Task(string output, int seconds = 3)
        {
            // Media.Clip makes a file only once per name, so a length other than 3 seconds needs
            // its own name ("long.mp4"); a 3-second clip can never be reused for 20 seconds.
            var task = new ConvertTask { in_file = Media.Clip(seconds == 3 ? "clip.mp4" : "long.mp4", seconds: seconds), out_file = Media.Out(output) };
            Assert.Equal(0, CommonClass.CheckInputMedia(task));
            task.out_vcname = "libx264";
            task.out_acname = "aac";
            return task;
        }

        /// <summary>Runs f where numbers are written with a decimal comma.</summary>
        static int InCommaLocale(System.Func<int> f)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The old culture is put back in finally, so a failing conversion does not leave the
            // comma locale in place for later tests.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                return f();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AClipIsConvertedWithTheAskedSizeAndDurationAndReportsProgress()
        {
            ConvertTask task = Task("converted.mp4");
            task.out_reso_w = 160;
            task.out_reso_h = 120;
            task.out_vbitrate = 300;
            task.out_framerate = 15;
            // The expected duration of 1.3 to 1.8 seconds shows these values are microseconds: the
            // clip runs from 1 s for 1.5 s of the 3-second source, and the range allows for
            // rounding.
            task.clip_time_list = new List<ClipTime> { new ClipTime { start_time = 1000000, clip_duration = 1500000 } };
            var vc = new VideoConvert();
            var progress = new List<Progress_EventData>();
            vc.VideoConvertProgressEvent += (data, e) => progress.Add(data);
            vc.ResourceCleanupRegister(task);

            Assert.True(vc.VideoConvertInit(task) >= 0);

            var (width, height, duration) = Media.Probe(task.out_file);
            Assert.Equal((160, 120), (width, height));
            Assert.InRange(duration, 1.3, 1.8);
            Assert.Contains(progress, p => p.currentTime > 0);
        }

        [Fact]
        public void VolumeSpeedAndPictureEffectsConvertAndAFailedConvertEndsInError()
        {
            foreach (string codec in new[] { "libx264", "nosuchcodec" })
            {
                ConvertTask task = Task("effects.mp4");
                task.out_vcname = codec;
                task.volume = 200;
                task.pts_rate = 0.5;
                task.brightness = 40;
                task.contrast = 20;
                task.saturation = -100;
                var vc = new VideoConvert();
                var progress = new List<Progress_EventData>();
                vc.VideoConvertProgressEvent += (data, e) => progress.Add(data);
                vc.ResourceCleanupRegister(task);

                // The unknown codec must make VideoConvertInit return a negative value and end in
                // TASK_ERROR rather than throw.
                bool known = codec == "libx264";

                Assert.Equal(known, vc.VideoConvertInit(task) >= 0);

                // This reads the last progress event, so even a failed conversion must raise at
                // least one, or the indexing throws.
                Assert.Equal(known ? Taskstate.TASK_FINISH : Taskstate.TASK_ERROR, progress[progress.Count - 1].taskstate);
                if (!known)
                    continue;
                Assert.Equal("video,audio", Media.Streams(task.out_file));
                // Twice the speed: half the length. The black bar on the left turns grey, and the
                // magenta one loses its colour.
                Assert.InRange(Media.Probe(task.out_file).duration, 1.4, 1.7);
                using (var frame = Media.Frame(task.out_file, 0.5))
                {
                    Assert.InRange(frame.GetPixel(20, 100).GetBrightness(), 0.25, 0.8);
                    Assert.InRange(frame.GetPixel(100, 60).GetSaturation(), 0, 0.1);
                }
            }
        }

        [Fact]
        public void SubtitlesAreExtractedToSrtAndToAssWithItsHeader()
        {
            string srt = Media.Out("lines.srt"), mkv = Media.Out("subtitled.mkv");
            // One cue from 0.5 s to 1.5 s; the ffmpeg call muxes it into the mkv as its only
            // subtitle stream, converted to ASS.
            System.IO.File.WriteAllText(srt, "1\n00:00:00,500 --> 00:00:01,500\nHello there\n");
            Media.Run("ffmpeg", "-v error -i \"" + Media.Clip() + "\" -i \"" + srt + "\" -map 0 -map 1 -c copy -c:s ass \"" + mkv + "\"");
            foreach (string ext in new[] { ".srt", ".ass" })
            {
                var task = new ConvertTask { in_file = mkv, out_file = Media.Out("extracted" + ext), convert_type = ConvertType.ExtracSubtitle, subtitle_stream = 0 };
                var vc = new VideoConvert();
                vc.ResourceCleanupRegister(task);

                Assert.Equal(0, vc.VideoConvertInit(task));

                string text = System.IO.File.ReadAllText(task.out_file);
                Assert.Contains("Hello there", text);
                // The SRT check looks for the cue's end time at second 1, and the ASS check looks
                // for the header that ASS files start with.
                Assert.Contains(ext == ".srt" ? " --> 00:00:01," : "[Script Info]", text);
            }
        }

        [Fact]
        public void ABlackPictureUnderASoundLastsAsLongAsTheSound()
        {
            string wav = Media.Out("tone.wav");
            // The sound lasts 2.05 s and the file has no picture, so the 2.0 to 2.15 s range shows
            // that the black video follows the sound's length.
            Media.Run("ffmpeg", "-v error -f lavfi -i sine -t 2.05 -ac 2 \"" + wav + "\"");
            var task = new ConvertTask { in_file = wav, out_file = Media.Out("black.mp4"), concat_type = ConcatType.VideoAndAudio, out_vcname = "libx264", out_acname = "aac", out_reso_w = 320, out_reso_h = 240 };
            Assert.Equal(0, CommonClass.CheckInputMedia(task));
            // A fractional rate run under the comma locale checks that 12.5 is not written as
            // "12,5" on the way to FFmpeg.
            task.out_framerate = 12.5;
            var vc = new VideoConvert();
            vc.ResourceCleanupRegister(task);

            Assert.True(InCommaLocale(() => vc.VideoConvertInit(task)) >= 0);

            Assert.Equal("video,audio", Media.Streams(task.out_file));
            Assert.InRange(Media.Probe(task.out_file).duration, 2.0, 2.15);
        }

        [Fact]
        public void ALateClipOfASecondSoundTrackWithADelayAndATextConvertsUnderACommaLocale()
        {
            // Black for the first second, white after; two sound tracks.
            string mkv = Media.Out("late.mkv");
            // The geq filter gives luma 0 before T = 1 s and 255 after, so any frame taken from 1
            // s on is white.
            Media.Run("ffmpeg", "-v error -f lavfi -i \"color=c=black:s=160x120:r=25:d=3,geq=lum='if(lt(T,1),0,255)':cb=128:cr=128\" -f lavfi -i sine -f lavfi -i sine=f=1000 -map 0 -map 1 -map 2 -t 3 \"" + mkv + "\"");
            var task = new ConvertTask { in_file = mkv, out_file = Media.Out("late.mp4"), out_vcname = "libx264", out_acname = "aac" };
            Assert.Equal(0, CommonClass.CheckInputMedia(task));
            // Input maps 0, 1 and 2 become streams 0 to 2, so stream 2 is the 1000 Hz tone, the
            // second sound track.
            task.audio_stream = 2;
            task.volume = 200;
            task.adelay = 300000;
            task.concat_type = ConcatType.VideoAndAudio;
            task.clip_time_list = new List<ClipTime> { new ClipTime { start_time = 1000000, clip_duration = 1500000 } };
            task.list_water_text = new List<VFDrawText> { new VFDrawText { StartTime = 0.5, EndTime = 1.5, Text = "Hi" } };
            var vc = new VideoConvert();
            vc.ResourceCleanupRegister(task);

            Assert.True(InCommaLocale(() => vc.VideoConvertInit(task)) >= 0);

            Assert.Equal("video,audio", Media.Streams(task.out_file));
            // The cut starts at 1 s, so the frame at 0.1 s of the output comes after the switch
            // and must be near full brightness.
            using (var frame = Media.Frame(task.out_file, 0.1))
                Assert.InRange(frame.GetPixel(150, 110).GetBrightness(), 0.9, 1);
        }

        [Fact]
        public void StopEndsARunningConvertAndPauseHoldsItUntilRestart()
        {
            ConvertTask task = Task("stopped.mp4", 20);
            var vc = new VideoConvert();
            long lastTime = 0;
            // The event is raised on the worker thread, so the time is kept as whole milliseconds
            // in a long and read with Interlocked.
            vc.VideoConvertProgressEvent += (data, e) => Interlocked.Exchange(ref lastTime, (long)(data.currentTime * 1000));
            vc.ResourceCleanupRegister(task);
            var worker = new Thread(() => vc.VideoConvertInit(task));
            worker.Start();
            Assert.True(SpinWait.SpinUntil(() => Interlocked.Read(ref lastTime) > 0, 20000));

            vc.PauseConvert();
            // The first sleep lets a progress event already in flight land; after that, the held
            // value must stay the same for 700 ms.
            Thread.Sleep(300);
            long held = Interlocked.Read(ref lastTime);
            Thread.Sleep(700);
            Assert.Equal(held, Interlocked.Read(ref lastTime));
            vc.ReStartConvert();
            Assert.True(SpinWait.SpinUntil(() => Interlocked.Read(ref lastTime) > held, 10000));

            vc.StopConvert();
            Assert.True(worker.Join(20000));
            Assert.Equal(Taskstate.TASK_STOP, vc.ConvertState);
            // The upper bound of 19 s is below the 20-second source, so the file was cut short;
            // the lower bound shows something was written.
            Assert.InRange(Media.Probe(task.out_file).duration, 0.1, 19);
        }
    }
}
