using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// Common ground of the rounded boxes around a borderless white text box: Text is the text
    /// typed, ReadOnly stops typing.
    /// </summary>
    public abstract class RoundTextBoxBase : RoundBorderControl
    {
        protected readonly TextBox textBox = new TextBox { BorderStyle = BorderStyle.None, BackColor = Color.White };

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
    }
}
