using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Dark half-transparent cover laid over a window while a dialog of it is open, so the window
    /// looks disabled. Its owner and bounds are set by the caller before it is shown.
    /// </summary>
    public class MaskForm : Form
    {
        public MaskForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            BackColor = Color.Black;
            Opacity = 0.5D;
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }
    }
}
