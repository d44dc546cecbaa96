using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.BaseForms
{
    /// <summary>
    /// Popup that shows without taking the focus from the window that opened it. ShowAt places it
    /// against a point, and an optional tail on the top or bottom edge points at that point.
    /// </summary>
    public class NoActiveShadowedForm : ShadowedForm
    {
        /// <summary>
        /// Which point of the popup ShowAt puts on the given location.
        /// </summary>
        public enum LocationReference
        {
            /// <summary>Middle of the top edge: the popup opens below the point.</summary>
            TopCenter,
            /// <summary>Middle of the bottom edge: the popup opens above the point.</summary>
            BottomCenter,
            /// <summary>Bottom-right corner: the popup opens above and to the left of the point.</summary>
            BottomRight
        }

        /// <summary>
        /// Height of the tail, scaled once when the type is first used.
        /// </summary>
        protected static readonly int TAIL_HEIGHT = DpiHelper.GetScaledValue(8, ScaleXY.Y);
        private static readonly int TAIL_HALF_WIDTH = DpiHelper.GetScaledValue(8, ScaleXY.X);

        private bool topTail;
        private bool bottomTail;
        private LocationReference locationReference = LocationReference.BottomCenter;

        /// <summary>
        /// A tail on the top edge, pointing up.
        /// </summary>
        [DefaultValue(false)]
        public bool TopTail
        {
            get { return topTail; }
            set
            {
                if (topTail != value)
                {
                    topTail = value;
                    UpdateFrameRegion();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// A tail on the bottom edge, pointing down.
        /// </summary>
        [DefaultValue(false)]
        public bool BottomTail
        {
            get { return bottomTail; }
            set
            {
                if (bottomTail != value)
                {
                    bottomTail = value;
                    UpdateFrameRegion();
                    Invalidate();
                }
            }
        }

        public NoActiveShadowedForm()
        {
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>
        /// Shows the popup with the point of it that reference names at location (screen
        /// coordinates), owned by owner so it stays above it. A popup already shown is moved.
        /// </summary>
        public void ShowAt(LocationReference reference, Point location, Form owner)
        {
            locationReference = reference;

            Point pt;
            switch (reference)
            {
                case LocationReference.TopCenter:
                    pt = new Point(location.X - Width / 2, location.Y);
                    break;
                case LocationReference.BottomRight:
                    pt = new Point(location.X - Width, location.Y - Height);
                    break;
                default:
                    pt = new Point(location.X - Width / 2, location.Y - Height);
                    break;
            }

            if (owner != null && owner != this && Owner != owner)
            {
                Owner = owner;
            }
            Location = pt;
            UpdateFrameRegion();
            Invalidate();

            if (!Visible)
            {
                Show();
            }
        }

        /// <summary>
        /// The body of the popup: the form less the strips the tails take.
        /// </summary>
        protected override Rectangle FrameRectangle
        {
            get
            {
                int top = TopTail ? TAIL_HEIGHT : 0;
                int bottom = BottomTail ? TAIL_HEIGHT : 0;
                return new Rectangle(0, top, Width, Math.Max(0, Height - top - bottom));
            }
        }

        /// <summary>
        /// Colour the tails are filled with; the form's background unless a subclass says
        /// otherwise.
        /// </summary>
        protected virtual Color GetTailColor(bool bottom)
        {
            return BackColor;
        }

        protected override Region CreateFrameRegion()
        {
            Region region;
            using (GraphicsPath path = CreateFramePath(FrameRectangle))
            {
                region = new Region(path);
            }
            foreach (bool bottom in new[] { false, true })
            {
                if (bottom ? BottomTail : TopTail)
                {
                    using (GraphicsPath tail = CreateTailPath(bottom))
                    {
                        region.Union(tail);
                    }
                }
            }
            return region;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (bool bottom in new[] { false, true })
            {
                if (bottom ? BottomTail : TopTail)
                {
                    using (GraphicsPath tail = CreateTailPath(bottom))
                    using (Brush brush = new SolidBrush(GetTailColor(bottom)))
                    {
                        e.Graphics.FillPath(brush, tail);
                    }
                }
            }
        }

        /// <summary>
        /// The tip's x: the middle for the centre references, near the right edge for BottomRight,
        /// kept clear of the rounded corners.
        /// </summary>
        private int GetTailTipX()
        {
            int min = CORNER_RADIUS + TAIL_HALF_WIDTH;
            int max = Width - CORNER_RADIUS - TAIL_HALF_WIDTH;
            int x = locationReference == LocationReference.BottomRight ? max : Width / 2;
            return Math.Max(min, Math.Min(max, x));
        }

        /// <summary>
        /// A triangle whose base lies on the body's edge (overlapping it by one pixel so the two
        /// join) and whose tip reaches the form's edge.
        /// </summary>
        private GraphicsPath CreateTailPath(bool bottom)
        {
            int tipX = GetTailTipX();
            GraphicsPath path = new GraphicsPath();
            if (bottom)
            {
                int baseY = Height - TAIL_HEIGHT - 1;
                path.AddPolygon(new[]
                {
                    new Point(tipX - TAIL_HALF_WIDTH, baseY),
                    new Point(tipX + TAIL_HALF_WIDTH, baseY),
                    new Point(tipX, Height)
                });
            }
            else
            {
                int baseY = TAIL_HEIGHT + 1;
                path.AddPolygon(new[]
                {
                    new Point(tipX - TAIL_HALF_WIDTH, baseY),
                    new Point(tipX, 0),
                    new Point(tipX + TAIL_HALF_WIDTH, baseY)
                });
            }
            return path;
        }
    }
}
