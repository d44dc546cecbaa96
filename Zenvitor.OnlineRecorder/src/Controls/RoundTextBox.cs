using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// Text box in a rounded edge. Text is the text typed. A box taller than one line wraps its
    /// text over several lines. With AutoToolTip the whole text shows as a tooltip.
    /// </summary>
    public class RoundTextBox : RoundTextBoxBase
    {
        private readonly ToolTip toolTip = new ToolTip();
        private bool autoToolTip;

        public RoundTextBox()
        {
            textBox.TextChanged += (s, e) =>
            {
                UpdateToolTip();
                OnTextChanged(EventArgs.Empty);
            };
            AttachInner();
        }

        /// <summary>
        /// True shows the whole text as the tooltip of the box.
        /// </summary>
        [DefaultValue(false)]
        public bool AutoToolTip
        {
            get { return autoToolTip; }
            set
            {
                autoToolTip = value;
                UpdateToolTip();
            }
        }

        private void UpdateToolTip()
        {
            string tip = autoToolTip ? textBox.Text : "";
            toolTip.SetToolTip(textBox, tip);
            toolTip.SetToolTip(this, tip);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // A box with room for two lines becomes a multi-line box.
            textBox.Multiline = Height >= textBox.PreferredHeight * 2 + INNER_PADDING * 2;
            base.OnSizeChanged(e);
            LayoutInner();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
