/*
 * Drives the running program's windows through ProgramHost and the UiDriver helpers: the options
 * dialog and where its values go, the language menu, the account and tip forms, the update check
 * and the usage counts. Reads and changes of forms go through ProgramHost.Ui, while actions that
 * open modal dialogs are posted with BeginInvoke or clicked with later: true, so that the test
 * thread is free to wait with WaitOpen and reply with Answer. KeepingSettings snapshots a fixed
 * set of AppConfig properties and puts them back in its finally block, and CloseOpen and the other
 * finally blocks close forms, so a failed test leaves less behind for the next one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zenvitor.OnlineRecorder;
using Zenvitor.OnlineRecorder.Controls;
using Zenvitor.Utils.Record;
using static Zenvitor.Tests.UiDriver;

namespace Zenvitor.Tests
{
    /// <summary>
    /// The options dialog, the language switch, the account reminders and tips, and the usage
    /// counts, run in the program started by ProgramHost (its settings file is the tests' own).
    /// </summary>
    public class OptionsAndPromptsTests
    {
        /// <summary>
        /// Polls through ProgramHost.Assert until no form of type T is open.
        /// </summary>
        static void WaitClosed<T>() where T : Form
        {
            ProgramHost.Assert(() => ProgramHost.Open<T>() == null);
        }

        /// <summary>Closes what a failed test may have left open of these form types.</summary>
        static void CloseOpen(params Type[] types)
        {
            // The matching forms are collected into a list first, since closing a form changes
            // Application.OpenForms while it is being enumerated.
            ProgramHost.Ui(() =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => types.Any(t => t.IsInstanceOfType(f))).ToList())
                {
                    f.Close();
                }
            });
        }

        /// <summary>Opens the options as the record toolbar's Settings item does.</summary>
        static OptionsForm OpenOptions()
        {
            // The options are opened by invoking the toolbar's own Settings handler through
            // reflection; BeginInvoke keeps the test thread free to wait for the form.
            Form toolbar = ProgramHost.Open<Form>(f => f is RecordPrepareFormNew);
            AppMainForm.Instance.BeginInvoke((Action)(() =>
                typeof(RecordPrepareFormNew).GetMethod("tsmiSettings_Click", Any).Invoke(toolbar, new object[] { null, EventArgs.Empty })));
            return WaitOpen<OptionsForm>();
        }

        /// <summary>Runs the test and puts back the settings it may change.</summary>
        static void KeepingSettings(Action test)
        {
            // Only these AppConfig properties are restored; a test that changes any other setting
            // leaves it changed.
            var props = new[] { "OutputAutoSaveDir", "OutputVideoFileFormat", "RecVideoFrameRate", "RecVideoBitrate", "RecShowCountdown",
                "RecCompleteAction", "RecIncludeMouse", "RecAudioQuality", "HotkeyRecStart", "HotkeyRecStop", "HotkeyRecPauseResume", "HotkeyRecToolbarShowHide" }
                .Select(n => typeof(AppConfig).GetProperty(n)).ToList();
            // The values are read through ProgramHost.Ui before the test, then written back in the
            // same order by index.
            var values = ProgramHost.Ui(() => props.Select(p => p.GetValue(null)).ToList());
            try
            {
                test();
            }
            finally
            {
                // Open message boxes and options are closed before restoring, so an OK on them
                // cannot write the settings again afterwards.
                foreach (Form f in new Form[] { ProgramHost.Open<MessageBoxForm>(), ProgramHost.Open<OptionsForm>() })
                {
                    if (f != null) ProgramHost.Ui(() => f.Close());
                }
                ProgramHost.Ui(() =>
                {
                    for (int i = 0; i < props.Count; i++) props[i].SetValue(null, values[i]);
                    // The hotkeys are registered again from the restored values, since the test
                    // may have changed them.
                    AppMainForm.UpdateHotkeys(AppMainForm.Instance);
                });
            }
        }

        [Fact]
        public void OptionsShowTheStoredSettingsAndTheNextRecordingUsesTheChangedOnes()
        {
            // Each test starts the program through ProgramHost.Start before using its forms.
            ProgramHost.Start();
            string dir = Path.Combine(Media.Dir, "options-out");
            KeepingSettings(() =>
            {
                OptionsForm options = OpenOptions();
                var rec = Field<RecordSetCtrl>(options, "recSetCtrl");
                var gen = Field<GeneralSetCtrl>(options, "genSetCtrl");
                bool countdown = ProgramHost.Ui(() => AppConfig.RecShowCountdown);
                var shown = ProgramHost.Ui(() => new object[] {
                    Field<RoundDropDownList>(rec, "rddVideoFormats").ComboBox.SelectedItem, Field<CustomCheckBox>(rec, "chkShowCountDown").IsChecked,
                    Field<RoundTextBox>(gen, "txtOutputDir").Text, Field<TextBox[]>(gen, "txtHotkeys")[0].Text });
                var stored = ProgramHost.Ui(() => new object[] { AppConfig.OutputVideoFileFormat, AppConfig.RecShowCountdown, AppConfig.OutputAutoSaveDir, AppConfig.HotkeyRecStart });
                // The controls must show the values that AppConfig already holds: format,
                // countdown, output folder and the first hotkey.
                Assert.Equal(stored, shown);

                ProgramHost.Ui(() =>
                {
                    Field<RoundDropDownList>(rec, "rddVideoFormats").ComboBox.SelectedItem = "AVI";
                    var frameRate = Field<RoundDropDown>(rec, "rddFramerate");
                    frameRate.ListBox.SelectedIndex = 0;  // "Auto" picked from the list, then a number typed
                    frameRate.Text = "30";
                    // The countdown box is flipped from its stored value, so the saved line
                    // differs from before whatever that was.
                    Field<CustomCheckBox>(rec, "chkShowCountDown").IsChecked = !countdown;
                    Field<RoundTextBox>(gen, "txtOutputDir").Text = dir;
                    Field<RoundDropDownList>(gen, "rddCompleteAction").ComboBox.SelectedIndex = 0;
                });
                // OK must close the options without a question, since no hotkey was changed here.
                Click(options, "btnOK");
                WaitClosed<OptionsForm>();

                // The saved values are checked in the settings file itself, as key=value lines.
                string ini = File.ReadAllText(ProgramHost.Ui(() => AppConfig.SettingsFile));
                foreach (string line in new[] { "OutputVideoFileFormat=AVI", "RecVideoFrameRate=30", "OutputAutoSaveDir=" + dir,
                    "RecCompleteAction=0", "RecShowCountdown=" + !countdown })
                {
                    Assert.Contains(line, ini);
                }

                // The next recording takes its options from the settings.
                Rec.Option next = ProgramHost.Ui(() =>
                {
                    // A region recording is made and its private PrepareOptions is invoked, which
                    // fills RecOptions without starting to record.
                    var record = RecordFactory.CreateRecord(enumRecType.Region);
                    typeof(RecordBase).GetMethod("PrepareOptions", Any).Invoke(record, null);
                    return record.RecOptions;
                });
                Assert.Equal(30, next.FrameRate);
                Assert.Equal(dir, Path.GetDirectoryName(next.OutputFile));
                Assert.Equal(".avi", Path.GetExtension(next.OutputFile));
                // AVI chosen in the options must bring an .avi output file and the mpeg4 codec.
                Assert.Equal("mpeg4", next.VideoCodec);
            });
        }

        [Fact]
        public void ChoicesInTheMouseAndAudioDialogsSurviveTheOptionsOK()
        {
            ProgramHost.Start();
            KeepingSettings(() =>
            {
                bool mouse = ProgramHost.Ui(() => AppConfig.RecIncludeMouse);
                // The quality is set to the opposite of what is stored, so the check below proves
                // a change.
                string quality = ProgramHost.Ui(() => AppConfig.RecAudioQuality) == "Low" ? "High" : "Low";
                OptionsForm options = OpenOptions();
                var rec = Field<RecordSetCtrl>(options, "recSetCtrl");
                // later: true lets the click open the modal mouse dialog while the test thread
                // goes on to WaitOpen.
                Click(rec, "btnMouseSet", later: true);
                var mouseDialog = WaitOpen<MouseSettingForm>();
                ProgramHost.Ui(() => Field<CustomCheckBox>(mouseDialog, "chkIncludeMouse").IsChecked = !mouse);
                Click(mouseDialog, "btnOK");
                WaitClosed<MouseSettingForm>();
                Click(rec, "btnAudioSet", later: true);
                var audioDialog = WaitOpen<AudioInputSettingForm>();
                // Index 0 is chosen for High and index 2 for Low.
                ProgramHost.Ui(() => Field<RoundDropDownList>(audioDialog, "rddQuality").ComboBox.SelectedIndex = quality == "High" ? 0 : 2);
                Click(audioDialog, "btnOK");
                WaitClosed<AudioInputSettingForm>();

                Click(options, "btnOK");
                WaitClosed<OptionsForm>();
                // Both choices made in the sub-dialogs must still hold after the options' own OK.
                Assert.Equal((!mouse, quality), ProgramHost.Ui(() => (AppConfig.RecIncludeMouse, AppConfig.RecAudioQuality)));
            });
        }

        [Fact]
        public void AnEmptyFolderIsNotSavedAndAClashingHotkeyKeepsTheOptionsOpenOnTheGeneralTab()
        {
            ProgramHost.Start();
            KeepingSettings(() =>
            {
                string folder = ProgramHost.Ui(() => AppConfig.OutputAutoSaveDir);
                OptionsForm options = OpenOptions();
                var gen = Field<GeneralSetCtrl>(options, "genSetCtrl");
                TextBox[] hotkeys = Field<TextBox[]>(gen, "txtHotkeys");
                ProgramHost.Ui(() =>
                {
                    // An empty output folder together with two equal hotkeys.
                    Field<RoundTextBox>(gen, "txtOutputDir").Text = "";
                    hotkeys[0].Text = "Ctrl+Alt+F9";
                    hotkeys[1].Text = "Ctrl+Alt+F9";
                });

                // The second of two equal keys cannot be registered: the user is asked to change it.
                Click(options, "btnOK", later: true);
                // Answer replies Yes to the message box, and the text it returns must name the
                // clashing key.
                Assert.Contains("Ctrl+Alt+F9", Answer(DialogResult.Yes));
                // After the answer the options must stay visible with the General tab chosen and
                // its control shown.
                ProgramHost.Assert(() => ProgramHost.Ui(() => options.Visible && Field<ImageLabel>(options, "ilblGenSet").Checked && gen.Visible));
                // The empty folder must not have replaced the stored folder.
                Assert.Equal(folder, ProgramHost.Ui(() => AppConfig.OutputAutoSaveDir));

                // With distinct keys the options close without a question.
                ProgramHost.Ui(() => hotkeys[1].Text = "Ctrl+Alt+F10");
                Click(options, "btnOK");
                WaitClosed<OptionsForm>();
                Assert.Null(ProgramHost.Open<MessageBoxForm>());
                // Even after a successful OK the empty folder is not saved.
                Assert.Equal(folder, ProgramHost.Ui(() => AppConfig.OutputAutoSaveDir));
            });
        }

        [Fact]
        public void SwitchingTheLanguageRelabelsTheOpenToolbarAndTrayMenuAndIsKept()
        {
            ProgramHost.Start();
            var toolbar = ProgramHost.Open<Form>(f => f is RecordPrepareFormNew);
            var langMenu = Field<ToolStripMenuItem>(AppMainForm.Instance, "tsmiLang");
            // A language item is found by its Tag, not by its text, since the text changes with
            // the language.
            Func<string, ToolStripItem> item = name => ProgramHost.Ui(() => langMenu.DropDownItems.Cast<ToolStripItem>().First(i => (string)i.Tag == name));
            // The toolbar's Full screen title and the tray Exit item both show whether relabelling
            // reached open windows.
            Func<string[]> labels = () => ProgramHost.Ui(() => new[] {
                Field<SplitButton>(toolbar, "btnAllScreen").TitleText, Field<ToolStripMenuItem>(AppMainForm.Instance, "tsmiExit").Text });
            try
            {
                ProgramHost.Ui(() => item("German").PerformClick());
                Assert.Equal(new[] { "Vollbild", "Beenden" }, labels());
                Assert.Contains("AppLanguage=German", File.ReadAllText(ProgramHost.Ui(() => AppConfig.SettingsFile)));
            }
            finally
            {
                // English is chosen again in finally, so a failed check does not leave later tests
                // in German.
                ProgramHost.Ui(() => item("English").PerformClick());
            }
            // The English labels must be back once English is chosen again.
            Assert.Equal(new[] { "Full screen", "Exit" }, labels());
        }

        [Fact]
        public void TheAccountRemindersOfferSigningInAndTheFreeLimitsStay()
        {
            ProgramHost.Start();
            try
            {
                // The reminder of the account tiers: not signed in, it offers to register and to log in.
                AppMainForm.Instance.BeginInvoke((Action)(() => LoginReminderFormNew.ShowReminder(AppMainForm.Instance)));
                var reminder = WaitOpen<LoginReminderFormNew>();
                ProgramHost.Assert(() => ProgramHost.Ui(() => Field<CustomButton>(reminder, "btnRegister").Visible && Field<Label>(reminder, "lblLogin").Visible));
                Click(reminder, "btnRegister", later: true);
                // Register asks a question whose text must offer signing in as the local user;
                // Cancel closes it.
                Assert.Contains("Sign in as the local user", Answer(DialogResult.Cancel));
                WaitClosed<LoginReminderFormNew>();

                // The sign-up tip: "next time" and "sign up" both end it, telling which was chosen.
                foreach (var choice in new[] { "btnNextTime", "btnSignUp" })
                {
                    var tip = ProgramHost.Ui(() => new SignUpTipForm());
                    AppMainForm.Instance.BeginInvoke((Action)(() => tip.ShowDialog(AppMainForm.Instance)));
                    WaitOpen<SignUpTipForm>();
                    Click(tip, choice, later: true);
                    // Only Sign up raises a further question, which is cancelled.
                    if (choice == "btnSignUp") Answer(DialogResult.Cancel);
                    WaitClosed<SignUpTipForm>();
                    // SelectedAct must tell which of the two buttons ended the tip.
                    Assert.Equal(choice == "btnSignUp" ? SignUpTipForm.Act.SignUp : SignUpTipForm.Act.NextTime, ProgramHost.Ui(() => tip.SelectedAct));
                    // The tip was made here with new, so it is disposed here.
                    ProgramHost.Ui(() => tip.Dispose());
                }

                // The VIP offer: a buy button opens no store (there is none) and leaves the account free.
                AppMainForm.Instance.BeginInvoke((Action)(() => VipReminderForm.ShowReminder(AppMainForm.Instance)));
                var vip = WaitOpen<VipReminderForm>();
                // Clicking buy must leave the account neither logged in nor VIP.
                Click(vip, "btnPlus");
                Assert.False(ProgramHost.Ui(() => Account.IsLogined || Account.IsVip));
                // The VIP form is closed by invoking PopupFrameForm's close button handler through
                // reflection.
                ProgramHost.Ui(() => typeof(PopupFrameForm).GetMethod("OnCloseButtonClick", Any).Invoke(vip, null));
                WaitClosed<VipReminderForm>();
            }
            finally
            {
                // Whatever a failed step left open of these forms is closed.
                CloseOpen(typeof(LoginReminderFormNew), typeof(SignUpTipForm), typeof(VipReminderForm), typeof(MessageBoxForm));
            }
        }

        [Fact]
        public void TheTipsShowWhereTheyAreCalledAndGoAway()
        {
            ProgramHost.Start();
            // Full screen pressed again while the whole screen is chosen: the tip shows, then hides itself.
            var toolbar = (RecordPrepareFormNew)ProgramHost.Open<Form>(f => f is RecordPrepareFormNew);
            // The whole screen is chosen first, so the next Full screen click is the repeated
            // press.
            ProgramHost.Ui(() => toolbar.SelectFullScreen());
            Click(toolbar, "btnAllScreen");
            var simpleTip = WaitOpen<SimpleToolTipForm>();
            // The simple tip must hide by itself within 5000 ms.
            ProgramHost.Assert(() => !ProgramHost.Ui(() => simpleTip.Visible), 5000);

            // A tip that shows after its delay, then hides and closes; the upload hint names the file and
            // its OK button closes it; a popup window placed off the screen is shown inside it and its
            // close button closes it.
            var autoTip = ProgramHost.Ui(() => new AutoShowToolTipForm { CloseOnHided = true });
            // The hint is given a file path that is not on disk; only the shown text is checked.
            var hint = ProgramHost.Ui(() => new UploadHintForm { FilePath = "/tmp/video.mp4" });
            // The popup is placed at (-200, 5000), well away from the visible working area.
            var popup = ProgramHost.Ui(() => new PopupWindowForm { Text = "Popup", StartPosition = FormStartPosition.Manual, Location = new System.Drawing.Point(-200, 5000) });
            try
            {
                // When the delay ends the tip is shown and its hiding is started at once;
                // CloseOnHided must then dispose it.
                autoTip.OnShowTime += () => { autoTip.Show(); autoTip.StartHide(); };
                ProgramHost.Ui(() => autoTip.StartShow());
                WaitOpen<AutoShowToolTipForm>();
                ProgramHost.Assert(() => ProgramHost.Ui(() => autoTip.IsDisposed), 5000);

                ProgramHost.Ui(() => hint.Show(AppMainForm.Instance));
                Assert.Equal("/tmp/video.mp4", ProgramHost.Ui(() => Field<LinkLabel>(hint, "lnkFile").Text));
                Click(hint, "btnDone");
                WaitClosed<UploadHintForm>();

                ProgramHost.Ui(() => popup.Show());
                WaitOpen<PopupWindowForm>(f => f == popup);
                // Showing must move the popup so that its bounds lie inside the working area of
                // its screen.
                Assert.True(ProgramHost.Ui(() => Screen.FromControl(popup).WorkingArea.Contains(popup.Bounds)));
                ProgramHost.Ui(() =>
                {
                    // The close button's rectangle is read through reflection and a left click is
                    // sent to its centre by invoking OnMouseClick.
                    var close = (System.Drawing.Rectangle)typeof(PopupWindowForm).GetMethod("GetCloseButtonRect", Any).Invoke(popup, null);
                    typeof(Control).GetMethod("OnMouseClick", Any).Invoke(popup, new object[] {
                        new MouseEventArgs(MouseButtons.Left, 1, close.X + close.Width / 2, close.Y + close.Height / 2, 0) });
                });
                ProgramHost.Assert(() => ProgramHost.Ui(() => popup.IsDisposed));
            }
            finally
            {
                ProgramHost.Ui(() =>
                {
                    // Each of the three forms made here is disposed unless it is already disposed,
                    // so a failed step leaves none of them open.
                    foreach (Form f in new Form[] { autoTip, hint, popup })
                    {
                        if (!f.IsDisposed) f.Dispose();
                    }
                });
            }
        }

        [Fact]
        public void UsageCountsAreKeptInTheSettingsFolderAndTheUpdateCheckOpensNothing()
        {
            ProgramHost.Start();
            int formsBefore = ProgramHost.Ui(() => Application.OpenForms.Count);
            // The update check is invoked through reflection with true, and the count of open
            // forms must stay the same.
            ProgramHost.Ui(() => typeof(AppMainForm).GetMethod("CheckUpdate", Any).Invoke(AppMainForm.Instance, new object[] { true }));
            Assert.Equal(formsBefore, ProgramHost.Ui(() => Application.OpenForms.Count));

            // Opening the VIP offer is counted.
            AppMainForm.Instance.BeginInvoke((Action)(() => VipReminderForm.ShowReminder(AppMainForm.Instance)));
            WaitOpen<VipReminderForm>();
            // The reminder is closed as CloseOpen does for any form of that type.
            CloseOpen(typeof(VipReminderForm));
            WaitClosed<VipReminderForm>();
            // Saving writes the counts now, so the file can be read at once.
            BehaviorStatistics.SaveStatistics();
            // The counts file must sit in the program's user data folder.
            Assert.Equal(ProgramHost.Ui(() => AppConfig.UserAppDataPath), Path.GetDirectoryName(BehaviorStatistics.DataFile));
            // The key's presence is checked, not its number.
            Assert.Contains("\"times_of_opening_vip_benefits_page\":", File.ReadAllText(BehaviorStatistics.DataFile));
        }
    }
}
