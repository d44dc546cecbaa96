using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// Text box in a rounded edge. Text is the text typed. A box taller than one line wraps its
    /// text over several lines. With AutoToolTip the whole text shows as a tooltip.
    /// </summary>
    public class RoundTextBox : RoundBorderControl
    {
        private readonly TextBox textBox = new TextBox();
        private readonly ToolTip toolTip = new ToolTip();
        private bool autoToolTip;

        public RoundTextBox()
        {
            textBox.BorderStyle = BorderStyle.None;
            textBox.BackColor = Color.White;
            textBox.TextChanged += (s, e) =>
            {
                UpdateToolTip();
                OnTextChanged(EventArgs.Empty);
            };
            AttachInner();
        }

        protected override Control InnerControl
        {
            get { return textBox; }
        }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }

        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return textBox.ReadOnly; }
            set
            {
                textBox.ReadOnly = value;
                textBox.BackColor = Color.White;
            }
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
