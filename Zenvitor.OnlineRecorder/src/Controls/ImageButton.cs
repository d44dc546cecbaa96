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
    public class ImageButton : ImageStateControl
    {
        private Image checkedImage;
        private bool checkable;
        private bool isChecked;
        private bool circledRegion;
        private bool cycled;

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
            checkedImage = checkedImg;
            base.SetImages(normal, hover, down);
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
            if (mouseDown && Enabled)
            {
                return StateImage(true, false);
            }
            if (checkable && isChecked)
            {
                return checkedImage ?? StateImage(true, false);
            }
            return StateImage(false, mouseHover && Enabled);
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
    }
}
