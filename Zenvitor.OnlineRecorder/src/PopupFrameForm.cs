/*
 * Adds a self-drawn close button and an optional title line to ShadowedForm. Mouse events keep
 * hover and press flags that choose the close image, each change repainting only the button
 * rectangle; a click inside it calls the overridable OnCloseButtonClick. WndProc reports the title
 * strip as caption so it drags the window, and drops a maximize system command when MaximizeBox is
 * off. On show the window is moved back inside its screen's working area.
 */
using Zenvitor.OnlineRecorder.BaseForms;
using Zenvitor.OnlineRecorder.Data;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder
{
    public class PopupFrameForm : ShadowedForm
    {
        private IContainer components = null;

        /// <summary>
        /// Scaled once at type initialisation; gives the title strip's height for painting and hit
        /// testing.
        /// </summary>
        protected static readonly int HEADER_HEIGHT = DpiHelper.GetScaledValue(32, ScaleXY.Y);
        
        [DefaultValue(true)]
        public bool ShowCloseButton
        {
            get
            {
                return showCloseButton;
            }
            set
            {
                if (showCloseButton != value)
                {
                    showCloseButton = value;
                    this.Invalidate();
                }
            }
        }

        [DefaultValue(false)]
        public bool ShowTitleText
        {
            get
            {
                return showTitleText;
            }
            set
            {
                if (showTitleText != value)
                {
                    showTitleText = value;
                    this.Invalidate(GetTitleRect());
                }
            }
        }

        protected bool MouseDownBtnClose
        {
            get
            {
                return mouseDownBtnClose;
            }
            // Private setters keep these flags under the mouse and hit-test handlers' control.
            private set
            {
                if (mouseDownBtnClose != value)
                {
                    mouseDownBtnClose = value;
                    this.Invalidate(GetCloseButtonRect());
                }
            }
        }

        protected bool MouseHoverBtnClose
        {
            get
            {
                return mouseHoverBtnClose;
            }
            private set
            {
                if (mouseHoverBtnClose != value)
                {
                    mouseHoverBtnClose = value;
                    this.Invalidate(GetCloseButtonRect());
                }
            }
        }

        private bool showCloseButton = true;
        private bool showTitleText = false;

        private StringFormat titleTextFormat = new StringFormat(StringFormatFlags.NoWrap);

        private bool mouseDownBtnClose;
        private bool mouseHoverBtnClose;

        public PopupFrameForm()
        {
            InitializeComponent();
            ForeColor = ResMgr.Table.ContentForeColor;
            RoundStyle = BaseForms.RoundStyle.All;
            Icon = ResMgr.Table.AppIcon;
            Text = App.Name;
            Font = Fonts.Font14;
            titleTextFormat.LineAlignment = StringAlignment.Center;
        }
        
        protected virtual void OnCloseButtonClick()
        {
            DoClose();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Windows keeps a dialog centred on its owner inside the screen; Mono does not.
            Rectangle area = Screen.FromControl(this).WorkingArea;
            // Clamps each axis: with area 0..1920 and Width 756, Left 1500 becomes min(1500, 1164)
            // = 1164 and Left -50 becomes 0. A window wider than the area is pinned to its left
            // edge.
            Location = new Point(Math.Max(area.Left, Math.Min(Left, area.Right - Width)), Math.Max(area.Top, Math.Min(Top, area.Bottom - Height)));
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            if (ShowCloseButton)
            {
                if (GetCloseButtonRect().Contains(e.Location))
                {
                    OnCloseButtonClick();
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // A press counts only over a hovered button, as OnMouseMove set it; OnMouseUp clears
            // it wherever the release happens.
            MouseDownBtnClose = ShowCloseButton && MouseHoverBtnClose;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            MouseDownBtnClose = false;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            MouseHoverBtnClose = ShowCloseButton && GetCloseButtonRect().Contains(e.Location);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            MouseHoverBtnClose = false;
        }
        
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (ShowCloseButton)
            {
                DrawCloseButton(e.Graphics);
            }

            if (ShowTitleText)
            {
                DrawTitleText(e.Graphics);
            }
        }
        
        /// <summary>
        /// 24x24 with a 4 px inset from the top-right, both scaled: at 96 DPI and Width 756, x =
        /// 756 - 4 - 24 = 728, spanning 728 to 751.
        /// </summary>
        protected virtual Rectangle GetCloseButtonRect()
        {
            Point padding = DpiHelper.GetScaledPoint(4, 4);
            Size btnSize = DpiHelper.GetScaledSize(24, 24);
            return new Rectangle(this.Width - padding.X - btnSize.Width, padding.Y, btnSize.Width, btnSize.Height);
        }

        /// <summary>
        /// Width 756 - 8 - 24 = 724 gives x 4 to 727 at 96 DPI, ending where the close button
        /// begins.
        /// </summary>
        protected virtual Rectangle GetTitleRect()
        {
            int left = DpiHelper.GetScaledValue(4, ScaleXY.X);
            Size btnSize = DpiHelper.GetScaledSize(24, 24);
            return new Rectangle(left, 0, this.Width - left * 2 - btnSize.Width, PopupFrameForm.HEADER_HEIGHT);
        }

        private void DrawCloseButton(Graphics graphics)
        {       
            Image closeImg = null;

            // Pressed beats hover, hover beats normal; a null theme image draws nothing.
            if (MouseDownBtnClose)
            {
                closeImg = ResMgr.Table.PopupCloseButtonDown;
            }
            else if (MouseHoverBtnClose)
            {
                closeImg = ResMgr.Table.PopupCloseButtonHover;
            }
            else
            {
                closeImg = ResMgr.Table.PopupCloseButtonNormal;
            }

            if (closeImg != null)
            {
                graphics.DrawImage(closeImg, GetCloseButtonRect());
            }
        }

        private void DrawTitleText(Graphics graphics)
        {
            // The brush is made per paint from the current ForeColor and disposed at once.
            if(!string.IsNullOrEmpty(this.Text))
            {
                using (Brush brush = new SolidBrush(ForeColor))
                {
                    titleTextFormat.Alignment = StringAlignment.Near;

                    graphics.DrawString(Text, Font, brush, GetTitleRect(), titleTextFormat);
                }
            }
        }

        protected override void WndProc(ref Message m)
        {
            bool handled = false;

            // A handled message never reaches the base form.
            switch (m.Msg)
            {
                case WIN32_WM_NCHITTEST:
                    handled = WmNcHitTest(ref m);
                    break;
                case WIN32_WM_SYSCOMMAND:
                    // Clearing WParam and skipping the base drops this command while MaximizeBox
                    // is false; other commands pass through.
                    if(m.WParam == (IntPtr)WIN32_SC_MAXIMIZE2 && !MaximizeBox)
                    {
                        m.WParam = IntPtr.Zero;
                        handled = true;
                    }
                    break;
            }

            if(!handled)
            {
                base.WndProc(ref m);
            }
        }

        private bool WmNcHitTest(ref Message m)
        {
            // LParam holds screen coordinates as two signed 16-bit words; the int cast keeps its
            // low 32 bits.
            int pos = unchecked((int)m.LParam.ToInt64());
            Point p = new Point(LOWORD(pos), HIWORD(pos));

            p = this.PointToClient(p);

            if (GetTitleRect().Contains(p))
            {
                // Points outside the title strip fall to the base handler, so the close button
                // stays client area and gets normal mouse events.
                m.Result = new IntPtr(WIN32_HTCAPTION);

                // In the 96 DPI example the two rectangles only touch, so this yields false and
                // clears hover state once the pointer is on the caption.
                MouseHoverBtnClose = GetCloseButtonRect().Contains(p);

                return true;
            }
        
            return false;
        }

        /// <summary>
        /// The short cast keeps the sign, so coordinates on a monitor left of or above the primary
        /// stay negative: 0xFFFF gives -1.
        /// </summary>
        private static int LOWORD(int value)
        {
            return (short)(value & 0xFFFF);
        }
        
        private static int HIWORD(int value)
        {
            return (short)(value >> 16);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The constructor later replaces Text with App.Name and sets theme colour, font and icon.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PopupFrameForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Name = "PopupFrameForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PopupFrameForm";
            this.TopMost = true;
            this.ResumeLayout(false);

        }

        public const int WS_SYSMENU = 0x00080000;
        public const int WS_MINIMIZEBOX = 0x00020000;

        private const int WIN32_WM_NCHITTEST = 0x84;
        private const int WIN32_WM_SYSCOMMAND = 0x112;
        private const int WIN32_HTCAPTION = 0x02;
        private const int WIN32_HTBOTTOMRIGHT = 17;

        private const int WIN32_SC_MAXIMIZE2 = 0xF032;
    }
}
