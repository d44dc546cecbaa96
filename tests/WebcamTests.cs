/*
 * Exercises webcam recording through the program's own forms on the UI thread and judges each
 * result by colour: the camera's pictures are blue, so one pixel, read from the screen or from a
 * decoded frame, tells whether the camera picture is there. WithRecordingSettings wraps each
 * recording, sending output to the media folder and setting RecCompleteAction to 0. Whether the
 * recording succeeds or throws, it cancels any recording left running, waits until none is left
 * and puts both settings back. The tests cover the toolbar's preview window, a screen recording
 * with the camera over it, the camera recorded alone, switching cameras, a start that fails and
 * the confirmation prompt.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zenvitor.OnlineRecorder;
using Zenvitor.OnlineRecorder.Controls;
using Zenvitor.Utils.Record;
using static Zenvitor.Tests.UiDriver;

namespace Zenvitor.Tests
{
    /// <summary>
    /// The webcam jobs: the stand-in camera's preview from the record toolbar, over a screen
    /// recording, recorded alone, another camera and a camera recording that fails to start.
    /// </summary>
    public class WebcamTests
    {
        /// <summary>Whether the pixel is the stand-in camera's blue background (never black nor the ball's orange).</summary>
        static bool IsCameraBlue(Color c)
        {
            // Blue at least 50 and more than 20 above red: (30, 60, 200) passes, black (0, 0, 0)
            // fails the first test and orange (255, 140, 0) fails both.
            return c.B >= 50 && c.B > c.R + 20;
        }

        /// <summary>The pixel 2 px inside the bottom-left corner of a screen rectangle, as the screen shows it now.</summary>
        static Color ScreenPixel(Rectangle r)
        {
            // A 1×1 bitmap takes the one screen pixel, copied to its origin.
            using (var bmp = new Bitmap(1, 1))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    // Bottom is exclusive, so Bottom - 3 is the third row from the bottom, 2 px
                    // in, matching Left + 2.
                    g.CopyFromScreen(r.Left + 2, r.Bottom - 3, 0, 0, new Size(1, 1));
                }
                return bmp.GetPixel(0, 0);
            }
        }

        /// <summary>
        /// Runs a recording with the output in the tests' folder and "start over" after it (the record
        /// toolbar comes back instead of the player); the settings are put back afterwards.
        /// </summary>
        static void WithRecordingSettings(Action run)
        {
            // Read before the change so the finally block can restore them even when run throws.
            string dir = AppConfig.OutputAutoSaveDir;
            int action = AppConfig.RecCompleteAction;
            AppConfig.OutputAutoSaveDir = Media.Dir;
            AppConfig.RecCompleteAction = 0;
            try
            {
                run();
            }
            finally
            {
                // Cancels a recording an assertion left running, then waits until the helper
                // reports none, so the next test can record.
                if (Rec.Status != enumRecStatus.Stopped) Rec.Cancel();
                ProgramHost.Assert(() => !RecordHelper.IsRecording);
                AppConfig.OutputAutoSaveDir = dir;
                AppConfig.RecCompleteAction = action;
            }
        }

        [Fact]
        public void TheWebcamButtonShowsTheCameraPreviewWhichMovesResizesAndTakesTheCameraSettings()
        {
            ProgramHost.Start();
            var bar = ProgramHost.Open<RecordPrepareFormNew>();
            // The record toolbar owns this preview window; the test reuses it and resets it in
            // finally.
            var preview = ProgramHost.Ui(() => bar.RelatedWebcamPreviewForm);
            // The first camera the environment lists, which the toolbar button is expected to
            // select.
            var camera = RecordEnv.WebCamDevices[0];
            int ready = 0;
            // Counts WebcamDeviceReady events; the handler is removed in finally because the
            // preview outlives the test.
            EventHandler onReady = (s, e) => ready++;
            ProgramHost.Ui(() => preview.WebcamDeviceReady += onReady);
            try
            {
                Click(bar, "btnCamera");
                // The camera must report ready before its bounds and pixels are read.
                ProgramHost.Assert(() => ready > 0);
                Rectangle region = ProgramHost.Ui(() => bar.RelatedRegionSelForm.SelectedRegion);
                Rectangle bounds = ProgramHost.Ui(() => preview.Bounds);
                Assert.Same(camera, ProgramHost.Ui(() => preview.SelectedWebCamDevice));
                // 640x480 in a window 180 high, in the region's bottom-right corner.
                Assert.Equal(new Rectangle(region.Right - 240, region.Bottom - 180, 240, 180), bounds);
                // Polls because pictures reach the screen some time after the ready event.
                ProgramHost.Assert(() => IsCameraBlue(ScreenPixel(ProgramHost.Ui(() => preview.Bounds))));

                // Dragging the picture moves the window; dragging its bottom-right corner resizes it.
                MethodInfo drag = typeof(WebcamPreviewFormNew).GetMethod("OnCamPlayerMouseDownMove", Any);
                // Calls the non-public drag handler directly with an offset from the Start point
                // and a MoveStatus.
                Action<int, int, CameraShowBox.MoveStatus> move = (x, y, how) => ProgramHost.Ui(() => drag.Invoke(preview, new object[] { x, y, how }));
                move(0, 0, CameraShowBox.MoveStatus.Start);
                move(-100, -80, CameraShowBox.MoveStatus.Center);
                move(-100, -80, CameraShowBox.MoveStatus.End);
                // Center moves the window by the offset and keeps its size.
                Assert.Equal(new Rectangle(bounds.X - 100, bounds.Y - 80, 240, 180), ProgramHost.Ui(() => preview.Bounds));
                move(0, 0, CameraShowBox.MoveStatus.Start);
                // RightBottom grows the size by the offset: 240 + 60 by 180 + 45, still 4:3.
                move(60, 45, CameraShowBox.MoveStatus.RightBottom);
                Assert.Equal(new Rectangle(bounds.X - 100, bounds.Y - 80, 300, 225), ProgramHost.Ui(() => preview.Bounds));

                // Another picture format: the camera takes it and the window takes its size, centred.
                ProgramHost.Ui(() => preview.SelectedDevicePropterty = camera.DeviceProperties[1]);
                // The device's SelectedProperty follows the format chosen in the preview.
                Assert.Equal(new Size(1280, 720), camera.SelectedProperty.FrameSize);
                Rectangle work = Screen.PrimaryScreen.WorkingArea;
                // The frame clamped to the working area, with OperRegionHeight taken off the
                // height; for a 1920×1040 area and an OperRegionHeight of 40 that is 1280×720 at
                // left 320 and top (1040 - 720 - 40) / 2 = 140.
                int height = Math.Min(720, work.Height - preview.OperRegionHeight);
                int width = Math.Min(1280, work.Width);
                Assert.Equal(new Rectangle(work.Left + (work.Width - width) / 2, work.Top + (work.Height - height - preview.OperRegionHeight) / 2, width, height),
                    ProgramHost.Ui(() => preview.Bounds));
                // Puts the first format back so later tests see 640x480.
                ProgramHost.Ui(() => preview.SelectedDevicePropterty = camera.DeviceProperties[0]);
                Assert.Equal(new Size(640, 480), camera.SelectedProperty.FrameSize);

                // The button again hides the preview and marks itself off.
                Click(bar, "btnCamera");
                Assert.False(ProgramHost.Ui(() => preview.Visible));
                Assert.True(ProgramHost.Ui(() => Field<SplitButton>(bar, "btnCamera").IsInvalid));
            }
            finally
            {
                ProgramHost.Ui(() =>
                {
                    preview.WebcamDeviceReady -= onReady;
                    preview.Hide();
                    // NeedInitBounds makes the next show place the window afresh, so the bounds
                    // this test checks hold again next time.
                    preview.NeedInitBounds();
                });
            }
        }

        [Fact]
        public void TheCameraPreviewShowsOverTheRecordedRegionAndIsInTheRecordedFrames()
        {
            ProgramHost.Start();
            var bar = ProgramHost.Open<RecordPrepareFormNew>();
            var preview = ProgramHost.Ui(() => bar.RelatedWebcamPreviewForm);
            // The selected region before the test, set back after it.
            Rectangle before = ProgramHost.Ui(() => bar.RelatedRegionSelForm.SelectedRegion);
            var region = new Rectangle(20, 20, 400, 300);
            WithRecordingSettings(() =>
            {
                ProgramHost.Ui(() => bar.SelectRegion(region));
                Click(bar, "btnCamera");
                Rectangle cam = ProgramHost.Ui(() => preview.Bounds);
                // The preview lies wholly inside the 400×300 region, so it is part of what gets
                // recorded.
                Assert.True(region.Contains(cam));
                ProgramHost.Assert(() => IsCameraBlue(ScreenPixel(cam)));

                ProgramHost.Ui(() => bar.StartRec());
                ProgramHost.Assert(() => Rec.Status == enumRecStatus.Playing);
                // The output path is taken while CurRecord holds the running recording.
                string file = RecordHelper.CurRecord.RecOptions.OutputFile;
                Assert.True(ProgramHost.Ui(() => preview.Visible));
                // About 2.5 s of recording; the duration check below accepts anything over 1.5 s.
                Thread.Sleep(2500);
                ProgramHost.Ui(() => RecordHelper.StopRecording());
                ProgramHost.Assert(() => !RecordHelper.IsRecording && File.Exists(file) && new FileInfo(file).Length > 0);
                // The preview goes with the recording, the record toolbar comes back.
                ProgramHost.Assert(() => ProgramHost.Ui(() => !preview.Visible && bar.Visible));

                var probe = Media.Probe(file);
                // The file has the region's size, not the screen's.
                Assert.Equal((400, 300), (probe.width, probe.height));
                Assert.True(probe.duration > 1.5);
                using (var frame = Media.Frame(file, 1))
                {
                    // Screen coordinates become frame ones by subtracting the region's origin: a
                    // preview at (180, 140, 240, 180) gives 180 - 20 + 2 = 162 and 320 - 20 - 3 =
                    // 297.
                    Assert.True(IsCameraBlue(frame.GetPixel(cam.Left - region.Left + 2, cam.Bottom - region.Top - 3)));
                    // 20 px left of the preview is outside it, where the recorded screen must not
                    // be camera blue.
                    Assert.False(IsCameraBlue(frame.GetPixel(cam.Left - region.Left - 20, cam.Bottom - region.Top - 3)));
                }
            });
            ProgramHost.Ui(() => bar.RelatedRegionSelForm.SetSelectedRegion(before, true));
        }

        [Fact]
        public void RecordingTheWebcamAloneWritesTheCameraPicturesWithItsOwnToolbar()
        {
            ProgramHost.Start();
            var camera = RecordEnv.WebCamDevices[0];
            // A WebcamPreviewForm of its own, not the toolbar's WebcamPreviewFormNew; it is closed
            // after the recording.
            var preview = ProgramHost.Ui(() => new WebcamPreviewForm());
            int ready = 0;
            WithRecordingSettings(() =>
            {
                ProgramHost.Ui(() =>
                {
                    preview.WebcamDeviceReady += (s, e) => ready++;
                    preview.SelectedWebCamDevice = camera;
                    preview.Show();
                });
                ProgramHost.Assert(() => ready > 0);

                // The factory's record is cast so its camera window can be set before starting.
                var record = (WebcamRecord)RecordFactory.CreateRecord(enumRecType.WebcamRec);
                record.CameraForm = preview;
                record.RecOptions.OutputFile = Media.Out("webcam.mp4");
                // StartRecording returns whether the recording began; the failure test checks the
                // false case.
                Assert.True(ProgramHost.Ui(() => RecordHelper.StartRecording(record)));
                // The picture area recorded, read once the recording has started.
                Rectangle picture = record.RecOptions.RecordRect;

                // Its toolbar hides and shows the camera (RecHideCam / RecShowCam).
                var toolbar = ProgramHost.Open<RecordControlForm>();
                Assert.True(ProgramHost.Ui(() => Field<Control>(toolbar, "btnHideCam").Visible));
                Click(toolbar, "btnHideCam");
                Assert.False(ProgramHost.Ui(() => preview.Visible));
                Click(toolbar, "btnHideCam");
                Assert.True(ProgramHost.Ui(() => preview.Visible));

                Thread.Sleep(2500);
                ProgramHost.Ui(() => RecordHelper.StopRecording());
                ProgramHost.Assert(() => !RecordHelper.IsRecording && File.Exists(record.RecOptions.OutputFile));
                // Stopping hides the camera window and closes the toolbar.
                ProgramHost.Assert(() => ProgramHost.Ui(() => !preview.Visible && ProgramHost.Open<RecordControlForm>() == null));

                var probe = Media.Probe(record.RecOptions.OutputFile);
                // & ~1 clears the lowest bit, rounding odd sizes down to even: a 321×241 picture
                // gives 320×240.
                Assert.Equal((picture.Width & ~1, picture.Height & ~1), (probe.width, probe.height));
                using (var frame = Media.Frame(record.RecOptions.OutputFile, 2))
                {
                    // The bottom-left pixel, 2 px in, as ScreenPixel reads it from the screen.
                    Assert.True(IsCameraBlue(frame.GetPixel(2, frame.Height - 3)));
                }
            });
            ProgramHost.Ui(() => preview.Close());
        }

        [Fact]
        public void AnotherWebcamIsChosenAndACameraRecordingThatCannotStartEndsWithItsError()
        {
            ProgramHost.Start();
            var camera = RecordEnv.WebCamDevices[0];
            // A second device built only from a name, not taken from the environment's list.
            var other = new WebCamDevice("Second camera");

            // The recording toolbar adds and removes a camera (RecAddCam / RecRemoveCam).
            var toolbar = ProgramHost.Ui(() => new RecordControlForm(RecordMode.Screen, null));
            SelectedWebcamChangedEventArgs changed = null;
            ProgramHost.Ui(() =>
            {
                toolbar.SelectedWebcamChanged += (s, e) => changed = e;
                toolbar.Show();
                // Setting SelectedWebcam raises SelectedWebcamChanged with the old and the new
                // device.
                toolbar.SelectedWebcam = camera;
            });
            Assert.True(changed.OldDevice == null && changed.NewDevice == camera);
            // With a camera selected, the button removes it, so the new device becomes null.
            Click(toolbar, "btnWebcam");
            Assert.True(changed.OldDevice == camera && changed.NewDevice == null);
            ProgramHost.Ui(() => toolbar.DoClose());

            // The preview follows the camera chosen: the new camera's pictures show in it.
            var preview = ProgramHost.Ui(() => new WebcamPreviewFormNew());
            object readyFrom = null;
            ProgramHost.Ui(() =>
            {
                // Records which device was selected when ready fired, so the second wait proves
                // the preview switched.
                preview.WebcamDeviceReady += (s, e) => readyFrom = preview.SelectedWebCamDevice;
                preview.SelectedWebCamDevice = camera;
                preview.Show();
            });
            ProgramHost.Assert(() => readyFrom == camera);
            // Switching devices while the preview is shown must make it report ready for the new
            // one.
            ProgramHost.Ui(() => preview.SelectedWebCamDevice = other);
            ProgramHost.Assert(() => readyFrom == other);
            ProgramHost.Ui(() => preview.Close());

            // A camera window off the screen cannot be recorded: the engine's error ends it.
            var form = ProgramHost.Ui(() => new WebcamPreviewForm { SelectedWebCamDevice = camera });
            // Nullable so an error that is never raised stays null and fails the Equal below.
            enumErrorCode? error = null;
            Action<string, enumErrorCode, string> onError = (id, code, message) => error = code;
            // A static event, removed in finally so later recordings do not write to this handler.
            Rec.onError += onError;
            try
            {
                WithRecordingSettings(() =>
                {
                    var record = (WebcamRecord)RecordFactory.CreateRecord(enumRecType.WebcamRec);
                    record.CameraForm = form;
                    ProgramHost.Ui(() => form.Show());
                    // Moved far off any screen after showing, so the engine cannot capture it.
                    ProgramHost.Ui(() => form.Location = new Point(-5000, -5000));
                    Assert.False(ProgramHost.Ui(() => RecordHelper.StartRecording(record)));
                    Assert.Equal(enumErrorCode.Unknown, error);
                    // A failed start leaves no current record.
                    Assert.Null(RecordHelper.CurRecord);
                    ProgramHost.Assert(() => ProgramHost.Ui(() => !form.Visible && ProgramHost.Open<RecordControlForm>() == null));
                });
            }
            finally
            {
                Rec.onError -= onError;
                ProgramHost.Ui(() => form.Close());
            }
        }

        [Fact]
        public void TheReadyPromptBeforeAWebcamRecordingClosesWithItsButtonsThoughItRefusesOtherCloses()
        {
            ProgramHost.Start();
            RecConfirmForm prompt = null;
            DialogResult? result = null;
            // ShowDialog blocks, so it runs posted on the UI thread; prompt and result are set
            // from there.
            AppMainForm.Instance.BeginInvoke((Action)(() =>
            {
                prompt = new RecConfirmForm();
                result = prompt.ShowDialog();
            }));
            ProgramHost.Assert(() => prompt != null && ProgramHost.Ui(() => prompt.Visible));
            // A plain Close is refused: the prompt must still be visible afterwards.
            ProgramHost.Ui(() => prompt.Close());
            Assert.True(ProgramHost.Ui(() => prompt.Visible));
            // btnOk ends the dialog with OK, which the posted ShowDialog then returns.
            ProgramHost.Ui(() => Field<Button>(prompt, "btnOk").PerformClick());
            ProgramHost.Assert(() => result == DialogResult.OK);
        }
    }
}
