/*
 * Paints a toolbar button on top of ImageStateControl. It fills the background when selected or
 * hovered, centres the state image in the top five eighths, may draw a red slash over the image,
 * draws the title below, and may add a drop-down triangle. OnMouseDown sets pressedOnArrow when a
 * left press lands in ArrowRectangle and a menu exists. OnClick then shows DropdownMenu instead of
 * raising Click, and OnPaint keeps the image out of its pressed state. SetSvgImage fills the
 * base's images and imageSize, and when imageSize is set it overrides each image's own size in
 * drawing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// Toolbar button with an image above a title. With ShowDropdown a small arrow follows the
    /// title; pressing the arrow opens DropdownMenu below the button instead of clicking it.
    /// IsSelected marks the chosen one of a group; IsInvalid strikes the image through (a source
    /// that is off).
    /// </summary>
    public class SplitButton : ImageStateControl
    {
        /// <summary>
        /// Width of the drawn triangle. Its height is half this.
        /// </summary>
        private static readonly int ARROW_SIZE = DpiHelper.GetScaledValue(8, ScaleXY.X);
        /// <summary>
        /// Width of the right-hand strip below TitleTop where a press opens the menu.
        /// </summary>
        private static readonly int ARROW_AREA = DpiHelper.GetScaledValue(24, ScaleXY.X);
        private static readonly Color selectedBackColor = Color.FromArgb(230, 245, 252);
        private static readonly Color hoverBackColor = Color.FromArgb(242, 242, 242);
        private static readonly Color accentColor = Color.FromArgb(11, 144, 211);

        private string titleText = "";
        private bool showDropdown;
        private bool isSelected;
        private bool isInvalid;
        private bool cycled;
        /// <summary>
        /// Set on every left press and cleared when the menu opens, so it describes only the
        /// current press.
        /// </summary>
        private bool pressedOnArrow;

        public SplitButton()
        {
            ResetCursor(); // the default cursor, not the base's hand
        }

        [DefaultValue("")]
        public string TitleText
        {
            get { return titleText; }
            // Null becomes an empty string, so drawing never receives null.
            set { titleText = value ?? ""; Invalidate(); }
        }

        [DefaultValue(false)]
        public bool ShowDropdown
        {
            get { return showDropdown; }
            set { showDropdown = value; Invalidate(); }
        }

        /// <summary>
        /// There is no repaint here, because the menu is read only on press and click.
        /// </summary>
        [DefaultValue(null)]
        public ContextMenuStrip DropdownMenu { get; set; }

        /// <summary>
        /// Where the drop-down menu opens: the button's bottom-left corner, in its coordinates.
        /// </summary>
        [Browsable(false)]
        public Point DropdownLocation
        {
            get { return new Point(0, Height); }
        }

        [DefaultValue(false)]
        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; Invalidate(); }
        }

        [DefaultValue(false)]
        public bool IsInvalid
        {
            get { return isInvalid; }
            set { isInvalid = value; Invalidate(); }
        }

        /// <summary>
        /// True draws the image cut to a circle (a user's picture).
        /// </summary>
        [DefaultValue(false)]
        public bool Cycled
        {
            get { return cycled; }
            set { cycled = value; Invalidate(); }
        }

        /// <summary>
        /// Sets the state images from the named vector images at width by height (96 DPI pixels).
        /// </summary>
        public void SetSvgImage(int width, int height, string normal, string hover, string down)
        {
            Size size = DpiHelper.GetScaledSize(width, height);
            // Stored so OnPaint draws at this scaled size whatever size the images report.
            imageSize = size;
            SetImages(SvgHelper.GetImage(normal, size), SvgHelper.GetImage(hover, size), SvgHelper.GetImage(down, size));
        }

        private int TitleTop
        {
            // Example: Height 64 gives TitleTop 40, so the image area spans 0 to 40 and the title
            // and arrow span 40 to 64.
            get { return Height * 5 / 8; }
        }

        private Rectangle ArrowRectangle
        {
            // Example: Width 80, ARROW_AREA 24 and Height 64 give the rectangle x 56 to 80, y 40
            // to 64.
            get { return new Rectangle(Width - ARROW_AREA, TitleTop, ARROW_AREA, Height - TitleTop); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // The selected colour wins over hover. Hover shading appears only while enabled.
            if (isSelected || (mouseHover && Enabled))
            {
                using (Brush back = new SolidBrush(isSelected ? selectedBackColor : hoverBackColor))
                {
                    g.FillRectangle(back, ClientRectangle);
                }
            }

            // A press that started on the arrow does not show the image as pressed.
            Image img = StateImage(mouseDown && !pressedOnArrow, mouseHover);
            // imageSize comes first, then the image's own size. With no image the size is empty,
            // and both the image and the slash are skipped.
            Size size = !imageSize.IsEmpty ? imageSize : img != null ? img.Size : Size.Empty;
            // Example: TitleTop 40 and a 32 px image give y = 4. Math.Max pins an image taller
            // than TitleTop to the top.
            Rectangle imgRect = new Rectangle((Width - size.Width) / 2, Math.Max(0, (TitleTop - size.Height) / 2), size.Width, size.Height);
            if (img != null && size.Width > 0)
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                if (cycled)
                {
                    using (GraphicsPath clip = new GraphicsPath())
                    {
                        clip.AddEllipse(imgRect);
                        // Clips to the ellipse and resets afterwards so later drawing is not
                        // clipped. This branch runs before the Enabled test, so a circular image
                        // stays in colour when disabled.
                        g.SetClip(clip);
                        g.DrawImage(img, imgRect);
                        g.ResetClip();
                    }
                }
                else if (Enabled)
                {
                    g.DrawImage(img, imgRect);
                }
                else
                {
                    // DrawImageDisabled draws at the bitmap's own size, so the image is first
                    // copied at the target size to match imgRect.
                    using (Bitmap bmp = new Bitmap(img, size))
                    {
                        ControlPaint.DrawImageDisabled(g, bmp, imgRect.X, imgRect.Y, BackColor);
                    }
                }
            }
            if (isInvalid && size.Width > 0)
            {
                // The slash runs from the image's bottom-left to its top-right and is at least 2
                // px thick.
                using (Pen slash = new Pen(Color.FromArgb(232, 60, 44), Math.Max(2, DpiHelper.GetScaledValue(2, ScaleXY.X))))
                {
                    g.DrawLine(slash, imgRect.Left, imgRect.Bottom, imgRect.Right, imgRect.Top);
                }
            }

            // With the arrow shown, the title area loses half of ARROW_AREA on the right. With
            // ARROW_AREA 24, the centred title moves 6 px left, away from the arrow.
            Rectangle titleRect = new Rectangle(0, TitleTop, showDropdown ? Width - ARROW_AREA / 2 : Width, Height - TitleTop);
            Color titleColor = !Enabled ? SystemColors.GrayText : isSelected ? accentColor : ForeColor;
            TextRenderer.DrawText(g, titleText, Font, titleRect, titleColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.Top | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);

            if (showDropdown)
            {
                Rectangle arrow = ArrowRectangle;
                int cx = arrow.Left + arrow.Width / 2;
                // Half a text line below TitleTop, so the triangle lines up with the title's
                // single line. Example: ARROW_SIZE 8 gives the points (cx-4, cy-2), (cx+4, cy-2)
                // and (cx, cy+2), pointing down.
                int cy = arrow.Top + TextRenderer.MeasureText("A", Font).Height / 2;
                Point[] triangle =
                {
                    new Point(cx - ARROW_SIZE / 2, cy - ARROW_SIZE / 4),
                    new Point(cx + ARROW_SIZE / 2, cy - ARROW_SIZE / 4),
                    new Point(cx, cy + ARROW_SIZE / 4)
                };
                using (Brush brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
                {
                    g.FillPolygon(brush, triangle);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                // DropdownMenu is checked here, so OnClick can show it without testing for null.
                pressedOnArrow = showDropdown && DropdownMenu != null && ArrowRectangle.Contains(e.Location);
            }
        }

        /// <summary>
        /// A press that began on the arrow opens the menu and is not a click of the button.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (pressedOnArrow)
            {
                // Cleared before showing, so the next click is treated on its own merits.
                pressedOnArrow = false;
                DropdownMenu.Show(this, DropdownLocation);
                return;
            }
            // Only presses outside the arrow reach the base, which raises Click.
            base.OnClick(e);
        }
    }
}
