/*
 * In-memory file system that keeps every file and directory as a normalized absolute path in one
 * flat list. It tells files from directories only by whether the last path segment contains a dot.
 * File text lives in a separate dictionary keyed by the same paths, and files without stored text
 * read back generated text. After a change, the mutating methods raise Created, Deleted, Renamed
 * or Changed per affected entry and then TransactionFinished once, which VirtualFileSystemWatcher
 * forwards. Lookups are case-sensitive string comparisons, so paths go through Normalize first.
 */
namespace BelneVel.WorkOnline.VirtualRepository
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    using BelneVel.WorkOnline.FileOperationsUtil;
    using BelneVel.WorkOnline.Repository;

    public class VirtualFileSystem : IFileSystemOperations
    {
        /// <summary>
        /// Holds text only for files created with content, moved with it, or passed through
        /// ModifyFile; a missing key makes FileOpenRead generate text.
        /// </summary>
        private readonly Dictionary<string, string> fileContents = new Dictionary<string, string>();

        /// <summary>
        /// Flat list of both files and directories, including drive roots such as C:\ that
        /// CreateDirectory adds.
        /// </summary>
        private readonly List<string> fileSystemEntries = new List<string>();

        public event EventHandler<FileSystemEventArgs> Changed;

        public event EventHandler<FileSystemEventArgs> Created;

        public event EventHandler<FileSystemEventArgs> Deleted;

        public event EventHandler<RenamedEventArgs> Renamed;

        public event EventHandler TransactionFinished;

        public void DirectoryDelete(string path, bool recursive)
        {
            string normalizedPath = Normalize(path);
            // Without recursive, the folder itself and only the entries that are files and sit at
            // the same backslash depth as the path are selected.
            Predicate<string> condition = s => s == normalizedPath || (IsSameOrBelow(s, normalizedPath) && IsSameLevel(s, normalizedPath) && IsVirtualFile(s));
            if (recursive)
            {
                condition = s => IsSameOrBelow(s, normalizedPath);
            }

            // For C:\a without recursion, C:\a and C:\a\f.txt are picked, but C:\a\sub and
            // everything inside it stay in the list.
            var foundDirectories = this.fileSystemEntries.FindAll(condition);

            // Longest paths first, so entries inside a folder are removed and reported before the
            // folder itself.
            foreach (string directory in foundDirectories.OrderByDescending(item => item.Length))
            {
                this.fileSystemEntries.Remove(directory);
                this.fileContents.Remove(directory);

                this.OnDeleted(new FileSystemEventArgs(WatcherChangeTypes.Deleted, GetDirectoryPath(directory), GetName(directory)));
            }

            this.OnTransactionFinished();
        }

        public bool DirectoryExists(string path)
        {
            string normalizedPath = Normalize(path);

            // Dotted names count as files, so they are never reported as directories even if they
            // are listed.
            if (IsVirtualFile(path))
            {
                return false;
            }

            return this.fileSystemEntries.Contains(normalizedPath);
        }

        public void DirectoryMove(string source, string destination)
        {
            string normalizedSource = Normalize(source);
            string normalizedDestination = Normalize(destination);

            // The source folder and everything below it, deepest first; FindAll has already copied
            // the matches, so this sequence can be enumerated again after the removals.
            var filesMarkedForDelete = this.fileSystemEntries.FindAll(f => IsSameOrBelow(f, normalizedSource)).OrderByDescending(FileOperation.GetPathLevel);

            foreach (string file in filesMarkedForDelete)
            {
                this.fileSystemEntries.Remove(file);
            }

            var addedEntires = new List<string>();
            foreach (string file in filesMarkedForDelete)
            {
                // Moving C:\a to C:\b, the entry C:\a\x\y.txt gives sub-path x\y.txt and lands at
                // C:\b\x\y.txt; the source itself gives an empty sub-path and maps to C:\b.
                string subPath = file.Substring(normalizedSource.Length).Trim('\\');

                string workPath = CombinePath(normalizedDestination, subPath);

                // An entry already present at the target is kept unchanged and the moved entry's
                // stored text is dropped, so moving into an existing tree merges into it.
                if (!this.FileSystemEntryExists(workPath))
                {
                    this.fileSystemEntries.Add(workPath);
                    addedEntires.Add(workPath);
                    this.MoveContent(file, workPath);
                }
                else
                {
                    this.fileContents.Remove(file);
                }
            }

            string sourceLocation = GetParentDirectory(normalizedSource);
            string targetLocation = GetParentDirectory(normalizedDestination);

            // A change of parent is reported as Deleted for every old entry, then Created for
            // every new one; staying in the same parent gives one Renamed for the folder alone.
            if (sourceLocation != targetLocation)
            {
                foreach (string file in filesMarkedForDelete)
                {
                    OnDeleted(new FileSystemEventArgs(WatcherChangeTypes.Deleted, GetDirectoryPath(file), GetName(file)));
                }

                foreach (string file in addedEntires.OrderBy(FileOperation.GetPathLevel))
                {
                    OnCreated(new FileSystemEventArgs(WatcherChangeTypes.Created, GetDirectoryPath(file), GetName(file)));
                }
            }
            else
            {
                this.OnRenamed(new RenamedEventArgs(WatcherChangeTypes.Renamed, this.GetDirectoryPath(destination), this.GetName(destination), this.GetName(source)));
            }

            this.OnTransactionFinished();
        }

        public Stream FileCreate(string path)
        {
            return this.FileCreate(path, null);
        }

        public Stream FileCreate(string path, string content)
        {
            string normalizedPath = Normalize(path);

            ValidateIsVirtualFile(normalizedPath);

            // The parent must already be a directory entry; missing parents are not created here.
            if (!this.DirectoryExists(GetParentDirectory(path)))
            {
                throw new DirectoryNotFoundException("Path not found.");
            }

            // For an existing file nothing is stored and no event is raised; its text is not
            // replaced by content.
            if (!this.FileExists(normalizedPath))
            {  
                this.fileSystemEntries.Add(Normalize(path));

                if (content != null)
                {
                    this.fileContents[normalizedPath] = content;
                }

                this.OnCreated(new FileSystemEventArgs(WatcherChangeTypes.Created, this.GetDirectoryPath(path), this.GetName(path)));
                this.OnTransactionFinished();
            }

            // The returned stream is a fresh copy of content, or empty, and is not linked to
            // fileContents, so writes to it are not kept.
            if (content != null)
            {
                return new MemoryStream(Encoding.UTF8.GetBytes(content));
            }

            return new MemoryStream();
        }

        public void FileDelete(string path)
        {
            ValidateIsVirtualFile(path);

            string normalizedPath = Normalize(path);
            // The entry is not checked first, so Deleted and TransactionFinished are raised even
            // for a path that was never present.
            this.fileSystemEntries.Remove(normalizedPath);

            if (this.fileContents.ContainsKey(normalizedPath))
            {
                this.fileContents.Remove(normalizedPath);
            }

            this.OnDeleted(new FileSystemEventArgs(WatcherChangeTypes.Deleted, this.GetDirectoryPath(path), this.GetName(path)));
            this.OnTransactionFinished();
        }

        public bool FileExists(string path)
        {
            if (!IsVirtualFile(path))
            {
                return false;
            }

            return this.fileSystemEntries.Any(entry => entry == Normalize(path));
        }

        public void FileMove(string source, string destination)
        {
            if (!this.fileSystemEntries.Contains(source))
            {
                throw new FileNotFoundException("File not found.");
            }

            string normalizedSource = Normalize(source);
            string normalizedDestination = Normalize(destination);

            // Same parent with a new name counts as a rename and raises one Renamed event; every
            // other move raises Deleted and then Created.
            if (GetParentDirectory(normalizedSource) == GetParentDirectory(normalizedDestination) &&
                GetName(normalizedSource) != GetName(normalizedDestination))
            {
                this.fileSystemEntries.Remove(normalizedSource);
                this.fileSystemEntries.Add(normalizedDestination);
                this.MoveContent(normalizedSource, normalizedDestination);

                this.OnRenamed(new RenamedEventArgs(WatcherChangeTypes.Renamed, this.GetDirectoryPath(normalizedDestination), this.GetName(normalizedDestination), this.GetName(normalizedSource)));
                this.OnTransactionFinished();
            }
            else
            {
                string destinationPath = normalizedDestination;
                // A destination without a dot is taken as a folder and gets the source file name
                // appended: C:\a\x.txt moved to C:\b becomes C:\b\x.txt.
                if (!IsVirtualFile(normalizedDestination))
                {
                    destinationPath = CombinePath(normalizedDestination, this.GetName(source));
                }

                // Moving a file onto itself is allowed; any other existing target throws
                // IOException before anything changes.
                if (destinationPath != normalizedSource && this.FileSystemEntryExists(destinationPath))
                {
                    throw new IOException("File already exists.");
                }

                this.fileSystemEntries.Remove(normalizedSource);
                this.OnDeleted(new FileSystemEventArgs(WatcherChangeTypes.Deleted, this.GetDirectoryPath(normalizedSource), this.GetName(normalizedSource)));

                this.fileSystemEntries.Add(destinationPath);
                this.MoveContent(normalizedSource, destinationPath);

                this.OnCreated(new FileSystemEventArgs(WatcherChangeTypes.Created, this.GetDirectoryPath(destinationPath), this.GetName(destinationPath)));
                this.OnTransactionFinished();
            }
        }

        public Stream FileOpenRead(string path)
        {
            ValidateIsVirtualFile(path);

            string normalizedPath = Normalize(path);

            if (this.fileContents.ContainsKey(normalizedPath))
            {
                return new MemoryStream(Encoding.UTF8.GetBytes(this.fileContents[normalizedPath]));
            }

            // Files without stored text read back "This is the content of: " followed by their
            // normalized path.
            return CreateMemoryStream(normalizedPath);
        }

        public Stream FileOpenWrite(string path)
        {
            ValidateIsVirtualFile(path);

            // Returns a detached empty stream; nothing written to it reaches fileContents.
            return new MemoryStream();
        }

        public IEnumerable<string> GetDirectories(string path, bool recursive = false)
        {
            string normalizedPath = Normalize(path);

            var directories = this.fileSystemEntries.Where(s => IsSameOrBelow(s, normalizedPath) && !IsVirtualFile(s) && s != normalizedPath);
            if (!recursive)
            {
                // Without recursion only direct children remain, one FileOperation.GetPathLevel
                // deeper than the parent; results come back shallowest first.
                directories = directories.Where(s => FileOperation.GetPathLevel(s) == FileOperation.GetPathLevel(normalizedPath) + 1);
            }

            return directories.OrderBy(FileOperation.GetPathLevel);
        }

        public IEnumerable<string> GetAccessibleDirectories(string path, bool recursive = false)
        {
            return this.GetDirectories(path, recursive);
        }

        public IEnumerable<string> GetFiles(string path, bool recursive = false)
        {
            string normalizedPath = Normalize(path);

            // These are files: dotted entries at or below the path.
            var directories = this.fileSystemEntries.Where(s => IsSameOrBelow(s, normalizedPath) && IsVirtualFile(s));
            if (!recursive)
            {
                directories = directories.Where(s => FileOperation.GetPathLevel(s) == FileOperation.GetPathLevel(normalizedPath) + 1);
            }

            return directories.OrderBy(FileOperation.GetPathLevel);
        }

        public IEnumerable<string> GetAccessibleFiles(string path, bool recursive = false)
        {
            return this.GetFiles(path, recursive);
        }

        public bool IsAccessible(string fullPath)
        {
            // Every path counts as accessible, so the Accessible listings equal the plain ones.
            return true;
        }

        public bool IsDirectoryEmpty(string fullPath)
        {
            return !this.GetAccessibleFiles(fullPath, true).Any() && !this.GetAccessibleDirectories(fullPath, true).Any();
        }

        public void CreateDirectory(string path)
        {
            if (this.DirectoryExists(path))
            {
                return;
            }

            // C:\a\b splits into C:, a and b; the prefixes C:\, C:\a and C:\a\b are each added if
            // missing, so absent ancestors get created too.
            var directories = Normalize(path).Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);

            string itemPath = string.Empty;

            List<string> createdDirectories = new List<string>();
            foreach (string directory in directories)
            {
                string workPath = Normalize(CombinePath(itemPath, directory));

                if (!this.DirectoryExists(workPath))
                {
                    this.fileSystemEntries.Add(workPath);
                    createdDirectories.Add(workPath);
                }

                itemPath = workPath;
            }

            foreach (string createdDirectory in createdDirectories)
            {
                // Drive roots such as C:\ have no parent name, so they are stored but get no
                // Created event.
                if (Path.GetDirectoryName(createdDirectory) != null)
                {
                    this.OnCreated(new FileSystemEventArgs(WatcherChangeTypes.Created, this.GetDirectoryPath(createdDirectory), this.GetName(createdDirectory)));
                }
            }

            this.OnTransactionFinished();
        }

        public static string Normalize(string path)
        {
            // Trailing backslashes are trimmed, a bare drive such as C: becomes C:\, and unrooted
            // paths are expanded against the current directory; other results have no trailing
            // backslash.
            string normalizedPath = path.TrimEnd('\\');

            if (normalizedPath.Length == 2 && normalizedPath[1] == ':')
            {
                return normalizedPath + "\\";
            }

            if (!Path.IsPathRooted(path))
            {
                normalizedPath = Path.GetFullPath(normalizedPath);
            }

            return normalizedPath.TrimEnd('\\');
        }

        public void ModifyFile(string path)
        {
            ValidateIsVirtualFile(path);
            string normalizedPath = Normalize(path);
            string content;
            if (this.fileContents.TryGetValue(normalizedPath, out content))
            {
                // Each call appends a timestamped marker, so the text differs after every
                // modification; the entry itself is not checked, so any dotted path gets text and
                // a Changed event.
                content = content + "*** modified: " + DateTime.Now.ToString("T");
            }
            else
            {
                content = "*** modified: " + DateTime.Now.ToString("T");
            }

            this.fileContents[normalizedPath] = content;

            this.OnChanged(new FileSystemEventArgs(WatcherChangeTypes.Changed, this.GetDirectoryPath(path), this.GetName(path)));
            this.OnTransactionFinished();
        }

        protected virtual void OnChanged(FileSystemEventArgs e)
        {
            this.Changed?.Invoke(this, e);
        }

        protected virtual void OnCreated(FileSystemEventArgs e)
        {
            this.Created?.Invoke(this, e);
        }

        protected virtual void OnDeleted(FileSystemEventArgs e)
        {
            this.Deleted?.Invoke(this, e);
        }

        protected virtual void OnRenamed(RenamedEventArgs e)
        {
            this.Renamed?.Invoke(this, e);
        }

        protected virtual void OnTransactionFinished()
        {
            this.TransactionFinished?.Invoke(this, EventArgs.Empty);
        }

        private static string AddTrailingBackslash(string path)
        {
            // Directories get exactly one trailing backslash and dotted names none, which lets
            // IsSameLevel compare backslash counts of files and folders directly.
            var directoryPath = path.TrimEnd('\\');

            if (!IsVirtualFile(path))
            {
                return directoryPath + "\\";
            }

            return directoryPath;
        }

        private static string CombinePath(string first, string second)
        {
            // An empty second part occurs when DirectoryMove maps the source folder itself onto
            // the destination.
            if (second == string.Empty)
            {
                return Normalize(first);
            }

            return Normalize(Path.Combine(AddTrailingBackslash(first), AddTrailingBackslash(second)));
        }

        private static Stream CreateMemoryStream(string path)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes("This is the content of: " + path));
        }

        private static string GetParentDirectory(string normalizedDestination)
        {
            return Path.GetDirectoryName(normalizedDestination.TrimEnd('\\'));
        }

        private static bool IsSameOrBelow(string entry, string normalizedPath)
        {
            // The appended backslash keeps siblings apart: C:\ab is not below C:\a, while C:\a\b
            // is.
            return entry == normalizedPath || entry.StartsWith(normalizedPath.TrimEnd('\\') + "\\");
        }

        private void MoveContent(string oldPath, string newPath)
        {
            string content;
            // Text moves only when some is stored; otherwise the new path also falls back to
            // generated text.
            if (this.fileContents.TryGetValue(oldPath, out content))
            {
                this.fileContents.Remove(oldPath);
                this.fileContents[newPath] = content;
            }
        }

        private static bool IsSameLevel(string pathOne, string pathTwo)
        {
            var newPathOne = AddTrailingBackslash(pathOne);
            var newPathTwo = AddTrailingBackslash(pathTwo);

            return newPathOne.Count(c => c == '\\') == newPathTwo.Count(c => c == '\\');
        }

        private static bool IsVirtualFile(string path)
        {
            string filename = Path.GetFileName(path);
            // Any dot in the last segment makes an entry a file, so a folder named v1.0 is treated
            // as a file.
            return !string.IsNullOrEmpty(filename) && filename.Contains(".");
        }

        private static void ValidateIsVirtualFile(string path)
        {
            if (!IsVirtualFile(path))
            {
                throw new ArgumentException("A file has to contain a dot.");
            }
        }

        private bool FileSystemEntryExists(string path)
        {
            string normalizedPath = Normalize(path);
            return this.fileSystemEntries.Contains(normalizedPath);
        }

        private string GetDirectoryPath(string fileSystemItem)
        {
            // The trailing backslash is trimmed so GetDirectoryName returns the parent rather than
            // the path itself.
            return Path.GetDirectoryName(fileSystemItem.TrimEnd('\\'));
        }

        private string GetName(string fileSystemItem)
        {
            return Path.GetFileName(fileSystemItem);
        }
    }
}
