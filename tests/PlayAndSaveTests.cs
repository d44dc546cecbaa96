/*
 * Checks the recorder's player and its save paths against real media. Each test makes or reuses a
 * short ffmpeg test-source clip with Clip and opens it in the player. It then works the controls
 * on the program's UI thread through ProgramHost.Ui, and checks the results with ffprobe queries
 * and screen or frame pixels. Saves open modal dialogs, so choices are clicked without waiting,
 * and later steps poll with ProgramHost.Assert until a form or file appears. The constructor swaps
 * the settings, PATH and output folder that the program reads, and Dispose puts back the settings
 * and PATH after closing any dialogs left open.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zenvitor.OnlineRecorder;
using Zenvitor.OnlineRecorder.Controls;
using Zenvitor.OnlineRecorder.WXFFMPEG;
using static Zenvitor.Tests.UiDriver;

namespace Zenvitor.Tests
{
    /// <summary>
    /// The jobs after a recording: playing it in the player, saving it (or a clip of it) as a
    /// video file or a GIF from the player's save button, and cancelling a running save.
    /// </summary>
    public class PlayAndSaveTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh, empty folder, and
        /// counts such as Directory.GetFiles(...).Single() see only that test's output.
        /// </summary>
        readonly string outDir = Path.Combine(Media.Dir, "saved-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The fake xdg-open appends one argument per line here, so tests can compare the lines in
        /// the order of the clicks.
        /// </summary>
        readonly string openedLog = Path.Combine(Media.Dir, "opened-" + Guid.NewGuid().ToString("N") + ".txt");
        /// <summary>
        /// PATH as it was before the test, put back by Dispose.
        /// </summary>
        readonly string path;
        /// <summary>
        /// The settings as found, saved on the UI thread so that Dispose can restore them.
        /// </summary>
        string saveDir;
        int bitrate;
        bool tip1, tip2;

        /// <summary>
        /// The output folder is one of the test's own; "xdg-open" (what the program opens files
        /// and folders with) is a script that notes what it was given; the player's first-run
        /// tips are taken as seen. All is put back afterwards.
        /// </summary>
        public PlayAndSaveTests()
        {
            // The program must be running before AppConfig is read or written, and before the
            // environment is changed for the processes it starts.
            ProgramHost.Start();
            Directory.CreateDirectory(outDir);
            string bin = Path.Combine(Media.Dir, "bin");
            Directory.CreateDirectory(bin);
            // The script reads OPENED_LOG when it runs, so it picks up the value set below even
            // though it is written first.
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" >> \"$OPENED_LOG\"\n");
            // Without the execute bit the script could not be run as a command found on PATH.
            Process.Start("chmod", "+x \"" + Path.Combine(bin, "xdg-open") + "\"").WaitForExit();
            path = Environment.GetEnvironmentVariable("PATH");
            // Placing bin first means this xdg-open is found before any system one.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            Environment.SetEnvironmentVariable("OPENED_LOG", openedLog);
            // Settings are read and changed on the program's UI thread, the same thread the
            // program uses them on.
            ProgramHost.Ui(() =>
            {
                saveDir = AppConfig.OutputAutoSaveDir;
                bitrate = AppConfig.RecVideoBitrate;
                tip1 = AppConfig.ShowPlayerTipMask;
                tip2 = AppConfig.ShowPlayerTipMask2;
                AppConfig.OutputAutoSaveDir = outDir;
                // Tests that need a bitrate set their own; the save-as-video test sets 400.
                AppConfig.RecVideoBitrate = 0;
                AppConfig.ShowPlayerTipMask = AppConfig.ShowPlayerTipMask2 = false;
            });
        }

        public void Dispose()
        {
            ProgramHost.Ui(() =>
            {
                // ToList copies the matches first, because closing a form removes it from
                // Application.OpenForms while it would still be enumerated. Reverse closes the
                // newest forms first.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f is VideoPlayForm || f is FileSavedVideoForm ||
                    f is VideoFileSavingForm || f is MessageBoxForm || f is SaveSelectForm || f is GifLimitForm || f is FileSaveNewForm).Reverse().ToList())
                {
                    f.Close();
                }
                AppConfig.OutputAutoSaveDir = saveDir;
                AppConfig.RecVideoBitrate = bitrate;
                AppConfig.ShowPlayerTipMask = tip1;
                AppConfig.ShowPlayerTipMask2 = tip2;
            });
            // The environment variable is restored outside the UI call, since it belongs to the
            // whole process.
            Environment.SetEnvironmentVariable("PATH", path);
        }

        [Fact]
        public void ThePlayerShowsTheRecordingAndPausesSeeksSelectsAndGoesFullScreen()
        {
            // An 8 s clip, so the total time label must read 00:00:08.
            VideoPlayForm player = OpenPlayer(Clip("play.mp4", "testsrc=size=640x360:rate=25", 8));
            VideoPlayer video = Field<VideoPlayer>(player, "videoPlayer");
            PictureBox picture = Field<PictureBox>(player, "picPlayer");
            // Until polls for up to 10 s and reports the player's state and time if the label
            // never reaches one second.
            Until("one second played", () => ProgramHost.Ui(() => Field<Label>(player, "lblCurTime").Text) == "00:00:01", video);
            Assert.Equal("00:00:08", ProgramHost.Ui(() => Field<Label>(player, "lblTotalTime").Text));
            // Column 0.5 samples the middle of the picture; a dark pixel there means nothing is
            // drawn.
            Assert.True(ShowsTestPattern(picture, 0.5));

            // btnPlay toggles, so this click pauses the running video; the click after the seek
            // pauses it again.
            Click(player, "btnPlay");
            Assert.Equal(VideoPlayer.PlayState.Paused, video.CurPlayState);
            // The pause reaches the player's event thread a moment later.
            Thread.Sleep(300);
            // The time is read after the pause has settled; it must be unchanged 500 ms later.
            long held = Field<long>(video, "curTime");
            Thread.Sleep(500);
            Assert.Equal(held, Field<long>(video, "curTime"));

            // A click on the time line at three quarters plays from there (6 s).
            PlayerProgressBar bar = Field<PlayerProgressBar>(player, "progressBar");
            // XOf gives the pixel at 75 % of the bar, and 75 % of 8000 ms is 6000 ms.
            ProgramHost.Ui(() => Call(bar, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, XOf(bar, 75), bar.Height / 2, 0)));
            Until("played from 6 s", () => video.CurPlayState == VideoPlayer.PlayState.Playing && Field<long>(video, "curTime") >= 6000, video);
            Click(player, "btnPlay");

            // The grippers choose 2 s to 6 s; each release shows the frame at the gripper.
            Drag(bar, XOf(bar, 0), XOf(bar, 25));
            // The left gripper moved to 25 %: 25 % of 8000 ms is 2000 ms, allowed ±100 ms.
            Assert.InRange(Field<long>(video, "curTime"), 1900, 2100);
            // The right gripper moved from the end to 75 %, that is 6000 ms, so the selection runs
            // 2000 ms with a duration of 6000 − 2000 = 4000 ms.
            Drag(bar, XOf(bar, 100), XOf(bar, 75));
            long start = 0, duration = 0;
            ProgramHost.Ui(() => bar.GetSelection(out start, out duration));
            Assert.InRange(start, 1900, 2100);
            Assert.InRange(duration, 3900, 4100);

            // Full screen (once the player has stopped keeping itself in front after it opened):
            // the picture fills the screen's width, to its right edge.
            ProgramHost.Assert(() => !ProgramHost.Ui(() => Field<System.Windows.Forms.Timer>(player, "timerTopmost").Enabled));
            Rectangle before = ProgramHost.Ui(() => player.Bounds);
            // A double-click on the picture switches the player to full screen.
            ProgramHost.Ui(() => Call(picture, "OnDoubleClick", EventArgs.Empty));
            Assert.Equal(ProgramHost.Ui(() => Screen.FromControl(player).Bounds), ProgramHost.Ui(() => player.Bounds));
            // Column 0.9 lies near the right edge, so the pattern must reach it.
            Until("whole picture in full screen", () => ShowsTestPattern(picture, 0.9), video);
            // The picture must be centred in its parent on both axes.
            Assert.Equal(ProgramHost.Ui(() => new Point((picture.Parent.Width - picture.Width) / 2, (picture.Parent.Height - picture.Height) / 2)),
                ProgramHost.Ui(() => picture.Location));
            // Escape through the form's key handler leaves full screen, and the bounds must match
            // those taken before.
            ProgramHost.Ui(() => Call(player, "VideoPlayForm_KeyDown", player, new KeyEventArgs(Keys.Escape)));
            Assert.Equal(before, ProgramHost.Ui(() => player.Bounds));
        }

        [Fact]
        public void SaveAsVideoWritesTheChosenClipAtTheSettingsBitrateAndTheSavedFormOpensIt()
        {
            // Only this test sets a bitrate; Dispose restores the original value.
            ProgramHost.Ui(() => AppConfig.RecVideoBitrate = 400);
            VideoPlayForm player = OpenPlayer(Clip("save.mp4", "testsrc2=size=320x240:rate=25", 8));
            // The video is paused before the save is chosen.
            Click(player, "btnPlay");
            PlayerProgressBar bar = Field<PlayerProgressBar>(player, "progressBar");
            Drag(bar, XOf(bar, 0), XOf(bar, 25));
            // The selection is 2 s to 6 s, so the saved file must last about 4 s (3.8 to 4.3
            // accepted).
            Drag(bar, XOf(bar, 100), XOf(bar, 75));

            FileSavedVideoForm saved = SaveFromPlayer(player, "dstVideoFile");

            // Single fails if the save wrote no MP4 or more than one into the test's folder.
            string file = Directory.GetFiles(outDir, "*.mp4").Single();
            Assert.Equal(Path.GetFileName(file), ProgramHost.Ui(() => saved.FileName));
            var (width, height, seconds) = Media.Probe(file);
            Assert.Equal((320, 240), (width, height));
            Assert.InRange(seconds, 3.8, 4.3);
            // With the setting at 400, ffprobe's bit/s value must fall between 200 000 and 600
            // 000.
            Assert.InRange(VideoBitrate(file), 200000, 600000);
            // Frame 0 of the cut must already show the pattern, not a dark frame.
            Assert.True(IsTestPattern(Media.Frame(file, 0), 0.5));

            Click(saved, "lblPlayVideo");
            Click(saved, "lblBrowseFolder");
            // The play link passes the file and the browse link passes the folder, in that order
            // and nothing else.
            ProgramHost.Assert(() => File.Exists(openedLog) && File.ReadAllLines(openedLog).SequenceEqual(new[] { file, outDir }));
            Click(saved, "btnDone");
            ProgramHost.Assert(() => ProgramHost.Open<FileSavedVideoForm>() == null);
        }

        /// <summary>
        /// Nothing selected, a recording in the output folder (as after recording) is saved as
        /// itself in its own format and converted in another one.
        /// </summary>
        [Fact]
        public void SaveAsVideoOfTheWholeRecordingShowsItOrConvertsItToTheOptionsFormat()
        {
            // The recording sits in the output folder itself, as a fresh recording would.
            string recording = Path.Combine(outDir, "whole.mp4");
            File.Copy(Clip("whole.mp4", "testsrc=size=320x240:rate=25", 3), recording);
            VideoPlayForm player = OpenPlayer(recording);
            Click(player, "btnPlay");
            string format = ProgramHost.Ui(() => AppConfig.OutputVideoFileFormat);
            try
            {
                // With the recording already MP4 in the output folder, the saved form names the
                // recording itself.
                ProgramHost.Ui(() => AppConfig.OutputVideoFileFormat = "MP4");
                FileSavedVideoForm saved = SaveFromPlayer(player, "dstVideoFile");
                Assert.Equal("whole.mp4", ProgramHost.Ui(() => saved.FileName));
                Click(saved, "btnDone");

                ProgramHost.Ui(() => AppConfig.OutputVideoFileFormat = "MKV");
                Click(SaveFromPlayer(player, "dstVideoFile"), "btnDone");
                // Converting to MKV writes a file named after the recording; the full 3 s is kept,
                // checked within 2.8 to 3.2 s.
                Assert.InRange(Media.Probe(Path.Combine(outDir, "whole.mkv")).duration, 2.8, 3.2);
                // Exactly two files, the MP4 and the MKV, so the MP4 save made no copy.
                Assert.Equal(2, Directory.GetFiles(outDir).Length);
            }
            finally
            {
                // This setting is not saved by the constructor, so it is put back here.
                ProgramHost.Ui(() => AppConfig.OutputVideoFileFormat = format);
            }
        }

        [Fact]
        public void SaveAsGifWritesTheWholeRecordingAsAGif()
        {
            VideoPlayForm player = OpenPlayer(Clip("gif.mp4", "testsrc=size=320x240:rate=25", 3));
            Click(player, "btnPlay");

            FileSavedVideoForm saved = SaveFromPlayer(player, "dstGifFile");
            Click(saved, "btnDone");

            // Clip prefixes "ps-", and the GIF takes the clip's name.
            string gif = Path.Combine(outDir, "ps-gif.gif");
            // The GIF has a video stream only, although the source clip carries a tone.
            Assert.Equal("video", Media.Streams(gif));
            var (width, height, seconds) = Media.Probe(gif);
            Assert.Equal((320, 240), (width, height));
            Assert.InRange(seconds, 2.8, 3.2);
        }

        [Fact]
        public void CancellingARunningSaveStopsItAndDeletesThePartialFile()
        {
            // A 60 s 1280x720 clip makes the save last long enough to be stopped midway.
            VideoPlayForm player = OpenPlayer(Clip("cancel.mp4", "testsrc2=size=1280x720:rate=25", 60));
            Click(player, "btnPlay");
            ChooseInSaveSelect(player, "dstVideoFile");
            VideoFileSavingMainForm saving = null;
            ProgramHost.Assert(() => (saving = ProgramHost.Open<VideoFileSavingMainForm>()) != null);
            string partial = Path.Combine(outDir, "ps-cancel.mp4");
            // A non-empty partial file within 20 s shows the save is under way before it is
            // stopped.
            ProgramHost.Assert(() => File.Exists(partial) && new FileInfo(partial).Length > 0, 20000);

            // Stop opens a modal confirmation, so the click must not wait for it.
            BeginClick(saving, "btnStop");
            MessageBoxForm confirm = null;
            ProgramHost.Assert(() => (confirm = ProgramHost.Open<MessageBoxForm>()) != null);
            // The confirmation's accept button answers yes to stopping.
            ProgramHost.Ui(() => ((Button)confirm.AcceptButton).PerformClick());

            ProgramHost.Assert(() => ProgramHost.Open<VideoFileSavingMainForm>() == null);
            // The partial file is checked 2 s after the saving form closes.
            Thread.Sleep(2000);
            Assert.False(File.Exists(partial));
            Assert.Null(ProgramHost.Open<FileSavedVideoForm>());
        }

        /// <summary>
        /// The player hands the converter the recording's own size; any other size is scaled to,
        /// keeping the picture (a size used to give black frames).
        /// </summary>
        [Fact]
        public void ASizeOtherThanTheRecordingsIsScaledToWithThePictureKept()
        {
            // A 640x360 source, saved at half size, 320x180.
            string clip = Clip("scale.mp4", "testsrc=size=640x360:rate=25", 2);
            // Title "half" with format WEBM gives half.webm in the test's folder.
            var publisher = new FilePublisher { OrignalFilePath = clip, FileDir = outDir, FileTitle = "half", FileFormat = "WEBM",
                VideoWidth = 320, VideoHeight = 180, SelectedRangeDuration = 2000 };
            // BeginInvoke is used because Publish opens modal dialogs that would block an Invoke
            // until they closed.
            ProgramHost.Start().BeginInvoke((Action)(() => publisher.Publish(null)));
            // Waits up to 60 s for the saved form, then closes it.
            CloseSavedForm();

            string file = Path.Combine(outDir, "half.webm");
            Assert.Equal((320, 180), (Media.Probe(file).width, Media.Probe(file).height));
            Assert.Equal("video,audio", Media.Streams(file));
            // The frame at 1 s must show the pattern after scaling.
            Assert.True(IsTestPattern(Media.Frame(file, 1), 0.5));
        }

        /// <summary>
        /// A name that is there already is refused with a message and the file is left alone;
        /// with FormType.Status the saving shows in the corner of the screen and closes itself.
        /// </summary>
        [Fact]
        public void AnExistingNameIsRefusedAndTheStatusFormSavesInTheCorner()
        {
            // The same name and source as the cancel test, so Clip reuses that file if it exists.
            string clip = Clip("cancel.mp4", "testsrc2=size=1280x720:rate=25", 60);
            File.WriteAllText(Path.Combine(outDir, "taken.mp4"), "mine");
            var taken = new FilePublisher { OrignalFilePath = clip, FileDir = outDir, FileTitle = "taken", FileFormat = "MP4" };
            ProgramHost.Start().BeginInvoke((Action)(() => taken.Publish(null)));
            MessageBoxForm refused = null;
            ProgramHost.Assert(() => (refused = ProgramHost.Open<MessageBoxForm>()) != null);
            // The refusal message shows the full path of the existing file.
            Assert.Contains(Path.Combine(outDir, "taken.mp4"), ProgramHost.Ui(() => Field<Label>(refused, "lblText").Text));
            ProgramHost.Ui(() => refused.Close());
            Assert.Equal("mine", File.ReadAllText(Path.Combine(outDir, "taken.mp4")));
            // No saving form opens after a refusal.
            Assert.Null(ProgramHost.Open<VideoFileSavingForm>());

            bool finished = false;
            // An 8000 ms selection of the 60 s clip, so corner.mkv must last about 8 s.
            var status = new FilePublisher { OrignalFilePath = clip, FileDir = outDir, FileTitle = "corner", FileFormat = "MKV",
                UIFormType = FilePublisher.FormType.Status, SelectedRangeDuration = 8000 };
            status.PublishFinished += (p, s) => finished = true;
            // Invoke returns and the next line finds the status form open, so with FormType.Status
            // Publish returns while the save goes on.
            ProgramHost.Ui(() => status.Publish(null));
            VideoFileSavingStatusForm corner = ProgramHost.Open<VideoFileSavingStatusForm>();
            Rectangle area = ProgramHost.Ui(() => Screen.PrimaryScreen.WorkingArea);
            // The form's bottom-right corner sits on the working area's bottom-right corner.
            Assert.Equal(new Point(area.Right, area.Bottom), ProgramHost.Ui(() => new Point(corner.Right, corner.Bottom)));
            // Both the event and the form's own closing are awaited, for up to 20 s.
            ProgramHost.Assert(() => finished && ProgramHost.Open<VideoFileSavingStatusForm>() == null, 20000);
            Assert.InRange(Media.Probe(Path.Combine(outDir, "corner.mkv")).duration, 7.8, 8.2);
        }

        /// <summary>
        /// Past five minutes a GIF is not made: GifLimitForm offers the video format instead.
        /// </summary>
        [Fact]
        public void AGifOfMoreThanFiveMinutesIsSavedAsAVideoWhenTheUserAgrees()
        {
            // 301 s is just over five minutes; at 1 frame/s and 80x60 with no tone, the clip is
            // quick to make.
            VideoPlayForm player = OpenPlayer(Clip("five.mp4", "testsrc=size=80x60:rate=1", 301, false));
            Click(player, "btnPlay");
            ChooseInSaveSelect(player, "dstGifFile");
            GifLimitForm limit = null;
            ProgramHost.Assert(() => (limit = ProgramHost.Open<GifLimitForm>()) != null);
            // OK accepts saving in the video format instead.
            ProgramHost.Ui(() => Field<Button>(limit, "btnOK").PerformClick());

            CloseSavedForm();
            Assert.Empty(Directory.GetFiles(outDir, "*.gif"));
            // ps-five.mp4 is the video made in place of the GIF, at its full length.
            Assert.InRange(Media.Probe(Path.Combine(outDir, "ps-five.mp4")).duration, 300, 302);
        }

        /// <summary>
        /// The newer save dialog (FormType.New) takes the recording by name from the recorder's
        /// temporary folder into the output folder, with the watermark of a user not signed in,
        /// and shows its finished view; closing it while it saves deletes the partial file.
        /// </summary>
        [Fact]
        public void TheNewSaveDialogSavesFromTheTemporaryFolderAndItsCancelDeletesThePartialFile()
        {
            // The temporary folder may not exist yet.
            Directory.CreateDirectory(RecordHelper.RecordFileSavedTempDir);
            // A new GUID keeps this copy's name unique in the shared temporary folder.
            string recording = Path.Combine(RecordHelper.RecordFileSavedTempDir, "newform" + Guid.NewGuid().ToString("N") + ".mp4");
            File.Copy(Clip("newform.mp4", "testsrc=size=320x240:rate=25", 2), recording);
            var publisher = new FilePublisher { OrignalFilePath = recording, FileDir = outDir, FileTitle = Path.GetFileNameWithoutExtension(recording),
                FileFormat = "MP4", UIFormType = FilePublisher.FormType.New, SelectedRangeDuration = 2000 };
            ProgramHost.Start().BeginInvoke((Action)(() => publisher.Publish(null)));
            FileSaveNewForm form = null;
            // lblPreview becoming visible marks the finished view; the wait allows 20 s.
            ProgramHost.Assert(() => (form = ProgramHost.Open<FileSaveNewForm>()) != null && ProgramHost.Ui(() => Field<Control>(form, "lblPreview").Visible), 20000);
            // The saved file keeps the recording's file name, now in the output folder.
            string saved = Path.Combine(outDir, Path.GetFileName(recording));
            Assert.InRange(Media.Probe(saved).duration, 1.8, 2.2);
            // The preview click opens the saved file through xdg-open, so its path must appear in
            // the log.
            Click(form, "lblPreview");
            ProgramHost.Assert(() => File.Exists(openedLog) && File.ReadAllLines(openedLog).Contains(saved));
            Click(form, "btnClose");
            ProgramHost.Assert(() => ProgramHost.Open<FileSaveNewForm>() == null);
            // The test removes its own copy from the temporary folder.
            File.Delete(recording);

            recording = Path.Combine(RecordHelper.RecordFileSavedTempDir, "newcancel" + Guid.NewGuid().ToString("N") + ".mp4");
            File.Copy(Clip("newcancel.mp4", "testsrc2=size=1280x720:rate=25", 60), recording);
            publisher = new FilePublisher { OrignalFilePath = recording, FileDir = outDir, FileTitle = Path.GetFileNameWithoutExtension(recording),
                FileFormat = "MP4", UIFormType = FilePublisher.FormType.New, SelectedRangeDuration = 60000 };
            ProgramHost.Start().BeginInvoke((Action)(() => publisher.Publish(null)));
            string partial = Path.Combine(outDir, Path.GetFileName(recording));
            ProgramHost.Assert(() => File.Exists(partial) && new FileInfo(partial).Length > 0, 20000);
            // The close button is used while the 60 s save is still running.
            ProgramHost.Ui(() => Call(ProgramHost.Open<FileSaveNewForm>(), "OnCloseButtonClick"));
            ProgramHost.Assert(() => ProgramHost.Open<FileSaveNewForm>() == null);
            Thread.Sleep(2000);
            Assert.False(File.Exists(partial));
            File.Delete(recording);
        }

        // ---- helpers ----

        /// <summary>Clicks the player's save button, then a choice of its popup.</summary>
        static void ChooseInSaveSelect(VideoPlayForm player, string choice)
        {
            // The player's save button opens SaveSelectForm.
            Click(player, "btnVideoToSave");
            SaveSelectForm select = ProgramHost.Open<SaveSelectForm>();
            // The choice leads to modal dialogs: it is clicked without waiting for them.
            BeginClick(select, choice);
        }

        /// <summary>
        /// Waits for the saved form, for up to 60 s, then returns it so the caller can check and
        /// close it.
        /// </summary>
        static FileSavedVideoForm SaveFromPlayer(VideoPlayForm player, string choice)
        {
            ChooseInSaveSelect(player, choice);
            FileSavedVideoForm saved = null;
            ProgramHost.Assert(() => (saved = ProgramHost.Open<FileSavedVideoForm>()) != null, 60000);
            return saved;
        }

        /// <summary>
        /// Used where the save was started some way other than SaveFromPlayer.
        /// </summary>
        static void CloseSavedForm()
        {
            FileSavedVideoForm saved = null;
            ProgramHost.Assert(() => (saved = ProgramHost.Open<FileSavedVideoForm>()) != null, 60000);
            Click(saved, "btnDone");
        }

        /// <summary>A clip of an ffmpeg test source (with a tone), a key frame every 25 frames.</summary>
        static string Clip(string name, string source, int seconds, bool sound = true)
        {
            // Media.Dir may not exist on a first run.
            Directory.CreateDirectory(Media.Dir);
            string file = Path.Combine(Media.Dir, "ps-" + name);
            // Clips are kept by name and reused, so any two calls with the same name must pass the
            // same source and length.
            if (!File.Exists(file))
                Media.Run("ffmpeg", "-v error -y -f lavfi -i " + source + (sound ? " -f lavfi -i sine" : "") + " -t " + seconds +
                    " -g 25 -preset ultrafast -pix_fmt yuv420p \"" + file + "\"");
            return file;
        }

        static int VideoBitrate(string file)
        {
            // csv=p=0 prints the bare bit/s value, parsed with the invariant culture.
            return int.Parse(Media.Run("ffprobe", "-v error -select_streams v:0 -show_entries stream=bit_rate -of csv=p=0 \"" + file + "\""), CultureInfo.InvariantCulture);
        }

        /// <summary>What the screen shows in the player's picture box.</summary>
        static bool ShowsTestPattern(PictureBox picture, double column)
        {
            // The grab copies what is really on screen, in screen coordinates.
            Rectangle r = ProgramHost.Ui(() => picture.RectangleToScreen(picture.ClientRectangle));
            var grab = new Bitmap(r.Width, r.Height);
            using (Graphics g = Graphics.FromImage(grab))
                g.CopyFromScreen(r.Location, Point.Empty, r.Size);
            return IsTestPattern(grab, column);
        }

        /// <summary>
        /// The test sources' top rows are colour bars, yellow among them; at "column" (a fraction
        /// of the width) they are anything but the dark of an empty picture.
        /// </summary>
        static bool IsTestPattern(Bitmap b, double column)
        {
            // A tenth of the height lies within the top colour bars; for 240 pixels that is row
            // 24.
            int y = b.Height / 10;
            // For a column of 0.5 on a width of 320, the sample is taken at x = 160.
            Color at = b.GetPixel((int)(b.Width * column), y);
            // Yellow anywhere in the row (R and G above 180, B below 80), and a sampled pixel
            // whose channels sum above 150, must both be found.
            return Enumerable.Range(0, b.Width).Select(x => b.GetPixel(x, y)).Any(c => c.R > 180 && c.G > 180 && c.B < 80) &&
                at.R + at.G + at.B > 150;
        }

        static int XOf(PlayerProgressBar bar, double percent)
        {
            // PercentToX maps a percentage of the bar to a pixel; it is read on the UI thread.
            return ProgramHost.Ui(() => (int)Call(bar, "PercentToX", percent));
        }

        static void Drag(PlayerProgressBar bar, int from, int to)
        {
            int y = ProgramHost.Ui(() => bar.Height / 2);
            ProgramHost.Ui(() =>
            {
                // Down, move and up run in one UI call, so no other message is handled between
                // them.
                Call(bar, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from, y, 0));
                Call(bar, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, to, y, 0));
                Call(bar, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, to, y, 0));
            });
        }

        static void Until(string what, Func<bool> condition, VideoPlayer video)
        {
            // Polls for up to 10 s; on failure it reports the player's state and time in
            // milliseconds.
            if (!SpinWait.SpinUntil(condition, 10000))
                throw new Xunit.Sdk.XunitException("No " + what + ": " + video.CurPlayState + " at " + Field<long>(video, "curTime") + " ms.");
        }

    }
}
