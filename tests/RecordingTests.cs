/*
 * Drives the running program through ProgramHost and UiDriver. Each test changes settings, clicks
 * or messages the program's forms on its UI thread, and then checks the engine's status, which
 * forms open and what the recorded files contain. Every test that records runs its job inside
 * WithRecordings. That method points output into Media's folder and counts the engine's start and
 * end events. In its finally block it waits for the recording or cancels it, restores the settings
 * and selects full screen again, so the next test starts from the same state. Media then probes
 * the finished files for their size, length, streams and single frames.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zenvitor.OnlineRecorder;
using Zenvitor.OnlineRecorder.Controls;
using Zenvitor.OnlineRecorder.Edit;
using Zenvitor.Utils.Record;
using Zenvitor.Utils.ScreenshotLight;
using Zenvitor.WinAPI;
using static Zenvitor.Tests.UiDriver;

namespace Zenvitor.Tests
{
    /// <summary>
    /// The recording jobs from the program's start: choosing what to record, recording from the
    /// record toolbar, the tray menu, the hotkeys and a launcher's messages, drawing on the screen
    /// while recording, and the confirm and delete prompts.
    /// </summary>
    public class RecordingTests
    {
        /// <summary>
        /// A 320x240 region with its corner at (100,100). Several tests check its corners and its
        /// frame inflated by 3, and the files recorded from it must be 320x240.
        /// </summary>
        static readonly Rectangle Region320 = new Rectangle(100, 100, 320, 240);

        /// <summary>A press, a move and a release of the left button on a control (client coordinates).</summary>
        static void Drag(Control control, Point from, Point to)
        {
            // All four protected handlers are called through reflection inside one UI call, so no
            // other message comes between them. The sequence is down, a move to the midpoint, a
            // move to the end, then up; for example (60,60) to (120,110) passes through (90,85).
            // When from equals to, the drag acts as a click at that point.
            ProgramHost.Ui(() =>
            {
                Call(control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
                Call(control, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, (from.X + to.X) / 2, (from.Y + to.Y) / 2, 0));
                Call(control, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
                Call(control, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
            });
        }

        static RecordPrepareFormNew Toolbar
        {
            // Each read asks ProgramHost for the open record toolbar; nothing is cached here.
            get { return ProgramHost.Open<RecordPrepareFormNew>(); }
        }

        static Rectangle SelectedRegion
        {
            // Read on the UI thread. When full screen is chosen, this equals the primary screen's
            // bounds, as the first test asserts.
            get { return ProgramHost.Ui(() => Toolbar.RelatedRegionSelForm.SelectedRegion); }
        }

        /// <summary>
        /// Runs a job with the recordings written into the tests' folder and the given action after
        /// a recording (0 starts over); afterwards no recording runs, full screen is chosen again
        /// and the settings are as they were. Returns the files the recordings completed.
        /// </summary>
        static List<string> WithRecordings(Action run, int completeAction = 0)
        {
            // Start comes first so that the settings saved below belong to the running program.
            ProgramHost.Start();
            string dir = AppConfig.OutputAutoSaveDir;
            int action = AppConfig.RecCompleteAction;
            // These are the five settings changed below. They are written back in the finally
            // block, even if run changed them again.
            bool tips = AppConfig.ShowPlayerTipMask, tips2 = AppConfig.ShowPlayerTipMask2, countdown = AppConfig.RecShowCountdown;
            // With the countdown off, a click on record starts the engine at once; a test that
            // wants the countdown turns it on inside run.
            AppConfig.RecShowCountdown = false;
            // Output goes into Media's folder, where the tests later probe the files and take
            // frames from them.
            AppConfig.OutputAutoSaveDir = Media.Dir;
            AppConfig.RecCompleteAction = completeAction;
            AppConfig.ShowPlayerTipMask = AppConfig.ShowPlayerTipMask2 = false;
            // Holds the files reported by the completion event. Each add takes the list's lock,
            // since the handlers may run on any thread.
            var files = new List<string>();
            // Each recording started ends with its completion, its cancel or an error; the engine's
            // status turns to stopped before those events reach the handlers.
            int started = 0, ended = 0;
            Action<string> start = id => Interlocked.Increment(ref started);
            // A Normal stop is not counted, because the completion that follows it counts that
            // recording's end. One recording stopped normally therefore gives started 1 and ended
            // 1, not 2.
            Action<string, enumRecStopType, string> stopped = (id, type, file) => { if (type != enumRecStopType.Normal) Interlocked.Increment(ref ended); };
            Action<string, MediaInfo> completed = (id, mi) => { lock (files) files.Add(mi.FileName); Interlocked.Increment(ref ended); };
            Action<string, enumErrorCode, string> failed = (id, code, message) => Interlocked.Increment(ref ended);
            // The handlers are attached before run so that no start or end is missed; they are
            // detached again in finally.
            Rec.onStart += start;
            Rec.onStopped += stopped;
            Rec.onCompleted += completed;
            Rec.onError += failed;
            try
            {
                run();
            }
            finally
            {
                // A stop asked for is let finish; anything still running is cancelled.
                if (!SpinWait.SpinUntil(() => Rec.Status == enumRecStatus.Stopped, 5000)) Rec.Cancel();
                // Waits until no recording runs and the end events have caught up with the starts.
                // A job whose recording never started passes with 0 and 0.
                ProgramHost.Assert(() => !RecordHelper.IsRecording && ended >= started);
                Rec.onStart -= start;
                Rec.onStopped -= stopped;
                Rec.onCompleted -= completed;
                Rec.onError -= failed;
                // Closes the player if a completion opened one, before the toolbar is checked.
                ProgramHost.Ui(() => Application.OpenForms.OfType<VideoPlayForm>().FirstOrDefault()?.DoClose());
                // Every job must end with the record toolbar back on screen; otherwise the test
                // fails here.
                ProgramHost.Assert(() => ProgramHost.Ui(() => Toolbar.Visible));
                // Full screen is selected again so that the next test starts from the same
                // selection.
                ProgramHost.Ui(() => Toolbar.SelectFullScreen());
                AppConfig.OutputAutoSaveDir = dir;
                AppConfig.RecCompleteAction = action;
                AppConfig.ShowPlayerTipMask = tips;
                AppConfig.ShowPlayerTipMask2 = tips2;
                AppConfig.RecShowCountdown = countdown;
            }
            // Holds only files whose completion was reported; a cancelled recording adds nothing.
            return files;
        }

        /// <summary>Waits for the engine's status.</summary>
        static void Until(enumRecStatus status)
        {
            ProgramHost.Assert(() => Rec.Status == status);
        }

        static bool IsRed(Color c)
        {
            // A strong red is R above 170 with G and B both under 90. So (255,0,0), or a
            // compressed (200,40,30), passes, while grey (128,128,128) fails on R.
            return c.R > 170 && c.G < 90 && c.B < 90;
        }

        [Fact]
        public void TheToolbarChoosesAPresetADraggedRegionOrFullScreenAndRecordsWithNoSoundDevice()
        {
            // Selecting full screen must give exactly these bounds.
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            var files = WithRecordings(() =>
            {
                // The preset 640x480 of the region menu, centred on the screen.
                var preset = ProgramHost.Ui(() => Field<ContextMenuStrip>(Toolbar, "meuRgions").Items.OfType<ToolStripMenuItem>().First(i => i.Text == "640x480"));
                ProgramHost.Ui(() => preset.PerformClick());
                // The preset is centred: on a 1920x1080 screen it lands at (640,300).
                Assert.Equal(new Rectangle((screen.Width - 640) / 2, (screen.Height - 480) / 2, 640, 480), SelectedRegion);

                // The region button lets the mouse drag a region over a still of the screen.
                ProgramHost.Start().BeginInvoke((Action)(() => Click(Toolbar, "btnArea")));
                ProgramHost.Assert(() => ProgramHost.Open<Form>(f => f.GetType().Name == "RegionPickForm") != null);
                // The picker is found by the name of its type, because the test has no reference
                // to that type.
                var picker = ProgramHost.Open<Form>(f => f.GetType().Name == "RegionPickForm");
                // Drags from Region320's top-left (100,100) to its bottom-right (420,340), which
                // the next wait expects back as the selected region.
                Drag(picker, new Point(Region320.Left, Region320.Top), new Point(Region320.Right, Region320.Bottom));
                ProgramHost.Assert(() => SelectedRegion == Region320);
                // After a region is picked, both the toolbar and its region form stay shown.
                Assert.True(ProgramHost.Ui(() => Toolbar.Visible && Toolbar.RelatedRegionSelForm.Visible));

                // Back to the whole screen, which is recorded; no sound device is listed, so the
                // sound input is "None" and the file has no sound.
                Click(Toolbar, "btnAllScreen");
                Assert.Equal(screen, SelectedRegion);
                Assert.Equal("None", AppConfig.RecAudioInput);
                Click(Toolbar, "btnRecord");
                Until(enumRecStatus.Playing);
                // Records for about 1.5 s; the finished length is checked below against 1.0 to 3.0
                // seconds.
                Thread.Sleep(1500);
                RecordHelper.StopRecording();
            });

            // The single recording gives exactly one completed file.
            Assert.Equal(1, files.Count);
            var (width, height, duration) = Media.Probe(files[0]);
            // Each dimension has its lowest bit cleared by & ~1, so a 1366x768 screen gives
            // 1366x768 and a 1365x767 screen gives 1364x766.
            Assert.Equal((screen.Width & ~1, screen.Height & ~1), (width, height));
            Assert.InRange(duration, 1.0, 3.0);
            // The file has a video stream only, because the sound input was None.
            Assert.Equal("video", Media.Streams(files[0]));
        }

        [Fact]
        public void TheCountdownRunsBeforeTheRecordingAndEscapeInItStartsNothing()
        {
            var files = WithRecordings(() =>
            {
                // Turned on inside run; WithRecordings later sets it back to its saved value.
                AppConfig.RecShowCountdown = true;
                ProgramHost.Ui(() => Toolbar.SelectRegion(Region320));
                ProgramHost.Start().BeginInvoke((Action)(() => Click(Toolbar, "btnRecord")));
                ProgramHost.Assert(() => ProgramHost.Open<CountdownForm>() != null);
                // While the countdown shows, the engine is still stopped.
                Assert.Equal(enumRecStatus.Stopped, Rec.Status);
                Until(enumRecStatus.Playing);
                // The countdown has closed by the time recording plays.
                Assert.Null(ProgramHost.Open<CountdownForm>());
                RecordHelper.StopRecording();
                // Waits for the first recording to end and the toolbar to return before the second
                // try.
                ProgramHost.Assert(() => !RecordHelper.IsRecording && ProgramHost.Ui(() => Toolbar.Visible));

                // In the second try, Escape in the countdown must start nothing, which is why one
                // file is expected and not two.
                ProgramHost.Start().BeginInvoke((Action)(() => Click(Toolbar, "btnRecord")));
                ProgramHost.Assert(() => ProgramHost.Open<CountdownForm>() != null);
                CountdownForm countdown = ProgramHost.Open<CountdownForm>();
                // Escape is delivered by calling OnKeyDown directly on the UI thread.
                ProgramHost.Ui(() => Call(countdown, "OnKeyDown", new KeyEventArgs(Keys.Escape)));
                ProgramHost.Assert(() => ProgramHost.Open<CountdownForm>() == null && !RecordHelper.IsRecording);
                Assert.Equal(enumRecStatus.Stopped, Rec.Status);
            });
            Assert.Equal(1, files.Count);
        }

        [Fact]
        public void TheBoundaryIsShownAroundARecordedRegionOnlyWhenTheOptionsAskForIt()
        {
            // Saved outside WithRecordings, which does not restore this setting.
            bool boundary = AppConfig.RecShowBoundary;
            try
            {
                // Each value gets a full job of its own, so both passes start from full screen and
                // the same settings.
                foreach (bool show in new[] { true, false })
                {
                    WithRecordings(() =>
                    {
                        AppConfig.RecShowBoundary = show;
                        ProgramHost.Ui(() => Toolbar.SelectRegion(Region320));
                        Click(Toolbar, "btnRecord");
                        Until(enumRecStatus.Playing);
                        var frame = ProgramHost.Open<RecBoundaryForm>();
                        Assert.Equal(show, frame != null);
                        // The frame sits 3 pixels outside the region on each side:
                        // (100,100,320,240) inflates to (97,97,326,246).
                        if (show) Assert.Equal(Rectangle.Inflate(Region320, 3, 3), ProgramHost.Ui(() => frame.Bounds));
                        RecordHelper.StopRecording();
                        // In both passes, no frame is left open once recording stops.
                        ProgramHost.Assert(() => ProgramHost.Open<RecBoundaryForm>() == null);
                    });
                }
            }
            finally
            {
                AppConfig.RecShowBoundary = boundary;
            }
        }

        [Fact]
        public void TheRecordingToolbarPausesResumesAndStopsAndThePlayerOpensOnTheFileInTheSettingsFolder()
        {
            // The main form's private processing form is taken before the job so the handler can
            // be attached to it.
            RecProcessingForm processing = Field<RecProcessingForm>(ProgramHost.Start(), "recProcessingForm");
            bool processingShown = false;
            // Shown while the file is being finished: its index (moov) is not written yet.
            EventHandler onShown = (s, e) => processingShown |= processing.Visible &&
                !Encoding.ASCII.GetString(File.ReadAllBytes(Rec.Options.OutputFile)).Contains("moov");
            // Attached on the UI thread and removed after the job.
            ProgramHost.Ui(() => processing.VisibleChanged += onShown);
            string played = null;
            var files = WithRecordings(() =>
            {
                ProgramHost.Ui(() => Toolbar.SelectRegion(Region320));
                Click(Toolbar, "btnRecord");
                Until(enumRecStatus.Playing);
                // The record toolbar hides while a recording runs.
                Assert.False(ProgramHost.Ui(() => Toolbar.Visible));
                var bar = ProgramHost.Open<RecordControlFormNew>();
                // The timeline is 1.5 s playing, 1.5 s paused, 1 s playing, then stop.
                Thread.Sleep(1500);
                Click(bar, "btnPause");
                Until(enumRecStatus.Hanging);
                Thread.Sleep(1500);
                Click(bar, "btnResume");
                Until(enumRecStatus.Playing);
                Thread.Sleep(1000);
                Click(bar, "btnStop");
                // The player opens on the file (complete action 3).
                ProgramHost.Assert(() => ProgramHost.Open<VideoPlayForm>(f => f.VideoFile != null) != null);
                played = ProgramHost.Ui(() => VideoPlayForm.Instance.VideoFile);
                // By the time the player is up, the recording toolbar has closed.
                Assert.Null(ProgramHost.Open<RecordControlFormNew>());
            }, 3);
            ProgramHost.Ui(() => processing.VisibleChanged -= onShown);

            // The player shows the same file that the completion reported.
            Assert.Equal(files.Single(), played);
            // The file was written into the folder that WithRecordings set for output.
            Assert.Equal(Media.Dir, Path.GetDirectoryName(played));
            Assert.True(processingShown);
            var (width, height, duration) = Media.Probe(played);
            Assert.Equal((320, 240), (width, height));
            // 2.5 s recorded; the 1.5 s of pause is not in the file.
            Assert.InRange(duration, 2.2, 3.5);
        }

        [Fact]
        public void TheTrayMenuAndTheHotkeysStartPauseResumeShowAndStopARecording()
        {
            var files = WithRecordings(() =>
            {
                AppMainForm main = ProgramHost.Start();
                Func<string, ToolStripMenuItem> item = name => Field<ToolStripMenuItem>(main, name);
                // All three hotkey settings are saved here and restored in this job's finally
                // block.
                string start = AppConfig.HotkeyRecStart, pause = AppConfig.HotkeyRecPauseResume, toolbar = AppConfig.HotkeyRecToolbarShowHide;
                // Mono offers no system-wide hotkeys: the keys are seen while the program has the
                // focus. Keys without modifiers stand in for the real ones, as the filter sees them.
                AppConfig.HotkeyRecStart = "F9";
                AppConfig.HotkeyRecPauseResume = "F10";
                AppConfig.HotkeyRecToolbarShowHide = "F11";
                // A press is a WM_KEYDOWN (0x0100) carrying the key as wParam. It is passed
                // through the application's message filters on the UI thread.
                Action<Keys> press = key => ProgramHost.Ui(() =>
                {
                    var m = Message.Create(main.Handle, 0x0100, (IntPtr)key, IntPtr.Zero);
                    return Application.FilterMessage(ref m);
                });
                try
                {
                    // Applies the F9 to F11 settings to the running program before the first
                    // press; the test expects the call to return false.
                    Assert.False(ProgramHost.Ui(() => AppMainForm.UpdateHotkeys(main)));
                    ProgramHost.Ui(() => Toolbar.SelectRegion(Region320));
                    press(Keys.F9);
                    Until(enumRecStatus.Playing);
                    // Waits for the tray's pause item to be enabled after recording begins.
                    ProgramHost.Assert(() => ProgramHost.Ui(() => item("tsmiPauseRec").Enabled));
                    Thread.Sleep(1000);

                    // Pause and resume alternate between the tray item and F10, and each change is
                    // awaited before the next: the tray pauses, F10 resumes, F10 pauses, the tray
                    // resumes.
                    ProgramHost.Ui(() => item("tsmiPauseRec").PerformClick());
                    Until(enumRecStatus.Hanging);
                    press(Keys.F10);
                    Until(enumRecStatus.Playing);
                    press(Keys.F10);
                    Until(enumRecStatus.Hanging);
                    ProgramHost.Assert(() => ProgramHost.Ui(() => item("tsmiPauseRec").Enabled));
                    ProgramHost.Ui(() => item("tsmiPauseRec").PerformClick());
                    Until(enumRecStatus.Playing);

                    var bar = ProgramHost.Open<RecordControlFormNew>();
                    // F11 hides the recording toolbar, and the tray item shows it again.
                    press(Keys.F11);
                    ProgramHost.Assert(() => !ProgramHost.Ui(() => bar.Visible));
                    ProgramHost.Ui(() => item("tsmiShowRecToolbar").PerformClick());
                    ProgramHost.Assert(() => ProgramHost.Ui(() => bar.Visible));

                    Thread.Sleep(1000);
                    // Stopped from the tray. Until waits only for the status, and WithRecordings
                    // then waits for the completion.
                    ProgramHost.Ui(() => item("tsmiStopRec").PerformClick());
                    Until(enumRecStatus.Stopped);
                }
                finally
                {
                    AppConfig.HotkeyRecStart = start;
                    AppConfig.HotkeyRecPauseResume = pause;
                    AppConfig.HotkeyRecToolbarShowHide = toolbar;
                    // Applies the restored keys again, so later tests run with the program's own
                    // hotkeys.
                    ProgramHost.Ui(() => AppMainForm.UpdateHotkeys(main));
                }
            });

            Assert.Equal(1, files.Count);
            Assert.Equal((320, 240), (Media.Probe(files[0]).width, Media.Probe(files[0]).height));
            // Two 1 s sleeps of playing, plus the time spent in the waits, fall inside 1.5 to 4.0
            // seconds.
            Assert.InRange(Media.Probe(files[0]).duration, 1.5, 4.0);
        }

        [Fact]
        public void MarksDrawnWithTheEditToolbarAreInTheRecordedFramesAndUndoRedoEraseChangeThem()
        {
            // Kept outside the job so it can still be checked after the recording toolbar has
            // closed.
            RecEditBkgForm surface = null;
            var files = WithRecordings(() =>
            {
                ProgramHost.Ui(() => Toolbar.SelectRegion(Region320));
                Click(Toolbar, "btnRecord");
                Until(enumRecStatus.Playing);
                var bar = ProgramHost.Open<RecordControlFormNew>();
                // The drawing surface is a private form of the recording toolbar; it is taken
                // before the edit button shows it.
                surface = Field<RecEditBkgForm>(bar, "editBkgForm");
                Click(bar, "btnEdit");
                ProgramHost.Assert(() => ProgramHost.Open<RecEditControlForm>() != null);
                var tools = ProgramHost.Open<RecEditControlForm>();
                Assert.True(ProgramHost.Ui(() => surface.Visible));
                // The surface covers exactly the recorded region, so surface coordinates are also
                // frame coordinates.
                Assert.Equal(Region320, ProgramHost.Ui(() => surface.Bounds));
                // Finds the edit toolbar's button for a mode through its private map from buttons
                // to modes.
                Func<EditMode, ImageButton> tool = mode => Field<Dictionary<ImageButton, EditMode>>(tools, "toolButtons").First(p => p.Value == mode).Key;

                // Each of the five tools is selected and used once; Erase then removes every
                // element they drew.
                foreach (EditMode mode in new[] { EditMode.Ellipse, EditMode.Line, EditMode.Arrow, EditMode.Brush, EditMode.Highlighter })
                {
                    Click(tool(mode));
                    Assert.Equal(mode, ProgramHost.Ui(() => surface.EditMode));
                    Drag(surface, new Point(60, 60), new Point(120, 110));
                }
                Click(Field<Control>(tools, "btnErase"));
                Assert.False(ProgramHost.Ui(() => surface.HasElements));

                // A rectangle along the region's edges, then a text that a click elsewhere ends.
                Click(tool(EditMode.Rectangle));
                // The rectangle runs from (20,20) to (300,220). Its left edge passes (20,120) and
                // its bottom edge passes (160,220), the two pixels later expected red; (160,160)
                // lies inside it and is not filled.
                Drag(surface, new Point(20, 20), new Point(300, 220));
                Click(tool(EditMode.Text));
                // A zero-length drag at (100,100) places the text box, and the text is then set
                // directly in it.
                Drag(surface, new Point(100, 100), new Point(100, 100));
                ProgramHost.Ui(() => Field<TextBox>(surface, "txtInput").Text = "Hello");
                // A click at (200,60) ends the text. That leaves no element locked and two
                // elements: the rectangle and the text.
                Drag(surface, new Point(200, 60), new Point(200, 60));
                Assert.False(ProgramHost.Ui(() => surface.ElementLock));
                Assert.Equal(2, Field<List<EditElement>>(surface, "elements").Count);

                // Undo removes the last element and Redo puts it back.
                Click(Field<Control>(tools, "btnUndo"));
                Assert.Single(Field<List<EditElement>>(surface, "elements"));
                Click(Field<Control>(tools, "btnRedo"));
                Assert.Equal(2, Field<List<EditElement>>(surface, "elements").Count);
                // The marks stay on screen for 1.5 s, so the last frames include them.
                Thread.Sleep(1500);
                RecordHelper.StopRecording();
            });

            Assert.Equal(1, files.Count);
            // The surface is closed with the recording toolbar.
            ProgramHost.Assert(() => surface.IsDisposed);
            // Takes a frame 0.3 s before the end, when both marks have been drawn.
            using (Bitmap frame = Media.Frame(files[0], Media.Probe(files[0]).duration - 0.3))
            {
                Assert.True(IsRed(frame.GetPixel(20, 120)), frame.GetPixel(20, 120).ToString());
                Assert.True(IsRed(frame.GetPixel(160, 220)), frame.GetPixel(160, 220).ToString());
                // This point is inside the rectangle, not on its edge.
                Assert.False(IsRed(frame.GetPixel(160, 160)), frame.GetPixel(160, 160).ToString());
            }
        }

        [Fact]
        public void TheConfirmPromptAnswersAsItsButtonsSayAndTheDeletePromptsStartOverCancelsTheRecording()
        {
            AppMainForm main = ProgramHost.Start();
            bool reminder = AppConfig.RecShowHotkeyReminder;
            RecConfirmForm confirm = null;
            DialogResult answer = DialogResult.None;
            // Runs on the UI thread through BeginInvoke. ShowDialog blocks there until a button
            // closes the prompt, and the answer is then stored for this thread to poll.
            Action show = () =>
            {
                confirm = new RecConfirmForm();
                answer = confirm.ShowDialog(main);
                confirm.Dispose();
            };
            try
            {
                // OK must answer OK, and Back must answer Cancel.
                foreach (var (button, expected) in new[] { ("btnOk", DialogResult.OK), ("btnBack", DialogResult.Cancel) })
                {
                    // Reset each round so that the wait sees this round's answer and not the
                    // previous one.
                    answer = DialogResult.None;
                    main.BeginInvoke(show);
                    ProgramHost.Assert(() => ProgramHost.Open<RecConfirmForm>(f => f.Visible) != null);
                    Click(confirm, button);
                    ProgramHost.Assert(() => answer == expected);
                }
                main.BeginInvoke(show);
                ProgramHost.Assert(() => ProgramHost.Open<RecConfirmForm>(f => f.Visible) != null);
                // Ticking the box writes the setting at once, before the prompt closes.
                ProgramHost.Ui(() => Field<CheckBox>(confirm, "chkNotShowAgain").Checked = true);
                Assert.False(AppConfig.RecShowHotkeyReminder);
                Click(confirm, "btnBack");
                ProgramHost.Assert(() => answer == DialogResult.Cancel);
            }
            finally
            {
                AppConfig.RecShowHotkeyReminder = reminder;
            }

            // "Start over" in the delete prompt, as the recording toolbar handles it: the recording
            // is cancelled, its file deleted, and the record toolbar comes back without the player.
            string output = null;
            var files = WithRecordings(() =>
            {
                ProgramHost.Ui(() => Toolbar.SelectRegion(Region320));
                Click(Toolbar, "btnRecord");
                Until(enumRecStatus.Playing);
                // The output path is read while recording, so the file's deletion can be checked
                // after the job.
                output = Rec.Options.OutputFile;
                Thread.Sleep(1000);
                ProgramHost.Assert(() => File.Exists(output));
                var handler = ProgramHost.Ui(() => new RecordControlForm());
                var prompt = ProgramHost.Ui(() => new DeleteConfirForm());
                ProgramHost.Ui(() =>
                {
                    // A fresh RecordControlForm gets the prompt in its private field, and its
                    // private OnDeleteResultSet handler is bound to the prompt's ResultSet event.
                    handler.GetType().GetField("delConfirFrm", Any).SetValue(handler, prompt);
                    prompt.ResultSet += (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), handler, "OnDeleteResultSet");
                    prompt.Show();
                });
                Click(prompt, "btnStartOver");
                Assert.Equal(DeleteConfirForm.DeleteResult.StartOver, prompt.Result);
                ProgramHost.Assert(() => prompt.IsDisposed);
                Until(enumRecStatus.Stopped);
                ProgramHost.Assert(() => ProgramHost.Ui(() => Toolbar.Visible));
                ProgramHost.Ui(() => handler.Dispose());
            }, 3);

            // Even with complete action 3, no file completed and no player opened, and the
            // start-over flag is clear afterward.
            Assert.Empty(files);
            Assert.False(File.Exists(output));
            Assert.Null(ProgramHost.Open<VideoPlayForm>());
            Assert.False(RecordHelper.StartOverOnRecFinished);
        }

        /// <summary>Sends a launcher's message to the main window as WM_COPYDATA (ANSI, null-terminated).</summary>
        static void Send(AppMainForm main, string json)
        {
            // Marshalled as ANSI, one byte per character for these ASCII messages, so cbData is
            // the length plus the terminating null; "not json" takes 9 bytes.
            IntPtr text = Marshal.StringToHGlobalAnsi(json);
            var cds = new Win32.CopyDataStruct { dwData = IntPtr.Zero, cbData = json.Length + 1, lpData = text };
            // The structure is copied into unmanaged memory, and its address travels in lParam, as
            // WM_COPYDATA carries it.
            IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(cds));
            try
            {
                Marshal.StructureToPtr(cds, lParam, false);
                ProgramHost.Ui(() =>
                {
                    var m = Message.Create(main.Handle, Win32.WM_COPYDATA, IntPtr.Zero, lParam);
                    // WndProc is called directly on the UI thread, so the message is handled
                    // before Send returns and both buffers can then be freed.
                    Call(main, "WndProc", m);
                });
            }
            finally
            {
                Marshal.FreeHGlobal(lParam);
                Marshal.FreeHGlobal(text);
            }
        }

        [Fact]
        public void ALaunchersMessagesChooseThePreferredRegionAndStartMoveAndStopTheRecording()
        {
            AppMainForm main = ProgramHost.Start();
            bool boundary = AppConfig.RecShowBoundary;
            // This is where the launcher later moves the region. A red borderless form covers it,
            // so frames recorded after the move are red.
            Rectangle moved = new Rectangle(600, 300, 320, 240);
            var red = ProgramHost.Ui(() => new Form { FormBorderStyle = FormBorderStyle.None, BackColor = Color.Red, StartPosition = FormStartPosition.Manual, Bounds = moved, ShowInTaskbar = false });
            var files = WithRecordings(() =>
            {
                try
                {
                    AppConfig.RecShowBoundary = true;
                    ProgramHost.Ui(() => red.Show());
                    // The launcher is known by its handle (the online build).
                    AppConfig.LauncherHandle = "12345";
                    // Even a message that is not JSON makes the program take the preferred region:
                    // "101,99,321,241" becomes (101,99,320,240), as the next wait expects.
                    AppConfig.RecPreferedRegion = "101,99,321,241";
                    Send(main, "not json");
                    ProgramHost.Assert(() => SelectedRegion == new Rectangle(101, 99, 320, 240));
                    Assert.False(RecordHelper.IsRecording);

                    // Regions below 2x2 keep the current one.
                    AppConfig.RecPreferedRegion = "10,10,1,1";
                    Send(main, "not json");
                    Assert.Equal(new Rectangle(101, 99, 320, 240), SelectedRegion);

                    // A status query is answered and starts nothing, even with automatic recording on.
                    AppConfig.RecAutoRecord = true;
                    Send(main, "{\"K\":\"QueryRecStatus\"}");
                    AppConfig.RecAutoRecord = false;
                    // Waits 1 s so that any start has time to happen before the check.
                    Thread.Sleep(1000);
                    Assert.False(RecordHelper.IsRecording);

                    Send(main, "{\"K\":\"StartRecording\"}");
                    Until(enumRecStatus.Playing);
                    Assert.False(ProgramHost.Ui(() => Toolbar.Visible));
                    Thread.Sleep(1500);
                    // The region and its frame follow the launcher to the red form.
                    Send(main, "{\"K\":\"MoveLocation\",\"V\":{\"Location\":\"600,300\"}}");
                    // The region moves to (600,300) and keeps its 320x240 size; its frame is that
                    // region inflated by 3.
                    ProgramHost.Assert(() => ProgramHost.Ui(() => ProgramHost.Open<RecBoundaryForm>().Bounds) == Rectangle.Inflate(moved, 3, 3));
                    Thread.Sleep(1500);
                    // A second StartRecording while recording is followed by the stop, and the job
                    // still yields one file.
                    Send(main, "{\"K\":\"StartRecording\"}");
                    Send(main, "{\"K\":\"StopRecording\"}");
                    Until(enumRecStatus.Stopped);
                }
                finally
                {
                    // The launcher settings are cleared so that later tests run without a
                    // launcher.
                    AppConfig.LauncherHandle = "";
                    AppConfig.RecAutoRecord = false;
                    AppConfig.RecPreferedRegion = "";
                    AppConfig.RecShowBoundary = boundary;
                    ProgramHost.Ui(() => red.Close());
                }
            });

            Assert.Equal(1, files.Count);
            var (width, height, duration) = Media.Probe(files[0]);
            Assert.Equal((320, 240), (width, height));
            // About 3 s recorded across the two 1.5 s sleeps.
            Assert.InRange(duration, 2.5, 4.5);
            // Half a second in, the region is still at (101,99), away from the red form. Near the
            // end, the centre pixel (160,120) is red.
            Assert.False(IsRed(Media.Frame(files[0], 0.5).GetPixel(160, 120)));
            Assert.True(IsRed(Media.Frame(files[0], duration - 0.3).GetPixel(160, 120)));
        }

        [Fact]
        public void ARecordingThatCannotStartBringsTheRecordToolbarBack()
        {
            WithRecordings(() =>
            {
                // An output folder the recording cannot use, so the start fails; WithRecordings
                // puts the saved folder back afterward.
                AppConfig.OutputAutoSaveDir = "/proc/zenvitor-no-such-folder";
                ProgramHost.Ui(() => Toolbar.SelectRegion(Region320));
                Click(Toolbar, "btnRecord");
                // Checked right after the click: the failed start leaves nothing recording, and
                // the record toolbar and region form are shown for another try.
                Assert.False(RecordHelper.IsRecording);
                Assert.True(ProgramHost.Ui(() => Toolbar.Visible && Toolbar.RelatedRegionSelForm.Visible));
                Assert.True(AppMainForm.PrepareFormShowable);
                Assert.Null(ProgramHost.Open<RecordControlFormNew>());
            });
        }

        [Fact]
        public void TheHiddenMainWindowIsNeitherSeenNorRecorded()
        {
            AppMainForm main = ProgramHost.Start();
            Rectangle bounds = ProgramHost.Ui(() => main.Bounds);
            // Puts a red borderless form exactly under the main window's bounds and brings the
            // main window to the front. The pixel at the window's centre must still read red, so
            // the hidden main window draws nothing over it.
            var cover = ProgramHost.Ui(() =>
            {
                var f = new Form { FormBorderStyle = FormBorderStyle.None, BackColor = Color.Red, StartPosition = FormStartPosition.Manual, Bounds = bounds, ShowInTaskbar = false };
                f.Show();
                main.BringToFront();
                return f;
            });
            try
            {
                // Gives the windows half a second to be drawn before the screen is polled.
                Thread.Sleep(500);
                ProgramHost.Assert(() =>
                {
                    using (var bmp = new Bitmap(1, 1))
                    {
                        using (var g = Graphics.FromImage(bmp))
                        {
                            // Copies the single screen pixel at the window's centre into the 1x1
                            // bitmap.
                            g.CopyFromScreen(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2, 0, 0, new Size(1, 1));
                        }
                        return IsRed(bmp.GetPixel(0, 0));
                    }
                });
            }
            finally
            {
                ProgramHost.Ui(() => cover.Close());
            }
        }
    }
}
