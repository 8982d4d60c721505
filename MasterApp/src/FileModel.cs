/*
 * Describes one file or folder entry with an error code and message, local and remote paths and
 * URLs, size, type, permissions and an optional icon entry.
 */
namespace MasterApp
{
    public class FileModel
    {
        /// <summary>
        /// These are the intended values of type for telling folders from files; the type property
        /// itself accepts any string.
        /// </summary>
        public const string FILETYPE_FOLDER = "Folder";
        public const string FILETYPE_FILE = "File";

        public int error { get; set; }
        public string message { get; set; }
        public int rid { get; set; }

        public string path { get; set; }
        public string base_path { get; set; }

        public string url { get; set; }
        public string base_url { get; set; }

        public string filename { get; set; }
        public long size { get; set; }
        public string type { get; set; }

        public string remote_url { get; set; }
        public string remote_path { get; set; }

        public bool isLocal { get; set; }
        public bool writePermission { get; set; }
        /// <summary>
        /// Another FileModel that is null unless assigned, so an entry can point to a separate icon
        /// entry.
        /// </summary>
        public FileModel icon { get; set; }

        /// <summary>
        /// Sets both flags to false, which are already their default values.
        /// </summary>
        public FileModel()
        {
            this.isLocal = false;
            this.writePermission = false;
        }
    }
}
