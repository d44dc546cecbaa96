using System.Collections.Generic;
using System.Threading;
using Xunit;
using Zenvitor.Media.FFMpeg;

namespace Zenvitor.Tests
{
    public class ConvertTests
    {
        public ConvertTests()
        {
            Assert.Equal(0, CommonClass.InitFFMpegDll());
        }

        static ConvertTask Task(string output, int seconds = 3)
        {
            var task = new ConvertTask { in_file = Media.Clip(seconds == 3 ? "clip.mp4" : "long.mp4", seconds: seconds), out_file = Media.Out(output) };
            Assert.Equal(0, CommonClass.CheckInputMedia(task));
            task.out_vcname = "libx264";
            task.out_acname = "aac";
            return task;
        }

        [Fact]
        public void AClipIsConvertedWithTheAskedSizeAndDurationAndReportsProgress()
        {
            ConvertTask task = Task("converted.mp4");
            task.out_reso_w = 160;
            task.out_reso_h = 120;
            task.out_vbitrate = 300;
            task.out_framerate = 15;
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
        public void StopEndsARunningConvertAndPauseHoldsItUntilRestart()
        {
            ConvertTask task = Task("stopped.mp4", 20);
            var vc = new VideoConvert();
            long lastTime = 0;
            vc.VideoConvertProgressEvent += (data, e) => Interlocked.Exchange(ref lastTime, (long)(data.currentTime * 1000));
            vc.ResourceCleanupRegister(task);
            var worker = new Thread(() => vc.VideoConvertInit(task));
            worker.Start();
            Assert.True(SpinWait.SpinUntil(() => Interlocked.Read(ref lastTime) > 0, 20000));

            vc.PauseConvert();
            Thread.Sleep(300);
            long held = Interlocked.Read(ref lastTime);
            Thread.Sleep(700);
            Assert.Equal(held, Interlocked.Read(ref lastTime));
            vc.ReStartConvert();
            Assert.True(SpinWait.SpinUntil(() => Interlocked.Read(ref lastTime) > held, 10000));

            vc.StopConvert();
            Assert.True(worker.Join(20000));
            Assert.Equal(Taskstate.TASK_STOP, vc.ConvertState);
            Assert.InRange(Media.Probe(task.out_file).duration, 0.1, 19);
        }
    }
}
