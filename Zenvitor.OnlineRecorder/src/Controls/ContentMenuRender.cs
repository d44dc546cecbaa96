/*
 * Restyles WinForms tool strips, changing mainly items shown in drop-down menus and handing
 * top-level strip items back to the professional base renderer. The constructor gives the base a
 * private color table that paints most menu surfaces white. Each override then checks whether the
 * item sits on a drop-down and otherwise defers to the base. Check marks and item images are drawn
 * at a fixed scaled left offset, text is shifted right of its usual rectangle, and disabled items
 * get a mask painted over them. The pens, brush, string format and check image are static and
 * shared by every instance.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.Controls
{
    internal class ContentMenuRender : ToolStripProfessionalRenderer
    {
        #region static property

        private static readonly Pen menuBorderPen = new Pen(Color.FromArgb(204, 204, 204));
        private static readonly Pen checkedBorderPen = new Pen(Color.FromArgb(65, 151, 235));
        private static readonly Brush checkedForeBrush = new SolidBrush(Color.FromArgb(51, 181, 199));
        /// <summary>
        /// The pen width is scaled on the Y axis, so the separator line thickens with vertical DPI.
        /// </summary>
        private static readonly Pen seperatorPen = new Pen(Color.FromArgb(214, 221, 229), DpiHelper.GetScaledValue(1F, ScaleXY.Y));
        /// <summary>
        /// NoWrap keeps menu text on one line, and NoClip lets it draw past the rectangle instead
        /// of being cut off.
        /// </summary>
        private static readonly StringFormat strFormat = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
        private static readonly SizeF arrowSize = DpiHelper.GetScaledSize(8F, 12F);
        /// <summary>
        /// Loaded once at a scaled 20x20 and reused for every checked item; DrawImage stretches it
        /// to whatever rectangle the check is given.
        /// </summary>
        private static readonly Image checkedImage = SvgHelper.GetImage("ok", DpiHelper.GetScaledSize(20, 20));

        #endregion

        public ContentMenuRender()
            : base(new RenderColorTable())
        {
            // Writes vertical centering onto the shared static format, so text in OnRenderItemText
            // is centered within the item's full content height.
            strFormat.LineAlignment = StringAlignment.Center;
        }

        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            // Vertical separators keep the base drawing; horizontal ones become one line across
            // the content rectangle at its middle, e.g. Top 2 and Height 7 give y = 2 + 7/2 = 5 by
            // integer division.
            if (e.Vertical)
            {
                base.OnRenderSeparator(e);
                return;
            }
            e.Graphics.DrawLine(seperatorPen, e.Item.ContentRectangle.Left, e.Item.ContentRectangle.Top + e.Item.ContentRectangle.Height / 2, e.Item.ContentRectangle.Right, e.Item.ContentRectangle.Top + e.Item.ContentRectangle.Height / 2);
        }

        protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
        {
            // Right-pointing arrows fall through and return without drawing, so no arrow is shown
            // for them; every other direction uses the base.
            if (e.Direction != ArrowDirection.Right)
            {
                base.OnRenderArrow(e);
                return;
            }
        }

        protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs e)
        {
            if (!e.Item.IsOnDropDown)
            {
                base.OnRenderItemCheck(e);
                return;
            }
            var rect = e.ImageRectangle;
            // Only X is replaced, with an absolute scaled 16, and Y and size are kept; item images
            // use the same X, so checks and images share one column.
            rect.X = DpiHelper.GetScaledValue(16, ScaleXY.X);
            e.Graphics.DrawImage(checkedImage, rect);
            if (!e.Item.Enabled)
            {
                // The mask is painted after the image so it dims what was just drawn.
                e.Graphics.FillRectangle(DisableMask.DisabledMaskBrush, rect);
            }
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            if (e.ToolStrip is ToolStripDropDown)
            {
                // Width and height are reduced by one because a one-pixel DrawRectangle covers
                // width+1 pixels, which would push the right and bottom edges out of bounds;
                // strips that are not drop-downs get no border at all.
                e.Graphics.DrawRectangle(menuBorderPen, e.AffectedBounds.Left, e.AffectedBounds.Top, e.AffectedBounds.Width - 1, e.AffectedBounds.Height - 1);
            }
        }

        protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
        {
            if (!e.Item.IsOnDropDown)
            {
                base.OnRenderItemImage(e);
                return;
            }

            // With no image, nothing is drawn for this item.
            if (e.Image != null)
            {
                var rect = e.ImageRectangle;
                rect.X = DpiHelper.GetScaledValue(16, ScaleXY.X);
                e.Graphics.DrawImage(e.Image, rect);
                if (!e.Item.Enabled)
                {
                    e.Graphics.FillRectangle(DisableMask.DisabledMaskBrush, rect);
                }
            }
        }

        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            if (!e.Item.IsOnDropDown)
            {
                base.OnRenderItemText(e);
                return;
            }
            var item = e.Item as ToolStripMenuItem;
            if (item == null)
            {
                base.OnRenderItemText(e);
                return;
            }

            // The text starts a scaled 8 past the text rectangle's left. For example, Left 40 at
            // scale 1 gives 48, and a content width of 200 then gives a drawing width of 152.
            var left = e.TextRectangle.Left + DpiHelper.GetScaledValue(8, ScaleXY.X);
            var rect = new Rectangle(left, item.ContentRectangle.Top, item.ContentRectangle.Width - left, item.ContentRectangle.Height);
            // Checked items use the shared static brush. Others get a temporary brush in
            // e.TextColor, disposed right after drawing.
            if (item.Checked)
                e.Graphics.DrawString(e.Text, e.TextFont, checkedForeBrush, rect, strFormat);
            else
            {
                using (var br = new SolidBrush(e.TextColor))
                {
                    e.Graphics.DrawString(e.Text, e.TextFont, br, rect, strFormat);
                }
            }
            // For disabled items, the mask covers the whole content rectangle, including text
            // drawn above.
            if (!e.Item.Enabled)
            {
                e.Graphics.FillRectangle(DisableMask.DisabledMaskBrush, e.Item.ContentRectangle);
            }
        }

        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            // ToolStripMenuItemEx items are filled with their own BackColor over the content
            // rectangle instead of the base's hover and pressed styling; other items go to the
            // base.
            var item = e.Item as ToolStripMenuItemEx;
            if (item == null)
            {
                base.OnRenderItemBackground(e);
                return;
            }
            using (var sb = new SolidBrush(item.BackColor))
            {
                e.Graphics.FillRectangle(sb, e.Item.ContentRectangle);
            }
        }

        /// <summary>
        /// Supplies the colors the base renderer still uses: white image margin, pressed and
        /// selected states and drop-down background, plus a fixed menu border color.
        /// </summary>
        private class RenderColorTable : ProfessionalColorTable
        {
            public RenderColorTable()
            {
            }

            public override Color ImageMarginGradientBegin
            {
                get
                {
                    return Color.White;
                }
            }

            public override Color ImageMarginGradientEnd
            {
                get
                {
                    return Color.White;
                }
            }

            public override Color ImageMarginGradientMiddle
            {
                get
                {
                    return Color.White;
                }
            }

            public override Color MenuBorder
            {
                get
                {
                    return Color.FromArgb(238, 238, 238);
                }
            }

            public override Color MenuItemBorder
            {
                get
                {
                    // A transparent item border means selected items are drawn with no outline.
                    return Color.Transparent;
                }
            }

            public override Color MenuItemPressedGradientBegin
            {
                get
                {
                    return Color.White;
                }
            }

            public override Color MenuItemPressedGradientEnd
            {
                get
                {
                    return Color.White;
                }
            }

            public override Color MenuItemPressedGradientMiddle
            {
                get
                {
                    return Color.White;
                }
            }

            public override Color MenuItemSelected
            {
                get
                {
                    return Color.White;
                }
            }

            public override Color MenuItemSelectedGradientBegin
            {
                get
                {
                    return Color.White;
                }
            }

            public override Color MenuItemSelectedGradientEnd
            {
                get
                {
                    return Color.White;
                }
            }

            /// <summary>
            /// Dark and light use one value, the same as seperatorPen, so vertical separators drawn
            /// by the base match the horizontal ones drawn here.
            /// </summary>
            public override Color SeparatorDark
            {
                get
                {
                    return Color.FromArgb(214, 221, 229);
                }
            }

            public override Color SeparatorLight
            {
                get
                {
                    return Color.FromArgb(214, 221, 229);
                }
            }

            public override Color ToolStripDropDownBackground
            {
                get
                {
                    return Color.White;
                }
            }
        }
    }
}
