using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using Zenvitor.Infrastructure.Utility;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// A slide show made from pictures: each picture of ListImages is shown DurationPerImage
    /// seconds on a Back_Width x Back_Height background at 25 frames per second. The converter and
    /// the player read it as a script of FFmpeg's concat demuxer (ffconcat), which ImagesToVideoAVS
    /// writes beside the pictures it fits into the background. PresentOneImage makes a script of
    /// the first picture only (a preview). The concat demuxer plays its entries one after another
    /// and cannot put a sound under them, so with Audio_Path the script's pictures and the sound
    /// are copied into one NUT file beside it, and that file is what the show is read from.
    /// </summary>
    public class InfoImagesToVideo
    {
        public List<string> ListImages = new List<string>();
        public int DurationPerImage = 3;
        public int Back_Width = 1280;
        public int Back_Height = 720;
        public string Audio_Path;
        public bool PresentOneImage;

        const int FrameRate = 25;

        /// <summary>
        /// Writes the script and returns its path, or null. With bconvert each picture dissolves
        /// into the next during its last second, otherwise they follow each other directly. Either
        /// way the show lasts DurationPerImage seconds a picture.
        /// </summary>
        public string ImagesToVideoAVS(bool bconvert)
        {
            return WriteScript(bconvert, false);
        }

        /// <summary>
        /// As ImagesToVideoAVS, but with bconvert every picture fades in from and out to black
        /// (half a second each) instead of dissolving.
        /// </summary>
        public string ImagesToVideoAVS1(bool bconvert)
        {
            return WriteScript(false, bconvert);
        }

        string WriteScript(bool dissolve, bool fade)
        {
            try
            {
                if (ListImages == null || ListImages.Count == 0 || DurationPerImage <= 0 || Back_Width <= 0 || Back_Height <= 0)
                    return null;
                int count = PresentOneImage ? 1 : ListImages.Count;
                string dir = Path.Combine(Path.GetTempPath(), "Zenvitor", "ImagesToVideo", Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                var pictures = new List<Bitmap>();
                for (int i = 0; i < count; i++)
                    pictures.Add(Fit(ListImages[i]));

                var sb = new StringBuilder("ffconcat version 1.0\n");
                int n = 0;
                // Each frame of the show is one entry of 1/25 s, so the demuxer gives frames at 25
                // per second as the callers expect; a still picture is written once and named for
                // each of its frames. Entries name the pictures relative to the script, so the
                // demuxer's safe mode accepts them.
                string frame = (1.0 / FrameRate).ToString(CultureInfo.InvariantCulture);
                Action<Bitmap, int> entry = (bmp, frames) =>
                {
                    string name = (n++).ToString("D5", CultureInfo.InvariantCulture) + ".png";
                    bmp.Save(Path.Combine(dir, name), ImageFormat.Png);
                    for (int f = 0; f < frames; f++)
                        sb.Append("file ").Append(name).Append("\nduration ").Append(frame).Append('\n');
                };
                int total = DurationPerImage * FrameRate;
                int half = FrameRate / 2;
                for (int i = 0; i < count; i++)
                {
                    int still = total;
                    if (fade && total > 2 * half)
                    {
                        for (int f = 0; f < half; f++)
                            using (Bitmap b = Blend(null, pictures[i], (f + 1.0) / (half + 1)))
                                entry(b, 1);
                        still -= 2 * half;
                    }
                    bool next = dissolve && i + 1 < count && total > FrameRate;
                    if (next)
                        still -= FrameRate;
                    entry(pictures[i], still);
                    if (next)
                        for (int f = 0; f < FrameRate; f++)
                            using (Bitmap b = Blend(pictures[i], pictures[i + 1], (f + 1.0) / (FrameRate + 1)))
                                entry(b, 1);
                    if (fade && total > 2 * half)
                        for (int f = 0; f < half; f++)
                            using (Bitmap b = Blend(pictures[i], null, (f + 1.0) / (half + 1)))
                                entry(b, 1);
                }
                foreach (Bitmap b in pictures)
                    b.Dispose();

                string path = Path.Combine(dir, "images.ffconcat");
                File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
                if (PresentOneImage || string.IsNullOrEmpty(Audio_Path))
                    return path;
                // The sound is cut or padded to the show's length and goes in as PCM, stream 1.
                var task = new ConvertTask { in_file = path, out_file = Path.Combine(dir, "images.nut"), convert_type = ConvertType.ContactVideoandAudio,
                    video_stream = 0, audio_stream = 0, out_vcname = "copy", out_acname = "pcm_s16le", duration = count * DurationPerImage * 1000000L,
                    external_audioinfo = new ExternalAudioInfo { audio_path = Audio_Path, duration = CommonClass.GetMediaDuration(Audio_Path, false) } };
                var vc = new VideoConvert();
                vc.ResourceCleanupRegister(task);
                return vc.VideoConvertInit(task) < 0 ? null : task.out_file;
            }
            catch (Exception ex)
            {
                Log.E(ex);
                return null;
            }
        }

        /// <summary>
        /// The picture fitted into the background, keeping its aspect ratio, centred on black.
        /// </summary>
        Bitmap Fit(string file)
        {
            var bmp = new Bitmap(Back_Width, Back_Height, PixelFormat.Format24bppRgb);
            using (var img = Image.FromFile(file))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Black);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                double scale = Math.Min((double)Back_Width / img.Width, (double)Back_Height / img.Height);
                int w = (int)Math.Round(img.Width * scale), h = (int)Math.Round(img.Height * scale);
                g.DrawImage(img, (Back_Width - w) / 2, (Back_Height - h) / 2, w, h);
            }
            return bmp;
        }

        /// <summary>
        /// from (black when null) turning into to (black when null): amount 0 is from, 1 is to.
        /// </summary>
        Bitmap Blend(Bitmap from, Bitmap to, double amount)
        {
            var bmp = new Bitmap(Back_Width, Back_Height, PixelFormat.Format24bppRgb);
            var rect = new Rectangle(0, 0, Back_Width, Back_Height);
            BitmapData d = bmp.LockBits(rect, ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            BitmapData a = from != null ? from.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb) : null;
            BitmapData b = to != null ? to.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb) : null;
            int size = d.Stride * Back_Height;
            byte[] pa = new byte[size], pb = new byte[size], pd = new byte[size];
            if (a != null) System.Runtime.InteropServices.Marshal.Copy(a.Scan0, pa, 0, size);
            if (b != null) System.Runtime.InteropServices.Marshal.Copy(b.Scan0, pb, 0, size);
            for (int i = 0; i < size; i++)
                pd[i] = (byte)Math.Round(pa[i] * (1 - amount) + pb[i] * amount);
            System.Runtime.InteropServices.Marshal.Copy(pd, 0, d.Scan0, size);
            if (a != null) from.UnlockBits(a);
            if (b != null) to.UnlockBits(b);
            bmp.UnlockBits(d);
            return bmp;
        }
    }
}
