/*
 * Windows Forms entry point: with mainrestart false, Main enables visual styles and makes controls
 * default to GDI TextRenderer instead of GDI+ text, then returns.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace Media.FFMpeg
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            var curr_dir = Directory.GetCurrentDirectory();
            bool mainrestart = false;
            if (mainrestart)
            {
                Application.Restart();
            }
            else
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
            }
        }
    }
}
