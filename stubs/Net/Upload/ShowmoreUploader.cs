// Stand-in for the ShowmoreUploader type of the maker's Zenvitor.Net.Upload library (the client of
// the maker's video hosting service, not available), written from its callers. There is no server
// here: the "upload" copies the file in chunks into a folder (UploadFolder, else the folder named by
// the environment variable ZENVITOR_UPLOAD_DIR, else Zenvitor/Uploads under the user's local
// application data), raises progress and completion as a real upload would, and gives the copied
// file's address (a file:// URI) as the video's link.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using log4net;

namespace Zenvitor.Net.Upload
{
    public class ShowmoreUploader
    {
        const int ChunkSize = 256 * 1024;

        static readonly ILog log = LogManager.GetLogger(typeof(ShowmoreUploader));

        // UploadProgressChangedEventArgs (System.Net) has no public constructor.
        static readonly ConstructorInfo progressArgsCtor = typeof(UploadProgressChangedEventArgs)
            .GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic)
            .First(c => c.GetParameters().Length == 6);

        volatile bool canceled;
        string uploadedFile;

        /// <summary>Folder that receives the uploads; null to use ZENVITOR_UPLOAD_DIR or the default.</summary>
        public static string UploadFolder { get; set; }

        /// <summary>Address of the service's client interface; the stand-in does not use it.</summary>
        public string API_BASEURL_CLIENT { get; set; }

        /// <summary>Address of the service's user interface; the stand-in does not use it.</summary>
        public string API_BASEURL_USER { get; set; }

        /// <summary>The file to upload and what is told about it.</summary>
        public TaskInfo TaskInfo { get; set; }

        static string TargetFolder
        {
            get
            {
                if (!string.IsNullOrEmpty(UploadFolder)) return UploadFolder;
                string env = Environment.GetEnvironmentVariable("ZENVITOR_UPLOAD_DIR");
                if (!string.IsNullOrEmpty(env)) return env;
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Zenvitor", "Uploads");
            }
        }

        /// <summary>
        /// Starts uploading TaskInfo.FileName in the background. The callbacks are called on a worker
        /// thread: taskCreated once, progress after each chunk, completed at the end (not after
        /// CancelUpload).
        /// </summary>
        public void StartUpload(Action<ShowmoreUploader, TaskCreatedEventArgs> taskCreated,
            Action<ShowmoreUploader, UploadProgressChangedEventArgs> progressChanged,
            Action<ShowmoreUploader, UploadCompletedEventArgs> completed)
        {
            canceled = false;
            string source = TaskInfo.FileName;
            Task.Factory.StartNew(() =>
            {
                string target = null;
                try
                {
                    string folder = TargetFolder;
                    Directory.CreateDirectory(folder);
                    target = FreeName(folder, Path.GetFileName(source));
                    taskCreated?.Invoke(this, new TaskCreatedEventArgs());
                    using (var input = File.OpenRead(source))
                    using (var output = File.Create(target))
                    {
                        long total = input.Length, sent = 0;
                        var buffer = new byte[ChunkSize];
                        int read;
                        while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            if (canceled) break;
                            output.Write(buffer, 0, read);
                            sent += read;
                            int percent = total > 0 ? (int)(sent * 100 / total) : 100;
                            progressChanged?.Invoke(this, (UploadProgressChangedEventArgs)progressArgsCtor.Invoke(
                                new object[] { percent, null, sent, total, 0L, 0L }));
                        }
                    }
                    if (canceled)
                    {
                        File.Delete(target);
                        log.InfoFormat("Upload of {0} canceled.", source);
                        return;
                    }
                    uploadedFile = target;
                    string link = new Uri(target).AbsoluteUri;
                    log.InfoFormat("Uploaded {0} to {1}.", source, link);
                    completed?.Invoke(this, new UploadCompletedEventArgs(null, link));
                }
                catch (Exception ex)
                {
                    log.Error("Upload of " + source + " failed.", ex);
                    try
                    {
                        if (target != null && File.Exists(target)) File.Delete(target);
                    }
                    catch (IOException)
                    {
                    }
                    if (!canceled)
                    {
                        completed?.Invoke(this, new UploadCompletedEventArgs(ex, null));
                    }
                }
            }, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        public void CancelUpload()
        {
            canceled = true;
        }

        /// <summary>
        /// Saves the title, description, category and permission of TaskInfo beside the uploaded
        /// file (as "name.info.txt"), then calls result(true, null), or result(false, error).
        /// </summary>
        public void UpdateInfo(Action<bool, Exception> result)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (uploadedFile == null)
                    {
                        throw new InvalidOperationException("Nothing has been uploaded.");
                    }
                    var text = new StringBuilder()
                        .AppendLine("Title: " + TaskInfo.Title)
                        .AppendLine("Description: " + TaskInfo.Description)
                        .AppendLine("Category: " + TaskInfo.Category)
                        .AppendLine("Permission: " + TaskInfo.Permission);
                    File.WriteAllText(uploadedFile + ".info.txt", text.ToString());
                }
                catch (Exception ex)
                {
                    result?.Invoke(false, ex);
                    return;
                }
                result?.Invoke(true, null);
            });
        }

        static string FreeName(string folder, string fileName)
        {
            string path = Path.Combine(folder, fileName);
            string title = Path.GetFileNameWithoutExtension(fileName), ext = Path.GetExtension(fileName);
            for (int n = 1; File.Exists(path); n++)
            {
                path = Path.Combine(folder, title + " (" + n + ")" + ext);
            }
            return path;
        }
    }
}
