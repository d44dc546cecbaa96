using System.Drawing;

namespace Zenvitor.OnlineRecorder.BaseForms
{
    /// <summary>
    /// A form that can be made fully transparent while it stays shown, as the hidden main window
    /// that owns the tray icon is.
    /// </summary>
    public class LayeredForm : BaseForm
    {
        private bool transparent;

        /// <summary>
        /// True makes the form invisible and lets the mouse pass through it: its opacity drops to
        /// zero and its shape becomes empty (where window opacity is not honoured, the empty shape
        /// still hides it). False restores the normal window.
        /// </summary>
        public void SetTransparent(bool transparent)
        {
            this.transparent = transparent;
            Opacity = transparent ? 0D : 1D;
            WindowShapeHelper.SetShape(this, transparent ? new Region(Rectangle.Empty) : null);
        }

        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);
            // Some window systems reset the shape on resize; keep the form hidden.
            if (transparent)
            {
                WindowShapeHelper.SetShape(this, new Region(Rectangle.Empty));
            }
        }
    }
}
