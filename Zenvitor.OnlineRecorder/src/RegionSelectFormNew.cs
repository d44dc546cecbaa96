/*
 * Frames the region to be recorded on a borderless, topmost form laid over all the screens, shaped
 * so only the frame and eight grippers belong to the window. SetSelectedRegion stores the region,
 * UpdateFrame recomputes the frame in form coordinates and the window shape, then
 * SelectedRegionChanged is raised. A left press picks a gripper (resize) or the frame (move). Each
 * mouse move rebuilds the region from the region at the press plus the pointer's screen offset,
 * clamped to the screens and to MIN_SIZE. Release rounds the size down to even numbers and raises
 * ChangeRegionEnd.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.BaseForms;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Frame drawn round the region that will be recorded, with grippers on its corners and edge
    /// middles. Dragging a gripper resizes the region, dragging the frame elsewhere moves it;
    /// ChangeRegionBegin and ChangeRegionEnd bracket the drag and SelectedRegionChanged follows
    /// every change. The frame lies outside the region, so it is not recorded; where the region
    /// touches the edge of the screens it is drawn just inside instead.
    /// <para/>
    /// The form spans all the screens and is shaped (WindowShapeHelper) to the frame and the
    /// grippers, so the region itself and the rest of the screen stay visible and usable.
    /// </summary>
    public class RegionSelectFormNew : BaseForm
    {
        /// <summary>
        /// Frame thickness, gripper side and smallest region side while resizing, all scaled by the
        /// horizontal DPI factor.
        /// </summary>
        private static readonly int BORDER = DpiHelper.GetScaledValue(3, ScaleXY.X);
        private static readonly int GRIPPER = DpiHelper.GetScaledValue(9, ScaleXY.X);
        private static readonly int MIN_SIZE = DpiHelper.GetScaledValue(20, ScaleXY.X);

        private Rectangle selectedRegion = Rectangle.Empty;
        /// <summary>
        /// Inner edge of the frame in client coordinates; it equals the region except where the
        /// region touches a screen edge.
        /// </summary>
        private Rectangle frameInner;
        /// <summary>
        /// Gripper being dragged; null when not resizing. With dragMove false as well, no drag is
        /// under way.
        /// </summary>
        private SizingPosition? dragPosition;
        private bool dragMove;
        /// <summary>
        /// Screen position of the press; every move is measured from it and from dragStartRegion,
        /// so rounding never builds up.
        /// </summary>
        private Point dragStart;
        private Rectangle dragStartRegion;
        private readonly Timer flickerTimer = new Timer();
        private int flickerCount;
        private bool flickerHidden;

        public RegionSelectFormNew()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
            Text = "RegionSelectFormNew";
            BackColor = ResMgr.Table.SelectedRegionBorderColor;
            SetDoubleBuffer(true);
            flickerTimer.Interval = 150;
            flickerTimer.Tick += OnFlickerTimerTick;
        }

        /// <summary>
        /// The region in screen coordinates.
        /// </summary>
        public Rectangle SelectedRegion
        {
            get { return selectedRegion; }
        }

        public event Action SelectedRegionChanged = delegate { };
        public event Action ChangeRegionBegin = delegate { };
        public event Action ChangeRegionEnd = delegate { };

        /// <summary>
        /// Sets the region. Nothing happens when it is unchanged, unless isReset is true: then the
        /// frame is laid out again and SelectedRegionChanged raised all the same.
        /// </summary>
        public void SetSelectedRegion(Rectangle region, bool isReset = false)
        {
            if (region == selectedRegion && !isReset)
            {
                return;
            }
            // An empty region is stored and the event raised, but UpdateFrame leaves the form's
            // bounds and shape as they were.
            selectedRegion = region;
            UpdateFrame();
            SelectedRegionChanged();
        }

        /// <summary>
        /// The frame stays above owner, the record toolbar.
        /// </summary>
        public void SetOwner(Form owner)
        {
            // A null owner, or the form itself, is ignored.
            if (owner != null && owner != this)
            {
                owner.AddOwnedForm(this);
            }
        }

        /// <summary>
        /// Blinks the frame a few times to point it out.
        /// </summary>
        public void Flicker()
        {
            flickerCount = 0;
            flickerHidden = false;
            flickerTimer.Start();
        }

        private void OnFlickerTimerTick(object sender, EventArgs e)
        {
            // At 150 ms a tick, six ticks give three white blinks in about 0.9 s, ending in the
            // normal colour.
            flickerCount++;
            flickerHidden = !flickerHidden;
            Invalidate();
            if (flickerCount >= 6)
            {
                flickerTimer.Stop();
                flickerHidden = false;
                Invalidate();
            }
        }

        #region Frame layout

        /// <summary>
        /// Lays the form over all the screens and shapes it to the frame round the region.
        /// </summary>
        private void UpdateFrame()
        {
            if (selectedRegion.IsEmpty)
            {
                return;
            }
            Rectangle all = ScreenHelper.GetAllScreenBounds();

            // The frame goes outside the region; where there is no room it goes inside.
            int left = selectedRegion.Left, top = selectedRegion.Top;
            int right = selectedRegion.Right, bottom = selectedRegion.Bottom;
            // Example with BORDER 3 and screens (0,0,1920,1080): a region at x 0 gets inner left
            // 3, so the frame covers the region's first three columns instead of lying off-screen.
            if (left - all.Left < BORDER) { left = all.Left + BORDER; }
            if (top - all.Top < BORDER) { top = all.Top + BORDER; }
            if (all.Right - right < BORDER) { right = all.Right - BORDER; }
            if (all.Bottom - bottom < BORDER) { bottom = all.Bottom - BORDER; }
            // Math.Max keeps the size non-negative when the edge clamps cross on a very thin
            // region.
            Rectangle inner = Rectangle.FromLTRB(left, top, Math.Max(left, right), Math.Max(top, bottom));

            // Bounds is set only on a real change, so a drag does not move or resize the window at
            // every step.
            if (Bounds != all)
            {
                Bounds = all;
            }
            // Screen to client: the screens' union may start at negative coordinates, e.g. a
            // monitor left of the primary one.
            frameInner = new Rectangle(inner.X - all.X, inner.Y - all.Y, inner.Width, inner.Height);
            WindowShapeHelper.SetShape(this, CreateFrameRegion());
            Invalidate();
        }

        private Rectangle FrameOuter
        {
            get
            {
                return Rectangle.Inflate(frameInner, BORDER, BORDER);
            }
        }

        /// <summary>
        /// The position's value is read as row * 3 + column. Example: value 5 is row 1, column 2
        /// (middle of the right edge); with FrameOuter (0,0,100,60) and GRIPPER 9 the gripper is
        /// (96,26,9,9), centred on the outer edge.
        /// </summary>
        private Rectangle GetGripperRect(SizingPosition pos)
        {
            Rectangle r = FrameOuter;
            int col = (int)pos % 3;
            int row = (int)pos / 3;
            int x = col == 0 ? r.Left : col == 1 ? r.Left + r.Width / 2 : r.Right;
            int y = row == 0 ? r.Top : row == 1 ? r.Top + r.Height / 2 : r.Bottom;
            return new Rectangle(x - GRIPPER / 2, y - GRIPPER / 2, GRIPPER, GRIPPER);
        }

        /// <summary>
        /// Outer frame minus the region, plus the grippers; MiddleCenter is left out, as its square
        /// would sit inside the region.
        /// </summary>
        private Region CreateFrameRegion()
        {
            Region region = new Region(FrameOuter);
            region.Exclude(frameInner);
            foreach (SizingPosition pos in Enum.GetValues(typeof(SizingPosition)))
            {
                if (pos != SizingPosition.MiddleCenter)
                {
                    region.Union(GetGripperRect(pos));
                }
            }
            return region;
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Color border = ResMgr.Table.SelectedRegionBorderColor;
            // Clear paints the whole client area, but the window shape clips it to the frame; a
            // flicker tick paints it white.
            e.Graphics.Clear(flickerHidden ? Color.White : border);
            using (Brush fill = new SolidBrush(Color.White))
            using (Pen pen = new Pen(border))
            {
                foreach (SizingPosition pos in Enum.GetValues(typeof(SizingPosition)))
                {
                    if (pos == SizingPosition.MiddleCenter)
                    {
                        continue;
                    }
                    Rectangle g = GetGripperRect(pos);
                    e.Graphics.FillRectangle(fill, g);
                    // One pixel less, so the outline stays inside the gripper square.
                    e.Graphics.DrawRectangle(pen, g.X, g.Y, g.Width - 1, g.Height - 1);
                }
            }
        }

        #endregion

        #region Pointer

        /// <summary>
        /// Client coordinates; the first matching position in enum order wins where grippers
        /// overlap on a tiny frame.
        /// </summary>
        private SizingPosition? HitGripper(Point pt)
        {
            foreach (SizingPosition pos in Enum.GetValues(typeof(SizingPosition)))
            {
                if (pos != SizingPosition.MiddleCenter && GetGripperRect(pos).Contains(pt))
                {
                    return pos;
                }
            }
            return null;
        }

        private static Cursor GetCursor(SizingPosition? pos)
        {
            switch (pos)
            {
                case SizingPosition.TopLeft:
                case SizingPosition.BottomRight:
                    return Cursors.SizeNWSE;
                case SizingPosition.TopRight:
                case SizingPosition.BottomLeft:
                    return Cursors.SizeNESW;
                case SizingPosition.TopCenter:
                case SizingPosition.BottomCenter:
                    return Cursors.SizeNS;
                case SizingPosition.MiddleLeft:
                case SizingPosition.MiddleRight:
                    return Cursors.SizeWE;
                // Also covers null: over the frame but off the grippers, a drag moves the region.
                default:
                    return Cursors.SizeAll;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            dragPosition = HitGripper(e.Location);
            dragMove = dragPosition == null;
            // Screen coordinates, unlike e.Location, to match the region and the screen bounds.
            dragStart = Control.MousePosition;
            dragStartRegion = selectedRegion;
            // Keeps mouse events coming when the pointer leaves the shaped window, e.g. into the
            // region.
            Capture = true;
            ChangeRegionBegin();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Without a drag, only the cursor follows the gripper under the pointer.
            if (!dragMove && dragPosition == null)
            {
                Cursor = GetCursor(HitGripper(e.Location));
                return;
            }

            Point cur = Control.MousePosition;
            int dx = cur.X - dragStart.X;
            int dy = cur.Y - dragStart.Y;
            Rectangle all = ScreenHelper.GetAllScreenBounds();
            Rectangle r = dragStartRegion;
            if (dragMove)
            {
                r.Offset(dx, dy);
                // The region keeps its size and stays on the screens.
                r.X = Math.Max(all.Left, Math.Min(r.X, all.Right - r.Width));
                // Example: region (100,100,400,300), dx -200 gives x -100, clamped to 0; a drag
                // right is clamped to 1920 - 400 = 1520.
                r.Y = Math.Max(all.Top, Math.Min(r.Y, all.Bottom - r.Height));
            }
            else
            {
                int pos = (int)dragPosition.Value;
                int col = pos % 3, row = pos / 3;
                int left = r.Left, top = r.Top, right = r.Right, bottom = r.Bottom;
                // Only the dragged edges move; the opposite edge stays. Example: left gripper on
                // (100,100,400,300), MIN_SIZE 20, dx +450 gives left 550, clamped to 500 - 20 =
                // 480, a width of 20.
                if (col == 0) { left = Math.Min(Math.Max(all.Left, left + dx), right - MIN_SIZE); }
                if (col == 2) { right = Math.Max(Math.Min(all.Right, right + dx), left + MIN_SIZE); }
                if (row == 0) { top = Math.Min(Math.Max(all.Top, top + dy), bottom - MIN_SIZE); }
                if (row == 2) { bottom = Math.Max(Math.Min(all.Bottom, bottom + dy), top + MIN_SIZE); }
                r = Rectangle.FromLTRB(left, top, right, bottom);
            }
            // An unchanged region raises no event while dragging.
            if (r != selectedRegion)
            {
                SetSelectedRegion(r);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // A release after no drag, e.g. a right button, changes nothing.
            if (!dragMove && dragPosition == null)
            {
                return;
            }
            dragMove = false;
            dragPosition = null;
            Capture = false;
            // Recorders want even sizes.
            Rectangle r = selectedRegion;
            // Rounded down: a width of 401 becomes 400. An already even region is unchanged, so
            // only ChangeRegionEnd is raised.
            r.Width = r.Width / 2 * 2;
            r.Height = r.Height / 2 * 2;
            SetSelectedRegion(r);
            ChangeRegionEnd();
        }

        #endregion

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                // The region may have been set, or the screens changed, while the form was hidden.
                UpdateFrame();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The flicker timer is owned here, so it is disposed with the form.
                flickerTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
