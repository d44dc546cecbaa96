using System.Collections.Generic;
using System.Drawing;

namespace Zenvitor.OnlineRecorder.Controls
{
    /// <summary>
    /// Named vector images (the toolbar icons) rendered at a given size. The vector art is not
    /// shipped, so every name renders as a blank (transparent) image of the asked size, like the
    /// other missing art. Images are cached per name and size and shared: callers must not
    /// dispose them.
    /// </summary>
    public static class SvgHelper
    {
        private static readonly Dictionary<string, Image> cache = new Dictionary<string, Image>();
        private static readonly object cacheLock = new object();

        public static Image GetImage(string name, Size size)
        {
            if (string.IsNullOrEmpty(name) || size.Width <= 0 || size.Height <= 0)
            {
                return null;
            }

            string key = string.Format("{0}|{1}x{2}", name, size.Width, size.Height);
            lock (cacheLock)
            {
                Image img;
                if (!cache.TryGetValue(key, out img))
                {
                    img = new Bitmap(size.Width, size.Height);
                    cache[key] = img;
                }
                return img;
            }
        }
    }
}
