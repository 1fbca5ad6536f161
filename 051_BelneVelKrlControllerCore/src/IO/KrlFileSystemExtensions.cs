/*
 * Helpers over the controller file-system abstractions: recursive listing of files and
 * directories, a SHA-1 hex digest of a file, and export to or import from a zip archive. SaveAsZip
 * writes one entry per directory, then one entry per file with its bytes. Entry paths have a
 * leading KRC:/ or KRC/ root removed. LoadFromZip first checks that every entry name is a relative
 * path, only then clears the file system, and recreates each directory and file from the entries.
 * Both zip methods dispose the stream they are given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace BelneVel.KrlController.Core.IO
{
    public static class KrlFileSystemExtensions
    {
        /// <summary>
        /// Yields the directory's own files first, then recurses into each subdirectory, so the
        /// listing is depth-first. Because this is an iterator, the null check throws when
        /// enumeration begins, not at the call.
        /// </summary>
        public static IEnumerable<IKrlFileInfo> GetAllFiles(this IKrlDirectoryInfo directoryInfo)
        {
            if (directoryInfo == null)
            {
                throw new ArgumentNullException(nameof(directoryInfo));
            }

            foreach (IKrlFileInfo file in directoryInfo.GetFiles())
            {
                yield return file;
            }
            foreach (IKrlDirectoryInfo dir in directoryInfo.GetDirectories())
            {
                foreach (IKrlFileInfo file in GetAllFiles(dir))
                {
                    yield return file;
                }
            }
        }

        /// <summary>
        /// Pre-order walk: each subdirectory is yielded before its descendants, and the starting
        /// directory itself is never yielded. As in GetAllFiles, the null check is deferred until
        /// enumeration.
        /// </summary>
        public static IEnumerable<IKrlDirectoryInfo> GetAllDirectories(this IKrlDirectoryInfo directoryInfo)
        {
            if (directoryInfo == null)
            {
                throw new ArgumentNullException(nameof(directoryInfo));
            }

            foreach (IKrlDirectoryInfo subDir in directoryInfo.GetDirectories())
            {
                yield return subDir;
                foreach (IKrlDirectoryInfo dir in GetAllDirectories(subDir))
                {
                    yield return dir;
                }
            }
        }

        public static string GetSha1(this IKrlFileInfo file)
        {
            if (file == null)
            {
                throw new ArgumentNullException(nameof(file));
            }

            // The hash covers the whole stream returned by OpenRead. Both the hasher and the
            // stream are disposed when the block exits.
            using (SHA1Managed sha1 = new SHA1Managed())
            using (Stream stream = file.OpenRead())
            {
                byte[] hash = sha1.ComputeHash(stream);

                // Each byte becomes two lower-case hex digits, so a 20-byte SHA-1 hash gives a
                // 40-character string. The builder is sized to that length up front.
                var sb = new StringBuilder(hash.Length * 2);
                foreach (byte t in hash)
                {
                    sb.Append(t.ToString("x2"));
                }

                return sb.ToString();
            }
        }

        public static void SaveAsZip(this IKrlFileSystem fileSystem, Stream targetStream)
        {
            // leaveOpen is false, so disposing the archive also disposes targetStream.
            using (ZipArchive zipArchive = new ZipArchive(targetStream, ZipArchiveMode.Create, leaveOpen: false))
            {
                // Directory entries go in first, with names ending in '/'. This lets empty
                // directories survive a round trip through LoadFromZip.
                foreach (IKrlDirectoryInfo dir in fileSystem.GetAllDirectories())
                {
                    zipArchive.CreateEntry(GetZipFilePath(dir));
                }
                foreach (IKrlFileInfo file in fileSystem.GetAllFiles())
                {
                    // Each file's bytes are copied into its entry stream. That stream is closed
                    // before the next entry is created.
                    ZipArchiveEntry entry = zipArchive.CreateEntry(GetZipFilePath(file));
                    using (Stream sourceFile = file.OpenRead())
                    {
                        using (Stream dest = entry.Open())
                        {
                            sourceFile.CopyTo(dest);
                        }
                    }
                }
            }
        }

        public static void LoadFromZip(this IKrlFileSystem fileSystem, Stream sourceStream)
        {
            if (fileSystem == null)
            {
                throw new ArgumentNullException(nameof(fileSystem));
            }

            // The archive is opened in read mode, and leaveOpen false means sourceStream is
            // disposed together with the archive.
            using (ZipArchive zipArchive = new ZipArchive(sourceStream, ZipArchiveMode.Read, leaveOpen: false))
            {
                // Every entry name is checked before anything is deleted. An archive with any
                // absolute, drive-qualified or '..' name throws InvalidDataException and leaves
                // the file system as it was.
                foreach (ZipArchiveEntry entry in zipArchive.Entries)
                {
                    if (!IsRelativeEntryPath(entry.FullName))
                    {
                        throw new InvalidDataException($"The archive entry '{entry.FullName}' does not denote a relative path.");
                    }
                }

                // Runs only after validation. Existing content is removed so the result mirrors
                // the archive instead of merging with it.
                fileSystem.Delete(); // Delete everything on the file system

                foreach (ZipArchiveEntry entry in zipArchive.Entries) // .zip directory entries ends with /
                {
                    if (entry.FullName.EndsWith("/"))
                    {
                        // A directory entry creates the directory only if the Exists check finds
                        // it missing.
                        IKrlDirectoryInfo dir = fileSystem.GetDirectory(entry.FullName);
                        if (!dir.Exists)
                        {
                            dir.Create();
                        }
                    }
                    else
                    {
                        // For a file entry the parent directory is created first, because the
                        // archive may hold no entry for it. For example, 'R1/a.src' may appear
                        // without an 'R1/' entry.
                        IKrlFileInfo file = fileSystem.GetFile(entry.FullName);
                        IKrlDirectoryInfo dir = fileSystem.GetDirectory(file.Parent);
                        if (!dir.Exists)
                        {
                            dir.Create();
                        }

                        // The entry's bytes are copied into the stream from OpenWrite. Both
                        // streams are closed before the next entry is processed.
                        using (Stream sourceFile = entry.Open())
                        using (Stream dest = file.OpenWrite())
                        {
                            sourceFile.CopyTo(dest);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Accepts only names that stay below the archive root. 'R1/a.src' passes. '', '/x' and
        /// '\x' fail the first check. 'C:/x' fails because its first segment holds a colon.
        /// 'R1/../x' fails on its '..' segment. A segment such as 'a..b' is not '..' and passes.
        /// </summary>
        private static bool IsRelativeEntryPath(string entryName)
        {
            if (string.IsNullOrEmpty(entryName) || entryName[0] == '/' || entryName[0] == '\\')
            {
                return false;
            }

            string[] segments = entryName.Split('/', '\\');
            if (segments[0].Contains(":"))
            {
                return false;
            }

            foreach (string segment in segments)
            {
                if (segment == "..")
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Turns a directory path into a zip directory name: the KRC:/ or KRC/ prefix is cut off,
        /// slashes and backslashes at both ends are trimmed, and one '/' is appended. For example,
        /// 'KRC:/R1/Program/' becomes 'R1/Program/'.
        /// </summary>
        static string GetZipFilePath(IKrlDirectoryInfo dir)
        {
            if (dir.FullPath.StartsWith("KRC:/"))
            {
                return dir.FullPath.Substring(5).Trim('/', '\\') + "/";
            }
            if (dir.FullPath.StartsWith("KRC/"))
            {
                return dir.FullPath.Substring(4).Trim('/', '\\') + "/";
            }
            return dir.FullPath.Trim('/', '\\') + "/";
        }
        
        /// <summary>
        /// Turns a file path into an entry name by removing only the KRC:/ or KRC/ prefix, so
        /// 'KRC:/R1/a.src' becomes 'R1/a.src'. Other paths only lose leading slashes or
        /// backslashes. No trailing '/' is added, and that is how LoadFromZip tells files from
        /// directories.
        /// </summary>
        static string GetZipFilePath(IKrlFileInfo file)
        {
            if (file.FullPath.StartsWith("KRC:/"))
            {
                return file.FullPath.Substring(5);
            }
            if (file.FullPath.StartsWith("KRC/"))
            {
                return file.FullPath.Substring(4);
            }
            return file.FullPath.TrimStart('/', '\\');
        }
    }
}
