/*
 * Drives the player's upload and publish paths on the program's UI thread and checks what they do
 * through files. A /bin/sh script named xdg-open is put first on PATH and appends each first
 * argument it gets to a log. A second script appends its whole argument list to the same log. The
 * uploader copies into a folder of the test's own. The constructor wipes and rebuilds that folder
 * and overrides settings; Dispose closes every dialog a test may leave and puts back the settings,
 * PATH, the editor path and the signed-in user.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zenvitor.Net.Upload;
using Zenvitor.OnlineRecorder;
using Zenvitor.OnlineRecorder.Controls;
using Zenvitor.OnlineRecorder.Forms;
using Zenvitor.OnlineRecorder.WXFFMPEG;
using static Zenvitor.Tests.UiDriver;

namespace Zenvitor.Tests
{
    /// <summary>
    /// Upload and publish from the player: the cloud upload (through the upload stand-in, into a
    /// folder of the test's own), the video and storage sites, the editor and QGen, the related
    /// products and the about box. Nothing reaches a network: "xdg-open", with which the program
    /// opens addresses and folders, is a script that notes what it was given, and so is the editor.
    /// </summary>
    public class UploadAndPublishTests : IDisposable
    {
        /// <summary>
        /// Shared by every test of the class, so each constructor deletes it first; the log, the
        /// cloud folder, the auto-save output and the scripts all live under it.
        /// </summary>
        static readonly string Dir = Path.Combine(Media.Dir, "upload");
        readonly string opened = Path.Combine(Dir, "opened.log");
        readonly string cloud = Path.Combine(Dir, "cloud");
        readonly string outDir = Path.Combine(Dir, "out");
        readonly string editor = Path.Combine(Dir, "bin", "editor");
        /// <summary>
        /// PATH as it was before the constructor prepends the scripts' folder; Dispose sets it back
        /// to this value.
        /// </summary>
        readonly string path = Environment.GetEnvironmentVariable("PATH");
        /// <summary>
        /// Settings read on the UI thread before the constructor overrides them, and written back
        /// in Dispose.
        /// </summary>
        string saveDir, appType;
        bool tip1, tip2;

        public UploadAndPublishTests()
        {
            ProgramHost.Start();
            // Removes logs and copies an earlier test left, so Opened starts empty and the cloud
            // folder starts absent.
            if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
            Directory.CreateDirectory(Path.Combine(Dir, "bin"));
            Directory.CreateDirectory(outDir);
            // Each run of the script adds one line holding its first argument, so Opened()[i] is
            // the i-th address or folder the program asked to open.
            Script(Path.Combine(Dir, "bin", "xdg-open"), "echo \"$1\" >> \"" + opened + "\"");
            // Logs all its arguments on one line; the editor test expects that line to equal the
            // recording path alone.
            Script(editor, "echo \"$@\" >> \"" + opened + "\"");
            // Prepended so these scripts are found before any other program of the same name on
            // PATH.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(Dir, "bin") + ":" + path);
            // Uploads copy into this folder, which is only created by an upload; the declined
            // sign-in test checks it never appears.
            ShowmoreUploader.UploadFolder = cloud;
            ProgramHost.Ui(() =>
            {
                saveDir = AppConfig.OutputAutoSaveDir;
                appType = AppConfig.AppType;
                tip1 = AppConfig.ShowPlayerTipMask;
                tip2 = AppConfig.ShowPlayerTipMask2;
                AppConfig.OutputAutoSaveDir = outDir;
                AppConfig.ShowPlayerTipMask = AppConfig.ShowPlayerTipMask2 = false;
            });
        }

        public void Dispose()
        {
            ProgramHost.Ui(() =>
            {
                // ToList takes the matching forms first, because closing a form removes it from
                // Application.OpenForms while it would still be enumerated.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f is VideoPlayForm || f is MessageBoxForm ||
                    f is VideoUploadingForm || f is VideoUploadSuccessForm || f is PublishSelectForm || f is UploadHintForm ||
                    f is VideoFileSavingForm || f is RecAdsForm || f is AboutForm).ToList())
                {
                    f.Close();
                }
                AppConfig.OutputAutoSaveDir = saveDir;
                AppConfig.AppType = appType;
                AppConfig.ShowPlayerTipMask = tip1;
                AppConfig.ShowPlayerTipMask2 = tip2;
            });
            // VideoEditorPath and signedInUser are non-public and reached by reflection,
            // signedInUser with the Any flags; clearing the user makes the next test start signed
            // out.
            typeof(Program).GetProperty("VideoEditorPath").SetValue(null, "");
            typeof(Account).GetField("signedInUser", Any).SetValue(null, null);
            ShowmoreUploader.UploadFolder = null;
            Environment.SetEnvironmentVariable("PATH", path);
        }

        [Fact]
        public void TheCloudButtonAsksToSignInAndUploadsNothingWhenItIsDeclined()
        {
            VideoPlayForm player = OpenPlayer(Media.Clip());
            // BeginClick rather than Click, because the click leads to a modal sign-in question
            // that Answer must close afterwards.
            BeginClick(player, "btnVideoToClound");
            // "Learn more" of the cloud tip has no address to open here.
            ProgramHost.Ui(() => Call(Field<UploadToCloudToolTipForm>(player, "uploadToCloudToolTipForm"), "lnkMore_LinkClicked", null, null));
            // Cancelling the question that offers the local user as the account must leave no one
            // signed in.
            Assert.Contains("Sign in as the local user " + Environment.UserName, Answer(DialogResult.Cancel));
            // Half a second for any upload that would still start to show before the checks that
            // nothing happened.
            Thread.Sleep(500);
            Assert.False(ProgramHost.Ui(() => Account.IsLogined));
            Assert.Null(ProgramHost.Open<VideoUploadingForm>());
            Assert.False(Directory.Exists(cloud));
            Assert.Empty(Opened());
        }

        [Fact]
        public void SignedInTheCloudButtonUploadsACopySavesItsDetailsAndOffersItsLink()
        {
            string clip = Media.Clip();
            VideoPlayForm player = OpenPlayer(clip);
            BeginClick(player, "btnVideoToClound");
            // Accepting signs in as the local user, whose name becomes Account.Uid.
            Answer(DialogResult.OK);
            VideoUploadingForm upload = WaitOpen<VideoUploadingForm>();
            Assert.Equal(Environment.UserName, ProgramHost.Ui(() => Account.Uid));
            // Polls until the copy has finished before its bytes are compared with the clip.
            ProgramHost.Assert(() => ProgramHost.Ui(() => Field<object>(upload, "state").ToString()) == "Finished");
            // The copy keeps the source file's name inside the cloud folder.
            string copy = Path.Combine(cloud, "clip.mp4");
            Assert.Equal(File.ReadAllBytes(clip), File.ReadAllBytes(copy));

            // An empty title, then a ticked password box with no password, keep the dialog open.
            ProgramHost.Ui(() => Field<Control>(upload, "txtTitle").Text = "");
            // First OK with an empty title: the dialog must stay open and write no details file.
            Click(upload, "btnOK");
            Click(upload, "chkNeedPassword");
            ProgramHost.Ui(() => Field<Control>(upload, "txtTitle").Text = "My demo");
            // Second OK: the title is set but the password box is ticked with no password, which
            // shows lblPasswordTips.
            Click(upload, "btnOK");
            Assert.True(ProgramHost.Ui(() => Field<Label>(upload, "lblPasswordTips").Visible));
            // Time for any save that would still start to write before asserting that nothing was
            // written.
            Thread.Sleep(500);
            Assert.False(File.Exists(copy + ".info.txt"));
            Assert.Null(ProgramHost.Open<VideoUploadSuccessForm>());

            // The password goes into the TextBox held inside PasswordTextBox.
            ProgramHost.Ui(() => Field<PasswordTextBox>(upload, "txtPassword").TextBox.Text = "s3cret");
            // BeginClick because this click opens the success form.
            BeginClick(upload, "btnOK");
            VideoUploadSuccessForm success = null;
            ProgramHost.Assert(() => (success = ProgramHost.Open<VideoUploadSuccessForm>()) != null);
            // The details are saved next to the copy, at the copy's path plus .info.txt.
            Assert.Contains("Title: My demo", File.ReadAllText(copy + ".info.txt"));
            Assert.Contains("Permission: Password", File.ReadAllText(copy + ".info.txt"));

            // Preview opens the copy's address; Manage has no product address to open here.
            Click(success, "lblManage");
            // Manage is clicked first yet logs nothing, so the single logged line must come from
            // Preview.
            Click(success, "lblPreview");
            ProgramHost.Assert(() => Opened().Length == 1);
            // The preview address is the copy's file URI followed by ?uid= with nothing after it.
            Assert.Equal(new Uri(copy).AbsoluteUri + "?uid=", Opened()[0]);
            Click(success, "btnClose");
            // Closing the success form also closes the upload dialog behind it.
            ProgramHost.Assert(() => ProgramHost.Open<VideoUploadSuccessForm>() == null && ProgramHost.Open<VideoUploadingForm>() == null);
        }

        [Fact]
        public void CancellingAnUploadClosesTheDialogAndLeavesNoCopy()
        {
            string large = Path.Combine(Dir, "large.mp4");
            // SetLength makes a 1 GiB file (1 << 30 bytes) without writing data, so the upload
            // lasts long enough to be cancelled part way.
            using (var f = File.Create(large)) f.SetLength(1L << 30);
            VideoUploadingForm upload = BeginUpload(large);
            // Waits for progress above zero so the cancel lands on an upload that is under way.
            ProgramHost.Assert(() => ProgramHost.Ui(() => Field<UpgradeProgressBar>(upload, "pgbUpload").Value) > 0);
            Click(upload, "btnCancel");
            ProgramHost.Assert(() => ProgramHost.Open<VideoUploadingForm>() == null);
            // The partly written copy must be removed, not merely left unfinished.
            ProgramHost.Assert(() => !File.Exists(Path.Combine(cloud, "large.mp4")));
            Thread.Sleep(500);
            Assert.Null(ProgramHost.Open<VideoUploadSuccessForm>());
            // Deleted at once because of its size; the next constructor would also remove it.
            File.Delete(large);
        }

        [Fact]
        public void PublishingToYouTubeOpensItsUploadPageAndNamesTheFile()
        {
            VideoPlayForm player = OpenPlayer(Media.Clip());
            // Share clicks the player's share button and waits for the list of destinations.
            PublishSelectForm select = Share(player);
            BeginClick(select, "dstYouTube");
            UploadHintForm hint = null;
            ProgramHost.Assert(() => (hint = ProgramHost.Open<UploadHintForm>()) != null);
            // The hint names the file to pick on the site by its full path.
            Assert.Equal(Media.Clip(), ProgramHost.Ui(() => Field<LinkLabel>(hint, "lnkFile").Text));
            // Clicking the path opens its folder, one of the two lines logged.
            Click(hint, "lnkFile");
            Click(hint, "btnDone");
            // Contains is used for both lines, so the order in which the page and the folder were
            // opened does not matter.
            ProgramHost.Assert(() => Opened().Length == 2);
            Assert.Contains("https://www.youtube.com/upload", Opened());
            Assert.Contains(Path.GetDirectoryName(Media.Clip()), Opened());
        }

        [Fact]
        public void APublisherGivenAMissingFileSaysSoAndOpensNothing()
        {
            VideoPlayForm player = OpenPlayer(Media.Clip());
            // Start() is used for the object it returns; the publish is posted without waiting,
            // because it shows a modal message.
            ProgramHost.Start().BeginInvoke((Action)(() => new DropBoxPublisher { OrignalFilePath = Path.Combine(Dir, "gone.mp4") }.Publish(player)));
            MessageBoxForm message = null;
            ProgramHost.Assert(() => (message = ProgramHost.Open<MessageBoxForm>()) != null);
            ProgramHost.Ui(() => message.Close());
            // Time for any hint form to open after the message is closed.
            Thread.Sleep(500);
            Assert.Null(ProgramHost.Open<UploadHintForm>());
            Assert.Empty(Opened());
        }

        [Fact]
        public void TheEditorIsStartedWithTheRecordingAndQGenGetsTheSelectedRange()
        {
            VideoPlayForm player = OpenPlayer(Clip8());
            // Points the program at the editor script; Dispose sets the path back to empty.
            typeof(Program).GetProperty("VideoEditorPath").SetValue(null, editor);
            ProgramHost.Ui(() => Call(player, "PublishToEditor"));
            ProgramHost.Assert(() => Opened().Length == 1);
            Assert.Equal(Clip8(), Opened()[0]);

            // QGen shows in the share list of the "qgen" build; the range is 2 s to 6 s.
            ProgramHost.Ui(() => AppConfig.AppType = "qgen");
            PlayerProgressBar bar = Field<PlayerProgressBar>(player, "progressBar");
            // Moves the handle at 0% to 25% and the one at 100% to 75%; on the 8 s clip that
            // selects 2 s to 6 s.
            Drag(bar, 0, 25);
            Drag(bar, 100, 75);
            PublishSelectForm select = Share(player);
            Assert.True(ProgramHost.Ui(() => Field<Control>(select, "dstQGen").Visible));
            BeginClick(select, "dstQGen");
            // Cutting and saving the range can take long, hence the 60 s wait; the second line is
            // the output folder opened after saving.
            ProgramHost.Assert(() => Opened().Length == 2, 60000);
            Assert.Equal(outDir, Opened()[1]);
            // Single also proves that exactly one file was written into the auto-save folder.
            string saved = Directory.GetFiles(outDir).Single();
            // The 4 s range, with 0.5 s slack either way for where the cut lands.
            Assert.InRange(Media.Probe(saved).duration, 3.5, 4.5);
        }

        [Fact]
        public void TheEditorGivenAsASettingsFileGetsThePathWrittenAndNoEditorIsSaid()
        {
            VideoPlayForm player = OpenPlayer(Media.Clip());
            string ini = Path.Combine(Dir, "editor.ini");
            // An empty .ini file: the program writes the recording path into it instead of
            // starting it.
            File.WriteAllText(ini, "");
            PropertyInfo editorPath = typeof(Program).GetProperty("VideoEditorPath");
            editorPath.SetValue(null, ini);
            ProgramHost.Ui(() => Call(player, "PublishToEditor"));
            // Writing the key is all that happens; the log stays empty, which the end of the test
            // checks.
            Assert.Contains("RecFilePath=" + Media.Clip(), File.ReadAllText(ini));

            editorPath.SetValue(null, Path.Combine(Dir, "no-editor"));
            // A path that does not exist makes the program show a modal message, so the call is
            // posted without waiting.
            ProgramHost.Start().BeginInvoke((Action)(() => Call(player, "PublishToEditor")));
            MessageBoxForm message = null;
            ProgramHost.Assert(() => (message = ProgramHost.Open<MessageBoxForm>()) != null);
            ProgramHost.Ui(() => message.Close());
            Assert.Empty(Opened());
        }

        [Fact]
        public void TheRelatedProductsAndTheAboutBoxOpenTheirPageAndForm()
        {
            // Saved so the ads form can be forced by clearing it and the value then put back.
            string adsShown = ProgramHost.Ui(() => AppConfig.ShowAdsRecLastTime);
            ProgramHost.Ui(() =>
            {
                // An empty last-shown value makes ShowRecDownloadAds show the form at once.
                AppConfig.ShowAdsRecLastTime = "";
                AppMainForm.Instance.ShowRecDownloadAds();
            });
            RecAdsForm ads = ProgramHost.Open<RecAdsForm>();
            Control first = ProgramHost.Ui(() => ads.Controls.Find("app0", false).Single());
            // OnClick is called by reflection on the first tile, the control named app0.
            ProgramHost.Ui(() => Call(first, "OnClick", EventArgs.Empty));
            ProgramHost.Assert(() => Opened().Length == 1);
            Assert.Equal("http://www.zenvitor.com/free-screen-capture", Opened()[0]);
            ProgramHost.Ui(() => ads.Close());
            ProgramHost.Ui(() => AppConfig.ShowAdsRecLastTime = adsShown);

            ToolStripMenuItem about = Field<ToolStripMenuItem>(AppMainForm.Instance, "tsmiAbout");
            // The about box is modal, so the menu click is posted to the UI thread.
            ProgramHost.Start().BeginInvoke((Action)(() => about.PerformClick()));
            AboutForm box = null;
            ProgramHost.Assert(() => (box = ProgramHost.Open<AboutForm>()) != null);
            Assert.Contains(App.Name, ProgramHost.Ui(() => Field<Label>(box, "lblName").Text));
            Click(box, "btnOK");
            ProgramHost.Assert(() => ProgramHost.Open<AboutForm>() == null);
        }

        /// <summary>
        /// The log does not exist until a script first writes to it, hence the empty array.
        /// </summary>
        string[] Opened()
        {
            return File.Exists(opened) ? File.ReadAllLines(opened) : new string[0];
        }

        static string Clip8()
        {
            // Eight seconds long, so the 25% to 75% range in the QGen test is 2 s to 6 s.
            return Media.Clip("upload8.mp4", seconds: 8);
        }

        static PublishSelectForm Share(VideoPlayForm player)
        {
            Click(player, "btnVideoToShare");
            PublishSelectForm select = null;
            ProgramHost.Assert(() => (select = ProgramHost.Open<PublishSelectForm>()) != null);
            return select;
        }

        /// <summary>
        /// Signs in through the account window, then opens the upload dialog as the saved form's
        /// cloud label does, modal over the program's main form.
        /// </summary>
        static VideoUploadingForm BeginUpload(string file)
        {
            // Posted without waiting: the account window asks first and the upload dialog is
            // modal; Answer then closes the question from the test thread.
            ProgramHost.Start().BeginInvoke((Action)(() =>
            {
                Account.DisplayAccount();
                ShowMoreUploadForm.ShowUploadVideo(AppMainForm.Instance, file);
            }));
            Answer(DialogResult.OK);
            return WaitOpen<VideoUploadingForm>();
        }

        static void Drag(PlayerProgressBar bar, double fromPercent, double toPercent)
        {
            ProgramHost.Ui(() =>
            {
                // Uses the bar's own PercentToX so the points match how the bar maps percent to
                // pixels; y is the bar's vertical middle.
                int y = bar.Height / 2, from = (int)Call(bar, "PercentToX", fromPercent), to = (int)Call(bar, "PercentToX", toPercent);
                // Down, move and up in turn with the left button; the move carries a click count
                // of zero.
                Call(bar, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from, y, 0));
                Call(bar, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, to, y, 0));
                Call(bar, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, to, y, 0));
            });
        }

        /// <summary>
        /// Writes a /bin/sh script and makes it executable, waiting for chmod to finish before the
        /// script can be run.
        /// </summary>
        static void Script(string file, string body)
        {
            File.WriteAllText(file, "#!/bin/sh\n" + body + "\n");
            Process.Start("chmod", "+x \"" + file + "\"").WaitForExit();
        }

    }
}
