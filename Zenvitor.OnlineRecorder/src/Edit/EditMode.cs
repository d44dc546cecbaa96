/*
 * Declares the edit tools as an enum of eight members, None through Ellipse, numbered 0 to 7 in
 * declaration order.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zenvitor.CommUtilities;
using Zenvitor.OnlineRecorder.BaseForms;
using Zenvitor.OnlineRecorder.Properties.Labels;
using Zenvitor.Utils;

namespace Zenvitor.OnlineRecorder.Edit
{
    using Matrix = System.Drawing.Drawing2D.Matrix;
    using Point = System.Drawing.Point;
    using Rectangle = System.Drawing.Rectangle;
    using Size = System.Drawing.Size;
    using Font = System.Drawing.Font;
    public enum EditMode
    {
        /// <summary>
        /// None is 0, so default(EditMode) and any unassigned field are None.
        /// </summary>
        None,
        Line,
        Rectangle,
        Highlighter,
        Text,
        Brush,
        Arrow,
        Ellipse
    }
}
