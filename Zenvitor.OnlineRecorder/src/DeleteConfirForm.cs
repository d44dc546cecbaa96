/*
 * Popup that offers three answers about the current recording: Delete, StartOver or Cancel. Each
 * of the three buttons calls SetResult with its answer. SetResult stores the answer, hides the
 * popup, raises ResultSet and then closes it. Button texts come from Lang when the popup is built.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.Controls;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Popup under the record toolbar that asks what to do with the recording being made: delete
    /// it, delete it and start over, or go on recording. Result holds the answer when ResultSet
    /// is raised; the popup then closes.
    /// </summary>
    public class DeleteConfirForm : NoActivePopupFrameForm
    {
        public enum DeleteResult
        {
            Cancel,
            StartOver,
            Delete
        }

        private Label lblMessage;
        private RoundButton btnDelete;
        private RoundButton btnStartOver;
        private RoundButton btnCancel;

        public DeleteConfirForm()
        {
            InitializeComponent();
            TopTail = true;
            Font = Fonts.Font14;
            // Replaces the fixed English texts set in InitializeComponent with the Lang strings.
            OnLanguageChanged();
        }

        /// <summary>
        /// The answer; Cancel until a button is pressed.
        /// </summary>
        public DeleteResult Result { get; private set; } = DeleteResult.Cancel;

        /// <summary>
        /// Starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event EventHandler ResultSet = delegate { };

        private void SetResult(DeleteResult result)
        {
            // The answer is stored before ResultSet is raised, so handlers read the new value. The
            // popup is hidden before the handlers run.
            Result = result;
            Hide();
            ResultSet(this, EventArgs.Empty);
            DoClose();
        }

        private void OnLanguageChanged()
        {
            lblMessage.Text = Lang.Get("RecordDeleteConfirm");
            btnDelete.CustomText = Lang.Get("ButtonDelete");
            btnStartOver.CustomText = Lang.Get("RecordStartOver");
            btnCancel.CustomText = Lang.Get("ButtonCancel");
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.btnDelete = new RoundButton();
            this.btnStartOver = new RoundButton();
            this.btnCancel = new RoundButton();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.AutoEllipsis = true;
            this.lblMessage.Location = new Point(16, 24);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(308, 44);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "Delete this recording?";
            this.lblMessage.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnDelete
            // 
            this.btnDelete.AutoWidth = false;
            this.btnDelete.ColorStyle = RoundButton.ColorStyles.Red;
            this.btnDelete.CustomText = "Delete";
            this.btnDelete.Location = new Point(16, 80);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(96, 32);
            this.btnDelete.TabIndex = 1;
            this.btnDelete.Click += (s, e) => SetResult(DeleteResult.Delete);
            // 
            // btnStartOver
            // 
            this.btnStartOver.AutoWidth = false;
            this.btnStartOver.ColorStyle = RoundButton.ColorStyles.Blue;
            this.btnStartOver.CustomText = "Start over";
            this.btnStartOver.Location = new Point(122, 80);
            this.btnStartOver.Name = "btnStartOver";
            this.btnStartOver.Size = new Size(96, 32);
            this.btnStartOver.TabIndex = 2;
            this.btnStartOver.Click += (s, e) => SetResult(DeleteResult.StartOver);
            // 
            // btnCancel
            // 
            this.btnCancel.AutoWidth = false;
            this.btnCancel.CustomText = "Cancel";
            this.btnCancel.Location = new Point(228, 80);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(96, 32);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Click += (s, e) => SetResult(DeleteResult.Cancel);
            // 
            // DeleteConfirForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(340, 128);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnStartOver);
            this.Controls.Add(this.btnCancel);
            this.Name = "DeleteConfirForm";
            this.ShowCloseButton = false;
            this.Text = "DeleteConfirForm";
            this.ResumeLayout(false);
        }
    }
}
