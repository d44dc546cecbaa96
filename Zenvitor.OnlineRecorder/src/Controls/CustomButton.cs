/*
 * Paints the whole button itself: it clears the background, builds a rounded path one pixel
 * smaller than the control, fills or outlines that path in a colour picked from the state, then
 * centres the text over the full client area. Each colour and flag setter repaints at once. The
 * tooltip is created only when non-empty text first arrives, and it is disposed with the button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.BaseForms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// Flat button with slightly rounded corners, filled with NormalColor, HoverColor or
    /// DownColor by state and showing Text in white. A cancel button (IsCancel) is white with an
    /// edge and text in the state colour. UsingForeColor draws the text in ForeColor instead.
    /// </summary>
    public class CustomButton : StateButton
    {
        private static readonly int CORNER_RADIUS = DpiHelper.GetScaledValue(4, ScaleXY.X);

        private Color normalColor = Color.FromArgb(89, 126, 250);
        private Color hoverColor = Color.FromArgb(79, 115, 236);
        private Color downColor = Color.FromArgb(19, 87, 189);
        private bool isCancel;
        private bool usingForeColor;
        private string toolTipText = "";
        private ToolTip toolTip;

        public Color NormalColor
        {
            get { return normalColor; }
            set { normalColor = value; Invalidate(); }
        }

        public Color HoverColor
        {
            get { return hoverColor; }
            set { hoverColor = value; Invalidate(); }
        }

        public Color DownColor
        {
            get { return downColor; }
            set { downColor = value; Invalidate(); }
        }

        [DefaultValue(false)]
        public bool IsCancel
        {
            get { return isCancel; }
            set { isCancel = value; Invalidate(); }
        }

        [DefaultValue(false)]
        public bool UsingForeColor
        {
            get { return usingForeColor; }
            set { usingForeColor = value; Invalidate(); }
        }

        [DefaultValue("")]
        public string ToolTipText
        {
            get { return toolTipText; }
            set
            {
                // Null is stored as an empty string. Once a ToolTip exists, setting empty text
                // still passes "" to it rather than removing it.
                toolTipText = value ?? "";
                if (toolTip == null && toolTipText.Length > 0)
                {
                    toolTip = new ToolTip();
                }
                toolTip?.SetToolTip(this, toolTipText);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Color parentBack = Parent != null ? Parent.BackColor : SystemColors.Control;
            // Corners outside the rounded path take the parent's back colour, so the button blends
            // in. Only a cancel button whose BackColor is not Transparent clears with its own
            // BackColor.
            g.Clear(BackColor == Color.Transparent || !isCancel ? parentBack : BackColor);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Disabled grey wins over pressed, pressed over hover, and hover over normal.
            Color state = !Enabled ? Color.FromArgb(200, 200, 200) : mouseDown ? downColor : mouseHover ? hoverColor : normalColor;
            // The path is one pixel narrower and shorter so the outline's right and bottom strokes
            // stay inside the control; a 100x32 button gets a 0,0,99,31 path.
            Rectangle rect = new Rectangle(0, 0, Width - 1, Height - 1);
            Color textColor;
            using (GraphicsPath path = GraphicsPathHelper.CreatePath(rect, CORNER_RADIUS, RoundStyle.All))
            {
                if (isCancel)
                {
                    // The edge and the text share one colour. With UsingForeColor they stay
                    // ForeColor in every state, including disabled.
                    Color edge = usingForeColor ? ForeColor : state;
                    g.FillPath(Brushes.White, path);
                    using (Pen pen = new Pen(edge))
                    {
                        g.DrawPath(pen, path);
                    }
                    textColor = edge;
                }
                else
                {
                    using (Brush brush = new SolidBrush(state))
                    {
                        g.FillPath(brush, path);
                    }
                    textColor = usingForeColor ? ForeColor : Color.White;
                }
            }

            // The text is laid out in the whole client rectangle, not the inset path. It is kept
            // to one line and cut with an ellipsis when it is too long.
            TextRenderer.DrawText(g, Text, Font, ClientRectangle, textColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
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
