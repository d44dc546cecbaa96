/*
 * Builds an editable drop-down on RoundTextBoxBase. The constructor wires the inner text box, then
 * hosts listBox in a ToolStripDropDown popup. A left click on the control's own surface calls
 * ShowList. A click or Enter in the list calls PickSelected, which copies the entry into the text
 * box and closes the popup. The text box's TextChanged then keeps the selection consistent and
 * raises this control's TextChanged. RightReserve keeps the arrow painted in OnPaint clear of the
 * text box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// Editable drop-down in a rounded edge: a text box with an arrow at the right. The arrow opens
    /// ListBox below the box; picking an entry puts it in the text. ReadOnly stops typing but
    /// still allows picking.
    /// </summary>
    public class RoundDropDown : RoundTextBoxBase
    {
        private static readonly int ARROW_WIDTH = DpiHelper.GetScaledValue(20, ScaleXY.X);

        private readonly ListBox listBox = new ListBox();
        private readonly ToolStripDropDown dropDown = new ToolStripDropDown();
        private bool arrowHover;

        public RoundDropDown()
        {
            textBox.TextChanged += (s, e) =>
            {
                // As in a combo box, typed text that is not the picked entry clears the pick.
                if (listBox.SelectedItem != null && listBox.SelectedItem.ToString() != textBox.Text)
                {
                    listBox.SelectedIndex = -1;
                }
                // Text is the inner text box's text, so its changes are reported as this control's
                // own.
                OnTextChanged(EventArgs.Empty);
            };
            // Runs after the handler is attached; adds the text box and lays it out.
            AttachInner();

            listBox.BorderStyle = BorderStyle.None;
            // Off so the list keeps the exact height ShowList gives it instead of snapping to
            // whole rows.
            listBox.IntegralHeight = false;
            listBox.Click += (s, e) => PickSelected();
            listBox.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    PickSelected();
                }
            };

            ToolStripControlHost host = new ToolStripControlHost(listBox)
            {
                Margin = Padding.Empty,
                Padding = Padding.Empty,
                AutoSize = false
            };
            dropDown.Padding = new Padding(1);
            dropDown.Items.Add(host);
            // Applies to the control's own surface, where a click opens the list; the text box
            // keeps its own cursor.
            Cursor = Cursors.Hand;
        }

        protected override int RightReserve
        {
            get { return ARROW_WIDTH; }
        }

        /// <summary>
        /// The entries offered in the drop-down. SelectedIndex is the entry last picked (or -1
        /// once other text is typed).
        /// </summary>
        [Browsable(false)]
        public ListBox ListBox
        {
            get { return listBox; }
        }

        private Rectangle ArrowRectangle
        {
            // Example: Width 200, ARROW_WIDTH 20 and INNER_PADDING 6 give X = 177, spanning 177 to
            // 197, full height.
            get { return new Rectangle(Width - ARROW_WIDTH - INNER_PADDING / 2, 0, ARROW_WIDTH, Height); }
        }

        private void PickSelected()
        {
            if (listBox.SelectedItem != null)
            {
                textBox.Text = listBox.SelectedItem.ToString();
            }
            dropDown.Close();
        }

        private void ShowList()
        {
            if (listBox.Items.Count == 0)
            {
                // An empty list opens nothing.
                return;
            }
            // At most eight rows show; longer lists scroll. Example: 12 items with ItemHeight 15
            // give a height of 124.
            int rows = Math.Min(listBox.Items.Count, 8);
            listBox.Font = Font;
            // Width minus two plus the popup's one-pixel padding on each side makes the popup as
            // wide as the control.
            Size size = new Size(Width - 2, listBox.ItemHeight * rows + 4);
            listBox.Size = size;
            // The host item must be resized as well, because AutoSize is off.
            dropDown.Items[0].Size = size;
            // Opens at the control's bottom-left corner, in its own coordinates.
            dropDown.Show(this, new Point(0, Height));
            // Focus moves to the list so the arrow keys and Enter work at once.
            listBox.Focus();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Image arrow = arrowHover ? ResMgr.Table.CboArrowHover : ResMgr.Table.CboArrowNormal;
            Rectangle rect = ArrowRectangle;
            if (arrow != null)
            {
                e.Graphics.DrawImage(arrow, rect.Left + (rect.Width - arrow.Width) / 2, rect.Top + (rect.Height - arrow.Height) / 2, arrow.Width, arrow.Height);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Only a change of hover state repaints, and only the arrow area.
            bool hover = ArrowRectangle.Contains(e.Location);
            if (hover != arrowHover)
            {
                arrowHover = hover;
                Invalidate(ArrowRectangle);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            arrowHover = false;
            Invalidate(ArrowRectangle);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Clicks on the inner text box go to that child control, not here; only clicks on the
            // edge or arrow area open the list.
            if (e.Button == MouseButtons.Left && Enabled)
            {
                ShowList();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The popup is not in Controls, so it is disposed here along with this control.
                dropDown.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
