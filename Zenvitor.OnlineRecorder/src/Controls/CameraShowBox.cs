using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// The surface the webcam preview is drawn on (its window handle goes to the camera). Dragging
    /// on it reports how far the pointer moved and what the drag does: near an edge or corner it
    /// resizes from there, elsewhere it moves (Center). A drag is framed by a Start and an End
    /// report.
    /// </summary>
    public class CameraShowBox : Control
    {
        /// <summary>
        /// What a drag does, by where it began; Start and End frame each drag.
        /// </summary>
        public enum MoveStatus
        {
            Start,
            End,
            Center,
            Left,
            Right,
            Top,
            Bottom,
            LeftTop,
            RightTop,
            LeftBottom,
            RightBottom
        }

        /// <summary>
        /// diffx and diffy are the pointer's movement since the drag began, in pixels.
        /// </summary>
        public delegate void MouseDownMoveEventHandler(int diffx, int diffy, MoveStatus direction);

        private static readonly int EDGE = DpiHelper.GetScaledValue(8, ScaleXY.X);

        private bool dragging;
        private MoveStatus dragStatus = MoveStatus.Center;
        private Point dragStart;

        public event MouseDownMoveEventHandler MouseDownMove;

        public CameraShowBox()
        {
            SetStyle(ControlStyles.Selectable, false);
        }

        private MoveStatus HitTest(Point pt)
        {
            bool left = pt.X < EDGE;
            bool right = pt.X >= Width - EDGE;
            bool top = pt.Y < EDGE;
            bool bottom = pt.Y >= Height - EDGE;
            if (left && top) return MoveStatus.LeftTop;
            if (right && top) return MoveStatus.RightTop;
            if (left && bottom) return MoveStatus.LeftBottom;
            if (right && bottom) return MoveStatus.RightBottom;
            if (left) return MoveStatus.Left;
            if (right) return MoveStatus.Right;
            if (top) return MoveStatus.Top;
            if (bottom) return MoveStatus.Bottom;
            return MoveStatus.Center;
        }

        private static Cursor GetCursor(MoveStatus status)
        {
            switch (status)
            {
                case MoveStatus.Left:
                case MoveStatus.Right:
                    return Cursors.SizeWE;
                case MoveStatus.Top:
                case MoveStatus.Bottom:
                    return Cursors.SizeNS;
                case MoveStatus.LeftTop:
                case MoveStatus.RightBottom:
                    return Cursors.SizeNWSE;
                case MoveStatus.RightTop:
                case MoveStatus.LeftBottom:
                    return Cursors.SizeNESW;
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
            dragging = true;
            dragStatus = HitTest(e.Location);
            dragStart = Cursor.Position;
            MouseDownMove?.Invoke(0, 0, MoveStatus.Start);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragging)
            {
                Point cur = Cursor.Position;
                MouseDownMove?.Invoke(cur.X - dragStart.X, cur.Y - dragStart.Y, dragStatus);
            }
            else
            {
                Cursor = GetCursor(HitTest(e.Location));
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (dragging)
            {
                dragging = false;
                Point cur = Cursor.Position;
                MouseDownMove?.Invoke(cur.X - dragStart.X, cur.Y - dragStart.Y, MoveStatus.End);
            }
        }
    }
}
