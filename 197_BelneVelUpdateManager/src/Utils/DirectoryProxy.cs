/*
 * Implements the IDirectory abstraction by forwarding each call to the static System.IO.Directory
 * methods, so callers depend on the interface rather than on the static class. CreateDirectory
 * wraps the returned DirectoryInfo in a DirectoryInfoProxy. Most members reject a null path with
 * ArgumentNullException before forwarding. Exists and both GetFiles overloads pass null straight
 * through: Directory.Exists then returns false, and GetFiles throws its own ArgumentNullException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using JetBrains.Annotations;
using BelneVel.CoreUtil.IO;
using IDirectoryInfo = BelneVel.CoreUtil.IO.IDirectoryInfo;

namespace BelneVel.UpdateManager.Utils
{
    [UsedImplicitly]
    public class DirectoryProxy : IDirectory
    {
        /// <summary>
        /// Directory.CreateDirectory also succeeds when the directory already exists and returns
        /// its info; wrapping the result produces the project's IDirectoryInfo type.
        /// </summary>
        public IDirectoryInfo CreateDirectory(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            return new DirectoryInfoProxy(Directory.CreateDirectory(path));
        }

        /// <summary>
        /// Non-recursive delete: Directory.Delete throws IOException if the directory still
        /// contains files or subdirectories.
        /// </summary>
        public void Delete([NotNull] string subDirectory)
        {
            if (subDirectory == null)
            {
                throw new ArgumentNullException(nameof(subDirectory));
            }
            Directory.Delete(subDirectory);
        }

        /// <summary>
        /// With recursive set to true, all contents are removed together with the directory.
        /// </summary>
        public void Delete(string subDirectory, bool recursive)
        {
            if (subDirectory == null)
            {
                throw new ArgumentNullException(nameof(subDirectory));
            }

            Directory.Delete(subDirectory, recursive);
        }

        public IEnumerable<string> EnumerateDirectories(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            return Directory.EnumerateDirectories(path);
        }

        public bool Exists(string path)
        {
            return Directory.Exists(path);
        }

        public string[] GetFiles(string path)
        {
            return Directory.GetFiles(path);
        }

        /// <summary>
        /// SearchOption.AllDirectories extends the pattern match into every subdirectory, while
        /// TopDirectoryOnly searches just the given folder.
        /// </summary>
        public string[] GetFiles(string path, string searchPattern, SearchOption searchOption)
        {
            return Directory.GetFiles(path, searchPattern, searchOption);
        }

        public IEnumerable<string> EnumerateFiles(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            // Unlike GetFiles, the enumerate methods yield names as they are found instead of
            // building the full array first.
            return Directory.EnumerateFiles(path);
        }

        public IEnumerable<string> EnumerateFiles(string path, string searchPattern, SearchOption searchOption)
        {
            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            return Directory.EnumerateFiles(path, searchPattern, searchOption);
        }

        public DirectorySecurity GetAccessControl(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            return Directory.GetAccessControl(path);
        }
    }
}
