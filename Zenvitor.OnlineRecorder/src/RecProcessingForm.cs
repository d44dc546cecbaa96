/*
 * Shows a topmost note listing the files still being processed, with a percentage and a progress
 * bar for each. UpdateStatus adds files in order of arrival and stores clamped percentages.
 * RemoveFile drops a file, or hides the note once the list is empty. UpdateLayout sizes the height
 * to the number of rows and anchors the note's corner at BottomRight.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.BaseForms;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Small note in the bottom-right corner of the screen while finished recordings are being
    /// processed into their output files: one line per file with its percentage. A file leaves the
    /// list with RemoveFile, and the note hides when the list is empty.
    /// </summary>
    public class RecProcessingForm : NoActiveShadowedForm
    {
        /// <summary>
        /// Keeps the order in which files first reported, which is also the order of the rows.
        /// </summary>
        private readonly List<string> files = new List<string>();
        private readonly Dictionary<string, int> percents = new Dictionary<string, int>();
        private readonly int lineHeight = DpiHelper.GetScaledValue(28, ScaleXY.Y);
        private readonly int margin = DpiHelper.GetScaledValue(12, ScaleXY.X);

        public RecProcessingForm()
        {
            BackColor = Color.White;
            ForeColor = ResMgr.Table.ContentForeColor;
            Font = Fonts.Font14;
            TopMost = true;
            Text = "RecProcessingForm";
            SetDoubleBuffer(true);
            // Starts with a title row plus one file row, which matches what UpdateLayout gives for
            // an empty list.
            Size = new Size(DpiHelper.GetScaledValue(320, ScaleXY.X), lineHeight * 2 + margin);
        }

        /// <summary>
        /// Screen point the bottom-right corner of the note sits on.
        /// </summary>
        public Point BottomRight { get; set; } = new Point(1024, 768);

        /// <summary>
        /// Adds the file to the list if it is new and shows its percentage (0 to 100).
        /// </summary>
        public void UpdateStatus(string file, int percent)
        {
            if (string.IsNullOrEmpty(file))
            {
                return;
            }
            if (!files.Contains(file))
            {
                files.Add(file);
                // The layout is only updated when a file is new, because only then does the row
                // count change.
                UpdateLayout();
            }
            // Clamped, so 150 is stored as 100 and -5 as 0.
            percents[file] = Math.Max(0, Math.Min(100, percent));
            Invalidate();
        }

        public void RemoveFile(string file)
        {
            if (file != null && files.Remove(file))
            {
                percents.Remove(file);
            }
            // This check runs even when the file was not in the list, so an empty note always
            // hides.
            if (files.Count == 0)
            {
                Hide();
            }
            else
            {
                UpdateLayout();
                Invalidate();
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                // The note is placed again on each show, because BottomRight may have changed
                // while it was hidden.
                UpdateLayout();
            }
        }

        private void UpdateLayout()
        {
            // One title row plus one row per file, with at least one. Unscaled, three files give
            // 28 * 4 + 12 = 124.
            Height = lineHeight * (Math.Max(1, files.Count) + 1) + margin;
            // Only the height changes, so the note grows upward from its fixed bottom-right
            // corner.
            Location = new Point(BottomRight.X - Width, BottomRight.Y - Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int y = margin / 2;
            Rectangle title = new Rectangle(margin, y, Width - margin * 2, lineHeight);
            TextRenderer.DrawText(e.Graphics, Lang.Get("RecordProcessing"), Fonts.Font14Bold, title,
                ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            y += lineHeight;
            int percentWidth = DpiHelper.GetScaledValue(48, ScaleXY.X);
            using (Brush back = new SolidBrush(ResMgr.Table.ProgressBackColor))
            using (Brush fore = new SolidBrush(ResMgr.Table.ProgressForeColor))
            {
                foreach (string file in files)
                {
                    // A file with no stored percentage shows 0%.
                    int percent = percents.ContainsKey(file) ? percents[file] : 0;
                    // The name column leaves room for the right-aligned percentage and an extra
                    // margin, and long names end in an ellipsis.
                    Rectangle name = new Rectangle(margin, y, Width - margin * 3 - percentWidth, lineHeight - 4);
                    TextRenderer.DrawText(e.Graphics, Path.GetFileName(file), Font, name, ForeColor,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
                    Rectangle pct = new Rectangle(Width - margin - percentWidth, y, percentWidth, lineHeight - 4);
                    TextRenderer.DrawText(e.Graphics, percent + "%", Font, pct, ForeColor,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
                    Rectangle bar = new Rectangle(margin, y + lineHeight - 4, Width - margin * 2, 2);
                    e.Graphics.FillRectangle(back, bar);
                    // Integer arithmetic: a 296-pixel bar at 50% fills 148 pixels.
                    e.Graphics.FillRectangle(fore, new Rectangle(bar.X, bar.Y, bar.Width * percent / 100, bar.Height));
                    y += lineHeight;
                }
            }
        }
    }
}
