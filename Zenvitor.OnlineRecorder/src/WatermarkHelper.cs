using System;
using System.Drawing;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Places the watermark logo on a video frame.
    /// </summary>
    public static class WatermarkHelper
    {
        /// <summary>
        /// Bounds of the logo on a frame of videoSize: in the bottom-right corner, a margin of 2%
        /// of the shorter side (at least 4 px) from the edges, shrunk with its proportions kept so
        /// that it takes at most a quarter of the frame's width and height (it is never enlarged).
        /// Empty when there is no logo or no frame.
        /// </summary>
        public static Rectangle CalcWatermarkImageBounds(Size videoSize, Image watermark)
        {
            if (watermark == null || videoSize.Width <= 0 || videoSize.Height <= 0 ||
                watermark.Width <= 0 || watermark.Height <= 0)
            {
                return Rectangle.Empty;
            }

            double scale = Math.Min(1.0, Math.Min(videoSize.Width / 4.0 / watermark.Width,
                                                  videoSize.Height / 4.0 / watermark.Height));
            int width = Math.Max(1, (int)(watermark.Width * scale));
            int height = Math.Max(1, (int)(watermark.Height * scale));
            int margin = Math.Max(4, Math.Min(videoSize.Width, videoSize.Height) * 2 / 100);

            return new Rectangle(Math.Max(0, videoSize.Width - margin - width),
                                 Math.Max(0, videoSize.Height - margin - height),
                                 width, height);
        }
    }
}
