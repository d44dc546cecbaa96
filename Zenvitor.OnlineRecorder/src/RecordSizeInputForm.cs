/*
 * Two number boxes hold the width and height, with limits taken from the combined bounds of all
 * screens; closing with the Cancel button or with the frame's close button gives
 * DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.Controls;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Dialog that asks for the width and height of the region to record. It opens with
    /// SelectedWidth and SelectedHeight; OK returns the entered SelectedSize, each side kept
    /// within the screens and even.
    /// </summary>
    public class RecordSizeInputForm : PopupFrameForm
    {
        private Label lblWidth;
        private Label lblHeight;
        private RoundNumberic txtWidth;
        private RoundNumberic txtHeight;
        private RoundButton btnOK;
        private RoundButton btnCancel;

        public RecordSizeInputForm()
        {
            // The controls must exist before the limits and texts below are set on them.
            InitializeComponent();
            Rectangle all = ScreenHelper.GetAllScreenBounds();
            txtWidth.MinValue = txtHeight.MinValue = 2;
            // Math.Max keeps each upper limit at least the lower limit of 2, even if the screen
            // bounds come back empty.
            txtWidth.MaxValue = Math.Max(2, all.Width);
            txtHeight.MaxValue = Math.Max(2, all.Height);
            OnLanguageChanged();
        }

        public int SelectedWidth
        {
            get { return txtWidth.NumValue; }
            set { txtWidth.NumValue = value; }
        }

        public int SelectedHeight
        {
            get { return txtHeight.NumValue; }
            set { txtHeight.NumValue = value; }
        }

        public Size SelectedSize
        {
            // Each side is rounded down to an even number: a width of 641 gives 640, 640 stays
            // 640, and the minimum of 2 stays 2.
            get { return new Size(SelectedWidth / 2 * 2, SelectedHeight / 2 * 2); }
        }

        protected override void OnCloseButtonClick()
        {
            DialogResult = DialogResult.Cancel;
        }

        private void OnLanguageChanged()
        {
            Text = Lang.Get("CustomSize");
            lblWidth.Text = Lang.Get("CommWidth");
            lblHeight.Text = Lang.Get("CommHeight");
            btnOK.CustomText = Lang.Get("ButtonOK");
            btnCancel.CustomText = Lang.Get("ButtonCancel");
        }

        private void InitializeComponent()
        {
            this.lblWidth = new Label();
            this.lblHeight = new Label();
            this.txtWidth = new RoundNumberic();
            this.txtHeight = new RoundNumberic();
            this.btnOK = new RoundButton();
            this.btnCancel = new RoundButton();
            this.SuspendLayout();
            // 
            // lblWidth
            // 
            this.lblWidth.Location = new Point(24, 52);
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.Size = new Size(80, 30);
            this.lblWidth.TabIndex = 0;
            this.lblWidth.Text = "Width";
            this.lblWidth.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtWidth
            // 
            this.txtWidth.Location = new Point(110, 52);
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.Size = new Size(120, 30);
            this.txtWidth.TabIndex = 1;
            // 
            // lblHeight
            // 
            this.lblHeight.Location = new Point(24, 92);
            this.lblHeight.Name = "lblHeight";
            this.lblHeight.Size = new Size(80, 30);
            this.lblHeight.TabIndex = 2;
            this.lblHeight.Text = "Height";
            this.lblHeight.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtHeight
            // 
            this.txtHeight.Location = new Point(110, 92);
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.Size = new Size(120, 30);
            this.txtHeight.TabIndex = 3;
            // 
            // btnOK
            // 
            this.btnOK.AutoWidth = false;
            this.btnOK.ColorStyle = RoundButton.ColorStyles.Blue;
            this.btnOK.CustomText = "OK";
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(40, 144);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(92, 32);
            this.btnOK.TabIndex = 4;
            // 
            // btnCancel
            // 
            this.btnCancel.AutoWidth = false;
            this.btnCancel.CustomText = "Cancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(144, 144);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(92, 32);
            this.btnCancel.TabIndex = 5;
            // 
            // RecordSizeInputForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(276, 196);
            this.Controls.Add(this.lblWidth);
            this.Controls.Add(this.txtWidth);
            this.Controls.Add(this.lblHeight);
            this.Controls.Add(this.txtHeight);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Name = "RecordSizeInputForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.TopMost = true;
            this.ResumeLayout(false);
        }
    }
}
