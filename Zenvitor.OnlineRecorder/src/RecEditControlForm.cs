/*
 * Builds and runs the drawing toolbar that sits over a RecEditBkgForm surface. Each button and
 * swatch click writes the tool, pen colour or width to that surface or calls its undo, redo or
 * erase. The surface's EditModeChanged and ElementsChanged events bring control back to
 * UpdateButtons, which refreshes the checked and enabled states. The toolbar's bounds are copied
 * to the surface's ControlRegion2 whenever it moves, resizes or shows. Closing the toolbar unhooks
 * those events and resets the surface.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.BaseForms;
using Zenvitor.OnlineRecorder.Controls;
using Zenvitor.OnlineRecorder.Edit;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Drawing toolbar that drops down from the record toolbar's edit button. The first row
    /// picks the tool (rectangle, ellipse, line, arrow, brush, highlighter, text) and holds undo,
    /// redo and erase; the second row picks the line thickness and the colour. It drives a
    /// RecEditBkgForm, and closing it ends drawing: the marks are cleared and the surface hides.
    /// </summary>
    public class RecEditControlForm : NoActiveShadowedForm
    {
        /// <summary>
        /// The pen colours, in swatch order; selectedColor indexes this array, and index 0, red, is
        /// the starting colour.
        /// </summary>
        private static readonly Color[] Colors =
        {
            Color.FromArgb(255, 0, 0), Color.FromArgb(255, 192, 0), Color.FromArgb(255, 255, 0),
            Color.FromArgb(0, 176, 80), Color.FromArgb(0, 112, 192), Color.FromArgb(112, 48, 160),
            Color.Black, Color.White
        };

        /// <summary>
        /// The thin, middle and thick pen widths. They pass through DpiHelper.GetScaledValue in
        /// ApplyPen before they reach the surface.
        /// </summary>
        private static readonly float[] Widths = { 2F, 4F, 8F };

        private readonly RecEditBkgForm bkgForm;
        private readonly Dictionary<ImageButton, EditMode> toolButtons = new Dictionary<ImageButton, EditMode>();
        private readonly List<ImageButton> widthButtons = new List<ImageButton>();
        private readonly List<Label> colorLabels = new List<Label>();
        private ImageButton btnUndo;
        private ImageButton btnRedo;
        private ImageButton btnErase;
        /// <summary>
        /// The x position of the vertical line that OnPaint draws between the tool buttons and the
        /// undo button.
        /// </summary>
        private int seperatorX;
        private int selectedColor;
        /// <summary>
        /// Starts at index 1, so the first pen uses the middle width of 4.
        /// </summary>
        private int selectedWidth = 1;
        /// <summary>
        /// Set while UpdateButtons runs, so a nested call returns at once instead of running the
        /// loops again.
        /// </summary>
        private bool updatingButtons;

        public RecEditControlForm(RecEditBkgForm bkgForm)
        {
            this.bkgForm = bkgForm;
            TopTail = true;
            BackColor = Color.White;
            FormBorderStyle = FormBorderStyle.None;
            SetDoubleBuffer(true);
            // InitializeComponent must run before the calls below, because ApplyPen, UpdateButtons
            // and OnLanguageChanged all read the buttons it creates.
            InitializeComponent();

            bkgForm.EditModeChanged += OnBkgEditModeChanged;
            bkgForm.ElementsChanged += OnBkgElementsChanged;
            ApplyPen();
            UpdateButtons();
            OnLanguageChanged();
        }

        #region Layout

        /// <summary>
        /// Every button is 28 scaled pixels square and uses its hover image for both the hover and
        /// pressed states.
        /// </summary>
        private ImageButton AddButton(int x, int y, Image normal, Image hover, bool checkable)
        {
            int size = DpiHelper.GetScaledValue(28, ScaleXY.X);
            ImageButton btn = new ImageButton
            {
                Checkable = checkable,
                Location = new Point(x, y),
                Size = new Size(size, size),
                BackColor = Color.Transparent,
                TooltipText = ""
            };
            btn.SetImages(normal, hover, hover, null);
            Controls.Add(btn);
            return btn;
        }

        /// <summary>
        /// Mirrors a clone, so the shared resource image is never changed. The undo button gets the
        /// redo image flipped this way.
        /// </summary>
        private static Image Flip(Image img)
        {
            if (img == null)
            {
                return null;
            }
            Image flipped = (Image)img.Clone();
            flipped.RotateFlip(RotateFlipType.RotateNoneFlipX);
            return flipped;
        }

        /// <summary>
        /// Example at a scale where values stay as written: pad is 8 and step is 32. The seven
        /// tools run from x 8 to 232, seperatorX is 236, and undo, redo and erase sit at 240, 272
        /// and 304, so width is 344. Row two ends at 312, so the client width is 344.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            int pad = DpiHelper.GetScaledValue(8, ScaleXY.X);
            int step = DpiHelper.GetScaledValue(32, ScaleXY.X);
            int row1 = TAIL_HEIGHT + pad;
            int row2 = row1 + step + pad / 2;
            int x = pad;

            var tools = new[]
            {
                Tuple.Create(EditMode.Rectangle, ResMgr.Table.EditRectNormal, ResMgr.Table.EditRectHover),
                Tuple.Create(EditMode.Ellipse, ResMgr.Table.EditEllipseNormal, ResMgr.Table.EditEllipseHover),
                Tuple.Create(EditMode.Line, ResMgr.Table.EditLineNormal, ResMgr.Table.EditLineHover),
                Tuple.Create(EditMode.Arrow, ResMgr.Table.EditArrowNormal, ResMgr.Table.EditArrowHover),
                Tuple.Create(EditMode.Brush, ResMgr.Table.EditBrushNormal, ResMgr.Table.EditBrushHover),
                Tuple.Create(EditMode.Highlighter, ResMgr.Table.EditHighlighterNormal, ResMgr.Table.EditHighlighterHover),
                Tuple.Create(EditMode.Text, ResMgr.Table.EditTextNormal, ResMgr.Table.EditTextHover)
            };
            foreach (var tool in tools)
            {
                ImageButton btn = AddButton(x, row1, tool.Item2, tool.Item3, true);
                toolButtons.Add(btn, tool.Item1);
                btn.Click += OnToolButtonClick;
                x += step;
            }

            seperatorX = x + pad / 2;
            x += pad;
            btnUndo = AddButton(x, row1, Flip(ResMgr.Table.EditRedoNormal), Flip(ResMgr.Table.EditRedoHover), false);
            btnUndo.Click += (s, e) => bkgForm.Undo();
            x += step;
            btnRedo = AddButton(x, row1, ResMgr.Table.EditRedoNormal, ResMgr.Table.EditRedoHover, false);
            btnRedo.Click += (s, e) => bkgForm.Redo();
            x += step;
            btnErase = AddButton(x, row1, ResMgr.Table.EditEraseNormal, ResMgr.Table.EditEraseHover, false);
            btnErase.Click += (s, e) => bkgForm.RemoveAllElements(true);
            x += step;
            int width = x + pad;

            x = pad;
            Image[] widthImages = { ResMgr.Table.EditThin, ResMgr.Table.EditMiddle, ResMgr.Table.EditThick };
            for (int i = 0; i < widthImages.Length; i++)
            {
                ImageButton btn = AddButton(x, row2, widthImages[i], widthImages[i], true);
                int index = i;
                btn.Click += (s, e) =>
                {
                    selectedWidth = index;
                    ApplyPen();
                    UpdateButtons();
                };
                widthButtons.Add(btn);
                x += step;
            }

            x += pad;
            int swatch = DpiHelper.GetScaledValue(20, ScaleXY.X);
            for (int i = 0; i < Colors.Length; i++)
            {
                Label lbl = new Label
                {
                    BackColor = Colors[i],
                    Location = new Point(x, row2 + (step - swatch) / 2),
                    Size = new Size(swatch, swatch),
                    Cursor = Cursors.Hand
                };
                int index = i;
                lbl.Click += (s, e) =>
                {
                    selectedColor = index;
                    ApplyPen();
                    UpdateButtons();
                };
                lbl.Paint += OnColorLabelPaint;
                colorLabels.Add(lbl);
                Controls.Add(lbl);
                x += swatch + pad / 2;
            }

            ClientSize = new Size(Math.Max(width, x + pad), row2 + step + pad);
            Name = "RecEditControlForm";
            Text = "RecEditControlForm";
            TopMost = true;
            ResumeLayout(false);
        }

        #endregion

        #region Events

        private void OnToolButtonClick(object sender, EventArgs e)
        {
            ImageButton btn = (ImageButton)sender;
            // Only tool buttons subscribe to this handler, so the sender is always a key of
            // toolButtons.
            EditMode mode = toolButtons[btn];
            // A second click on the chosen tool puts the pointer back to the screen.
            bkgForm.EditMode = bkgForm.EditMode == mode ? EditMode.None : mode;
            UpdateButtons();
        }

        private void OnBkgEditModeChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void OnBkgElementsChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void OnColorLabelPaint(object sender, PaintEventArgs e)
        {
            Label lbl = (Label)sender;
            // A swatch's position in colorLabels is its index into Colors. The selected swatch
            // gets a 3-pixel border, and the others get a 1-pixel grey one.
            Color border = colorLabels.IndexOf(lbl) == selectedColor ?
                ResMgr.Table.SelectedRegionBorderColor : Color.FromArgb(200, 200, 200);
            using (Pen pen = new Pen(border, colorLabels.IndexOf(lbl) == selectedColor ? 3 : 1))
            {
                // Width - 1 and Height - 1 keep the right and bottom edges inside the label.
                e.Graphics.DrawRectangle(pen, 0, 0, lbl.Width - 1, lbl.Height - 1);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen pen = new Pen(ResMgr.Table.EditCtrlSeperatorColor))
            {
                // The separator runs from 10 to 34 scaled pixels below the tail, beside the first
                // row of buttons.
                int top = TAIL_HEIGHT + DpiHelper.GetScaledValue(10, ScaleXY.Y);
                e.Graphics.DrawLine(pen, seperatorX, top, seperatorX, top + DpiHelper.GetScaledValue(24, ScaleXY.Y));
            }
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            UpdateControlRegion();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateControlRegion();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            UpdateControlRegion();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // The handlers are removed first, so the mode and element changes below don't call
            // UpdateButtons on this closing form.
            bkgForm.EditModeChanged -= OnBkgEditModeChanged;
            bkgForm.ElementsChanged -= OnBkgElementsChanged;
            if (!bkgForm.IsDisposed)
            {
                // Leaving drawing clears the marks and hands the screen back.
                bkgForm.EditMode = EditMode.None;
                bkgForm.RemoveAllElements(false);
                bkgForm.ClearUndoRedoState();
                bkgForm.ControlRegion2 = Rectangle.Empty;
                bkgForm.Hide();
            }
        }

        #endregion

        private void UpdateControlRegion()
        {
            if (bkgForm != null && !bkgForm.IsDisposed)
            {
                // A hidden toolbar reports an empty region, so a stale rectangle never stays on
                // the surface.
                bkgForm.ControlRegion2 = Visible ? Bounds : Rectangle.Empty;
            }
        }

        private void ApplyPen()
        {
            bkgForm.PenColor = Colors[selectedColor];
            // For example, the starting width index 1 sends the scaled value of 4.
            bkgForm.PenWidth = DpiHelper.GetScaledValue(Widths[selectedWidth], ScaleXY.X);
        }

        private void UpdateButtons()
        {
            if (updatingButtons)
            {
                return;
            }
            updatingButtons = true;
            try
            {
                foreach (var pair in toolButtons)
                {
                    // At most one tool shows as checked, and with EditMode.None none does.
                    pair.Key.Checked = bkgForm.EditMode == pair.Value;
                }
                for (int i = 0; i < widthButtons.Count; i++)
                {
                    widthButtons[i].Checked = i == selectedWidth;
                }
                btnUndo.Enabled = bkgForm.CanUndo;
                btnRedo.Enabled = bkgForm.CanRedo;
                btnErase.Enabled = bkgForm.HasElements;
                foreach (Label lbl in colorLabels)
                {
                    // Repainting every swatch lets OnColorLabelPaint move the thick border to the
                    // newly selected colour.
                    lbl.Invalidate();
                }
            }
            finally
            {
                updatingButtons = false;
            }
        }

        private void OnLanguageChanged()
        {
            foreach (var pair in toolButtons)
            {
                // The key is "Edit" plus the enum name, so EditMode.Arrow looks up "EditArrow".
                pair.Key.TooltipText = Lang.Get("Edit" + pair.Value);
            }
            btnUndo.TooltipText = Lang.Get("EditUndo");
            btnRedo.TooltipText = Lang.Get("EditRedo");
            btnErase.TooltipText = Lang.Get("EditErase");
            string[] widthKeys = { "EditThin", "EditMiddle", "EditThick" };
            for (int i = 0; i < widthButtons.Count; i++)
            {
                widthButtons[i].TooltipText = Lang.Get(widthKeys[i]);
            }
        }
    }
}
