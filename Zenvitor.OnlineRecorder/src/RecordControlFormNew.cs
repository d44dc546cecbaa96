/*
 * A floating toolbar for an active recording. Pause, resume and stop clicks go to RecordHelper,
 * and the recording events subscribed in the constructor come back to update the elapsed-time
 * label and the Paused state, always through SafeInvokeCallback. The edit button opens a popup
 * RecEditControlForm, and its checked state drives Editing, which shows editBkgForm with the edit
 * region and this toolbar's bounds. Paused and Editing run their change handlers only when the
 * value actually changes.
 */
using Zenvitor.OnlineRecorder.Controls;
using Zenvitor.OnlineRecorder.Edit;
using Zenvitor.Utils.Record;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder
{
    public partial class RecordControlFormNew : MovableToolForm
    {
        /// <summary>
        /// Used by OnPaint for the two vertical separator lines.
        /// </summary>
        private readonly Pen seperatorPen = new Pen(Color.FromArgb(232, 232, 233));

        public WebCamDevice SelectedWebcam { get; }

        /// <summary>
        /// Created on the first edit click and reset to null in its FormClosed handler, so the next
        /// click builds a fresh popup.
        /// </summary>
        private RecEditControlForm editCtrlFrm;
        /// <summary>
        /// Built once with the toolbar and closed in OnClosed; the popup is constructed around this
        /// same instance.
        /// </summary>
        private RecEditBkgForm editBkgForm = new RecEditBkgForm();

        private bool editing = false;
        [System.ComponentModel.Browsable(false)]
        public bool Editing
        {
            get { return editing; }
            set
            {
                // Assigning the current value again does nothing, so OnEditingChanged runs once
                // per real transition.
                if (editing != value)
                {
                    editing = value;
                    OnEditingChanged();
                }
            }
        }

        private bool paused = false;
        [System.ComponentModel.Browsable(false)]
        public bool Paused
        {
            get { return paused; }
            set
            {
                if (paused != value)
                {
                    paused = value;
                    OnPausedChanged();
                }
            }
        }

        /// <summary>
        /// The setter forwards the region at once, and OnEditingChanged forwards it again each time
        /// editing starts.
        /// </summary>
        private Rectangle editRegion = Rectangle.Empty;
        public Rectangle EditRegion
        {
            get { return editRegion; }
            set
            {
                editRegion = value;
                if (editBkgForm != null)
                    editBkgForm.EditRegion = editRegion;
            }
        }

        public RecordControlFormNew()
        {
            // InitializeComponent must run first, because the later calls set fonts, images,
            // tooltips and sizes on the buttons it creates.
            InitializeComponent();
            LoadVisualStyles();
            BindRecEvents();
            OnLanguageChanged();

        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.SetTopmostNotDebug();
            // Paired with the removal in OnClosed; the constructor already applied the current
            // language, so this only covers later changes.
            LanguageHelper.LanguageChanged += OnLanguageChanged;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            editBkgForm.DoClose();
            LanguageHelper.LanguageChanged -= OnLanguageChanged;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawGripper(e.Graphics);

            // Separators fall at design x 102 and 256, between the pause/stop group and the time
            // label and between the label and the edit button, inset 8 scaled pixels top and
            // bottom.
            int offsetH = DpiHelper.GetScaledValue(8, ScaleXY.Y);
            int x = DpiHelper.GetScaledValue(102, ScaleXY.X);
            e.Graphics.DrawLine(seperatorPen, x, offsetH, x, this.Height - offsetH);

            x = DpiHelper.GetScaledValue(256, ScaleXY.X);
            e.Graphics.DrawLine(seperatorPen, x, offsetH, x, this.Height - offsetH);
        }

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
                DragMove();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // After a drag, the background form gets the toolbar's new bounds while editing is on.
            if (Editing && editBkgForm != null)
                editBkgForm.ControlRegion1 = new Rectangle(Location, Size);
        }

        public void UncheckButtons()
        {
            btnEdit.Checked = false;
        }

        private void btnPause_Click(object sender, EventArgs e)
        {
            // Disabled until the pause event sets Paused, whose handler hides this button and
            // enables the resume button.
            btnPause.Enabled = false;
            RecordHelper.PauseRecording();
        }

        private void btnResume_Click(object sender, EventArgs e)
        {
            btnResume.Enabled = false;
            RecordHelper.ResumeRecording();
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // Stays disabled; only OnRecStart enables it again.
            btnStop.Enabled = false;
            RecordHelper.StopRecording();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            // A click on a checked button just unchecks it, and btnEdit_CheckedChanged then closes
            // the popup.
            if (btnEdit.Checked)
            {
                btnEdit.Checked = false;
                return;
            }

            // Anchor point: horizontally centered, one pixel below the button, in screen
            // coordinates, matching the TopCenter reference used by ShowAt.
            Point pt = new Point(btnEdit.Width / 2, btnEdit.Height + 1);
            pt = btnEdit.PointToScreen(pt);

            if (editCtrlFrm == null)
            {
                editCtrlFrm = new RecEditControlForm(editBkgForm);
                editCtrlFrm.FormClosed += (s, fe) =>
                {
                    editCtrlFrm = null;
                    btnEdit.Checked = false;
                };
            }

            // Setting Checked before showing goes through btnEdit_CheckedChanged, so Editing
            // becomes true and the background form appears.
            btnEdit.Checked = true;
            editCtrlFrm.ShowAt(BaseForms.NoActiveShadowedForm.LocationReference.TopCenter, pt, this);
        }

        private void btnEdit_CheckedChanged(object sender, EventArgs e)
        {
            if (!btnEdit.Checked && editCtrlFrm != null)
                editCtrlFrm.Close();

            // Only the true case does work in OnEditingChanged; turning editing off here does not
            // hide editBkgForm.
            Editing = btnEdit.Checked;
        }

        public void UpdateEditingShow()
        {
            editBkgForm?.UpdateShow();
        }

        private void btnMin_Click(object sender, EventArgs e)
        {
            // Unchecking first closes the edit popup and ends editing before the window minimizes.
            btnEdit.Checked = false;
            WindowState = FormWindowState.Minimized;
        }

        public void UpdateLocationInRecording(Rectangle recRegion, Rectangle rectBackgroudBounds, Rectangle screenBounds)
        {
            // Full-screen recording: centered horizontally, top at two-thirds of the height. For a
            // 1920x1080 screen at the origin and width 352, the location is (784, 720).
            if (recRegion == screenBounds)
            {
                this.Location = new Point(screenBounds.Left + (screenBounds.Width - this.Width) / 2, screenBounds.Top + screenBounds.Height * 2 / 3);
                return;
            }

            //default bottom right position
            int gap = DpiHelper.GetScaledValue(10, ScaleXY.Y);
            // Right edges line up with the recorded region, clamped so the toolbar never starts
            // left of the screen.
            int locX = recRegion.Right - this.Width;
            if (locX < screenBounds.Left)
                locX = screenBounds.Left;

            // Prefers below the region; if that overflows, moves above. Region 0..1060 tall on a
            // 1080 screen, height 48, gap 10: 1070+48 exceeds 1080, so y = Top-58, then clamped to
            // the screen top.
            int locY = recRegion.Bottom + gap;
            if (locY + this.Height > screenBounds.Bottom)
            {
                //not suit bottom, consider to display on top
                locY = recRegion.Top - gap - this.Height;
            }
            if (locY < screenBounds.Top)
                locY = screenBounds.Top;

            this.Location = new Point(locX, locY);
        }

        #region Recording Events

        private void BindRecEvents()
        {
            // Removed in OnRecStopping, so this toolbar follows a single recording.
            Rec.onStart += OnRecStart;
            Rec.onRecording += OnRecRecording;
            Rec.onPaused += OnRecPaused;
            Rec.onResume += OnRecResumed;
            Rec.onStopping += OnRecStopping;
        }

        private void UnBindRecEvents()
        {
            Rec.onStart -= OnRecStart;
            Rec.onRecording -= OnRecRecording;
            Rec.onPaused -= OnRecPaused;
            Rec.onResume -= OnRecResumed;
            Rec.onStopping -= OnRecStopping;
        }

        private void OnRecStart(string sessionID)
        {
            this.SafeInvokeCallback(() =>
            {
                btnPause.Enabled = btnStop.Enabled = true;
                btnResume.Visible = false;
            });
        }

        private void OnRecRecording(string sessionID, long millisecond, long dataSize)
        {
            this.SafeInvokeCallback(() =>
            {
                long hour, mins, seconds;
                // For example, 3723000 ms shows as 01:02:03; d2 pads each part to at least two
                // digits.
                TimeHelper.MillisecondToHourMinSec(millisecond, out hour, out mins, out seconds);
                lblTime.Text = $"{hour:d2}:{mins:d2}:{seconds:d2}";
            });
        }

        private void OnRecPaused(string sessionID, long millisecond)
        {
            this.SafeInvokeCallback(() =>
            {
                Paused = true;
                // Pausing also turns off any active edit mode on the background form.
                editBkgForm.EditMode = EditMode.None;
            });
        }

        private void OnRecResumed(string sessionID)
        {
            this.SafeInvokeCallback(() =>
            {
                Paused = false;
            });
        }

        private void OnRecStopping(string sessionID, enumRecStopType stopType, string outputFile, long millisecond)
        {
            // Unsubscribed right away on the calling thread, before the close is queued, so no
            // further events reach this form.
            UnBindRecEvents();
            this.SafeInvokeCallback(() =>
            {
                editCtrlFrm?.DoClose();
            });
        }

        #endregion Recording Events

        #region Status Changed

        private void OnPausedChanged()
        {
            // Enabled follows Visible, which re-enables whichever button its click handler
            // disabled.
            btnResume.Visible = btnResume.Enabled = Paused;
            btnPause.Visible = btnPause.Enabled = !Paused;
        }

        private void OnEditingChanged()
        {
            if (Editing && editBkgForm != null)
            {
                editBkgForm.EditRegion = EditRegion;
                editBkgForm.ControlRegion1 = new Rectangle(Location, Size);
                editBkgForm.Show();
            }
        }

        #endregion Status Changed

        #region SelectedWebcam

        /// <summary>
        /// Initialized with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event SelectedWebcamChangedEventHandler SelectedWebcamChanged = (s, e) => { };

        #endregion SelectedWebcam

        #region Visual Styles

        private void LoadVisualStyles()
        {
            lblTime.Font = Fonts.FontLED;
            btnPause.SetSvgImage(12, 17, "stop1", "stop1Hover", "stop1Down");
            btnResume.SetSvgImage(16, 18, "resume", "resumeHover", "resumeDown");
            btnStop.SetSvgImage(18, 18, "stop2", "stop2Hover", "stop2Down");
            btnEdit.SetSvgImage(19, 19, "edit", "editHover", "editDown");
            btnMin.SetSvgImage(12, 2, "min", "minHover", "minDown");
        }

        private void UpdateLayout()
        {
            this.SuspendLayout();
            // Restores the label's design size of 144x32 scaled for DPI.
            lblTime.Size = DpiHelper.GetScaledSize(144, 32);
            btnResume.Left = btnPause.Left;
            // Keeps the right margin equal to the top offset: width 352, top 6, button 20 gives
            // left 326.
            btnMin.Left = this.Width - btnMin.Top - btnMin.Width;
            this.ResumeLayout();
        }

        private void OnLanguageChanged()
        {
            // Tooltips are re-read from LangEx on each language change, then the layout is
            // recalculated.
            btnPause.TooltipText = LangEx.Get("RecordPause");
            btnResume.TooltipText = LangEx.Get("RecordResume");
            btnStop.TooltipText = LangEx.Get("RecordStop");
            btnEdit.TooltipText = LangEx.Get("Painting");
            btnMin.TooltipText = LangEx.Get("Minimize");
            UpdateLayout();
        }

        #endregion Visual Styles
    }
}
