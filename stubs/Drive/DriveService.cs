// Stands in for Google.Apis.Drive.v2 (not served): the members MiriNo calls, working on a local folder that
// stands for the drive. The folder is MIRINO_DRIVE_ROOT, else %LocalAppData%\MiriNo\Drive. Folders are folders,
// files are files, an id is the path relative to that folder ('/'-separated) in hex, so it holds no quote or
// space ("root" for the folder itself), and trashed items go to the recycle bin. List answers the queries MiriNo
// sends: mimeType = / != '...', title = '...', '...' in parents and trashed = false, joined by "and", 100 items
// a page.
using Google.Apis.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic.FileIO;

namespace Google.Apis.Drive.v2
{
    public class DriveService
    {
        /// <summary>
        /// The initializer is ignored here, whereas the real service takes its credentials from it
        /// to authorize each request.
        /// </summary>
        public DriveService(BaseClientService.Initializer initializer)
        {
            Files = new FilesResource();
        }

        public FilesResource Files { get; private set; }

        public static class Scope
        {
            public const string Drive = "https://www.googleapis.com/auth/drive";
            public const string DriveFile = "https://www.googleapis.com/auth/drive.file";
            public const string DriveMetadata = "https://www.googleapis.com/auth/drive.metadata";
            public const string DrivePhotosReadonly = "https://www.googleapis.com/auth/drive.photos.readonly";
        }
    }

    public class FilesResource
    {
        private const string FolderMimeType = "application/vnd.google-apps.folder";
        private const int PageSize = 100;
        private static readonly string Root = MakeRoot();

        public ListRequest List() { return new ListRequest(); }

        public Request<Data.File> Insert(Data.File body)
        {
            return new Request<Data.File>(() =>
            {
                string path = Path.Combine(PathOf(body.Parents != null && body.Parents.Count > 0 ? body.Parents[0].Id : "root"), body.Title);
                // If the title already exists in the parent, CreateNew throws an IOException here,
                // while Drive allows several items with the same title in one folder. Description
                // and content are not stored.
                if (body.MimeType == FolderMimeType)
                    Directory.CreateDirectory(path);
                else
                    new FileStream(path, FileMode.CreateNew).Dispose();
                return Describe(path);
            });
        }

        public PatchRequest Patch(Data.File body, string fileId) { return new PatchRequest(body, fileId); }

        /// <summary>
        /// Only body.Title is applied, so other metadata such as Description is dropped. Renaming
        /// onto an existing name throws here, unlike in Drive.
        /// </summary>
        public Request<Data.File> Update(Data.File body, string fileId)
        {
            return new Request<Data.File>(() => Move(fileId, body.Title, null));
        }

        public Request<string> Delete(string fileId)
        {
            return new Request<string>(() =>
            {
                string path = PathOf(fileId);
                if (Describe(path).MimeType == FolderMimeType)
                    Directory.Delete(path, true);
                else
                    System.IO.File.Delete(path);
                return string.Empty;
            });
        }

        public Request<Data.File> Trash(string fileId)
        {
            return new Request<Data.File>(() =>
            {
                string path = PathOf(fileId);
                Data.File file = Describe(path);
                if (file.MimeType == FolderMimeType)
                    FileSystem.DeleteDirectory(path, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                else
                    FileSystem.DeleteFile(path, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                return file;
            });
        }

        public class Request<T>
        {
            private readonly Func<T> run;

            internal Request(Func<T> run) { this.run = run; }

            public T Execute() { return run(); }
        }

        public class PatchRequest
        {
            private readonly Data.File body;
            private readonly string fileId;

            internal PatchRequest(Data.File body, string fileId)
            {
                this.body = body;
                this.fileId = fileId;
            }

            /// <summary>Comma-separated parent ids; a local item has one parent, the first one given.</summary>
            public string AddParents { get; set; }
            /// <summary>Moving to AddParents leaves the old parent, so nothing more is done with these.</summary>
            public string RemoveParents { get; set; }

            public Data.File Execute()
            {
                return Move(fileId, body.Title, string.IsNullOrEmpty(AddParents) ? null : AddParents.Split(',')[0].Trim());
            }
        }

        public class ListRequest
        {
            public string Q { get; set; }
            public string Spaces { get; set; }
            public string Fields { get; set; }
            public string PageToken { get; set; }

            /// <summary>
            /// Fields is ignored, so every item carries all the members Describe fills in, whereas
            /// Drive returns only the fields that are named.
            /// </summary>
            public Data.FileList Execute()
            {
                string parent = null;
                List<Func<Data.File, bool>> tests = new List<Func<Data.File, bool>>();
                foreach (string clause in Regex.Split((Q ?? "").Trim(), @"\s+and\s+", RegexOptions.IgnoreCase).Where(c => c != ""))
                {
                    Match m;
                    if ((m = Regex.Match(clause, @"^'((?:[^'\\]|\\.)*)'\s+in\s+parents$")).Success)
                    {
                        parent = Unquote(m.Groups[1].Value);
                    }
                    else if ((m = Regex.Match(clause, @"^(mimeType|title)\s*(!?=)\s*'((?:[^'\\]|\\.)*)'$")).Success)
                    {
                        bool isTitle = m.Groups[1].Value == "title", equal = m.Groups[2].Value == "=";
                        string value = Unquote(m.Groups[3].Value);
                        tests.Add(f => ((isTitle ? f.Title : f.MimeType) == value) == equal);
                    }
                    else if ((m = Regex.Match(clause, @"^trashed\s*=\s*(true|false)$")).Success)
                    {
                        // Trashed items are in the recycle bin, not in the drive folder.
                        bool trashed = m.Groups[1].Value == "true";
                        tests.Add(f => !trashed);
                    }
                    else
                    {
                        // Other clauses that Drive accepts, such as contains, or and not, fail
                        // here with ArgumentException instead of the API's request error.
                        throw new ArgumentException("Invalid query: " + clause);
                    }
                }

                List<Data.File> found = new List<Data.File>();
                // The photos space has no folder on disk, so only the drive space holds items.
                if (Spaces == null || Spaces.Split(',').Any(s => s.Trim() == "drive"))
                {
                    found = new DirectoryInfo(PathOf(parent ?? "root"))
                        .EnumerateFileSystemInfos("*", parent == null ? System.IO.SearchOption.AllDirectories : System.IO.SearchOption.TopDirectoryOnly)
                        .OrderBy(i => i.FullName, StringComparer.OrdinalIgnoreCase)
                        .Select(i => Describe(i.FullName))
                        .Where(f => tests.All(t => t(f)))
                        .ToList();
                }
                // Page tokens here are item offsets parsed as integers, while Drive's tokens are
                // opaque strings.
                int start = string.IsNullOrEmpty(PageToken) ? 0 : int.Parse(PageToken);
                return new Data.FileList
                {
                    Items = found.Skip(start).Take(PageSize).ToList(),
                    NextPageToken = start + PageSize < found.Count ? (start + PageSize).ToString() : null
                };
            }

            private static string Unquote(string value) { return Regex.Replace(value, @"\\(.)", "$1"); }
        }

        private static string MakeRoot()
        {
            string root = Environment.GetEnvironmentVariable("MIRINO_DRIVE_ROOT");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MiriNo", "Drive");
            Directory.CreateDirectory(root);
            return Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar);
        }

        private static string PathOf(string id)
        {
            if (id == "root")
                return Root;
            byte[] bytes = Enumerable.Range(0, id.Length / 2).Select(i => Convert.ToByte(id.Substring(i * 2, 2), 16)).ToArray();
            return Path.Combine(Root, Encoding.UTF8.GetString(bytes).Replace('/', Path.DirectorySeparatorChar));
        }

        private static string IdOf(string path)
        {
            if (path.Length <= Root.Length)
                return "root";
            return BitConverter.ToString(Encoding.UTF8.GetBytes(path.Substring(Root.Length + 1).Replace(Path.DirectorySeparatorChar, '/'))).Replace("-", "");
        }

        private static Data.File Describe(string path)
        {
            FileSystemInfo info = Directory.Exists(path) ? (FileSystemInfo)new DirectoryInfo(path) : new FileInfo(path);
            if (!info.Exists)
                throw new FileNotFoundException("File not found: " + IdOf(path), path);
            bool isFolder = info is DirectoryInfo;
            string id = IdOf(info.FullName);
            return new Data.File
            {
                Id = id,
                Title = info.Name,
                MimeType = isFolder ? FolderMimeType : "application/octet-stream",
                FileExtension = isFolder ? null : info.Extension.TrimStart('.'),
                FileSize = isFolder ? (long?)null : ((FileInfo)info).Length,
                CreatedDate = info.CreationTime,
                ModifiedDate = info.LastWriteTime,
                Parents = id == "root" ? new List<Data.ParentReference>() : new List<Data.ParentReference> { new Data.ParentReference { Id = IdOf(Path.GetDirectoryName(info.FullName)) } }
            };
        }

        /// <summary>Renames the item to title (when given) and moves it into newParent (when given).</summary>
        private static Data.File Move(string fileId, string title, string newParent)
        {
            string source = PathOf(fileId);
            bool isFolder = Describe(source).MimeType == FolderMimeType;
            string target = Path.Combine(newParent == null ? Path.GetDirectoryName(source) : PathOf(newParent), string.IsNullOrEmpty(title) ? Path.GetFileName(source) : title);
            if (target != source)
            {
                if (isFolder)
                    Directory.Move(source, target);
                else
                    System.IO.File.Move(source, target);
            }
            return Describe(target);
        }
    }
}
