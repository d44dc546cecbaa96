/*
 * Draws an optional image and one line of text side by side, either from the left padding or
 * centred as a block. The base class tracks hover and press, and StateImage picks the image from
 * them. Being checked or hot swaps both the image and the text colour. GetLayout places the image
 * and text for painting and for TextRight from the same measured sizes. UpdateWidth sizes the
 * control to its content.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// Clickable label: an image followed by CustomText. On hover the hover image is shown and the
    /// text takes HoverColor (unless NoHover); a checked label keeps the hover look.
    /// </summary>
    public class ImageLabel : ImageStateControl
    {
        /// <summary>
        /// Where the image and text sit across the label.
        /// </summary>
        public enum HorizonAlign
        {
            Left,
            Center
        }

        /// <summary>
        /// Static readonly, so it is scaled once, when the type is first used; every label shares
        /// the value.
        /// </summary>
        private static readonly int GAP = DpiHelper.GetScaledValue(6, ScaleXY.X);

        private string customText = "";
        private HorizonAlign imageTextAlignment = HorizonAlign.Left;
        private Color hoverColor = Color.FromArgb(11, 144, 211);
        private bool noHover;
        private bool isChecked;

        /// <summary>
        /// One line only: text too long for its rectangle is cut with an ellipsis rather than
        /// wrapped, and it is centred vertically in the full-height text rectangle.
        /// </summary>
        private readonly StringFormat textFormat = new StringFormat(StringFormatFlags.NoWrap)
        {
            LineAlignment = StringAlignment.Center,
            Trimming = StringTrimming.EllipsisCharacter
        };

        [DefaultValue("")]
        public string CustomText
        {
            get { return customText; }
            // Null is stored as "", so measuring and drawing never see null.
            set { customText = value ?? ""; Invalidate(); }
        }

        [DefaultValue(HorizonAlign.Left)]
        public HorizonAlign ImageTextAlignment
        {
            get { return imageTextAlignment; }
            set { imageTextAlignment = value; Invalidate(); }
        }

        public Color HoverColor
        {
            get { return hoverColor; }
            set { hoverColor = value; Invalidate(); }
        }

        /// <summary>
        /// True keeps the normal look while the pointer is over the label.
        /// </summary>
        [DefaultValue(false)]
        public bool NoHover
        {
            get { return noHover; }
            set { noHover = value; Invalidate(); }
        }

        [DefaultValue(false)]
        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked != value)
                {
                    isChecked = value;
                    Invalidate();
                    CheckedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler CheckedChanged;

        /// <summary>
        /// X of the right end of the text, in the label's coordinates.
        /// </summary>
        [Browsable(false)]
        public int TextRight
        {
            get
            {
                // Only the text rectangle's left edge is needed; the image rectangle is discarded.
                Rectangle textRect = GetLayout(out Rectangle imageRect);
                return textRect.Left + MeasureText().Width;
            }
        }

        /// <summary>
        /// Makes the label exactly as wide as its image, the gap and its text.
        /// </summary>
        public void UpdateWidth()
        {
            // Example at 96 DPI: a 16-pixel image, GAP 6 and text measured as 41 give 63 plus the
            // horizontal padding. The gap is added here even when there is no image, unlike in
            // GetLayout.
            Width = GetImageDrawSize().Width + GAP + MeasureText().Width + Padding.Horizontal;
        }

        private Size GetImageDrawSize()
        {
            if (!imageSize.IsEmpty)
            {
                return imageSize;
            }
            // With neither ImageSize nor NormalImage the size is empty, so no gap is laid out and
            // the text starts at Padding.Left.
            return NormalImage != null ? NormalImage.Size : Size.Empty;
        }

        private Size MeasureText()
        {
            if (string.IsNullOrEmpty(customText))
            {
                return Size.Empty;
            }
            Size size = TextRenderer.MeasureText(customText, Font);
            // Measured with TextRenderer although OnPaint draws with Graphics.DrawString; the
            // extra pixel is included in TextRight and UpdateWidth.
            return new Size(size.Width + 1, size.Height);
        }

        private Rectangle GetLayout(out Rectangle imageRect)
        {
            Size img = GetImageDrawSize();
            Size text = MeasureText();
            int contentWidth = img.Width + (img.Width > 0 ? GAP : 0) + text.Width;
            // Example: Width 100 with content 16 + 6 + 41 = 63 gives left = 18 when centred.
            // Content wider than the label clamps to Padding.Left, so the image never starts left
            // of the padding.
            int left = imageTextAlignment == HorizonAlign.Center ? Math.Max(Padding.Left, (Width - contentWidth) / 2) : Padding.Left;
            imageRect = new Rectangle(left, (Height - img.Height) / 2, img.Width, img.Height);
            int textLeft = left + img.Width + (img.Width > 0 ? GAP : 0);
            // The text rectangle runs to the control's right edge, not to Padding.Right, and its
            // width cannot go below 0.
            return new Rectangle(textLeft, 0, Math.Max(0, Width - textLeft), Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Checked counts as hot even when the label is disabled or NoHover is set.
            bool hot = isChecked || (mouseHover && !noHover && Enabled);
            Image img = StateImage(mouseDown && Enabled, hot);

            Rectangle textRect = GetLayout(out Rectangle imageRect);
            // Nothing is drawn for the image when there is none or its laid-out width is 0.
            if (img != null && imageRect.Width > 0)
            {
                e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                e.Graphics.DrawImage(img, imageRect);
            }

            // Disabled wins over hot, so a checked but disabled label is drawn in GrayText.
            Color color = !Enabled ? SystemColors.GrayText : hot ? hoverColor : ForeColor;
            using (Brush brush = new SolidBrush(color))
            {
                e.Graphics.DrawString(customText, Font, brush, textRect, textFormat);
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // The layout comes from the text measured in Font, so the label is repainted with the
            // new size.
            Invalidate();
        }
    }
}
