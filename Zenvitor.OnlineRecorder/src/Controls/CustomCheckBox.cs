/*
 * Paints a box image centred vertically at the left, with CustomText after a scaled gap. The image
 * is picked from the checked and hover state, and then falls back to the theme's images. A click
 * flips IsChecked, which repaints and raises IsCheckedChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// Check box drawn with images: a box image then CustomText. A click toggles IsChecked. Without
    /// images of its own it uses the theme's check box images.
    /// </summary>
    public class CustomCheckBox : ImageStateControl
    {
        private static readonly int GAP = DpiHelper.GetScaledValue(6, ScaleXY.X);

        private Image checkImage;
        private Image unCheckedImage;
        private Image unCheckedHoverImage;
        private string customText = "";
        private bool isChecked;

        public CustomCheckBox()
        {
            SetStyle(ControlStyles.Selectable, true); // selectable, unlike the base
        }

        [DefaultValue(null)]
        public Image CheckImage
        {
            get { return checkImage; }
            set { checkImage = value; Invalidate(); }
        }

        [DefaultValue(null)]
        public Image UnCheckedImage
        {
            get { return unCheckedImage; }
            set { unCheckedImage = value; Invalidate(); }
        }

        [DefaultValue(null)]
        public Image UnCheckedHoverImage
        {
            get { return unCheckedHoverImage; }
            set { unCheckedHoverImage = value; Invalidate(); }
        }

        [DefaultValue("")]
        public string CustomText
        {
            get { return customText; }
            set { customText = value ?? ""; Invalidate(); }
        }

        [DefaultValue(false)]
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                // The event is raised only on a real change, so assigning the current value
                // notifies no one.
                if (isChecked != value)
                {
                    isChecked = value;
                    Invalidate();
                    IsCheckedChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler IsCheckedChanged;

        protected override void OnClick(EventArgs e)
        {
            // The value is toggled before base.OnClick, so Click handlers already see the new
            // state.
            IsChecked = !IsChecked;
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Image img;
            if (isChecked)
            {
                img = checkImage ?? ResMgr.Table.CheckBoxChecked;
            }
            else
            {
                // Unchecked with hover tries the hover image, then the unchecked image, then the
                // theme's. The checked state has no hover variant.
                img = (mouseHover ? unCheckedHoverImage : null) ?? unCheckedImage ?? ResMgr.Table.CheckBoxUnChecked;
            }

            // The box size comes from the base's imageSize when that is set, else from the image,
            // else a scaled 14x14. With a height of 28 and a 14-pixel box, the box top is 7.
            Size size = !imageSize.IsEmpty ? imageSize : img != null ? img.Size : DpiHelper.GetScaledSize(14, 14);
            Rectangle box = new Rectangle(0, (Height - size.Height) / 2, size.Width, size.Height);
            // With no image at all, the box space is still reserved, so the text does not shift.
            if (img != null)
            {
                e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                e.Graphics.DrawImage(img, box);
            }

            Color color = !Enabled ? SystemColors.GrayText : mouseHover ? ResMgr.Table.CheckBoxHoverForeColor : ForeColor;
            // The width is clamped at zero: a control 20 wide with a 14 box and a 6 gap gets a
            // 0-wide text area instead of a negative one.
            Rectangle textRect = new Rectangle(box.Right + GAP, 0, Math.Max(0, Width - box.Right - GAP), Height);
            TextRenderer.DrawText(e.Graphics, customText, Font, textRect, color,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
        }
    }
}
