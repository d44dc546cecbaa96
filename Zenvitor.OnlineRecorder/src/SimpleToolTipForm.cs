/*
 * A short-lived text tip. Each time it becomes visible, it resets its tick count, starts a
 * one-second timer and resizes its width to fit the label. After HideDelay ticks it hides, and it
 * closes as well when CloseOnHided is set. Only the text-taking constructor is public, so callers
 * always supply the text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// 简单tip
    /// </summary>
    public partial class SimpleToolTipForm : NoActivePopupFrameForm
    {
        private Timer timer = new Timer();
        private int tickCount = 0;

        public int HideDelay { get; set; } = 2;
        public bool CloseOnHided { get; set; }

        private SimpleToolTipForm()
        {
            InitializeComponent();
            this.Font = Fonts.Font14;
            this.timer.Interval = 1000;
            this.timer.Tick += OnTimerTick;
            
            // This runs before the public constructor assigns the text, so layout is redone when
            // the form becomes visible.
            OnLanguageChanged();
        }

        public SimpleToolTipForm(string text)
            : this()
        {
            this.Context = text;
        }

        public string Context
        {
            get => this.label1.Text;
            set => this.label1.Text = value;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible)
            {
                this.tickCount = 0;
                this.timer.Start();
                // Layout is refreshed on every show, so text changed while the tip was hidden is
                // still fitted.
                UpdateLayout();
            } 
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            this.tickCount++;
            // With the default HideDelay of 2, the tip hides on the second tick, about two seconds
            // after showing; a value of 1 or less hides it on the first tick.
            if (this.tickCount >= this.HideDelay)
            {
                this.timer.Stop();
                this.Hide();
                if (this.CloseOnHided)
                {
                    this.DoClose();
                }
            }
        }

        private void UpdateLayout()
        {
            int margin = DpiHelper.GetScaledValue(12, ScaleXY.X);
            // The width is the label width plus a DPI-scaled 12 on each side; a 95-pixel label at
            // 96 DPI gives 119.
            this.Width = this.label1.Width + margin * 2;
            // The label is centered vertically using the form's current height, which is not
            // changed here.
            this.label1.Location = new Point(margin, (this.Height - this.label1.Height) / 2);
        }

        private void OnLanguageChanged()
        {
            this.label1.Text = this.Context;
            UpdateLayout();
        }
    }
}
