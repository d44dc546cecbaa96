/*
 * Draws a push button with rounded ends. OnPaint clears the background, fills a path whose corner
 * radius is half the height, strokes an edge if one is given, then draws CustomText centred on a
 * single line. Colours come from the virtual methods GetBackColor, GetTextColor and GetEdgeColor,
 * so subclasses can replace the style table. Hover and press state come from the base class's
 * mouseHover and mouseDown fields. With AutoWidth on, UpdateWidth runs whenever CustomText,
 * AutoWidth or Font changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.BaseForms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// Push button with fully rounded ends showing CustomText. ColorStyle picks the look: a white
    /// button with a grey edge, or a filled blue or red one. With AutoWidth the width follows the
    /// text, never below MinWidth.
    /// </summary>
    public class RoundButton : StateButton
    {
        public enum ColorStyles
        {
            Normal,
            Blue,
            Red
        }

        /// <summary>
        /// Horizontal padding added on each side of the measured text in UpdateWidth.
        /// </summary>
        private static readonly int TEXT_PADDING = DpiHelper.GetScaledValue(16, ScaleXY.X);

        private ColorStyles colorStyle = ColorStyles.Normal;
        private string customText = "";
        private bool autoWidth = true;
        /// <summary>
        /// Zero sets no lower bound beyond the text plus its padding.
        /// </summary>
        private int minWidth;

        [DefaultValue(ColorStyles.Normal)]
        public ColorStyles ColorStyle
        {
            get { return colorStyle; }
            set { colorStyle = value; Invalidate(); }
        }

        [DefaultValue("")]
        public string CustomText
        {
            get { return customText; }
            set
            {
                // Null is stored as an empty string, so measuring and drawing never receive null.
                customText = value ?? "";
                if (autoWidth)
                {
                    UpdateWidth();
                }
                Invalidate();
            }
        }

        [DefaultValue(true)]
        public bool AutoWidth
        {
            get { return autoWidth; }
            set
            {
                autoWidth = value;
                if (autoWidth)
                {
                    // Turning AutoWidth on resizes at once. Turning it off keeps the current
                    // width.
                    UpdateWidth();
                }
            }
        }

        [DefaultValue(0)]
        public int MinWidth
        {
            get { return minWidth; }
            // Setting this does not resize; the new minimum applies at the next UpdateWidth call.
            set { minWidth = value; }
        }

        /// <summary>
        /// Makes the button as wide as its text plus padding on both sides, but at least MinWidth.
        /// </summary>
        public void UpdateWidth()
        {
            // Example: with text 50 px wide and TEXT_PADDING 16, the result is 82. With minWidth
            // 100, the width becomes 100 instead.
            int textWidth = TextRenderer.MeasureText(customText, Font).Width;
            Width = Math.Max(minWidth, textWidth + TEXT_PADDING * 2);
        }

        protected virtual Color GetBackColor(bool hover, bool down)
        {
            switch (colorStyle)
            {
                case ColorStyles.Blue:
                    // Press is tested before hover, so a pressed button under the pointer shows
                    // the pressed colour.
                    return down ? Color.FromArgb(8, 118, 175) : hover ? Color.FromArgb(41, 163, 224) : Color.FromArgb(11, 144, 211);
                case ColorStyles.Red:
                    return down ? Color.FromArgb(196, 43, 28) : hover ? Color.FromArgb(240, 84, 69) : Color.FromArgb(232, 60, 44);
                default:
                    return down ? Color.FromArgb(230, 230, 230) : hover ? Color.FromArgb(245, 245, 245) : Color.White;
            }
        }

        protected virtual Color GetTextColor()
        {
            return colorStyle == ColorStyles.Normal ? Color.FromArgb(51, 51, 51) : Color.White;
        }

        protected virtual Color? GetEdgeColor()
        {
            // Only the Normal style has an edge; null tells OnPaint to skip the stroke.
            return colorStyle == ColorStyles.Normal ? Color.FromArgb(204, 204, 204) : (Color?)null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Color parentBack = Parent != null ? Parent.BackColor : SystemColors.Control;
            // A Transparent back colour is drawn by clearing with the parent's colour, or
            // SystemColors.Control when there is no parent.
            g.Clear(BackColor == Color.Transparent ? parentBack : BackColor);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Width and height minus one keep the stroked edge inside the client area on the right
            // and bottom.
            Rectangle rect = new Rectangle(0, 0, Width - 1, Height - 1);
            // Half the height is passed as the radius, e.g. 15 for a 30 px tall button.
            using (GraphicsPath path = GraphicsPathHelper.CreatePath(rect, Height / 2, RoundStyle.All))
            {
                // When disabled, the style and the hover and press state are ignored and one fixed
                // grey is used.
                Color back = Enabled ? GetBackColor(mouseHover, mouseDown) : Color.FromArgb(220, 220, 220);
                using (Brush brush = new SolidBrush(back))
                {
                    g.FillPath(brush, path);
                }
                Color? edge = GetEdgeColor();
                if (edge.HasValue)
                {
                    using (Pen pen = new Pen(edge.Value))
                    {
                        g.DrawPath(pen, path);
                    }
                }
            }

            Color textColor = Enabled ? GetTextColor() : SystemColors.GrayText;
            // Text wider than the button, for instance with AutoWidth off, is cut off with an
            // ellipsis.
            TextRenderer.DrawText(g, customText, Font, ClientRectangle, textColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // A new font changes the measured text width, so the width is recomputed.
            if (autoWidth)
            {
                UpdateWidth();
            }
        }
    }
}
