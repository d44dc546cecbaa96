/*
 * Wraps a borderless TextBox and an image button in a custom-painted box whose rounded outline
 * turns from grey to blue while the mouse is over the control. Each click on the button toggles
 * whether the text box masks input with the system password character; masking starts on.
 * OnCreateControl sets up the layout, the event handlers and the outline path, and
 * SetControlLayout reruns on every size change.
 */
using Zenvitor.OnlineRecorder.BaseForms;
using System;
using System.Windows.Forms;
using Zenvitor.CommUtilities;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zenvitor.OnlineRecorder.Controls
{
    public class PasswordTextBox : UserControl
    {
        #region Fields

        /// <summary>
        /// Null until OnCreateControl builds it; DrawBorder draws nothing while it is null.
        /// </summary>
        GraphicsPath path;

        bool mouseIsOn;
        private static readonly Pen borderPen = new Pen(Color.FromArgb(204, 204, 204));
        private static readonly Pen borderHoverPen = new Pen(Color.FromArgb(89, 126, 250));

        #endregion Fields

        #region Properties

        public ImageButton ImageButton
        {
            get
            {
                return btnCanSeePassword;
            }
        }

        public TextBox TextBox
        {
            get
            {
                return textBox;
            }
        }

        /// <summary>
        /// Invalidates only on an actual change so the border repaints in the matching colour.
        /// </summary>
        private bool MouseIsOn
        {
            get
            {
                return mouseIsOn;
            }
            set
            {
                if (mouseIsOn != value)
                {
                    mouseIsOn = value;
                    Invalidate();
                }
            }
        }

        public void SetImages(Image normalImg, Image hoverImg, Image downImg)
        {
            btnCanSeePassword.NormalImage = normalImg;
            btnCanSeePassword.HoverImage = hoverImg;
            btnCanSeePassword.DownImage = downImg;
            this.Invalidate();
        }

        /// <summary>
        /// Corner radius, read only when the outline path is built in OnCreateControl.
        /// </summary>
        public int Radiu { get; set; } = 8;
        public int MarginLeft { get; set; } = 10;
        /// <summary>
        /// Button size and both margins are read by SetControlLayout on each layout pass.
        /// </summary>
        public Size ButtonSize { get; set; } = DpiHelper.GetScaledSize(20, 20);
        public int MarginRight { get; set; } = 10;
        #endregion Properties

        #region Constructors

        public PasswordTextBox()
        {
            InitializeComponent();
            // UserPaint with double buffering lets OnPaint draw the border without flicker between
            // background and foreground passes.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();
        }

        #endregion Constructors

        #region Overrides

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            SetControlLayout();
            SizeChanged += (o, e) =>
            {
                SetControlLayout();
            };
            ImageButton.Click += CanSeePassword;
            textBox.UseSystemPasswordChar = true;
            // Width - 1 and Height - 1 keep the right and bottom strokes inside the client area,
            // whose last pixel is one less than its size.
            path = GraphicsPathHelper.CreatePath(new Rectangle(Point.Empty, new Size(Width - 1, Height - 1)), Radiu, RoundStyle.All);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawBorder(e);
            DrawText(e);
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

        #endregion Overrides

        #region Private Methods

        private void DrawBorder(PaintEventArgs e)
        {
            if (path != null)
            {
                e.Graphics.DrawPath(MouseIsOn ? borderHoverPen : borderPen, path);
            }
        }

        private void DrawText(PaintEventArgs e)
        {
            using (Brush brush = new SolidBrush(this.ForeColor))
            {
                // The box is Width - Height wide from MarginLeft, with text vertically centred and
                // left-aligned.
                e.Graphics.DrawString(Text, Font, brush, new Rectangle(MarginLeft, 0, Width - Height, Height), StrFormat.VCenteredHLeft);
            }
        }

        private void CanSeePassword(object sender, EventArgs e)
        {
            textBox.UseSystemPasswordChar = !textBox.UseSystemPasswordChar;
            Invalidate();
        }

        /// <summary>
        /// With Width 300, a 20x20 button and both margins 10, the button's Left is 300 - 20 - 10 =
        /// 270. The text box starts at 10 and is 270 - 10 - 4 = 256 wide, leaving a 4-pixel gap;
        /// both are centred vertically.
        /// </summary>
        private void SetControlLayout()
        {
            SuspendLayout();
            ImageButton.Size = ButtonSize;
            ImageButton.Left = Width - ButtonSize.Width - MarginRight;
            ImageButton.Top = (Height - ButtonSize.Height) / 2;
            textBox.Top = (Height - textBox.Height) / 2;
            textBox.Left = MarginLeft;
            textBox.Width = ImageButton.Left - textBox.Left - 4;
            ResumeLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.textBox = new System.Windows.Forms.TextBox();
            this.btnCanSeePassword = new Zenvitor.OnlineRecorder.Controls.ImageButton();
            this.SuspendLayout();
            // 
            // textBox
            // 
            this.textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox.Location = new System.Drawing.Point(102, 62);
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(100, 14);
            this.textBox.TabIndex = 1;
            // 
            // btnCanSeePassword
            // 
            this.btnCanSeePassword.Location = new System.Drawing.Point(281, 62);
            this.btnCanSeePassword.Name = "btnCanSeePassword";
            this.btnCanSeePassword.Size = new System.Drawing.Size(32, 32);
            this.btnCanSeePassword.TabIndex = 0;
            this.btnCanSeePassword.TooltipText = "";
            // 
            // PasswordTextBox
            // 
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.btnCanSeePassword);
            this.Name = "PasswordTextBox";
            this.Size = new System.Drawing.Size(491, 150);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private ImageButton btnCanSeePassword;
        private System.Windows.Forms.TextBox textBox;
        private System.ComponentModel.IContainer components;
    }

    #endregion Private Methods
}
