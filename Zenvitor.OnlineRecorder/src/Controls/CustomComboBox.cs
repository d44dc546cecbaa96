using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.Controls
{
    public class CustomComboBox : ComboBox
    {
        protected readonly int textLeftPadding = DpiHelper.GetScaledValue(4, ScaleXY.X);
        private static StringFormat strFormat;
        private static Brush textBrush = new SolidBrush(ResMgr.Table.ContentForeColor);
        private static Brush hoverBrush = new SolidBrush(Color.FromArgb(245, 249, 250));
        private static Pen hoverBorderPen = new Pen(Color.FromArgb(0x72, 0xbe, 0xd4));
        private bool mouseIsOn = false;

        private bool autoToolTip = false;

        private bool showToolTip = false;

        private IContainer components;
        private ToolTip toolTip;

        public bool MouseIsOn
        {
            get { return mouseIsOn; }
            private set
            {
                // Invalidates only on a real change so repeated enter or leave events do not
                // trigger extra repaints.
                if (mouseIsOn != value)
                {
                    this.mouseIsOn = value;
                    this.Invalidate();
                }
            }
        }

        static CustomComboBox()
        {
            // NoWrap keeps each item on one line, matching the single-line measurement used for
            // the tooltip.
            strFormat = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
            strFormat.LineAlignment = StringAlignment.Center;
        }

        #region 属性

        [DefaultValue(false)]
        public bool AutoToolTip
        {
            get
            {
                return this.autoToolTip;
            }
            set
            {
                if (this.autoToolTip != value)
                {
                    this.autoToolTip = value;
                }
            }
        }

        private bool ShowToolTip
        {
            get
            {
                return showToolTip;
            }
            set
            {
                showToolTip = value;
                if (showToolTip)
                {
                    toolTip.SetToolTip(this, Text);
                    return;
                }
                // An empty string removes the tooltip text for this control.
                toolTip.SetToolTip(this, "");
            }
        }
        #endregion

        public CustomComboBox() : base()
        {
            InitializeComponent();
            // UserPaint makes OnPaint draw the closed control itself; double buffering avoids
            // flicker when MouseIsOn invalidates on every enter and leave.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();

            DropDownHeight = DpiHelper.GetScaledValue(240, ScaleXY.Y);
            // Mono sizes the drop-down list by ItemHeight, not by the heights OnMeasureItem gives.
            ItemHeight = DpiHelper.GetScaledValue(24, ScaleXY.Y);
        }
        
        #region 事件处理

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);    
            
            if (string.IsNullOrEmpty(Text))
            {
                ShowToolTip = false;
                return;
            }

            // The text area excludes a square at the right the height of the control, reserved for
            // the arrow, plus the left padding; the tooltip shows only when the measured text is
            // wider than what is left.
            int maxWidthToolTipShow = ClientRectangle.Width - ClientRectangle.Height - textLeftPadding;
            using (Graphics g = CreateGraphics())
            {
                // Measures against a wide layout width with NoWrap so the text keeps its full
                // single-line width instead of wrapping to fit.
                Size size = g.MeasureString(Text, Font, 10000, strFormat).ToSize();
                ShowToolTip = (size.Width > maxWidthToolTipShow);
            }
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);

            // Every item gets the same DPI-scaled height even though the draw mode allows variable
            // heights.
            e.ItemHeight = DpiHelper.GetScaledValue(24, ScaleXY.Y);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            // The edit portion is painted by DrawText in OnPaint, so only drop-down list items are
            // drawn here.
            if ((e.State & DrawItemState.ComboBoxEdit) != 0)
            {
                return;
            }
            string item = e.Index != -1 ? Items[e.Index].ToString() : "";
            if (string.IsNullOrEmpty(item))
            {
                return;
            }
            Rectangle textRect = new Rectangle(e.Bounds.X + textLeftPadding, e.Bounds.Y, e.Bounds.Width - textLeftPadding, e.Bounds.Height);
            if ((e.State & DrawItemState.Focus) == 0)
            {
                e.Graphics.FillRectangle(Brushes.White, e.Bounds);
                e.Graphics.DrawString(item, Font, textBrush, textRect, strFormat);
            }
            else
            {
                e.Graphics.FillRectangle(hoverBrush, e.Bounds);
                // Width and height are reduced by one because DrawRectangle draws the outline one
                // pixel beyond the given size, which would clip the right and bottom edges.
                e.Graphics.DrawRectangle(
                    hoverBorderPen,
                    e.Bounds.Left, e.Bounds.Top, e.Bounds.Width - 1, e.Bounds.Height - 1);
                e.Graphics.DrawString(item, Font, textBrush, textRect, strFormat);
            }
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);

            // Closing the list can leave the pointer inside the control without a new MouseEnter,
            // so the hover state is cleared only when the cursor is actually outside.
            if (!this.RectangleToScreen(this.ClientRectangle).Contains(Cursor.Position))
            {
                this.MouseIsOn = false;
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            MouseIsOn = true;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            MouseIsOn = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            DrawText(e.Graphics);

            DrawArrow(e.Graphics);            
        }

        #endregion

        #region 方法
        private void DrawText(Graphics graphics)
        {
            Rectangle rect = new Rectangle(
                ClientRectangle.Left + textLeftPadding, 
                this.ClientRectangle.Top, 
                this.ClientRectangle.Width - this.ClientRectangle.Height - textLeftPadding, 
                this.ClientRectangle.Height);

            // With no selection an empty string is drawn, leaving only the arrow visible.
            string s = this.SelectedIndex != -1 ? this.Items[this.SelectedIndex].ToString() : "";
            graphics.DrawString(s, this.Font, textBrush, rect, strFormat);
        }

        private void DrawArrow(Graphics graphics)
        {
            Image img = MouseIsOn ? ResMgr.Table.CboArrowHover : ResMgr.Table.CboArrowNormal;

            // The arrow is placed flush right with a one-pixel margin and centred vertically; at a
            // 24-pixel client height it starts at y (24 - 16) / 2 = 4 before scaling.
            Size s = DpiHelper.GetScaledSize(16, 16);
            graphics.DrawImage(img,
                this.ClientRectangle.Width - 1 - s.Width,
                this.ClientRectangle.Top + (this.ClientRectangle.Height - s.Height) / 2,
                s.Width, s.Height);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.toolTip = new ToolTip(this.components);
            this.SuspendLayout();
            this.DrawMode = DrawMode.OwnerDrawVariable;
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            this.FlatStyle = FlatStyle.Flat;
            this.ResumeLayout(false);
        }
    }
}
