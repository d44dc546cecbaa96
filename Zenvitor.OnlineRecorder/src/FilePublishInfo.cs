/*
 * Holds a fixed description of one publish request (source file, output path, selected range and
 * watermark flag) and checks whether another request is equivalent. Match compares the source,
 * range and watermark exactly, but compares output paths only by extension, ignoring case.
 */
using System;
using System.IO;

namespace Zenvitor.OnlineRecorder
{
    public class FilePublishInfo
    {
        public string OrignalFilePath
        {
            get;
            private set;
        }

        public string NewFilePath
        {
            get;
            private set;
        }

        public long SelectedRangeStart
        {
            get;
            private set;
        }

        public long SelectedRangeDuration
        {
            get;
            private set;
        }

        public bool AddWatermark
        {
            get;
            private set;
        }

        /// <summary>
        /// Stores the arguments unchecked; the private setters fix them after construction.
        /// </summary>
        public FilePublishInfo(string orignalFilePath, string newFilePath, long selectedRangeStart, long slectedRangeDuration, bool addWatermark)
        {
            this.OrignalFilePath = orignalFilePath;
            this.NewFilePath = newFilePath;
            this.SelectedRangeStart = selectedRangeStart;
            this.SelectedRangeDuration = slectedRangeDuration;
            this.AddWatermark = addWatermark;
        }

        public bool Match(FilePublishInfo fpinfo)
        {
            if (fpinfo == null)
            {
                return false;
            }

            if (this.OrignalFilePath != fpinfo.OrignalFilePath
                || this.SelectedRangeStart != fpinfo.SelectedRangeStart
                || this.SelectedRangeDuration != fpinfo.SelectedRangeDuration
                || this.AddWatermark != fpinfo.AddWatermark)
            {
                return false;
            }
            
            // A null or empty output path on the argument skips this check, so it matches any
            // output path.
            if (!string.IsNullOrEmpty(fpinfo.NewFilePath))
            {
                // Only extensions must agree, so "a.MP4" and "b.mp4" match; a null own path counts
                // as an empty extension.
                if ((Path.GetExtension(this.NewFilePath) ?? string.Empty).ToLower() != Path.GetExtension(fpinfo.NewFilePath).ToLower())
                {
                    return false;
                }
            }

            return true;
        }
    }
}
