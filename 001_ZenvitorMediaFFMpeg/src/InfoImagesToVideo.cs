using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Zenvitor.Infrastructure.Utility;

namespace Zenvitor.Media.FFMpeg
{
    /// <summary>
    /// A slide show made from pictures: each picture of ListImages is shown DurationPerImage
    /// seconds on a Back_Width x Back_Height background at 25 frames per second, with Audio_Path
    /// as its sound. The converter and the player read it as an AviSynth script (.avs), which
    /// ImagesToVideoAVS writes. PresentOneImage makes a script of the first picture only, without
    /// sound (a preview).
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
        /// Writes the script and returns its path, or null. With bconvert the pictures cross-fade
        /// into each other (1 s), otherwise they follow each other directly.
        /// </summary>
        public string ImagesToVideoAVS(bool bconvert)
        {
            return WriteScript(bconvert ? "Dissolve({0}, {1}, " + FrameRate + ")" : "{0} ++ {1}", false);
        }

        /// <summary>
        /// As ImagesToVideoAVS, but with bconvert every picture fades in from and out to black
        /// (half a second each) instead of cross-fading.
        /// </summary>
        public string ImagesToVideoAVS1(bool bconvert)
        {
            return WriteScript("{0} ++ {1}", bconvert);
        }

        string WriteScript(string join, bool fade)
        {
            try
            {
                if (ListImages == null || ListImages.Count == 0 || DurationPerImage <= 0 || Back_Width <= 0 || Back_Height <= 0)
                    return null;
                int count = PresentOneImage ? 1 : ListImages.Count;
                var sb = new StringBuilder();
                string video = null;
                for (int i = 0; i < count; i++)
                {
                    string clip = "c" + i.ToString(CultureInfo.InvariantCulture);
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture,
                        "{0} = ImageSource(\"{1}\", end={2}, fps={3}).ConvertToRGB32()",
                        clip, ListImages[i], DurationPerImage * FrameRate - 1, FrameRate));
                    // fit into the background, keeping the picture's aspect ratio
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture,
                        "{0} = {0}.Width * {2} > {0}.Height * {1} ? {0}.LanczosResize({1}, Round({0}.Height * {1} / {0}.Width / 2.0) * 2) : {0}.LanczosResize(Round({0}.Width * {2} / {0}.Height / 2.0) * 2, {2})",
                        clip, Back_Width, Back_Height));
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture,
                        "{0} = {0}.AddBorders(({1} - {0}.Width) / 2, ({2} - {0}.Height) / 2, {1} - {0}.Width - ({1} - {0}.Width) / 2, {2} - {0}.Height - ({2} - {0}.Height) / 2).ConvertToYV12()",
                        clip, Back_Width, Back_Height));
                    if (fade)
                        sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} = {0}.FadeIO({1})", clip, FrameRate / 2));
                    video = video == null ? clip : string.Format(CultureInfo.InvariantCulture, join, video, clip);
                }
                sb.AppendLine("v = " + video);
                if (!PresentOneImage && !string.IsNullOrEmpty(Audio_Path) && File.Exists(Audio_Path))
                {
                    sb.AppendLine(string.Format(CultureInfo.InvariantCulture,
                        "a = DirectShowSource(\"{0}\", video=false).ConvertAudioTo16bit()", Audio_Path));
                    sb.AppendLine("v = AudioDub(v, a).Trim(0, v.FrameCount - 1)");
                }
                sb.AppendLine("return v");

                string dir = Path.Combine(Path.GetTempPath(), "Zenvitor", "ImagesToVideo");
                Directory.CreateDirectory(dir);
                string path = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".avs");
                File.WriteAllText(path, sb.ToString(), Encoding.Default);
                return path;
            }
            catch (Exception ex)
            {
                Log.E(ex);
                return null;
            }
        }
    }
}
