// Stand-in for the UploadCompletedEventArgs type of the maker's Zenvitor.Net.Upload library (not
// available), written from its callers: how an upload ended and where the video can be found.
using System;

namespace Zenvitor.Net.Upload
{
    public class UploadCompletedEventArgs : EventArgs
    {
        public UploadCompletedEventArgs(Exception error, string videoUrl)
        {
            Error = error;
            VideoUrl = ShareUrl = videoUrl;
            // The service's play address carries the uploader's query, which the program reads
            // to build the upload manager's address; the stand-in is not told who uploads, so it
            // is empty.
            PlayUrl = videoUrl == null ? null : videoUrl + "?uid=";
        }

        /// <summary>Why the upload failed, or null when it succeeded.</summary>
        public Exception Error { get; private set; }

        /// <summary>Address of the uploaded video.</summary>
        public string VideoUrl { get; private set; }

        /// <summary>Address at which the video is played.</summary>
        public string PlayUrl { get; private set; }

        /// <summary>Address to give to others.</summary>
        public string ShareUrl { get; private set; }
    }
}
