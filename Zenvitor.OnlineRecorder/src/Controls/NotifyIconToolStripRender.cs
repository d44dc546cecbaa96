/*
 * Paints the tray menu with this renderer's colour table and two overrides. Item backgrounds are
 * filled white or with the highlight colour. Item text is drawn in its own ForeColor, or in
 * GrayText when disabled.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// Renders the tray icon's menu flat on white with a light highlight under the pointer; the
    /// text keeps its colour whatever the item's state (the menu sets it once).
    /// </summary>
    internal class NotifyIconToolStripRender : ToolStripProfessionalRenderer
    {
        /// <summary>
        /// Also returned as MenuItemBorder, so the selected item's border matches its fill and
        /// shows no outline.
        /// </summary>
        private static readonly Color HighlightColor = Color.FromArgb(229, 243, 251);
        private static readonly Color BorderColor = Color.FromArgb(204, 204, 204);

        public NotifyIconToolStripRender()
            : base(new RenderColorTable())
        {
            // Square corners on the menu.
            RoundedEdges = false;
        }

        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            Rectangle rect = new Rectangle(Point.Empty, e.Item.Size);
            // The highlight needs both Selected and Enabled, so a disabled item stays white under
            // the pointer.
            using (Brush back = new SolidBrush(e.Item.Selected && e.Item.Enabled ? HighlightColor : Color.White))
            {
                e.Graphics.FillRectangle(back, rect);
            }
        }

        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            e.TextColor = e.Item.Enabled ? e.Item.ForeColor : SystemColors.GrayText;
            base.OnRenderItemText(e);
        }

        private class RenderColorTable : ProfessionalColorTable
        {
            /// <summary>
            /// A white image margin blends into the white background instead of showing the default
            /// gradient strip.
            /// </summary>
            public override Color ImageMarginGradientBegin { get { return Color.White; } }
            public override Color ImageMarginGradientMiddle { get { return Color.White; } }
            public override Color ImageMarginGradientEnd { get { return Color.White; } }
            public override Color MenuBorder { get { return BorderColor; } }
            public override Color MenuItemBorder { get { return HighlightColor; } }
            public override Color MenuItemSelected { get { return HighlightColor; } }
            public override Color ToolStripDropDownBackground { get { return Color.White; } }
            public override Color SeparatorDark { get { return BorderColor; } }
            public override Color SeparatorLight { get { return Color.White; } }
        }
    }
}
