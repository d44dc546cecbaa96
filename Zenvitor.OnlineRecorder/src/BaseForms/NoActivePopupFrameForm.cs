using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.BaseForms;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Popup panel that does not take the focus: white body, optional close button in the top
    /// right corner, optional tinted panel along the bottom (where the buttons sit) and a tail
    /// that can take the bottom panel's tint.
    /// </summary>
    public class NoActivePopupFrameForm : NoActiveShadowedForm
    {
        /// <summary>
        /// Fill of the bottom tail: White matches the body, Blue matches the bottom panel.
        /// </summary>
        public enum TailColor
        {
            White,
            Blue
        }

        private bool showCloseButton = true;
        private bool showBottomPanel;
        private int bottomPanelHeight;
        private TailColor bottomTailColor = TailColor.White;
        private bool mouseHoverBtnClose;
        private bool mouseDownBtnClose;

        [DefaultValue(true)]
        public bool ShowCloseButton
        {
            get { return showCloseButton; }
            set
            {
                if (showCloseButton != value)
                {
                    showCloseButton = value;
                    Invalidate();
                }
            }
        }

        [DefaultValue(false)]
        public bool ShowBottomPanel
        {
            get { return showBottomPanel; }
            set
            {
                if (showBottomPanel != value)
                {
                    showBottomPanel = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Height in pixels of the bottom panel, measured up from the bottom of the body.
        /// </summary>
        [DefaultValue(0)]
        public int BottomPanelHeight
        {
            get { return bottomPanelHeight; }
            set
            {
                if (bottomPanelHeight != value)
                {
                    bottomPanelHeight = value;
                    Invalidate();
                }
            }
        }

        [DefaultValue(TailColor.White)]
        public TailColor BottomTailColor
        {
            get { return bottomTailColor; }
            set
            {
                if (bottomTailColor != value)
                {
                    bottomTailColor = value;
                    Invalidate();
                }
            }
        }

        public NoActivePopupFrameForm()
        {
            BackColor = Color.White;
            // The frame, tails and close button are all painted in OnPaint into one buffer, so
            // repainting the close button on every hover change does not flicker.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        protected override Color GetTailColor(bool bottom)
        {
            // Only the bottom tail can take the panel tint; a top tail always uses the body
            // colour.
            if (bottom && BottomTailColor == TailColor.Blue)
            {
                return ResMgr.Table.PopupBottomPanelBackColor;
            }
            return ResMgr.Table.PopupWinBackColor;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // ShowBottomPanel alone paints nothing; a height of zero or below also leaves the body
            // white.
            if (ShowBottomPanel && BottomPanelHeight > 0)
            {
                Rectangle body = FrameRectangle;
                using (Brush brush = new SolidBrush(ResMgr.Table.PopupBottomPanelBackColor))
                {
                    e.Graphics.FillRectangle(brush, new Rectangle(body.Left, body.Bottom - BottomPanelHeight, body.Width, BottomPanelHeight));
                }
            }

            // The edge and the tails are drawn over the panel.
            base.OnPaint(e);

            if (ShowCloseButton)
            {
                // The pressed image wins over the hover image, and hover wins over normal.
                Image img = mouseDownBtnClose ? ResMgr.Table.PopupCloseButtonDown :
                    mouseHoverBtnClose ? ResMgr.Table.PopupCloseButtonHover :
                    ResMgr.Table.PopupCloseButtonNormal;
                // A missing theme image leaves the corner blank, but a click there still closes,
                // because the mouse handlers never look at the image.
                if (img != null)
                {
                    e.Graphics.DrawImage(img, GetCloseButtonRect());
                }
            }
        }

        /// <summary>
        /// A 24 by 24 square inset 4 from the top-right corner of the body.
        /// </summary>
        private Rectangle GetCloseButtonRect()
        {
            // At scale 1 with a body from x 0 to 300 and top 0, the button is x 272, y 4, 24 by
            // 24.
            Point padding = DpiHelper.GetScaledPoint(4, 4);
            Size btnSize = DpiHelper.GetScaledSize(24, 24);
            Rectangle body = FrameRectangle;
            return new Rectangle(body.Right - padding.X - btnSize.Width, body.Top + padding.Y, btnSize.Width, btnSize.Height);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Hover is tracked only while the button is shown. The press state is passed through,
            // so dragging off the button and back keeps it pressed.
            SetCloseButtonState(ShowCloseButton && GetCloseButtonRect().Contains(e.Location), mouseDownBtnClose);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Leaving the form drops both hover and press, so a release that comes after the leave
            // does not close.
            SetCloseButtonState(false, false);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // A press counts only for the left button, over a shown button.
            SetCloseButtonState(mouseHoverBtnClose, ShowCloseButton && mouseHoverBtnClose && e.Button == MouseButtons.Left);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // A close needs both the press and the release on the button. This is read before the
            // reset below clears the press flag.
            bool clicked = mouseDownBtnClose && GetCloseButtonRect().Contains(e.Location);
            // The state is reset before DoClose, so it is already clear if the form closes or is
            // reused.
            SetCloseButtonState(mouseHoverBtnClose, false);
            if (clicked)
            {
                DoClose();
            }
        }

        private void SetCloseButtonState(bool hover, bool down)
        {
            if (hover != mouseHoverBtnClose || down != mouseDownBtnClose)
            {
                mouseHoverBtnClose = hover;
                mouseDownBtnClose = down;
                // Only the button's square is repainted.
                Invalidate(GetCloseButtonRect());
            }
        }
    }
}
