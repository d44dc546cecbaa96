using System.Drawing;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.BaseForms;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// The frame drawn around the region while it is being recorded, when the options ask for it
    /// (AppConfig.RecShowBoundary). It lies just outside the region, so it is not recorded, and it
    /// takes no clicks inside the region: the window is shaped to the frame alone.
    /// </summary>
    public class RecBoundaryForm : BaseForm
    {
        internal const int Thickness = 3;

        public RecBoundaryForm(Rectangle region)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            BackColor = ResMgr.Table.SelectedRegionBorderColor;
            Bounds = Rectangle.Inflate(region, Thickness, Thickness);
            Text = "RecBoundaryForm";
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        protected override void OnHandleCreated(System.EventArgs e)
        {
            base.OnHandleCreated(e);
            int w = Width, h = Height;
            WindowShapeHelper.SetShape(this, new[]
            {
                new Rectangle(0, 0, w, Thickness),
                new Rectangle(0, h - Thickness, w, Thickness),
                new Rectangle(0, Thickness, Thickness, h - 2 * Thickness),
                new Rectangle(w - Thickness, Thickness, Thickness, h - 2 * Thickness)
            });
        }
    }
}
