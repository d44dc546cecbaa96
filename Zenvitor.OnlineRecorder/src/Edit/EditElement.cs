using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zenvitor.OnlineRecorder.Edit
{
    /// <summary>
    /// One mark drawn on the screen while recording: a rectangle, ellipse, line, arrow, brush
    /// stroke, highlighter stroke or text, in the client coordinates of the edit surface
    /// (RecEditBkgForm). The mark is built from the pointer: Begin at the press, DrawTo while
    /// dragging, End at the release.
    /// </summary>
    public class EditElement
    {
        /// <summary>
        /// Highlighter strokes are this many times as wide as the chosen pen, and half opaque.
        /// </summary>
        private const int HIGHLIGHTER_SCALE = 4;
        private const int HIGHLIGHTER_ALPHA = 128;

        private readonly List<Point> points = new List<Point>();
        private readonly IEditElementParent parent;

        public EditElement(IEditElementParent parent, EditMode mode, Color color, float penWidth)
        {
            this.parent = parent;
            Mode = mode;
            Color = color;
            PenWidth = penWidth;
        }

        public EditMode Mode { get; private set; }

        public Color Color { get; set; }

        public float PenWidth { get; set; }

        /// <summary>
        /// Text of a Text element; the other kinds ignore it.
        /// </summary>
        public string Text { get; set; }

        public Font Font { get; set; }

        public IEditElementParent Parent
        {
            get { return parent; }
        }

        public Point StartPoint
        {
            get { return points.Count > 0 ? points[0] : Point.Empty; }
        }

        public Point EndPoint
        {
            get { return points.Count > 0 ? points[points.Count - 1] : Point.Empty; }
        }

        /// <summary>
        /// True when the mark has nothing to show: a click without a drag, or empty text.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (Mode == EditMode.Text)
                {
                    return string.IsNullOrEmpty(Text) || points.Count == 0;
                }
                if (points.Count < 2)
                {
                    return true;
                }
                Point s = StartPoint, e = EndPoint;
                if (Mode == EditMode.Brush || Mode == EditMode.Highlighter)
                {
                    return false;
                }
                return Math.Abs(s.X - e.X) < 2 && Math.Abs(s.Y - e.Y) < 2;
            }
        }

        public void Begin(Point pt)
        {
            points.Clear();
            points.Add(pt);
        }

        /// <summary>
        /// Freehand strokes keep every point; the shapes keep only the start and the current end.
        /// </summary>
        public void DrawTo(Point pt)
        {
            if (points.Count == 0)
            {
                points.Add(pt);
                return;
            }
            if (Mode == EditMode.Brush || Mode == EditMode.Highlighter)
            {
                if (points[points.Count - 1] != pt)
                {
                    points.Add(pt);
                }
            }
            else
            {
                if (points.Count > 1)
                {
                    points.RemoveRange(1, points.Count - 1);
                }
                points.Add(pt);
            }
        }

        public void End(Point pt)
        {
            DrawTo(pt);
        }

        /// <summary>
        /// Rectangle spanned by the start and end points.
        /// </summary>
        private Rectangle ShapeRect
        {
            get
            {
                Point s = StartPoint, e = EndPoint;
                return Rectangle.FromLTRB(Math.Min(s.X, e.X), Math.Min(s.Y, e.Y),
                    Math.Max(s.X, e.X), Math.Max(s.Y, e.Y));
            }
        }

        private Font TextFont
        {
            get { return Font ?? Fonts.Font18; }
        }

        private Pen CreatePen()
        {
            Pen pen;
            if (Mode == EditMode.Highlighter)
            {
                pen = new Pen(Color.FromArgb(HIGHLIGHTER_ALPHA, Color), PenWidth * HIGHLIGHTER_SCALE);
            }
            else
            {
                pen = new Pen(Color, PenWidth);
            }
            pen.StartCap = pen.EndCap = LineCap.Round;
            pen.LineJoin = LineJoin.Round;
            if (Mode == EditMode.Arrow)
            {
                pen.CustomEndCap = new AdjustableArrowCap(4, 4, true);
            }
            return pen;
        }

        public void Draw(Graphics g)
        {
            if (points.Count == 0)
            {
                return;
            }
            g.SmoothingMode = SmoothingMode.AntiAlias;
            if (Mode == EditMode.Text)
            {
                if (!string.IsNullOrEmpty(Text))
                {
                    using (Brush brush = new SolidBrush(Color))
                    {
                        g.DrawString(Text, TextFont, brush, StartPoint);
                    }
                }
                return;
            }
            if (points.Count < 2)
            {
                return;
            }
            using (Pen pen = CreatePen())
            {
                switch (Mode)
                {
                    case EditMode.Rectangle:
                        g.DrawRectangle(pen, ShapeRect);
                        break;
                    case EditMode.Ellipse:
                        g.DrawEllipse(pen, ShapeRect);
                        break;
                    case EditMode.Line:
                    case EditMode.Arrow:
                        g.DrawLine(pen, StartPoint, EndPoint);
                        break;
                    case EditMode.Brush:
                    case EditMode.Highlighter:
                        g.DrawLines(pen, points.ToArray());
                        break;
                }
            }
        }
    }
}
