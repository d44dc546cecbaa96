/*
 * Draws a rounded panel with a coloured header strip and a centred title, and lays out ten tip
 * labels in a column, each with a small square dot beside it; the column's height sets the panel's
 * height. The user type, set through Type or passed to OnLanguageChanged, picks the localized text
 * for the first and fifth tips. It also decides which later tips are shown grey without their
 * dots. Creation, resizing, a change of Type and OnLanguageChanged all rerun SetControlsLayout,
 * which restacks the labels from their current auto-sized heights and updates ButtonTop just below
 * the list.
 */
using Zenvitor.OnlineRecorder.BaseForms;
using System;
using System.Windows.Forms;
using Zenvitor.CommUtilities;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zenvitor.OnlineRecorder.Controls
{
    public class CustomPanel : Panel
    {
        private static readonly Pen borderPen = new Pen(Color.FromArgb(238, 238, 238));
        /// <summary>
        /// Header strip height, scaled once when the type is first used; both the header fill and
        /// the title rectangle use it.
        /// </summary>
        private static readonly int HEADER_HEIGHT = DpiHelper.GetScaledValue(46, ScaleXY.Y);

        #region Fields

        private Brush textBrush;
        private Brush titleBrush;
        private UserType type;

        #endregion Fields

        #region Properties

        public UserType Type
        {
            get
            {
                return type;
            }
            // Relays out only when the value actually changes, so assigning the current type again
            // does nothing.
            set
            {
                if (type != value)
                {
                    type = value;
                    SetControlsLayout();
                }
            }
        }

        /// <summary>
        /// Brush for the header fill in DrawHeader; when null no header is painted.
        /// </summary>
        public Brush TitleBrush
        {
            get
            {
                return titleBrush;
            }
            set
            {
                titleBrush = value;
            }
        }

        /// <summary>
        /// Brush for the title text in DrawTitle; when null the title is skipped.
        /// </summary>
        public Brush TextBrush
        {
            get
            {
                return textBrush;
            }
            set
            {
                textBrush = value;
            }
        }

        /// <summary>
        /// Y coordinate 22 scaled pixels below the last tip, recomputed on every layout pass; zero
        /// until the first pass runs.
        /// </summary>
        public int ButtonTop
        {
            get;
            private set;
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Uses the type argument rather than the Type property to pick texts, and relays out
        /// afterwards because new text can change each auto-sized label's height. The fifth tip's
        /// {0} becomes 0 for Visitor, 2 for FreeUser and 30 for VIPUser; any other value leaves
        /// tips 1 and 5 with their previous text.
        /// </summary>
        public void OnLanguageChanged(UserType type)
        {
            if (type == UserType.Visitor)
            {
                lblLimit1.Text = Lang.Get("LimitFormTips1Visitor");
                lblLimit5.Text = Lang.Get("LimitFormTips5").Replace("{0}", "0");
            }
            else if (type == UserType.FreeUser)
            {
                lblLimit1.Text = Lang.Get("LimitFormTips1");
                lblLimit5.Text = Lang.Get("LimitFormTips5").Replace("{0}", "2");
            }
            else if (type == UserType.VIPUser)
            {
                lblLimit1.Text = Lang.Get("LimitFormTips1");
                lblLimit5.Text = Lang.Get("LimitFormTips5").Replace("{0}", "30");
            }
            lblLimit2.Text = Lang.Get("LimitFormTips2");
            lblLimit3.Text = Lang.Get("LimitFormTips3");
            lblLimit4.Text = Lang.Get("LimitFormTips4");
            lblLimit6.Text = Lang.Get("LimitFormTips6");
            lblLimit7.Text = Lang.Get("LimitFormTips7");
            lblLimit8.Text = Lang.Get("LimitFormTips8");
            lblLimit9.Text = Lang.Get("LimitFormTips9");
            lblLimit10.Text = Lang.Get("LimitFormTips10");
            SetControlsLayout();
        }

        #endregion Public Methods

        #region Constructors

        public CustomPanel()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Overrides

        /// <summary>
        /// The header fill is painted over the top of the border and the title over the fill; the
        /// region clips all three to the rounded shape.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawBorder(e.Graphics);
            DrawHeader(e.Graphics);
            DrawTitle(e.Graphics);
        }

        /// <summary>
        /// The constructor only builds the child labels, so shape and layout are first applied here
        /// once the control exists.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            SetReion();
            SetControlsLayout();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The region is rebuilt from the new size; otherwise the rounded clip would keep the
            // old dimensions.
            SetReion();
            SetControlsLayout();
        }

        #endregion Overrides

        #region Private Methods

        /// <summary>
        /// The path's region is unioned with the same path widened by a one-pixel pen, so the edge
        /// pixels that DrawBorder strokes along the outline fall inside the clip instead of being
        /// cut off.
        /// </summary>
        private void SetReion()
        {
            using (GraphicsPath path = GraphicsPathHelper.CreatePath(new Rectangle(Point.Empty, Size), 8, RoundStyle.All))
            {
                Region region = new Region(path);
                path.Widen(Pens.White);
                region.Union(path);
                Region = region;
            }
        }

        private void DrawBorder(Graphics graphics)
        {
            using (GraphicsPath path = GraphicsPathHelper.CreatePath(new Rectangle(Point.Empty, Size), 8, RoundStyle.All))
            {
                graphics.DrawPath(borderPen, path);
            }
        }

        private void DrawTitle(Graphics graphics)
        {
            if (TextBrush != null)
            {
                graphics.DrawString(Text,
                    Fonts.Font16Bold,
                    TextBrush,
                    new Rectangle(0, 0, Width, HEADER_HEIGHT),
                    StrFormat.BothCentered);
            }
        }

        private void DrawHeader(Graphics graphics)
        {
            if (TitleBrush != null)
            {
                graphics.FillRectangle(TitleBrush, new Rectangle(0, 0, Width, HEADER_HEIGHT));
            }
        }

        /// <summary>
        /// Stacks the tips top-down from lblLimit1's designer position. Each label's Top is the
        /// previous Bottom plus 10 scaled pixels, so a tip that wraps to two lines pushes the rest
        /// down. Fonts are reset first because they change the auto-sized heights used below.
        /// </summary>
        private void SetControlsLayout()
        {
            int tipMargin = DpiHelper.GetScaledValue(10, ScaleXY.Y);
            lblLimit9.Font = lblLimit10.Font = lblLimit8.Font = lblLimit7.Font = lblLimit6.Font = lblLimit5.Font = lblLimit4.Font = lblLimit3.Font = lblLimit2.Font = lblLimit1.Font = this.Font;
            lblPoint1.Size = lblPoint2.Size = lblPoint3.Size = lblPoint4.Size = lblPoint5.Size = lblPoint6.Size = lblPoint7.Size = lblPoint8.Size = lblPoint9.Size = lblPoint10.Size = DpiHelper.GetScaledSize(5, 5);

            lblLimit2.Top = lblLimit1.Bottom + tipMargin;
            lblLimit3.Top = lblLimit2.Bottom + tipMargin;
            lblLimit4.Top = lblLimit3.Bottom + tipMargin;
            lblLimit5.Top = lblLimit4.Bottom + tipMargin;
            lblLimit6.Top = lblLimit5.Bottom + tipMargin;
            lblLimit7.Top = lblLimit6.Bottom + tipMargin;
            lblLimit8.Top = lblLimit7.Bottom + tipMargin;
            lblLimit9.Top = lblLimit8.Bottom + tipMargin;
            lblLimit10.Top = lblLimit9.Bottom + tipMargin;

            // Centres each dot on its label: a 12-pixel label and a 5-pixel dot give (12 - 5) / 2
            // = 3 by integer division, so the dot sits 3 pixels below the label's top.
            lblPoint1.Top = lblLimit1.Top + (lblLimit1.Height - lblPoint1.Height) / 2;
            lblPoint2.Top = lblLimit2.Top + (lblLimit2.Height - lblPoint2.Height) / 2;
            lblPoint3.Top = lblLimit3.Top + (lblLimit3.Height - lblPoint3.Height) / 2;
            lblPoint4.Top = lblLimit4.Top + (lblLimit4.Height - lblPoint4.Height) / 2;
            lblPoint5.Top = lblLimit5.Top + (lblLimit5.Height - lblPoint5.Height) / 2;
            lblPoint6.Top = lblLimit6.Top + (lblLimit6.Height - lblPoint6.Height) / 2;
            lblPoint7.Top = lblLimit7.Top + (lblLimit7.Height - lblPoint7.Height) / 2;
            lblPoint8.Top = lblLimit8.Top + (lblLimit8.Height - lblPoint8.Height) / 2;
            lblPoint9.Top = lblLimit9.Top + (lblLimit9.Height - lblPoint9.Height) / 2;
            lblPoint10.Top = lblLimit10.Top + (lblLimit10.Height - lblPoint10.Height) / 2;

            ButtonTop = lblLimit10.Bottom + DpiHelper.GetScaledValue(22, ScaleXY.Y);
            // Setting Height raises a resize, which runs SetReion and this method once more; that
            // pass computes the same Height, so it stops there.
            Height = lblLimit10.Bottom + DpiHelper.GetScaledValue(88, ScaleXY.Y);

            // FreeUser greys tips 6 to 10 and hides their dots, Visitor does the same for tips 3
            // to 10, and VIPUser changes nothing here.
            if (Type == UserType.FreeUser)
            {
                lblPoint9.Visible = lblPoint10.Visible = lblPoint8.Visible = lblPoint7.Visible = lblPoint6.Visible = false;
                lblLimit9.ForeColor = lblLimit10.ForeColor = lblLimit8.ForeColor = lblLimit7.ForeColor = lblLimit6.ForeColor = Color.FromArgb(204, 204, 204);
            }
            else if (Type == UserType.Visitor)
            {
                lblPoint9.Visible = lblPoint10.Visible = lblPoint8.Visible = lblPoint7.Visible = lblPoint6.Visible = lblPoint5.Visible = lblPoint4.Visible = lblPoint3.Visible = false;
                lblLimit9.ForeColor = lblLimit10.ForeColor = lblLimit8.ForeColor = lblLimit7.ForeColor = lblLimit6.ForeColor = lblLimit5.ForeColor = lblLimit4.ForeColor = lblLimit3.ForeColor = Color.FromArgb(204, 204, 204);
            }
        }

        /// <summary>
        /// SetControlsLayout later overwrites the tops, dot sizes and fonts set here, while the
        /// left positions and lblLimit1's top remain. MaximumSize caps each auto-sized label at 220
        /// pixels wide, so long tips wrap onto extra lines.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblPoint1 = new System.Windows.Forms.Label();
            this.lblPoint2 = new System.Windows.Forms.Label();
            this.lblPoint3 = new System.Windows.Forms.Label();
            this.lblPoint4 = new System.Windows.Forms.Label();
            this.lblPoint5 = new System.Windows.Forms.Label();
            this.lblPoint6 = new System.Windows.Forms.Label();
            this.lblPoint7 = new System.Windows.Forms.Label();
            this.lblPoint8 = new System.Windows.Forms.Label();
            this.lblPoint9 = new System.Windows.Forms.Label();
            this.lblPoint10 = new System.Windows.Forms.Label();
            this.lblLimit1 = new System.Windows.Forms.Label();
            this.lblLimit2 = new System.Windows.Forms.Label();
            this.lblLimit3 = new System.Windows.Forms.Label();
            this.lblLimit4 = new System.Windows.Forms.Label();
            this.lblLimit5 = new System.Windows.Forms.Label();
            this.lblLimit6 = new System.Windows.Forms.Label();
            this.lblLimit7 = new System.Windows.Forms.Label();
            this.lblLimit8 = new System.Windows.Forms.Label();
            this.lblLimit9 = new System.Windows.Forms.Label();
            this.lblLimit10 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblPoint1
            // 
            this.lblPoint1.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblPoint1.Location = new System.Drawing.Point(27, 71);
            this.lblPoint1.Name = "lblPoint1";
            this.lblPoint1.Size = new System.Drawing.Size(5, 5);
            this.lblPoint1.TabIndex = 0;
            // 
            // lblPoint2
            // 
            this.lblPoint2.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblPoint2.Location = new System.Drawing.Point(27, 99);
            this.lblPoint2.Name = "lblPoint2";
            this.lblPoint2.Size = new System.Drawing.Size(5, 5);
            this.lblPoint2.TabIndex = 1;
            // 
            // lblPoint3
            // 
            this.lblPoint3.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblPoint3.Location = new System.Drawing.Point(27, 127);
            this.lblPoint3.Name = "lblPoint3";
            this.lblPoint3.Size = new System.Drawing.Size(5, 5);
            this.lblPoint3.TabIndex = 2;
            // 
            // lblPoint4
            // 
            this.lblPoint4.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblPoint4.Location = new System.Drawing.Point(27, 155);
            this.lblPoint4.Name = "lblPoint4";
            this.lblPoint4.Size = new System.Drawing.Size(5, 5);
            this.lblPoint4.TabIndex = 3;
            // 
            // lblPoint5
            // 
            this.lblPoint5.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblPoint5.Location = new System.Drawing.Point(27, 183);
            this.lblPoint5.Name = "lblPoint5";
            this.lblPoint5.Size = new System.Drawing.Size(5, 5);
            this.lblPoint5.TabIndex = 4;
            // 
            // lblPoint6
            // 
            this.lblPoint6.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblPoint6.Location = new System.Drawing.Point(27, 211);
            this.lblPoint6.Name = "lblPoint6";
            this.lblPoint6.Size = new System.Drawing.Size(5, 5);
            this.lblPoint6.TabIndex = 5;
            // 
            // lblPoint7
            // 
            this.lblPoint7.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblPoint7.Location = new System.Drawing.Point(27, 239);
            this.lblPoint7.Name = "lblPoint7";
            this.lblPoint7.Size = new System.Drawing.Size(5, 5);
            this.lblPoint7.TabIndex = 6;
            // 
            // lblPoint8
            // 
            this.lblPoint8.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblPoint8.Location = new System.Drawing.Point(27, 267);
            this.lblPoint8.Name = "lblPoint8";
            this.lblPoint8.Size = new System.Drawing.Size(5, 5);
            this.lblPoint8.TabIndex = 7;
            // 
            // lblPoint9
            // 
            this.lblPoint9.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblPoint9.Location = new System.Drawing.Point(27, 295);
            this.lblPoint9.Name = "lblPoint9";
            this.lblPoint9.Size = new System.Drawing.Size(5, 5);
            this.lblPoint9.TabIndex = 8;
            // 
            // lblPoint10
            // 
            this.lblPoint10.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblPoint10.Location = new System.Drawing.Point(27, 323);
            this.lblPoint10.Name = "lblPoint10";
            this.lblPoint10.Size = new System.Drawing.Size(5, 5);
            this.lblPoint10.TabIndex = 9;
            // 
            // lblLimit1
            // 
            this.lblLimit1.AutoSize = true;
            this.lblLimit1.Location = new System.Drawing.Point(36, 63);
            this.lblLimit1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLimit1.MaximumSize = new System.Drawing.Size(220, 0);
            this.lblLimit1.Name = "lblLimit1";
            this.lblLimit1.Size = new System.Drawing.Size(23, 12);
            this.lblLimit1.TabIndex = 27;
            this.lblLimit1.Text = "tip";
            // 
            // lblLimit2
            // 
            this.lblLimit2.AutoSize = true;
            this.lblLimit2.Location = new System.Drawing.Point(36, 203);
            this.lblLimit2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLimit2.MaximumSize = new System.Drawing.Size(220, 0);
            this.lblLimit2.Name = "lblLimit2";
            this.lblLimit2.Size = new System.Drawing.Size(23, 12);
            this.lblLimit2.TabIndex = 28;
            this.lblLimit2.Text = "tip";
            // 
            // lblLimit3
            // 
            this.lblLimit3.AutoSize = true;
            this.lblLimit3.Location = new System.Drawing.Point(36, 211);
            this.lblLimit3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLimit3.MaximumSize = new System.Drawing.Size(220, 0);
            this.lblLimit3.Name = "lblLimit3";
            this.lblLimit3.Size = new System.Drawing.Size(23, 12);
            this.lblLimit3.TabIndex = 29;
            this.lblLimit3.Text = "tip";
            // 
            // lblLimit4
            // 
            this.lblLimit4.AutoSize = true;
            this.lblLimit4.Location = new System.Drawing.Point(36, 219);
            this.lblLimit4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLimit4.MaximumSize = new System.Drawing.Size(220, 0);
            this.lblLimit4.Name = "lblLimit4";
            this.lblLimit4.Size = new System.Drawing.Size(23, 12);
            this.lblLimit4.TabIndex = 30;
            this.lblLimit4.Text = "tip";
            // 
            // lblLimit5
            // 
            this.lblLimit5.AutoSize = true;
            this.lblLimit5.Location = new System.Drawing.Point(36, 227);
            this.lblLimit5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLimit5.MaximumSize = new System.Drawing.Size(220, 0);
            this.lblLimit5.Name = "lblLimit5";
            this.lblLimit5.Size = new System.Drawing.Size(23, 12);
            this.lblLimit5.TabIndex = 31;
            this.lblLimit5.Text = "tip";
            // 
            // lblLimit6
            // 
            this.lblLimit6.AutoSize = true;
            this.lblLimit6.Location = new System.Drawing.Point(36, 235);
            this.lblLimit6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLimit6.MaximumSize = new System.Drawing.Size(220, 0);
            this.lblLimit6.Name = "lblLimit6";
            this.lblLimit6.Size = new System.Drawing.Size(23, 12);
            this.lblLimit6.TabIndex = 32;
            this.lblLimit6.Text = "tip";
            // 
            // lblLimit7
            // 
            this.lblLimit7.AutoSize = true;
            this.lblLimit7.Location = new System.Drawing.Point(36, 243);
            this.lblLimit7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLimit7.MaximumSize = new System.Drawing.Size(220, 0);
            this.lblLimit7.Name = "lblLimit7";
            this.lblLimit7.Size = new System.Drawing.Size(23, 12);
            this.lblLimit7.TabIndex = 33;
            this.lblLimit7.Text = "tip";
            // 
            // lblLimit8
            // 
            this.lblLimit8.AutoSize = true;
            this.lblLimit8.Location = new System.Drawing.Point(36, 251);
            this.lblLimit8.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLimit8.MaximumSize = new System.Drawing.Size(220, 0);
            this.lblLimit8.Name = "lblLimit8";
            this.lblLimit8.Size = new System.Drawing.Size(23, 12);
            this.lblLimit8.TabIndex = 34;
            this.lblLimit8.Text = "tip";
            // 
            // lblLimit9
            // 
            this.lblLimit9.AutoSize = true;
            this.lblLimit9.Location = new System.Drawing.Point(36, 259);
            this.lblLimit9.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLimit9.MaximumSize = new System.Drawing.Size(220, 0);
            this.lblLimit9.Name = "lblLimit9";
            this.lblLimit9.Size = new System.Drawing.Size(23, 12);
            this.lblLimit9.TabIndex = 35;
            this.lblLimit9.Text = "tip";
            // 
            // lblLimit10
            // 
            this.lblLimit10.AutoSize = true;
            this.lblLimit10.Location = new System.Drawing.Point(36, 267);
            this.lblLimit10.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLimit10.MaximumSize = new System.Drawing.Size(220, 0);
            this.lblLimit10.Name = "lblLimit10";
            this.lblLimit10.Size = new System.Drawing.Size(23, 12);
            this.lblLimit10.TabIndex = 36;
            this.lblLimit10.Text = "tip";
            // 
            // CustomPanel
            // 
            this.Controls.Add(this.lblLimit10);
            this.Controls.Add(this.lblLimit9);
            this.Controls.Add(this.lblLimit8);
            this.Controls.Add(this.lblLimit7);
            this.Controls.Add(this.lblLimit6);
            this.Controls.Add(this.lblLimit5);
            this.Controls.Add(this.lblLimit4);
            this.Controls.Add(this.lblLimit3);
            this.Controls.Add(this.lblLimit2);
            this.Controls.Add(this.lblLimit1);
            this.Controls.Add(this.lblPoint10);
            this.Controls.Add(this.lblPoint9);
            this.Controls.Add(this.lblPoint8);
            this.Controls.Add(this.lblPoint7);
            this.Controls.Add(this.lblPoint6);
            this.Controls.Add(this.lblPoint5);
            this.Controls.Add(this.lblPoint4);
            this.Controls.Add(this.lblPoint3);
            this.Controls.Add(this.lblPoint2);
            this.Controls.Add(this.lblPoint1);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private Label lblLimit10;
        private Label lblLimit9;
        private Label lblLimit8;
        private Label lblLimit7;
        private Label lblLimit6;
        private Label lblLimit5;
        private Label lblLimit4;
        private Label lblLimit3;
        private Label lblLimit2;
        private Label lblLimit1;
        private Label lblPoint10;
        private Label lblPoint9;
        private Label lblPoint8;
        private Label lblPoint7;
        private Label lblPoint6;
        private Label lblPoint5;
        private Label lblPoint4;
        private Label lblPoint3;
        private Label lblPoint2;
        private Label lblPoint1;

        #endregion Private Methods
    }
}
