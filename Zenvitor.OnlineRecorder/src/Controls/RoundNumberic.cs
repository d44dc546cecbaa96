using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// Whole-number box in a rounded edge. Only digits (and a leading minus) can be typed. The
    /// typed number becomes NumValue when Enter is pressed or the box loses the focus; NumValue is
    /// kept between MinValue and MaxValue and NumValueChanged is raised when it changes.
    /// </summary>
    public class RoundNumberic : RoundBorderControl
    {
        private readonly TextBox textBox = new TextBox();
        private int numValue;
        private int minValue = int.MinValue;
        private int maxValue = int.MaxValue;

        public RoundNumberic()
        {
            textBox.BorderStyle = BorderStyle.None;
            textBox.BackColor = Color.White;
            textBox.Text = "0";
            textBox.KeyPress += (s, e) =>
            {
                bool minus = e.KeyChar == '-' && textBox.SelectionStart == 0 && !textBox.Text.Contains("-");
                if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && !minus)
                {
                    e.Handled = true;
                }
            };
            textBox.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    CommitText();
                    e.SuppressKeyPress = true;
                }
            };
            textBox.Leave += (s, e) => CommitText();
            AttachInner();
        }

        protected override Control InnerControl
        {
            get { return textBox; }
        }

        [DefaultValue(int.MinValue)]
        public int MinValue
        {
            get { return minValue; }
            set { minValue = value; }
        }

        [DefaultValue(int.MaxValue)]
        public int MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; }
        }

        [DefaultValue(0)]
        public int NumValue
        {
            get { return numValue; }
            set
            {
                int v = Math.Max(minValue, Math.Min(maxValue, value));
                bool changed = v != numValue;
                numValue = v;
                textBox.Text = v.ToString(CultureInfo.InvariantCulture);
                if (changed)
                {
                    NumValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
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

        public event EventHandler NumValueChanged;

        /// <summary>
        /// Shows text and takes the number in it as NumValue (kept within the limits); raises
        /// NumValueChanged only when raiseEvent is true and the value changed.
        /// </summary>
        public void SetText(string text, bool raiseEvent)
        {
            int v;
            if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
            {
                textBox.Text = numValue.ToString(CultureInfo.InvariantCulture);
                return;
            }
            v = Math.Max(minValue, Math.Min(maxValue, v));
            bool changed = v != numValue;
            numValue = v;
            textBox.Text = v.ToString(CultureInfo.InvariantCulture);
            if (changed && raiseEvent)
            {
                NumValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void CommitText()
        {
            SetText(textBox.Text, true);
        }
    }
}
