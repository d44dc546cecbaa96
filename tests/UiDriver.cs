using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder;
using Zenvitor.OnlineRecorder.WXFFMPEG;

namespace Zenvitor.Tests
{
    /// <summary>
    /// Reaches the program's private members and clicks its controls as the mouse would (their
    /// Click event), on the program's UI thread.
    /// </summary>
    public static class UiDriver
    {
        public const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>A field of the object's class or of one of its bases.</summary>
        public static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (f != null)
                    return (T)f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        /// <summary>Calls a method of the object (a static one when o is a Type) by its name and number of arguments.</summary>
        public static object Call(object o, string method, params object[] args)
        {
            Type type = o as Type;
            for (Type t = type ?? o.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(Any | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                if (m != null)
                    return m.Invoke(type == null ? o : null, args);
            }
            throw new MissingMethodException((type ?? o.GetType()).Name, method);
        }

        /// <summary>Opens the player on a file as the main form does after a recording, and waits until it plays.</summary>
        public static VideoPlayForm OpenPlayer(string file)
        {
            ProgramHost.Ui(() =>
            {
                VideoPlayForm.Instance.VideoFile = file;
                VideoPlayForm.Instance.MaximumSize = Screen.PrimaryScreen.WorkingArea.Size;
                VideoPlayForm.Instance.ShowAtFront();
            });
            VideoPlayForm player = ProgramHost.Open<VideoPlayForm>();
            ProgramHost.Assert(() => Field<VideoPlayer>(player, "videoPlayer").CurPlayState == VideoPlayer.PlayState.Playing);
            return player;
        }

        public static void Click(Control control)
        {
            ProgramHost.Ui(() => Call(control, "OnClick", EventArgs.Empty));
        }

        /// <summary>Clicks a control of a form; later, without waiting, for a click that opens a modal window.</summary>
        public static void Click(object form, string control, bool later = false)
        {
            Control c = Field<Control>(form, control);
            if (later)
                ProgramHost.Start().BeginInvoke((Action)(() => Call(c, "OnClick", EventArgs.Empty)));
            else
                Click(c);
        }

        public static void BeginClick(object form, string control)
        {
            Click(form, control, true);
        }

        public static T WaitOpen<T>(Func<T, bool> match = null) where T : Form
        {
            ProgramHost.Assert(() => ProgramHost.Open(match) != null && ProgramHost.Ui(() => ProgramHost.Open(match).Visible));
            return ProgramHost.Open(match);
        }

        /// <summary>Answers the open message box with one of its buttons; returns its text.</summary>
        public static string Answer(DialogResult result)
        {
            MessageBoxForm box = WaitOpen<MessageBoxForm>();
            return ProgramHost.Ui(() =>
            {
                string text = Field<Label>(box, "lblText").Text;
                Field<FlowLayoutPanel>(box, "pnlButtons").Controls.OfType<Button>().First(b => b.DialogResult == result).PerformClick();
                return text;
            });
        }
    }
}
