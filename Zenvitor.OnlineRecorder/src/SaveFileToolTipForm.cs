/*
 * Sizes the tip around its label: the text is localized first, then the form is fitted to it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Tip that appears over the player's save button after the pointer has rested on it,
    /// telling what the button does. It shows and hides through AutoShowToolTipForm's timers.
    /// </summary>
    public class SaveFileToolTipForm : AutoShowToolTipForm
    {
        private Label lblTip;

        public SaveFileToolTipForm()
        {
            InitializeComponent();
            Font = Fonts.Font14;
            OnLanguageChanged();
        }

        private void OnLanguageChanged()
        {
            lblTip.Text = Lang.Get("SaveVideoFileTip");
            // The label sizes itself from its text, so the layout has to be redone after each text
            // change.
            UpdateLayout();
        }

        private void UpdateLayout()
        {
            int margin = DpiHelper.GetScaledValue(12, ScaleXY.X);
            // With a margin of 12 and a 200x20 label, the form is 224 wide and 44 plus TAIL_HEIGHT
            // high; the extra height is room for the bottom tail.
            Width = lblTip.Width + margin * 2;
            Height = lblTip.Height + margin * 2 + TAIL_HEIGHT;
            lblTip.Location = new Point(margin, margin);
        }

        private void InitializeComponent()
        {
            this.lblTip = new Label();
            this.SuspendLayout();
            // 
            // lblTip
            // 
            this.lblTip.AutoSize = true;
            this.lblTip.BackColor = Color.Transparent;
            this.lblTip.Location = new Point(12, 12);
            this.lblTip.MaximumSize = new Size(DpiHelper.GetScaledValue(260, ScaleXY.X), 0);
            this.lblTip.Name = "lblTip";
            this.lblTip.TabIndex = 0;
            this.lblTip.Text = "Save video file";
            // 
            // SaveFileToolTipForm
            // 
            this.BottomTail = true;
            this.ClientSize = new Size(200, 56);
            this.Controls.Add(this.lblTip);
            this.Name = "SaveFileToolTipForm";
            this.ShowCloseButton = false;
            this.Text = "SaveFileToolTipForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
