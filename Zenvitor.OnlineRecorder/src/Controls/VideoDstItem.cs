/*
 * Paints one destination entry for a list of places a video can be sent. When the item is selected
 * or under the pointer, it fills its client area with SelectedBackColor and asks the base class
 * for the hot image. It draws the icon at a fixed left margin, centred vertically. To its right it
 * draws either a single vertically centred name, or a grey description line with a bold name
 * beneath it. Every property setter calls Invalidate, so a change is repainted on the next paint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// One destination in a list of places to send a video: an icon, then a small description
    /// line ("Upload to") above the destination's name. Selected, or under the pointer, the item
    /// is filled with SelectedBackColor and shows the hover icon.
    /// </summary>
    public class VideoDstItem : ImageStateControl
    {
        /// <summary>
        /// Scaled once, when the type is first used; at 120 DPI, LEFT is round(20 × 1.25) = 25 and
        /// GAP is 15.
        /// </summary>
        private static readonly int LEFT = DpiHelper.GetScaledValue(20, ScaleXY.X);
        private static readonly int GAP = DpiHelper.GetScaledValue(12, ScaleXY.X);

        private string descText = "";
        private string destionText = "";
        private bool selected;
        private Color selectedBackColor = Color.Gray;

        [DefaultValue("")]
        public string DescText
        {
            get { return descText; }
            // Null is stored as "", so OnPaint's empty test also covers a cleared description.
            set { descText = value ?? ""; Invalidate(); }
        }

        [DefaultValue("")]
        public string DestionText
        {
            get { return destionText; }
            set { destionText = value ?? ""; Invalidate(); }
        }

        [DefaultValue(false)]
        public bool Selected
        {
            get { return selected; }
            set { selected = value; Invalidate(); }
        }

        public Color SelectedBackColor
        {
            get { return selectedBackColor; }
            set { selectedBackColor = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            // Selection and hover are treated alike: both choose the fill and the hot image.
            bool hot = selected || mouseHover;
            if (hot)
            {
                using (Brush back = new SolidBrush(selectedBackColor))
                {
                    g.FillRectangle(back, ClientRectangle);
                }
            }

            Image img = StateImage(false, hot);
            // An explicit imageSize wins over the image's own size; with neither, the size is
            // empty and no icon is drawn, but the text still starts at LEFT + GAP.
            Size size = !imageSize.IsEmpty ? imageSize : img != null ? img.Size : Size.Empty;
            // Centres the icon vertically: with Height 60 and a 32-pixel icon, its top is (60 −
            // 32) / 2 = 14.
            Rectangle imgRect = new Rectangle(LEFT, (Height - size.Height) / 2, size.Width, size.Height);
            if (img != null && size.Width > 0)
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(img, imgRect);
            }

            int textLeft = imgRect.Right + GAP;
            // Clamped at zero so a control narrower than the icon column gets an empty text box
            // rather than a negative width.
            Rectangle textRect = new Rectangle(textLeft, 0, Math.Max(0, Width - textLeft), Height);
            if (string.IsNullOrEmpty(descText))
            {
                TextRenderer.DrawText(g, destionText, Font, textRect, ForeColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
                return;
            }

            // The lower half takes the odd pixel: with Height 61, the upper half is 30 and the
            // lower half 31. The description is bottom-aligned and the name top-aligned, so the
            // two lines meet at the middle.
            Rectangle upper = new Rectangle(textRect.Left, 0, textRect.Width, Height / 2);
            Rectangle lower = new Rectangle(textRect.Left, Height / 2, textRect.Width, Height - Height / 2);
            TextRenderer.DrawText(g, descText, Font, upper, Color.FromArgb(153, 153, 153),
                TextFormatFlags.Left | TextFormatFlags.Bottom | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
            // A bold copy of Font is made on each paint and disposed straight after use.
            using (Font bold = new Font(Font, FontStyle.Bold))
            {
                TextRenderer.DrawText(g, destionText, bold, lower, ForeColor,
                    TextFormatFlags.Left | TextFormatFlags.Top | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
            }
        }
    }
}
