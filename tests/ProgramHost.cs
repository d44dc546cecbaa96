using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder;

namespace Zenvitor.Tests
{
    /// <summary>
    /// Starts the recorder once per test run as Program.Main does, on its own UI thread, with a
    /// settings folder of the tests' own, and runs code on that thread.
    /// </summary>
    public static class ProgramHost
    {
        static Thread ui;

        public static readonly string ConfigDir = Path.Combine(Media.Dir, "config");

        public static AppMainForm Start()
        {
            if (ui == null)
            {
                Directory.CreateDirectory(ConfigDir);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ConfigDir);
                MethodInfo main = typeof(AppMainForm).Assembly.GetType("Zenvitor.OnlineRecorder.Program")
                    .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                ui = new Thread(() => main.Invoke(null, new object[] { new string[0] })) { IsBackground = true };
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                Assert(() => AppMainForm.Instance.IsHandleCreated && Open<Form>(f => f.GetType().Name == "RecordPrepareFormNew") != null, 30000);
            }
            return AppMainForm.Instance;
        }

        /// <summary>Runs f on the program's UI thread and returns its value.</summary>
        public static T Ui<T>(Func<T> f)
        {
            return (T)Start().Invoke(f);
        }

        public static void Ui(Action a)
        {
            Start().Invoke(a);
        }

        /// <summary>The first open form of type T that matches, read on the UI thread.</summary>
        public static T Open<T>(Func<T, bool> match = null) where T : Form
        {
            return (T)AppMainForm.Instance.Invoke((Func<T>)(() =>
                Application.OpenForms.OfType<T>().FirstOrDefault(f => match == null || match(f))));
        }

        /// <summary>Waits until the condition holds, or fails.</summary>
        public static void Assert(Func<bool> condition, int milliseconds = 10000)
        {
            Xunit.Assert.True(SpinWait.SpinUntil(() => { try { return condition(); } catch (InvalidOperationException) { return false; } }, milliseconds));
        }
    }
}
