// Stand-in for the TaskInfo type of the maker's Zenvitor.Net.Upload library (not available),
// written from its callers: the file to upload and what is told about it.
namespace Zenvitor.Net.Upload
{
    public class TaskInfo
    {
        /// <summary>Full path of the file to upload.</summary>
        public string FileName { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string Category { get; set; }

        public enumVideoPermission Permission { get; set; }

        /// <summary>Needed to watch the video when Permission is Password.</summary>
        public string Password { get; set; }

        /// <summary>Whether the video waits for UpdateInfo before it is published.</summary>
        public bool ManualPublish { get; set; }
    }
}
