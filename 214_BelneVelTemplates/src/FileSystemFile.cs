/*
 * Implements IFile directly on System.IO, so FileSystemTarget can run against the real disk or
 * against a substitute IFile.
 */
using System.IO;
using JetBrains.Annotations;

namespace BelneVel.Templates
{
    internal class FileSystemFile : IFile
    {
        #region Public Methods and Operators

        public Stream OpenRead([NotNull] string path)
        {
            return File.OpenRead(path);
        }

        public bool Exists([NotNull] string path)
        {
            return File.Exists(path);
        }

        public bool DirectoryExists([NotNull] string filePath)
        {
            // GetDirectoryName gives null for a root such as "C:\", in which case the path itself
            // is checked as a directory.
            var directory = Path.GetDirectoryName(filePath);
            if (directory == null)
            {
                directory = filePath;
            }
            return Directory.Exists(directory);
        }

        #endregion
    }
}
