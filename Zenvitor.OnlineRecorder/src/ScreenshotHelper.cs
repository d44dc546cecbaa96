using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using log4net;
using Newtonsoft.Json.Linq;
using Zenvitor.CommUtilities;
using Zenvitor.Utils.ScreenshotLight;

namespace Zenvitor.OnlineRecorder
{
    /// <summary>
    /// Screenshots taken on the launcher's request.
    /// </summary>
    public static class ScreenshotHelper
    {
        private static ILog log = LogManager.GetLogger(typeof(ScreenshotHelper));

        /// <summary>
        /// Takes a screenshot for the launcher's "TakeScreenshot" message
        /// ({"K":"TakeScreenshot","V":{"Path":"..."}}): the user drags out a region, which is saved
        /// as PNG to V.Path (or, without one, to a new file in the output folder) and copied to
        /// the clipboard; the launcher is then told the file
        /// ({"K":"ScreenshotTaken","V":{"Name":...,"Path":...}}). Esc saves nothing.
        /// </summary>
        public static void ScreenshotForLauncher(string jsonArgs)
        {
            string path = null;
            try
            {
                path = (string)JObject.Parse(jsonArgs).SelectToken("V.Path");
            }
            catch (Exception ex)
            {
                log.WarnFormat("Error in parsing screenshot args, {0}.", ex.Message);
            }

            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(AppConfig.OutputAutoSaveDir, FileNameHelper.GenerateFileName(FileNameRule.Datetime) + ".png");
            }

            Rectangle region = Screenshot.SelectRegion(true, false, 1, 100);
            if (region.Width <= 0 || region.Height <= 0)
            {
                log.Info("Screenshot cancelled.");
                return;
            }

            try
            {
                using (var bitmap = new Bitmap(region.Width, region.Height, PixelFormat.Format32bppArgb))
                {
                    using (var g = Graphics.FromImage(bitmap))
                    {
                        g.CopyFromScreen(region.Location, Point.Empty, region.Size, CopyPixelOperation.SourceCopy);
                    }

                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                    bitmap.Save(path, ImageFormat.Png);
                    Clipboard.SetImage(bitmap);
                }
                log.InfoFormat("Screenshot of {0} saved: {1}.", region, path);
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Error in taking screenshot, {0}.", ex.Message);
                return;
            }

            int launcherHandle;
            if (int.TryParse(AppConfig.LauncherHandle, out launcherHandle) && launcherHandle != 0)
            {
                var json = new JObject
                {
                    ["K"] = "ScreenshotTaken",
                    ["V"] = new JObject { ["Name"] = App.Name, ["Path"] = path }
                };
                MessageHelper.Send(launcherHandle, json.ToString(Newtonsoft.Json.Formatting.None));
            }
        }
    }
}
