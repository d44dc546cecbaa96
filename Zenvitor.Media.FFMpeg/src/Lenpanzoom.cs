/*
 * Pan directions and zoom in or out for the lens effect, with None at 0.
 */
namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// Lens effect
    /// </summary>
    public enum LenPanZoom
    {
        None = 0,
        PanUp,
        PanDown,
        PanLeft,
        PanRight,
        PanLeftUp,
        PanLeftDown,
        PanRightUp,
        PanRightDown,
        ZoomIn,
        ZoomOut,
    }
}
