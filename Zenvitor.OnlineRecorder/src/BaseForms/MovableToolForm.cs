using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenvitor.OnlineRecorder.BaseForms;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Toolbar window without a caption. A gripper strip along its left edge drags it, and
    /// subclasses can start the same drag from anywhere with DragMove.
    /// </summary>
    public class MovableToolForm : ShadowedForm
    {
        private static readonly int GRIPPER_WIDTH = DpiHelper.GetScaledValue(14, ScaleXY.X);
        private static readonly Brush gripperDotBrush = new SolidBrush(Color.FromArgb(160, 160, 160));

        private bool mouseDownGripper;
        private bool dragging;
        private Point dragStartCursor;
        private Point dragStartLocation;

        /// <summary>
        /// True while the left button that went down on the gripper is held.
        /// </summary>
        [Browsable(false)]
        protected bool MouseDownGripper
        {
            get { return mouseDownGripper; }
            private set
            {
                if (mouseDownGripper != value)
                {
                    mouseDownGripper = value;
                    OnMouseDownGripperChanged();
                }
            }
        }

        public MovableToolForm()
        {
            StartPosition = FormStartPosition.Manual;
        }

        /// <summary>
        /// The strip along the left edge that drags the form.
        /// </summary>
        protected Rectangle GripperRectangle
        {
            get { return new Rectangle(0, 0, GRIPPER_WIDTH, Height); }
        }

        protected virtual void OnMouseDownGripperChanged()
        {
            Invalidate(GripperRectangle);
        }

        /// <summary>
        /// Draws the gripper: the resource image centred in the strip, or two columns of dots when
        /// there is no image.
        /// </summary>
        protected void DrawGripper(Graphics graphics)
        {
            Rectangle rect = GripperRectangle;
            Image img = ResMgr.Table.ToolFormGripper;
            if (img != null)
            {
                Size size = img.Size;
                graphics.DrawImage(img, new Rectangle(rect.Left + (rect.Width - size.Width) / 2,
                    rect.Top + (rect.Height - size.Height) / 2, size.Width, size.Height));
                return;
            }

            int dot = Math.Max(2, DpiHelper.GetScaledValue(2, ScaleXY.X));
            int step = dot * 2;
            int rows = Math.Max(1, (rect.Height / 2) / step);
            int top = rect.Top + (rect.Height - rows * step) / 2;
            int left = rect.Left + (rect.Width - step - dot) / 2;
            for (int i = 0; i < rows; i++)
            {
                graphics.FillRectangle(gripperDotBrush, left, top + i * step, dot, dot);
                graphics.FillRectangle(gripperDotBrush, left + step, top + i * step, dot, dot);
            }
        }

        /// <summary>
        /// Starts moving the form with the mouse: until the left button is released the form
        /// follows the pointer. Called from a left-button press on the form.
        /// </summary>
        protected void DragMove()
        {
            dragging = true;
            dragStartCursor = Cursor.Position;
            dragStartLocation = Location;
            Capture = true;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left && GripperRectangle.Contains(e.Location))
            {
                MouseDownGripper = true;
                if (!dragging)
                {
                    DragMove();
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragging)
            {
                if ((e.Button & MouseButtons.Left) == 0)
                {
                    EndDrag();
                    return;
                }
                Point cur = Cursor.Position;
                Location = new Point(dragStartLocation.X + cur.X - dragStartCursor.X,
                    dragStartLocation.Y + cur.Y - dragStartCursor.Y);
            }
            Cursor = GripperRectangle.Contains(e.Location) ? Cursors.SizeAll : Cursors.Default;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // The drag ends before subclasses see the release, so they read the final location.
            if (e.Button == MouseButtons.Left)
            {
                EndDrag();
            }
            base.OnMouseUp(e);
        }

        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            base.OnMouseCaptureChanged(e);
            if (!Capture)
            {
                EndDrag();
            }
        }

        private void EndDrag()
        {
            dragging = false;
            MouseDownGripper = false;
        }
    }
}
