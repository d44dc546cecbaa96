/*
 * Checks CommonClass's probing calls against clips made by the Media helpers: how CheckInputMedia
 * fills a ConvertTask, the duration, a captured picture's size, the -1 result for files that are
 * missing or are not media, and the bitrate from GetOutputVideoInfo. Durations are compared in
 * microseconds, so the 3 s clip must give about 3,000,000, within 2,900,000 to 3,100,000.
 */
using System.IO;
using Xunit;
using Zenvitor.Media.FFMpeg;

namespace Zenvitor.Tests
{
    public class MediaInformationTests
    {
        /// <summary>
        /// xUnit makes a new instance for each fact, so this check that InitFFMpegDll returns 0
        /// runs before every test.
        /// </summary>
        public MediaInformationTests()
        {
            Assert.Equal(0, CommonClass.InitFFMpegDll());
        }

        [Fact]
        public void CheckInputMediaFillsTheTaskFromTheFile()
        {
            var task = new ConvertTask { in_file = Media.Clip() };
            Assert.Equal(0, CommonClass.CheckInputMedia(task));
            // Media.Clip passes testsrc as the first input and sine as the second, so the video is
            // expected at index 0 and the audio at index 1.
            Assert.Equal(0, task.video_stream);
            Assert.Equal(1, task.audio_stream);
            Assert.Equal(320, task.in_reso_w);
            Assert.Equal(240, task.in_reso_h);
            Assert.Equal(25d, task.in_framerate, 3);
            // Media.Clip names no codec, so these names come from the encoders ffmpeg picks for an
            // .mp4 output.
            Assert.Equal("h264", task.in_vcname);
            Assert.Equal("aac", task.in_acname);
            Assert.InRange(task.duration, 2900000, 3100000);

            // A WAV leaves the channel layout unset: its channels are counted all the same.
            string wav = Media.Out("stereo.wav");
            Media.Run("ffmpeg", "-v error -f lavfi -i sine -t 1 -ac 2 \"" + wav + "\"");
            var sound = new ConvertTask { in_file = wav };
            Assert.Equal(0, CommonClass.CheckInputMedia(sound));
            Assert.Equal("2 channels", sound.in_channel_layout);
        }

        [Fact]
        public void DurationImageSizeAndInformationAreTheFilesOwn()
        {
            string clip = Media.Clip();
            Assert.InRange(CommonClass.GetMediaDuration(clip), 2900000, 3100000);
            // The overload without the flag and the call with false must both report the clip's
            // length.
            Assert.InRange(CommonClass.GetMediaDuration(clip, false), 2900000, 3100000);
            Assert.Contains("320", CommonClass.GetMediaInformation(clip));

            string picture = Media.Out("picture.png");
            // The time is in microseconds: 1000000 asks for the frame at 1 s of the 3 s clip.
            Assert.Equal(0, CommonClass.CapturePicture(clip, picture, 1000000));
            int width = 0, height = 0;
            Assert.Equal(0, CommonClass.GetImageSize(picture, ref width, ref height));
            Assert.Equal((320, 240), (width, height));
        }

        [Fact]
        public void MissingOrNonMediaFilesGiveTheErrorValue()
        {
            string text = Media.Out("not-media.mp4");
            File.WriteAllText(text, "plain text, no media here");
            foreach (string path in new[] { text, Media.Out("missing.mp4") })
            {
                Assert.Equal(-1, CommonClass.CheckInputMedia(new ConvertTask { in_file = path }));
                Assert.Equal(-1, CommonClass.GetMediaDuration(path));
                int width = 0, height = 0;
                Assert.Equal(-1, CommonClass.GetImageSize(path, ref width, ref height));
            }
        }

        [Fact]
        public void OutputVideoInfoFillsTheRecommendedBitrateAndRefusesAnEmptyOne()
        {
            var info = new OutputMediaFileInfo { Duration = 3, Width = 320, Height = 240, Framerate = 25 };
            Assert.Equal(0, CommonClass.GetOutputVideoInfo(info, false));
            Assert.True(info.Video_bitrate > 0);
            // An OutputMediaFileInfo left with its defaults has none of the duration, size and
            // frame rate set above, and -1 is expected.
            Assert.Equal(-1, CommonClass.GetOutputVideoInfo(new OutputMediaFileInfo(), false));
        }
    }
}
