namespace BelneVel.CoreUtil.IO
{
    using System;
    using System.IO;
    using System.Threading;

    /// <summary>
    /// Directory operations beyond <see cref="Directory"/>.
    /// </summary>
    public static class DirectoryExtended
    {
        private const int DeleteAttempts = 3;

        /// <summary>
        /// Copies a directory tree; existing target files are overwritten.
        /// </summary>
        public static void Copy(string sourceDirectory, string targetDirectory)
        {
            if (!Directory.Exists(sourceDirectory))
            {
                throw new DirectoryNotFoundException(sourceDirectory);
            }

            Directory.CreateDirectory(targetDirectory);
            foreach (var file in Directory.GetFiles(sourceDirectory))
            {
                var target = Path.Combine(targetDirectory, Path.GetFileName(file));
                if (File.Exists(target))
                {
                    File.SetAttributes(target, FileAttributes.Normal);
                }

                File.Copy(file, target, true);
            }

            foreach (var directory in Directory.GetDirectories(sourceDirectory))
            {
                Copy(directory, Path.Combine(targetDirectory, Path.GetFileName(directory)));
            }
        }

        public static bool DeleteFailSafe(this string path)
        {
            return DeleteFailSafe(path, true);
        }

        /// <summary>
        /// Deletes a directory without throwing: read-only files are made writable and a failing
        /// delete (a file still open elsewhere) is tried again. Returns whether the directory is
        /// gone; a directory that did not exist counts as deleted.
        /// </summary>
        public static bool DeleteFailSafe(this string path, bool recursive)
        {
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                return true;
            }

            for (var attempt = 1; attempt <= DeleteAttempts; attempt++)
            {
                try
                {
                    if (recursive)
                    {
                        foreach (var file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                        {
                            File.SetAttributes(file, FileAttributes.Normal);
                        }
                    }

                    Directory.Delete(path, recursive);
                    return true;
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }

                if (!Directory.Exists(path))
                {
                    return true;
                }

                Thread.Sleep(50 * attempt);
            }

            return !Directory.Exists(path);
        }

        public static string GetDirectoryName(this string path)
        {
            return Path.GetDirectoryName(path?.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
        }

        /// <summary>
        /// Moves a directory; across volumes (where <see cref="Directory.Move"/> fails) it is copied
        /// and the source deleted.
        /// </summary>
        public static void Move(string sourceDirectory, string targetDirectory)
        {
            if (string.Equals(Path.GetPathRoot(Path.GetFullPath(sourceDirectory)), Path.GetPathRoot(Path.GetFullPath(targetDirectory)), StringComparison.OrdinalIgnoreCase))
            {
                Directory.Move(sourceDirectory, targetDirectory);
                return;
            }

            Copy(sourceDirectory, targetDirectory);
            DeleteFailSafe(sourceDirectory, true);
        }
    }
}
