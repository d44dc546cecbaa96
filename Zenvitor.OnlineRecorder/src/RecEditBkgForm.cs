/*
 * With a tool chosen, a press builds a drawingElement that holds the element lock until release.
 * The release then hands it to AddElement, which stores it and records an ElementsMemto. The Text
 * tool opens a TextBox instead, and CommitText turns its content into an element the same way.
 * After each stored change, UpdateShow recomputes the window shape and repaints. Undo and Redo pop
 * a memento, call Restore on it, push the result onto the other stack, and first commit any
 * pending text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.BaseForms;
using Zenvitor.OnlineRecorder.Edit;
using log4net;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Surface over the recorded region on which the user draws while recording. It covers
    /// EditRegion (screen coordinates) and keeps the drawn elements with an undo and a redo
    /// history.
    /// <para/>
    /// The form is shaped (WindowShapeHelper) rather than made see-through (a window here has no
    /// per-pixel transparency): with no tool chosen only the drawn marks cover the screen, so the
    /// live screen shows and takes the pointer everywhere else. While a tool is chosen the form
    /// covers the whole region, less the toolbars (ControlRegion1 and ControlRegion2), and shows
    /// a still of the region taken when the tool was picked, so the pointer draws instead of
    /// reaching the windows below.
    /// </summary>
    public class RecEditBkgForm : BaseForm, IEditElementParent
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(RecEditBkgForm));

        /// <summary>
        /// The marks are kept in drawing order. OnPaint and the mask in UpdateShape draw them in
        /// this order, so later marks cover earlier ones.
        /// </summary>
        private readonly List<EditElement> elements = new List<EditElement>();
        /// <summary>
        /// Each entry's Restore returns another memento. Undo and Redo rely on this to move entries
        /// between the two stacks.
        /// </summary>
        private readonly Stack<IEditMemto> undoStack = new Stack<IEditMemto>();
        private readonly Stack<IEditMemto> redoStack = new Stack<IEditMemto>();

        private EditMode editMode = EditMode.None;
        private Rectangle editRegion = Rectangle.Empty;
        private Rectangle controlRegion1 = Rectangle.Empty;
        private Rectangle controlRegion2 = Rectangle.Empty;
        /// <summary>
        /// This is set while an element is being drawn or typed. OnMouseDown ignores presses while
        /// it is set, except when text is open.
        /// </summary>
        private EditElement lockingElement;
        /// <summary>
        /// This is the shape under the pointer between press and release. It is painted but is not
        /// in elements, so it only becomes a stored, undoable mark when OnMouseUp adds it.
        /// </summary>
        private EditElement drawingElement;
        /// <summary>
        /// This is the screen copy shown under the marks while a tool is chosen. The form owns it
        /// and disposes it when it is replaced or when the form closes.
        /// </summary>
        private Bitmap still;
        private TextBox txtInput;
        /// <summary>
        /// This is non-null while the TextBox is open. It keeps UpdateShape covering the whole
        /// region, so the box and the surface receive clicks even with no tool.
        /// </summary>
        private EditElement textElement;

        public RecEditBkgForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            BackColor = Color.White;
            Text = "RecEditBkgForm";
            SetDoubleBuffer(true);
            PenColor = Color.Red;
            PenWidth = DpiHelper.GetScaledValue(3, ScaleXY.X);
            TextFont = Fonts.Font18;
        }

        #region Properties

        public event EventHandler EditModeChanged = delegate { };

        /// <summary>
        /// Raised whenever an element is added or removed, or the histories change, so a toolbar
        /// can enable its undo and redo buttons.
        /// </summary>
        public event EventHandler ElementsChanged = delegate { };

        /// <summary>
        /// Tool used by the next press; None leaves the screen to the windows below.
        /// </summary>
        public EditMode EditMode
        {
            get { return editMode; }
            set
            {
                if (editMode != value)
                {
                    EditMode old = editMode;
                    // Pending text is committed before the mode changes, so a typed note is kept
                    // rather than left open under the new tool.
                    CommitText();
                    editMode = value;
                    // Only a change from None to a tool takes a new still; switching between tools
                    // keeps the current one. A hidden form takes its still in OnVisibleChanged
                    // instead.
                    if (old == EditMode.None && Visible)
                    {
                        TakeStill();
                    }
                    // UpdateShape then covers the whole region for a tool, or shrinks back to the
                    // marks for None.
                    UpdateShow();
                    EditModeChanged(this, EventArgs.Empty);
                }
            }
        }

        public Color PenColor { get; set; }

        public float PenWidth { get; set; }

        public Font TextFont { get; set; }

        public bool ElementLock
        {
            get { return lockingElement != null; }
        }

        public bool CanUndo
        {
            get { return undoStack.Count > 0; }
        }

        public bool CanRedo
        {
            get { return redoStack.Count > 0; }
        }

        public bool HasElements
        {
            get { return elements.Count > 0; }
        }

        public Rectangle EditRegion
        {
            get { return editRegion; }
            set
            {
                editRegion = value;
                // An empty region is still stored but leaves Bounds as they were, and UpdateShow
                // runs either way.
                if (!editRegion.IsEmpty)
                {
                    Bounds = editRegion;
                }
                UpdateShow();
            }
        }

        /// <summary>
        /// Screen rectangle of the record toolbar; the surface never covers it.
        /// </summary>
        public Rectangle ControlRegion1
        {
            get { return controlRegion1; }
            set
            {
                controlRegion1 = value;
                UpdateShow();
            }
        }

        /// <summary>
        /// Screen rectangle of the drawing toolbar; the surface never covers it.
        /// </summary>
        public Rectangle ControlRegion2
        {
            get { return controlRegion2; }
            set
            {
                controlRegion2 = value;
                UpdateShow();
            }
        }

        #endregion

        #region IEditElementParent

        public void UpdateShow()
        {
            // This returns without doing anything on a disposed form, because shaping and
            // invalidating need a live window.
            if (IsDisposed)
            {
                return;
            }
            UpdateShape();
            Invalidate();
        }

        public void SetElementLock(EditElement lockingElement)
        {
            // The lock has a single slot: a second call replaces the first element, and
            // CancelElementLock clears it whichever element set it.
            this.lockingElement = lockingElement;
        }

        public void CancelElementLock()
        {
            lockingElement = null;
        }

        public void AddElement(EditElement element, bool canUndo)
        {
            // Null, or an element already in the list, is ignored, so adding twice records no
            // second step and raises no event.
            if (element == null || elements.Contains(element))
            {
                return;
            }
            elements.Add(element);
            if (canUndo)
            {
                // With canUndo false, the element is added without a history entry, and the redo
                // history is left untouched because MakeUndoable is not called.
                MakeUndoable(new ElementsMemto(this, new[] { element }, true));
            }
            UpdateShow();
            ElementsChanged(this, EventArgs.Empty);
        }

        public void RemoveElement(EditElement element, bool canUndo)
        {
            // Remove returns false for an element that is not in the list, so removing an unknown
            // element does nothing.
            if (element == null || !elements.Remove(element))
            {
                return;
            }
            if (canUndo)
            {
                MakeUndoable(new ElementsMemto(this, new[] { element }, false));
            }
            UpdateShow();
            ElementsChanged(this, EventArgs.Empty);
        }

        public void RemoveAllElements(bool canUndo)
        {
            if (elements.Count == 0)
            {
                return;
            }
            // The array is copied before Clear so the memento keeps every removed element. All of
            // them go into one memento, which a single Undo call pops.
            EditElement[] removed = elements.ToArray();
            elements.Clear();
            if (canUndo)
            {
                MakeUndoable(new ElementsMemto(this, removed, false));
            }
            UpdateShow();
            ElementsChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// A new change empties the redo history.
        /// </summary>
        public void MakeUndoable(IEditMemto memto)
        {
            undoStack.Push(memto);
            redoStack.Clear();
            ElementsChanged(this, EventArgs.Empty);
        }

        public void ClearUndoRedoState()
        {
            // Both histories are emptied but the elements stay, so the current marks remain and
            // can no longer be undone.
            undoStack.Clear();
            redoStack.Clear();
            ElementsChanged(this, EventArgs.Empty);
        }

        public void Undo()
        {
            // Any open non-empty text is committed first, which pushes a new step. This same Undo
            // then pops that step.
            CommitText();
            if (undoStack.Count > 0)
            {
                // Whatever Restore returns is pushed onto redoStack for Redo to restore later.
                redoStack.Push(undoStack.Pop().Restore());
                ElementsChanged(this, EventArgs.Empty);
            }
        }

        public void Redo()
        {
            // Committing non-empty text records a new step through MakeUndoable, which empties
            // redoStack. In that case the check below finds nothing to redo.
            CommitText();
            if (redoStack.Count > 0)
            {
                undoStack.Push(redoStack.Pop().Restore());
                ElementsChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Shape and painting

        /// <summary>
        /// Shapes the surface: the whole region while a tool is chosen or text is typed, else only
        /// the pixels of the marks; never the toolbars.
        /// </summary>
        private void UpdateShape()
        {
            // With a tool chosen or text open, the whole client area except the toolbars takes the
            // pointer.
            if (editMode != EditMode.None || textElement != null)
            {
                using (Region region = new Region(ClientRectangle))
                {
                    ExcludeControlRegions(region);
                    WindowShapeHelper.SetShape(this, region);
                }
                return;
            }

            // With no marks, the shape is empty, so the window shows nothing and every click
            // reaches the windows below.
            if (elements.Count == 0 && drawingElement == null)
            {
                WindowShapeHelper.SetShape(this, new Rectangle[0]);
                return;
            }
            // The marks are drawn onto a transparent mask, and its opaque pixels become the shape.
            // The mask is at least 1 by 1 because a Bitmap cannot have a zero size.
            using (Bitmap mask = new Bitmap(Math.Max(1, ClientSize.Width), Math.Max(1, ClientSize.Height), PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(mask))
                using (Region clip = new Region(ClientRectangle))
                {
                    g.Clear(Color.Transparent);
                    // Clipping the toolbars out of the mask means a mark that overlaps a toolbar
                    // never covers it.
                    ExcludeControlRegions(clip);
                    g.Clip = clip;
                    foreach (EditElement element in elements)
                    {
                        element.Draw(g);
                    }
                    drawingElement?.Draw(g);
                }
                WindowShapeHelper.SetShape(this, WindowShapeHelper.GetOpaqueRects(mask));
            }
        }

        private void ExcludeControlRegions(Region region)
        {
            foreach (Rectangle control in new[] { controlRegion1, controlRegion2 })
            {
                if (!control.IsEmpty)
                {
                    // The toolbar rectangles are in screen coordinates, while the region is in
                    // client coordinates.
                    region.Exclude(RectangleToClient(control));
                }
            }
        }

        /// <summary>
        /// Takes a still of the region with the surface out of the way, to show behind the marks
        /// while a tool is chosen.
        /// </summary>
        private void TakeStill()
        {
            try
            {
                // The form is shaped to nothing and pending messages are pumped so the screen
                // below is uncovered before the copy is made. Without this step the still would
                // contain the surface itself.
                WindowShapeHelper.SetShape(this, new Rectangle[0]);
                Update();
                Application.DoEvents();
                // Gives the windows below time to repaint what the surface uncovered.
                Thread.Sleep(60);
                Bitmap bmp = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    // The form has no border, so its screen Location is its client origin, and the
                    // still lines up with client point 0,0.
                    g.CopyFromScreen(Location, Point.Empty, Size);
                }
                // The old still is disposed only once the new one exists. If the capture fails,
                // the old still stays and is still painted.
                still?.Dispose();
                still = bmp;
            }
            catch (Exception ex)
            {
                // A failed capture is only logged. The tool stays chosen and draws over the
                // previous still, or over none.
                log.WarnFormat("Error in taking the still of the edit region, {0}.", ex.Message);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The still is needed only while a tool is chosen; with None the window is shaped to
            // the marks alone.
            if (editMode != EditMode.None && still != null)
            {
                e.Graphics.DrawImageUnscaled(still, 0, 0);
            }
            foreach (EditElement element in elements)
            {
                element.Draw(e.Graphics);
            }
            drawingElement?.Draw(e.Graphics);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                // A form shown with a tool already chosen takes its still here, because the
                // EditMode setter takes one only while the form is visible.
                if (editMode != EditMode.None)
                {
                    TakeStill();
                }
                UpdateShow();
            }
        }

        #endregion

        #region Pointer

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Presses are ignored for other buttons, when no tool is chosen, or while an element
            // holds the lock. Open text is exempt, because its own lock would otherwise block the
            // click that ends it.
            if (e.Button != MouseButtons.Left || editMode == EditMode.None || (ElementLock && textElement == null))
            {
                return;
            }
            // In text mode, or while text is open, a press never starts a shape. For example, a
            // first click opens a box, a second click commits it, and a third opens a new box.
            if (editMode == EditMode.Text || textElement != null)
            {
                if (textElement != null)
                {
                    CommitText();
                }
                else
                {
                    BeginText(e.Location);
                }
                return;
            }
            // Color and float are value types, so the element receives copies, and later changes
            // to PenColor or PenWidth do not alter a shape already begun.
            drawingElement = new EditElement(this, editMode, PenColor, PenWidth);
            drawingElement.Begin(e.Location);
            SetElementLock(drawingElement);
            // Capturing the mouse lets this form still receive the release when the pointer has
            // left it.
            Capture = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (drawingElement != null)
            {
                drawingElement.DrawTo(e.Location);
                // Only a repaint is needed here, because the shape already covers the region while
                // a tool is chosen.
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (drawingElement == null)
            {
                return;
            }
            // The drawing state is cleared before AddElement, so the repaint that AddElement
            // triggers does not draw the element twice, once from elements and once as
            // drawingElement.
            EditElement element = drawingElement;
            drawingElement = null;
            Capture = false;
            CancelElementLock();
            element.End(e.Location);
            // An empty element is dropped with only a repaint and leaves no undo step.
            if (!element.IsEmpty)
            {
                AddElement(element, true);
            }
            else
            {
                Invalidate();
            }
        }

        #endregion

        #region Text

        private void BeginText(Point pt)
        {
            textElement = new EditElement(this, EditMode.Text, PenColor, PenWidth) { Font = TextFont };
            textElement.Begin(pt);
            SetElementLock(textElement);
            // The TextBox is created once and reused for each note. Its handlers are attached only
            // at creation, so they are never added twice.
            if (txtInput == null)
            {
                txtInput = new TextBox
                {
                    BorderStyle = BorderStyle.FixedSingle,
                    Multiline = true
                };
                txtInput.KeyDown += OnTextInputKeyDown;
                // Losing focus also commits the text.
                txtInput.Leave += (s, args) => CommitText();
                Controls.Add(txtInput);
            }
            txtInput.Font = TextFont;
            txtInput.ForeColor = PenColor;
            txtInput.Text = "";
            txtInput.Location = pt;
            // The width is 200 scaled pixels, and the height fits two lines of the font plus 6; a
            // font 20 pixels high gives 20 * 2 + 6 = 46.
            txtInput.Size = new Size(DpiHelper.GetScaledValue(200, ScaleXY.X), TextFont.Height * 2 + 6);
            txtInput.Visible = true;
            // The form is activated first so the box can take the keyboard.
            Activate();
            txtInput.Focus();
        }

        private void OnTextInputKeyDown(object sender, KeyEventArgs e)
        {
            // Enter ends the text (Shift+Enter starts a new line); Escape drops it.
            if (e.KeyCode == Keys.Enter && !e.Shift)
            {
                e.SuppressKeyPress = true;
                CommitText();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.SuppressKeyPress = true;
                txtInput.Text = "";
                CommitText();
            }
        }

        private void CommitText()
        {
            if (textElement == null)
            {
                return;
            }
            EditElement element = textElement;
            // textElement is cleared first, so a nested call, such as one from the box's Leave
            // handler when the box is hidden, returns at once.
            textElement = null;
            CancelElementLock();
            element.Text = txtInput.Text;
            txtInput.Visible = false;
            // Non-empty text becomes an undoable element. Empty text only reshapes, which shrinks
            // the surface back to the marks when no tool is chosen.
            if (!element.IsEmpty)
            {
                AddElement(element, true);
            }
            else
            {
                UpdateShow();
            }
        }

        #endregion

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // The form owns the still bitmap and releases it when it closes.
            still?.Dispose();
            still = null;
        }
    }
}
