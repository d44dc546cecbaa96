using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.Controls;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Popup that shows a column of choices (an image and a text each) next to a toolbar button;
    /// the base of the older toolbar's pickers (record source, webcam, sound, more). A picked
    /// choice is shown checked.
    /// </summary>
    public class PopupListForm : NoActivePopupFrameForm
    {
        private readonly List<ImageLabel> items = new List<ImageLabel>();
        private readonly int itemHeight = DpiHelper.GetScaledValue(36, ScaleXY.Y);
        private readonly int margin = DpiHelper.GetScaledValue(12, ScaleXY.X);
        private readonly int minWidth = DpiHelper.GetScaledValue(180, ScaleXY.X);

        public PopupListForm()
        {
            Font = Fonts.Font14;
            ShowCloseButton = false;
            Size = new Size(minWidth, itemHeight + margin * 2);
        }

        protected IList<ImageLabel> Items
        {
            get { return items; }
        }

        /// <summary>
        /// Adds a choice; click runs when it is picked.
        /// </summary>
        protected ImageLabel AddItem(string text, Image normal, Image hover, EventHandler click)
        {
            ImageLabel item = new ImageLabel
            {
                BackColor = Color.Transparent,
                CustomText = text,
                Font = Font,
                ImageSize = DpiHelper.GetScaledSize(20, 20),
                ImageTextAlignment = ImageLabel.HorizonAlign.Left,
                HoverColor = ResMgr.Table.CheckBoxHoverForeColor
            };
            item.SetImages(normal, hover ?? normal);
            item.Click += click;
            items.Add(item);
            Controls.Add(item);
            LayoutItems();
            return item;
        }

        protected void ClearItems()
        {
            foreach (ImageLabel item in items)
            {
                Controls.Remove(item);
                item.Dispose();
            }
            items.Clear();
            LayoutItems();
        }

        /// <summary>
        /// Stacks the choices and sizes the popup to them, leaving room for the tails.
        /// </summary>
        protected void LayoutItems()
        {
            SuspendLayout();
            int top = margin + (TopTail ? TAIL_HEIGHT : 0);
            int width = minWidth;
            foreach (ImageLabel item in items)
            {
                item.Height = itemHeight;
                item.UpdateWidth();
                width = Math.Max(width, item.Width + margin * 2);
            }
            foreach (ImageLabel item in items)
            {
                item.Location = new Point(margin, top);
                item.Width = width - margin * 2;
                top += itemHeight;
            }
            Size = new Size(width, top + margin + (BottomTail ? TAIL_HEIGHT : 0));
            ResumeLayout();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // The tails may have been chosen after the choices were laid out.
            if (Visible)
            {
                LayoutItems();
            }
            base.OnVisibleChanged(e);
        }

        protected static Image CheckImage(bool isChecked)
        {
            return isChecked ? ResMgr.Table.CheckBoxChecked : ResMgr.Table.CheckBoxUnChecked;
        }
    }
}
