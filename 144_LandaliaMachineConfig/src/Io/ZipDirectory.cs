/*
 * Presents a read-only zip archive as a tree of IDirectoryInfo and IFileInfo objects. The archive
 * is opened lazily, and the first call to GetDirectories, GetFiles, GetDirectory or GetFile builds
 * the tree under a lock: case-insensitive maps of top-level folders and root files, with
 * ZipEntryDirectory nodes holding their own subfolder and file maps. ZipEntryDirectory sends its
 * lookups back here with the full segment list from the archive root. Names not in the tree yield
 * placeholder folders or files whose Exists is false, never null. Disposing closes the archive if
 * it was opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Landalia.MachineConfig.Io
{
    /// <summary>
    /// IDirectoryInfo for a zip archive.
    /// </summary>
    public class ZipDirectory : IDirectoryInfo, IDisposable
    {
        /// <summary>
        /// Created on the first Value access inside EnsureInitialized. The archive owns the stream
        /// because leaveOpen is false, so disposing the archive also closes the stream.
        /// </summary>
        private readonly Lazy<ZipArchive> zipArchive;
        private readonly object initLock;
        /// <summary>
        /// Set only at the end of EnsureInitialized, under initLock, so a throw while reading
        /// entries leaves it false and the next call rebuilds both maps from scratch.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Top-level folders of the archive, keyed by name ignoring case; deeper levels live in
        /// each node's Directories map.
        /// </summary>
        private Dictionary<string, ZipEntryDirectory> directories;
        /// <summary>
        /// Entries whose name contains no '/', that is, files in the archive root.
        /// </summary>
        private Dictionary<string, ZipEntryFile> files;
        private bool disposed;

        /// <summary>
        /// Constructs an archive based on a zip stream.
        /// </summary>
        /// <param name="zipFilePath">Path of the zip file</param>
        public ZipDirectory(string zipFilePath) 
            // The zip archive is also used to select files to open, therefore we keep the archive open instead of opening the
            // zip archive at each access to this IDirectoryInfo.
            : this(() => File.Open(zipFilePath, FileMode.Open, FileAccess.Read, FileShare.Read), zipFilePath)
        {
        }

        /// <summary>
        /// Constructs a zip archive based on a zip stream.
        /// </summary>
        /// <param name="openZipStream">Function to open the zip file.</param>
        /// <param name="fullName"></param>
        public ZipDirectory(Func<Stream> openZipStream, string fullName)
        {
            FullName = fullName;
            // For "C:\data\mada.zip" this gives "mada.zip".
            Name = Path.GetFileName(FullName);
            // We assume that neither an ArgumentNullException nor an IOException is thrown at this point.
            zipArchive = new Lazy<ZipArchive>(() => new ZipArchive(openZipStream(), ZipArchiveMode.Read, false));
            initLock = new object();
        }

        /// <inheritdoc cref="IDisposable.Dispose()"/>
        ~ZipDirectory()
        {
            Dispose(false);
        }

        #region Implementation of IDirectoryInfo

        /// <inheritdoc cref="IDirectoryInfo.FullName"/>
        public string FullName { get; }

        /// <inheritdoc cref="IDirectoryInfo.Name"/>
        public string Name { get; }

        /// <inheritdoc cref="IDirectoryInfo.Exists"/>
        public bool Exists => true;

        /// <inheritdoc cref="IDirectoryInfo.Parent"/>
        public IDirectoryInfo Parent => throw new NotSupportedException();

        /// <inheritdoc cref="IDirectoryInfo.GetDirectories()"/>
        public IEnumerable<IDirectoryInfo> GetDirectories()
        {
            EnsureInitialized();
            return directories.Values;
        }

        /// <inheritdoc cref="IDirectoryInfo.GetFiles()"/>
        public IEnumerable<IFileInfo> GetFiles()
        {
            EnsureInitialized();
            return files.Values;
        }

        /// <inheritdoc cref="IDirectoryInfo.GetDirectory(string)"/>
        public IDirectoryInfo GetDirectory(string name)
        {
            EnsureInitialized();
            // An empty or separator-only name splits to no segments, so this returns null.
            return GetDirectory(SplitPath(name));
        }

        /// <inheritdoc cref="IDirectoryInfo.GetFile(string)"/>
        public IFileInfo GetFile(string name)
        {
            EnsureInitialized();
            var path = SplitPath(name);
            // The last segment is the file name and the rest is its folder path; if name has no
            // segments at all, Last throws InvalidOperationException.
            return GetFile(path.Take(path.Length - 1), path.Last());
        }

        #endregion

        /// <inheritdoc cref="IDisposable.Dispose()"/>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc cref="IDirectoryInfo.ToString()"/>
        public override string ToString()
        {
            return FullName;
        }

        /// <summary>
        /// Disposes this object.
        /// </summary>
        /// <param name="disposing">If this is called by the garbage collector this is false. In all other cases this is true.</param>
        protected virtual void Dispose(bool disposing)
        {
            // IsValueCreated avoids opening the archive just to close it, and the flag keeps a
            // second call from disposing it again.
            if (!disposed && zipArchive.IsValueCreated)
            {
                zipArchive.Value.Dispose();
            }
            disposed = true;
        }

        internal static string[] SplitPath(string path)
        {
            // Accepts both separators and drops empty segments, so "/Config//User/" gives
            // ["Config","User"].
            return path.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        internal ZipEntryDirectory GetDirectory(IEnumerable<string> names)
        {
            ZipEntryDirectory node = null;
            // Walks real nodes while they exist. Once a segment is missing, it makes an unstored
            // placeholder with Exists false, and every later segment becomes a placeholder child.
            // So "Config/Missing/x" returns x under Missing, with a FullName built from the zip
            // name. No segments returns null.
            foreach (string name in names)
            {
                if (node == null)
                {
                    node = directories.TryGetValue(name, out var value) ? value : new ZipEntryDirectory(this, null, name, false);
                }
                else
                {
                    node = node.Exists && node.Directories.TryGetValue(name, out var value) ? value : new ZipEntryDirectory(this, node, name, false);
                }
            }
            return node;
        }

        internal IFileInfo GetFile(IEnumerable<string> path, string name)
        {
            ZipEntryDirectory dir = GetDirectory(path);
            if (dir == null)
            {
                // No folder part means a root-level file, looked up in the root map.
                if (files.TryGetValue(name, out var file))
                {
                    return file;
                }
                // A VirtualFileInfo with no open function reports Exists false and throws
                // FileNotFoundException on OpenRead.
                return new VirtualFileInfo(null, name, FullName + "\\" + name);
            }

            return dir.Exists && dir.Files.TryGetValue(name, out var value) 
                ? value 
                : new VirtualFileInfo(null, name, dir.FullName + "\\" + name);
        }

        private void EnsureInitialized()
        {
            lock (initLock)
            {
                if (initialized)
                {
                    return;
                }
                directories = new Dictionary<string, ZipEntryDirectory>(StringComparer.InvariantCultureIgnoreCase);
                files = new Dictionary<string, ZipEntryFile>(StringComparer.InvariantCultureIgnoreCase);
                // Entry names use '/' as the zip format requires. "a/b/c.txt" splits to
                // ["a","b","c.txt"], creates a and b, and puts c.txt into b's Files. A folder
                // entry "a/b/" ends with an empty segment, so only the folders are created.
                foreach (ZipArchiveEntry zipEntry in zipArchive.Value.Entries)
                {
                    var path = zipEntry.FullName.Split('/');
                    ZipEntryDirectory dir;
                    Dictionary<string, ZipEntryFile> files;
                    if (path.Length == 1)
                    {
                        dir = null;
                        files = this.files;
                    }
                    else
                    {
                        dir = GetOrCreateDirectory(path.Take(path.Length - 1));
                        files = GetOrCreateDirectory(path.Take(path.Length - 1)).Files;
                    }
                    // Zip creates entries for the directories to keep the structure.
                    if (!string.IsNullOrEmpty(path.Last()))
                    {
                        ZipEntryFile file = new ZipEntryFile(this, dir, zipEntry);
                        // Dictionary.Add throws ArgumentException when two entries in one folder
                        // have names equal ignoring case, which aborts initialization.
                        files.Add(file.Name, file);
                    }
                }
                initialized = true;
            }
        }

        /// <summary>
        /// Unlike GetDirectory, this stores each missing level as a real node with Exists true, so
        /// folders appear even when the archive has no explicit entry for them.
        /// </summary>
        private ZipEntryDirectory GetOrCreateDirectory(IEnumerable<string> names)
        {
            ZipEntryDirectory node = null;
            foreach (string name in names)
            {
                if (node == null)
                {
                    if (!directories.TryGetValue(name, out var value))
                    {
                        value = new ZipEntryDirectory(this, null, name, true);
                        directories.Add(name, value);
                    }
                    node = value;
                }
                else
                {
                    if (!node.Directories.TryGetValue(name, out var value))
                    {
                        value = new ZipEntryDirectory(this, node, name, true);
                        node.Directories.Add(name, value);
                    }
                    node = value;
                }
            }
            return node;
        }
    }
}
