// Part of the stand-in for the maker's Zenvitor.Utils screenshot library (not available): grabs a
// region of the screen with Graphics.CopyFromScreen, as raw BGRA bytes for the recording engine or
// as a bitmap for region selection.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Zenvitor.Utils.Screenshot
{
    internal sealed class ScreenGrabber : IDisposable
    {
        Rectangle region;
        readonly Bitmap bitmap;
        readonly Graphics graphics;
        readonly byte[] frame;

        public ScreenGrabber(Rectangle region)
        {
            this.region = region;
            bitmap = new Bitmap(region.Width, region.Height, PixelFormat.Format32bppArgb);
            graphics = Graphics.FromImage(bitmap);
            frame = new byte[region.Width * region.Height * 4];
        }

        /// <summary>
        /// Grabs the region and returns its pixels, top row first, 4 bytes a pixel in B, G, R, A
        /// order. The same array is returned by every call.
        /// </summary>
        public byte[] Grab(bool drawCursor)
        {
            graphics.CopyFromScreen(region.X, region.Y, 0, 0, region.Size, CopyPixelOperation.SourceCopy);
            if (drawCursor)
            {
                DrawCursor(graphics, Cursor.Position - (Size)region.Location);
            }
            var data = bitmap.LockBits(new Rectangle(Point.Empty, region.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                int rowBytes = region.Width * 4;
                for (int y = 0; y < region.Height; y++)
                {
                    Marshal.Copy(data.Scan0 + y * data.Stride, frame, y * rowBytes, rowBytes);
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
            return frame;
        }

        /// <summary>Moves the region to grab (its size stays).</summary>
        public void MoveTo(Point location)
        {
            region.Location = location;
        }

        /// <summary>Returns a new bitmap holding what the screen shows in the given rectangle.</summary>
        public static Bitmap Capture(Rectangle rect)
        {
            var bmp = new Bitmap(rect.Width, rect.Height, PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(bmp))
            {
                g.CopyFromScreen(rect.X, rect.Y, 0, 0, rect.Size, CopyPixelOperation.SourceCopy);
            }
            return bmp;
        }

        // The X server leaves the pointer out of what CopyFromScreen returns, so an arrow is
        // drawn where it is.
        static void DrawCursor(Graphics g, Point p)
        {
            var arrow = new[]
            {
                p, new Point(p.X, p.Y + 16), new Point(p.X + 4, p.Y + 12),
                new Point(p.X + 7, p.Y + 18), new Point(p.X + 9, p.Y + 17),
                new Point(p.X + 6, p.Y + 11), new Point(p.X + 11, p.Y + 11)
            };
            g.FillPolygon(Brushes.White, arrow);
            g.DrawPolygon(Pens.Black, arrow);
        }

        public void Dispose()
        {
            graphics.Dispose();
            bitmap.Dispose();
        }
    }
}
