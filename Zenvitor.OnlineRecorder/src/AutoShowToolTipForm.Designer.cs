namespace Zenvitor.OnlineRecorder
{
    partial class AutoShowToolTipForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.hideTimer = new System.Windows.Forms.Timer(this.components);
            this.showTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // hideTimer
            // 
            this.hideTimer.Interval = 1000;
            this.hideTimer.Tick += new System.EventHandler(this.hideTimer_Tick);
            // 
            // showTimer
            // 
            this.showTimer.Interval = 1000;
            this.showTimer.Tick += new System.EventHandler(this.showTimer_Tick);
            // 
            // AutoShowToolTipForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Name = "AutoShowToolTipForm";
            this.Text = "AutoShowToolTipForm";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Timer hideTimer;
        private System.Windows.Forms.Timer showTimer;
    }
}
