using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// Button drawn only with images: one for the normal, hover and pressed states, and one for
    /// the checked state. Clicking does not change Checked; the owner sets it.
    /// </summary>
    public class ImageButton : Control
    {
        private Image normalImage;
        private Image hoverImage;
        private Image downImage;
        private Image checkedImage;
        private Size imageSize = Size.Empty;
        private bool checkable;
        private bool isChecked;
        private bool mouseHover;
        private bool mouseDown;
        private bool circledRegion;
        private bool cycled;
        private string tooltipText = "";
        private ToolTip toolTip;

        public ImageButton()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, false);
            Cursor = Cursors.Hand;
        }

        [DefaultValue(null)]
        public Image NormalImage
        {
            get { return normalImage; }
            set { normalImage = value; Invalidate(); }
        }

        [DefaultValue(null)]
        public Image HoverImage
        {
            get { return hoverImage; }
            set { hoverImage = value; Invalidate(); }
        }

        [DefaultValue(null)]
        public Image DownImage
        {
            get { return downImage; }
            set { downImage = value; Invalidate(); }
        }

        /// <summary>
        /// Size the images are drawn at, centred; an empty size draws them at their own size.
        /// </summary>
        public Size ImageSize
        {
            get { return imageSize; }
            set { imageSize = value; Invalidate(); }
        }

        /// <summary>
        /// Whether the checked state is shown.
        /// </summary>
        [DefaultValue(false)]
        public bool Checkable
        {
            get { return checkable; }
            set { checkable = value; Invalidate(); }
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

        [DefaultValue("")]
        public string TooltipText
        {
            get { return tooltipText; }
            set
            {
                tooltipText = value ?? "";
                UpdateToolTip();
            }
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
        /// Kept for the designer; the tooltip is always the system one.
        /// </summary>
        [DefaultValue(false)]
        public bool UseSystemToolTip { get; set; }

        /// <summary>
        /// Sets the state images. A missing hover or pressed image falls back to the normal one; a
        /// missing checked image falls back to the pressed one.
        /// </summary>
        public void SetImages(Image normal, Image hover = null, Image down = null, Image checkedImg = null)
        {
            normalImage = normal;
            hoverImage = hover;
            downImage = down;
            checkedImage = checkedImg;
            Invalidate();
        }

        /// <summary>
        /// Sets the state images from the named vector images at width by height (96 DPI pixels).
        /// </summary>
        public void SetSvgImage(int width, int height, string normal, string hover, string down)
        {
            Size size = DpiHelper.GetScaledSize(width, height);
            imageSize = size;
            SetImages(SvgHelper.GetImage(normal, size), SvgHelper.GetImage(hover, size), SvgHelper.GetImage(down, size));
        }

        /// <summary>
        /// True makes the button round: its shape becomes the ellipse inside its bounds.
        /// </summary>
        public void SetCircledRegion(bool circled)
        {
            circledRegion = circled;
            UpdateRegion();
        }

        /// <summary>
        /// Raises Click as if the button had been clicked, when it is enabled.
        /// </summary>
        public void PerformClick()
        {
            if (Enabled)
            {
                OnClick(EventArgs.Empty);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Image img = GetCurrentImage();
            if (img == null)
            {
                return;
            }

            Size size = imageSize.IsEmpty ? img.Size : imageSize;
            Rectangle rect = new Rectangle((Width - size.Width) / 2, (Height - size.Height) / 2, size.Width, size.Height);
            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            if (cycled)
            {
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                using (GraphicsPath clip = new GraphicsPath())
                {
                    clip.AddEllipse(rect);
                    e.Graphics.SetClip(clip);
                    e.Graphics.DrawImage(img, rect);
                    e.Graphics.ResetClip();
                }
            }
            else if (Enabled)
            {
                e.Graphics.DrawImage(img, rect);
            }
            else
            {
                using (Bitmap bmp = new Bitmap(img, size))
                {
                    ControlPaint.DrawImageDisabled(e.Graphics, bmp, rect.X, rect.Y, BackColor);
                }
            }
        }

        private Image GetCurrentImage()
        {
            Image img = null;
            if (mouseDown && Enabled)
            {
                img = downImage;
            }
            else if (checkable && isChecked)
            {
                img = checkedImage ?? downImage;
            }
            else if (mouseHover && Enabled)
            {
                img = hoverImage;
            }
            return img ?? normalImage;
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            mouseHover = true;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            mouseHover = false;
            mouseDown = false;
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                mouseDown = true;
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            mouseDown = false;
            Invalidate();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            mouseDown = false;
            Invalidate();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateRegion();
        }

        private void UpdateRegion()
        {
            if (circledRegion && Width > 0 && Height > 0)
            {
                using (GraphicsPath path = new GraphicsPath())
                {
                    path.AddEllipse(0, 0, Width, Height);
                    Region = new Region(path);
                }
            }
            else
            {
                Region = null;
            }
        }

        private void UpdateToolTip()
        {
            if (toolTip == null)
            {
                if (string.IsNullOrEmpty(tooltipText))
                {
                    return;
                }
                toolTip = new ToolTip();
            }
            toolTip.SetToolTip(this, tooltipText);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && toolTip != null)
            {
                toolTip.Dispose();
                toolTip = null;
            }
            base.Dispose(disposing);
        }
    }
}
