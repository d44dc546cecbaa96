using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using log4net;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Gives a top-level form the outline of a region: outside it the form is neither drawn nor
    /// hit, so the screen below shows and takes the pointer. On Windows this is Form.Region. Mono's
    /// Windows Forms on X11 only clips painting to Form.Region, so there the outline is set on the
    /// X window with the X Shape extension (bounding and input shape).
    /// </summary>
    internal static class WindowShapeHelper
    {
        private const string x11LibName = "libX11.so.6";
        private const string xextLibName = "libXext.so.6";
        private const int ShapeBounding = 0;
        private const int ShapeInput = 2;
        private const int ShapeSet = 0;
        private const int Unsorted = 0;

        private static readonly ILog log = LogManager.GetLogger(typeof(WindowShapeHelper));
        private static readonly bool onX11 = Type.GetType("Mono.Runtime") != null &&
            Environment.OSVersion.Platform == PlatformID.Unix;
        private static IntPtr display;
        private static bool failed;

        [StructLayout(LayoutKind.Sequential)]
        private struct XRectangle
        {
            public short x;
            public short y;
            public ushort width;
            public ushort height;
        }

        [DllImport(x11LibName)]
        private static extern IntPtr XOpenDisplay(IntPtr name);

        [DllImport(x11LibName)]
        private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root,
            out IntPtr parent, out IntPtr children, out uint nchildren);

        [DllImport(x11LibName)]
        private static extern int XFree(IntPtr data);

        [DllImport(x11LibName)]
        private static extern int XFlush(IntPtr display);

        [DllImport(xextLibName)]
        private static extern void XShapeCombineRectangles(IntPtr display, IntPtr window, int kind,
            int xOff, int yOff, XRectangle[] rectangles, int count, int op, int ordering);

        /// <summary>
        /// Shapes form to region (client coordinates); null gives back the whole form.
        /// </summary>
        public static void SetShape(Form form, Region region)
        {
            if (!onX11 || failed)
            {
                // The caller may dispose region; the form keeps its own copy.
                form.Region = region?.Clone();
                return;
            }
            RectangleF[] scans;
            using (Region shape = region != null ? region.Clone() : new Region(new Rectangle(Point.Empty, form.Size)))
            using (Matrix identity = new Matrix())
            {
                scans = shape.GetRegionScans(identity);
            }
            Rectangle[] rects = new Rectangle[scans.Length];
            for (int i = 0; i < scans.Length; i++)
            {
                rects[i] = Rectangle.Round(scans[i]);
            }
            SetShape(form, rects);
        }

        /// <summary>
        /// Shapes form to the union of rects (client coordinates, not overlapping).
        /// </summary>
        public static void SetShape(Form form, IList<Rectangle> rects)
        {
            if (!onX11 || failed)
            {
                using (GraphicsPath path = new GraphicsPath())
                {
                    foreach (Rectangle r in rects)
                    {
                        path.AddRectangle(r);
                    }
                    form.Region = new Region(path);
                }
                return;
            }

            try
            {
                if (display == IntPtr.Zero)
                {
                    display = XOpenDisplay(IntPtr.Zero);
                }
                IntPtr window = GetTopLevelWindow(form.Handle);
                XRectangle[] xrects = new XRectangle[rects.Count];
                for (int i = 0; i < rects.Count; i++)
                {
                    Rectangle r = rects[i];
                    xrects[i] = new XRectangle
                    {
                        x = (short)r.X,
                        y = (short)r.Y,
                        width = (ushort)Math.Max(0, r.Width),
                        height = (ushort)Math.Max(0, r.Height)
                    };
                }
                XShapeCombineRectangles(display, window, ShapeBounding, 0, 0, xrects, xrects.Length, ShapeSet, Unsorted);
                XShapeCombineRectangles(display, window, ShapeInput, 0, 0, xrects, xrects.Length, ShapeSet, Unsorted);
                XFlush(display);
            }
            catch (Exception ex)
            {
                // Without the X libraries the form keeps its rectangle.
                failed = true;
                log.WarnFormat("Cannot shape windows, {0}.", ex.Message);
            }
        }

        /// <summary>
        /// Rectangles covering the pixels of image that are not fully transparent: runs of a row,
        /// joined with the same run of the rows below.
        /// </summary>
        public static List<Rectangle> GetOpaqueRects(Bitmap image)
        {
            List<Rectangle> rects = new List<Rectangle>();
            int w = image.Width, h = image.Height;
            BitmapData data = image.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                int[] row = new int[w];
                // Runs of the previous row, by (x, width), with the index of the rectangle they extend.
                Dictionary<long, int> open = new Dictionary<long, int>();
                Dictionary<long, int> next = new Dictionary<long, int>();
                for (int y = 0; y < h; y++)
                {
                    Marshal.Copy(IntPtr.Add(data.Scan0, y * data.Stride), row, 0, w);
                    next.Clear();
                    int x = 0;
                    while (x < w)
                    {
                        if ((row[x] & unchecked((int)0xFF000000)) == 0)
                        {
                            x++;
                            continue;
                        }
                        int start = x;
                        while (x < w && (row[x] & unchecked((int)0xFF000000)) != 0)
                        {
                            x++;
                        }
                        long key = ((long)start << 32) | (uint)(x - start);
                        int index;
                        if (open.TryGetValue(key, out index))
                        {
                            Rectangle r = rects[index];
                            r.Height++;
                            rects[index] = r;
                        }
                        else
                        {
                            index = rects.Count;
                            rects.Add(new Rectangle(start, y, x - start, 1));
                        }
                        next[key] = index;
                    }
                    Dictionary<long, int> swap = open;
                    open = next;
                    next = swap;
                }
            }
            finally
            {
                image.UnlockBits(data);
            }
            return rects;
        }

        /// <summary>
        /// The window Mono gives a form's handle sits inside the form's frame window, the child of
        /// the root window that the shape must go on.
        /// </summary>
        private static IntPtr GetTopLevelWindow(IntPtr window)
        {
            while (true)
            {
                IntPtr root, parent, children;
                uint count;
                if (XQueryTree(display, window, out root, out parent, out children, out count) == 0)
                {
                    return window;
                }
                if (children != IntPtr.Zero)
                {
                    XFree(children);
                }
                if (parent == IntPtr.Zero || parent == root)
                {
                    return window;
                }
                window = parent;
            }
        }
    }
}
