using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// Pick-only list in a rounded edge. The entries and the selection live in ComboBox. With
    /// AdjustDropDownWidth the opened list is as wide as its longest entry.
    /// </summary>
    public class RoundDropDownList : RoundBorderControl
    {
        private readonly ComboBox comboBox = new ComboBox();

        public RoundDropDownList()
        {
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.FlatStyle = FlatStyle.Flat;
            comboBox.BackColor = Color.White;
            comboBox.DropDown += (s, e) =>
            {
                if (AdjustDropDownWidth)
                {
                    FitDropDownWidth();
                }
            };
            AttachInner();
        }

        protected override Control InnerControl
        {
            get { return comboBox; }
        }

        /// <summary>
        /// The list itself: its Items, SelectedIndex, SelectedItem and events.
        /// </summary>
        [Browsable(false)]
        public ComboBox ComboBox
        {
            get { return comboBox; }
        }

        [DefaultValue(false)]
        public bool AdjustDropDownWidth { get; set; }

        private void FitDropDownWidth()
        {
            int width = comboBox.Width;
            foreach (object item in comboBox.Items)
            {
                int w = TextRenderer.MeasureText(comboBox.GetItemText(item), comboBox.Font).Width + SystemInformation.VerticalScrollBarWidth;
                width = Math.Max(width, w);
            }
            comboBox.DropDownWidth = width;
        }
    }
}
