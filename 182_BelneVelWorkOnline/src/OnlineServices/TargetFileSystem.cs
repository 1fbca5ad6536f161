/*
 * Holds an in-memory snapshot of a connection target's directories and files, limited to what the
 * repository filters accept. Initialize must run first: it checks that the target is available,
 * lists its directories, keeps those that pass any filter, then lists the files of each kept
 * directory and keeps those that pass any filter. Both tables are keyed by the lower-invariant
 * path, so every lookup ignores case. Initialize returns the same instance, so construction and
 * loading can be chained.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.OnlineServices
{
    public class TargetFileSystem
    {
        private readonly IList<IRepositoryFilter> filters;
        /// <summary>
        /// Keys are always lower-invariant paths; the values keep the target's original casing.
        /// </summary>
        private readonly Dictionary<string, TargetDirectoryInfo> directories = new Dictionary<string, TargetDirectoryInfo>();
        private readonly Dictionary<string, TargetFileInfo> files = new Dictionary<string, TargetFileInfo>();
        private readonly IConnectionTarget target;

        public TargetFileSystem(IConnectionTarget target, IList<IRepositoryFilter> filters)
        {
            this.target = target;
            this.filters = filters;
        }

        public bool DirectoryExists(TargetDirectoryInfo directory)
        {
            return DirectoryExists(directory.Path);
        }

        public bool DirectoryExists(string path)
        {
            // Lowercasing the query matches the stored keys, so "C:\Docs" and "c:\docs" find the
            // same entry.
            return directories.ContainsKey(path.ToLowerInvariant());
        }

        public bool FileExists(TargetFileInfo file)
        {
            return FileExists(file.Path);
        }

        public bool FileExists(string path)
        {
            return files.ContainsKey(path.ToLowerInvariant());
        }

        public IEnumerable<TargetDirectoryInfo> GetDirectories()
        {
            return directories.Values;
        }

        public TargetFileInfo GetFile(string path)
        {
            TargetFileInfo value;
            // Returns null when the path is not in the snapshot, which OutOfSyncLogic treats as
            // the file being missing on the target.
            files.TryGetValue(path.ToLowerInvariant(), out value);
            return value;
        }

        public IEnumerable<TargetFileInfo> GetFiles()
        {
            return files.Values;
        }

        /// <summary>
        /// Dictionary.Add throws on a key already present, so a second Initialize on the same
        /// instance, or two target paths that differ only in case, raise an exception.
        /// </summary>
        public TargetFileSystem Initialize()
        {
            target.CheckAvailability();
            var paths = GetValidDirectories(target.GetDirectories(true));
            foreach (var path in paths)
            {
                var directory = new TargetDirectoryInfo(path);
                directories.Add(path.ToLowerInvariant(), directory);

                // The trailing backslash marks the path as a directory in the request, and only
                // file infos are kept from the result.
                var targetFileInfos = target.GetInfos(new[] { EnsureBackSlash(path) }, false).OfType<TargetFileInfo>();

                var targetFiles = GetValidFiles(targetFileInfos);
                foreach (var targetFileInfo in targetFiles)
                {
                    // Stores a new TargetFileInfo carrying just the path and both checksums.
                    var file = new TargetFileInfo(targetFileInfo.Path, targetFileInfo.Checksum, targetFileInfo.SimpleChecksum);
                    files.Add(targetFileInfo.Path.ToLowerInvariant(), file);
                }
            }
            return this;
        }

        /// <summary>
        /// Drops only the directory entry; files beneath it stay in the file table.
        /// </summary>
        public void RemoveDirectory(TargetDirectoryInfo directory)
        {
            directories.Remove(directory.Path.ToLowerInvariant());
        }

        /// <summary>
        /// "C:\a" becomes "C:\a\", and "C:\a\" is returned unchanged.
        /// </summary>
        private static string EnsureBackSlash(string path)
        {
            if (path.EndsWith("\\"))
            {
                return path;
            }
            return string.Format("{0}\\", path);
        }

        /// <summary>
        /// A path is valid if any filter keeps it: filters keeping {a} and {a, b} give {a, b}, with
        /// duplicates removed by Union. An empty filter list yields no directories.
        /// </summary>
        private IEnumerable<string> GetValidDirectories(IList<string> paths)
        {
            IEnumerable<string> validPaths = new List<string>();
            foreach (var repositoryFilter in filters)
            {
                validPaths = validPaths.Union(repositoryFilter.FilterDirectories(paths, p => p));
            }
            return validPaths;
        }

        private IEnumerable<TargetFileInfo> GetValidFiles(IEnumerable<TargetFileInfo> targetFileInfos)
        {
            IEnumerable<TargetFileInfo> validTargetFileInfos = new List<TargetFileInfo>();
            // Materialized once so that each filter reads the same list instead of enumerating the
            // target's result again.
            var paths = targetFileInfos.ToList();
            foreach (var repositoryFilter in filters)
            {
                validTargetFileInfos = validTargetFileInfos.Union(repositoryFilter.FilterFiles(paths, f => f.Path));
            }
            return validTargetFileInfos;
        }
    }
}
