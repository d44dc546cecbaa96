// Stand-in for the maker's Zenvitor.CommUtilities library (not available): its ImageHelper class,
// written from its caller in the recorder (VideoUploadingForm.cs: ImageFromFile(thumbnailFilePath),
// whose result becomes a PictureBox image).
using System;
using System.Drawing;
using System.IO;
using log4net;

namespace Zenvitor.CommUtilities
{
    public static class ImageHelper
    {
        static readonly ILog log = LogManager.GetLogger(typeof(ImageHelper));

        /// <summary>
        /// The picture in the file, copied into memory so the file is not held open or locked;
        /// null when the file cannot be read as a picture.
        /// </summary>
        public static Image ImageFromFile(string filePath)
        {
            try
            {
                using (var stream = new MemoryStream(File.ReadAllBytes(filePath)))
                using (var image = Image.FromStream(stream))
                {
                    return new Bitmap(image);
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Error in reading image {0}: {1}", filePath, ex.Message);
                return null;
            }
        }
    }
}
