using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// Common ground of the controls drawn with images by state: follows whether the pointer is
    /// over the control and the left button is pressed on it (redrawing on each change), holds the
    /// normal, hover and pressed images and the tooltip. Not selectable; shows the hand cursor.
    /// </summary>
    public abstract class ImageStateControl : Control
    {
        private Image normalImage;
        private Image hoverImage;
        private Image downImage;
        private string tooltipText = "";
        private ToolTip toolTip;
        protected Size imageSize = Size.Empty;
        protected bool mouseHover;
        protected bool mouseDown;

        protected ImageStateControl()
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
        /// Size the images are drawn at; an empty size uses the image's own size.
        /// </summary>
        public Size ImageSize
        {
            get { return imageSize; }
            set { imageSize = value; Invalidate(); }
        }

        [DefaultValue("")]
        public string TooltipText
        {
            get { return tooltipText; }
            set
            {
                tooltipText = value ?? "";
                if (toolTip == null && tooltipText.Length > 0)
                {
                    toolTip = new ToolTip();
                }
                toolTip?.SetToolTip(this, tooltipText);
            }
        }

        /// <summary>
        /// Sets the state images; a missing hover or pressed image falls back to the normal one.
        /// </summary>
        public void SetImages(Image normal, Image hover = null, Image down = null)
        {
            normalImage = normal;
            hoverImage = hover;
            downImage = down;
            Invalidate();
        }

        /// <summary>
        /// The pressed image when down, else the hover image when hot, else (or when that one is
        /// missing) the normal image.
        /// </summary>
        protected Image StateImage(bool down, bool hot)
        {
            return (down ? downImage : null) ?? (hot ? hoverImage : null) ?? normalImage;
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
