/*
 * Abstracts directory operations so callers create, check, delete and list directories and files
 * through an injected object instead of static calls.
 */
using System.IO;
using System.Security.AccessControl;
using BelneVel.CoreUtil.IO;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.Utils
{
    /// <summary>
    /// Interface used for testability and dependency injection of <see cref="System.IO.Directory" />
    /// </summary>
    public interface IDirectory
    {
        IDirectoryInfo CreateDirectory([NotNull] string path);

        bool Exists([CanBeNull] string path);

        void Delete([NotNull] string subDirectory, bool recursive);

        DirectorySecurity GetAccessControl(string path);

        /// <summary>
        /// Delete has one overload with an explicit recursive flag and this one without it.
        /// </summary>
        void Delete(string subDirectory);

        /// <summary>
        /// GetFiles returns arrays, so the full listing exists before the call returns; the
        /// Enumerate methods return sequences instead.
        /// </summary>
        string[] GetFiles(string path);

        string[] GetFiles(string path, string searchPattern, SearchOption searchOption);

        System.Collections.Generic.IEnumerable<string> EnumerateDirectories([NotNull] string path);

        System.Collections.Generic.IEnumerable<string> EnumerateFiles([NotNull] string path, string searchPattern, SearchOption searchOption);

        System.Collections.Generic.IEnumerable<string> EnumerateFiles([NotNull] string path);
    }
}
