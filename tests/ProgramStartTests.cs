/*
 * Starts the program and checks that its record toolbar form and the main form's private tray icon
 * are both visible, reading each on the UI thread through ProgramHost.
 */
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zenvitor.OnlineRecorder;

namespace Zenvitor.Tests
{
    public class ProgramStartTests
    {
        [Fact]
        public void TheProgramStartsWithItsRecordToolbarShown()
        {
            ProgramHost.Start();
            Form toolbar = ProgramHost.Open<Form>(f => f.GetType() == typeof(RecordPrepareFormNew));
            Assert.True(ProgramHost.Ui(() => toolbar.Visible));
            var tray = (NotifyIcon)typeof(AppMainForm).GetField("notifyIcon", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AppMainForm.Instance);
            Assert.True(ProgramHost.Ui(() => tray.Visible));
        }
    }
}
