/*
 * Menu item that switches its BackColor, ForeColor and Image between a normal set and a hover set
 * as the pointer enters and leaves it. Every setter, SetSvgImage and both mouse handlers end in
 * ApplyState, which reads the hovering flag and copies the matching set onto the inherited
 * properties. A colour changed while the pointer is over the item therefore shows at once.
 * SetSvgImage takes both images from SvgHelper's shared cache at a DPI-scaled size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// Menu item with its own colours and image for the normal and the hover state; the menu
    /// renderer fills the item with its current BackColor.
    /// </summary>
    public class ToolStripMenuItemEx : ToolStripMenuItem
    {
        private Color normalBackColor = Color.White;
        private Color hoverBackColor = Color.FromArgb(230, 245, 252);
        private Color normalForeColor = Color.FromArgb(51, 51, 51);
        private Color hoverForeColor = Color.FromArgb(11, 144, 211);
        private Image normalImage;
        private Image hoverImage;
        /// <summary>
        /// Set only by OnMouseEnter and OnMouseLeave; it starts false, so the constructor applies
        /// the normal set.
        /// </summary>
        private bool hovering;

        public ToolStripMenuItemEx()
        {
            // Without this call, the item keeps the inherited colours until some setter or mouse
            // event runs.
            ApplyState();
        }

        public Color NormalBackColor
        {
            get { return normalBackColor; }
            set { normalBackColor = value; ApplyState(); }
        }

        public Color HoverBackColor
        {
            get { return hoverBackColor; }
            set { hoverBackColor = value; ApplyState(); }
        }

        public Color NormalForeColor
        {
            get { return normalForeColor; }
            set { normalForeColor = value; ApplyState(); }
        }

        public Color HoverForeColor
        {
            get { return hoverForeColor; }
            set { hoverForeColor = value; ApplyState(); }
        }

        [DefaultValue(null)]
        public Image NormalImage
        {
            get { return normalImage; }
            set { normalImage = value; ApplyState(); }
        }

        [DefaultValue(null)]
        public Image HoverImage
        {
            get { return hoverImage; }
            set { hoverImage = value; ApplyState(); }
        }

        /// <summary>
        /// Sets the normal and hover images from the named vector images at width by height (96
        /// DPI pixels).
        /// </summary>
        public void SetSvgImage(int width, int height, string normal, string hover)
        {
            // At 144 DPI the factor is 1.5, so a 16 by 16 request becomes 24 by 24.
            Size size = DpiHelper.GetScaledSize(width, height);
            // The fields are assigned directly so ApplyState runs once rather than twice; the
            // cached images are shared and must not be disposed here.
            normalImage = SvgHelper.GetImage(normal, size);
            hoverImage = SvgHelper.GetImage(hover, size);
            ApplyState();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            hovering = true;
            ApplyState();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            hovering = false;
            ApplyState();
        }

        private void ApplyState()
        {
            BackColor = hovering ? hoverBackColor : normalBackColor;
            ForeColor = hovering ? hoverForeColor : normalForeColor;
            // With no hover image, the normal image is used; with neither, Image keeps whatever it
            // last held rather than being cleared.
            Image img = (hovering ? hoverImage : null) ?? normalImage;
            if (img != null)
            {
                Image = img;
            }
        }
    }
}
