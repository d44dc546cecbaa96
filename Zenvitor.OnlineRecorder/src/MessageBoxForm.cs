/*
 * Builds an auto-sized dialog in code: a two-column table holds the icon beside the text, an
 * optional check box under the text and a right-aligned button row across the bottom. Callers use
 * only the static Show methods; the second one marshals onto the owner's thread when needed, shows
 * the form modally, and copies the check box state back through the ref argument before the form
 * is disposed. Each button carries a DialogResult, so clicking it closes the dialog with that
 * result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// The program's message box: text, icon and buttons like MessageBox.Show, with the button
    /// texts in the interface language, shown modally over its owner (or centred on the screen
    /// without one).
    /// </summary>
    public class MessageBoxForm : Form
    {
        private readonly PictureBox picIcon = new PictureBox();
        private readonly Label lblText = new Label();
        private readonly FlowLayoutPanel pnlButtons = new FlowLayoutPanel();
        private readonly CheckBox chkDontShowAgain = new CheckBox();

        /// <summary>
        /// The form sizes itself to its content (AutoSize with GrowAndShrink) once the controls are
        /// added, so nothing here sets a form size.
        /// </summary>
        private MessageBoxForm(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, bool showCheckBox)
        {
            SuspendLayout();
            Text = caption ?? "";
            Font = SystemFonts.MessageBoxFont;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(12);

            // Cells: icon and text in row 0, the check box under the text in row 1, and the button
            // row spanning both columns in row 2.
            var layout = new TableLayoutPanel
            {
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                ColumnCount = 2,
                RowCount = 3,
                Dock = DockStyle.Fill
            };

            Icon systemIcon = GetSystemIcon(icon);
            picIcon.Size = new Size(32, 32);
            picIcon.SizeMode = PictureBoxSizeMode.Zoom;
            // GetSystemIcon returns null for None and for values it has no case for; the picture
            // is then hidden rather than shown empty.
            picIcon.Image = systemIcon?.ToBitmap();
            picIcon.Visible = systemIcon != null;
            picIcon.Margin = new Padding(0, 0, 12, 12);

            lblText.AutoSize = true;
            // Height 0 leaves the height free, so long text wraps at a third of the primary
            // screen's working width, e.g. 640 pixels on a 1920-pixel-wide area, and the label
            // grows downward.
            lblText.MaximumSize = new Size(Screen.PrimaryScreen.WorkingArea.Width / 3, 0);
            lblText.Text = text ?? "";
            lblText.Margin = new Padding(0, 6, 0, 18);

            pnlButtons.AutoSize = true;
            pnlButtons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            pnlButtons.FlowDirection = FlowDirection.RightToLeft;
            pnlButtons.Anchor = AnchorStyles.Right;
            AddButtons(buttons);

            chkDontShowAgain.AutoSize = true;
            chkDontShowAgain.Text = Lang.Get("CommDontShowAgain");
            chkDontShowAgain.Visible = showCheckBox;
            chkDontShowAgain.Margin = new Padding(0, 0, 0, 12);

            layout.Controls.Add(picIcon, 0, 0);
            layout.Controls.Add(lblText, 1, 0);
            layout.Controls.Add(chkDontShowAgain, 1, 1);
            layout.Controls.Add(pnlButtons, 0, 2);
            layout.SetColumnSpan(pnlButtons, 2);
            Controls.Add(layout);
            ResumeLayout();
        }

        /// <summary>
        /// Shows the box and returns the button the user chose (closing it gives Cancel, or No
        /// or OK where Cancel is not offered).
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption,
            MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            bool isChecked = false;
            return Show(owner, text, caption, buttons, icon, false, ref isChecked);
        }

        /// <summary>
        /// Like the other Show; with showCheckBox the box also offers "Don't show again", whose
        /// state comes back in isChecked.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption,
            MessageBoxButtons buttons, MessageBoxIcon icon, bool showCheckBox, ref bool isChecked)
        {
            var ownerControl = owner as Control;
            if (ownerControl != null && !ownerControl.IsDisposed && ownerControl.InvokeRequired)
            {
                // A lambda cannot capture a ref parameter, so the state travels through this local
                // and is copied back after Invoke returns.
                bool checkedState = isChecked;
                // The nested call runs on the owner's thread, where InvokeRequired is false, and
                // builds the form there.
                var result = (DialogResult)ownerControl.Invoke(new Func<DialogResult>(
                    () => Show(owner, text, caption, buttons, icon, showCheckBox, ref checkedState)));
                isChecked = checkedState;
                return result;
            }

            using (var form = new MessageBoxForm(text, caption, buttons, icon, showCheckBox))
            {
                form.chkDontShowAgain.Checked = isChecked;
                // With no owner, or a hidden or disposed one, the box is centred on the screen and
                // kept above other windows instead of being owned.
                bool ownerShown = ownerControl != null && !ownerControl.IsDisposed && ownerControl.Visible;
                form.StartPosition = ownerShown ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
                form.TopMost = !ownerShown;
                DialogResult result = ownerShown ? form.ShowDialog(owner) : form.ShowDialog();
                // Read before the using block disposes the form.
                isChecked = form.chkDontShowAgain.Checked;
                return result;
            }
        }

        private void AddButtons(MessageBoxButtons buttons)
        {
            // Added right to left: the last one added is leftmost.
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel:
                    CancelButton = AddButton("ButtonCancel", DialogResult.Cancel);
                    AcceptButton = AddButton("ButtonOK", DialogResult.OK);
                    break;
                case MessageBoxButtons.YesNo:
                    CancelButton = AddButton("ButtonNo", DialogResult.No);
                    AcceptButton = AddButton("ButtonYes", DialogResult.Yes);
                    break;
                // Three buttons appear left to right as Yes, No, Cancel; No is neither accept nor
                // cancel button, so only a click gives No.
                case MessageBoxButtons.YesNoCancel:
                    CancelButton = AddButton("ButtonCancel", DialogResult.Cancel);
                    AddButton("ButtonNo", DialogResult.No);
                    AcceptButton = AddButton("ButtonYes", DialogResult.Yes);
                    break;
                case MessageBoxButtons.RetryCancel:
                    CancelButton = AddButton("ButtonCancel", DialogResult.Cancel);
                    AcceptButton = AddButton("ButtonRetry", DialogResult.Retry);
                    break;
                // Ignore, added first, lands rightmost and Abort leftmost; Escape gives Abort, not
                // Ignore.
                case MessageBoxButtons.AbortRetryIgnore:
                    AddButton("ButtonIgnore", DialogResult.Ignore);
                    AcceptButton = AddButton("ButtonRetry", DialogResult.Retry);
                    CancelButton = AddButton("ButtonAbort", DialogResult.Abort);
                    break;
                default:
                    // OK and any value without its own case get a single OK button that both Enter
                    // and Escape press.
                    AcceptButton = CancelButton = AddButton("ButtonOK", DialogResult.OK);
                    break;
            }
        }

        /// <summary>
        /// Creates a button labelled with the Lang text for the key, at least 80 pixels wide, and
        /// appends it to the button row; the return value lets AddButtons make it the accept or
        /// cancel button.
        /// </summary>
        private Button AddButton(string textKey, DialogResult result)
        {
            var button = new Button
            {
                Text = Lang.Get(textKey),
                DialogResult = result,
                AutoSize = true,
                MinimumSize = new Size(80, 0),
                Margin = new Padding(6, 0, 0, 0)
            };
            pnlButtons.Controls.Add(button);
            return button;
        }

        private static Icon GetSystemIcon(MessageBoxIcon icon)
        {
            // Hand = Error = Stop, Asterisk = Information, Exclamation = Warning.
            switch (icon)
            {
                case MessageBoxIcon.Error:
                    return SystemIcons.Error;
                case MessageBoxIcon.Warning:
                    return SystemIcons.Warning;
                case MessageBoxIcon.Question:
                    return SystemIcons.Question;
                case MessageBoxIcon.Information:
                    return SystemIcons.Information;
                default:
                    return null;
            }
        }
    }
}
