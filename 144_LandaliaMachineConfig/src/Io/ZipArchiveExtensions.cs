using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Landalia.MachineConfig.Io
{
    /// <summary>
    /// Extensions for adding entries to a zip archive.
    /// </summary>
    internal static class ZipArchiveExtensions
    {
        /// <summary>
        /// Zip entry names always use '/', whatever the platform separator is.
        /// </summary>
        private const char PathSeparator = '/';

        /// <summary>Creates an archive that contains the files and directories from the specified directory. Includes the base directory.</summary>
        /// <param name="archive">Archive</param>
        /// <param name="sourceDirectory">The path to the directory to be archived, specified as a relative or absolute path. A relative path is interpreted as relative to the current working directory.</param>
        public static void AddFromDirectory(this ZipArchive archive, string sourceDirectory)
        {
            AddFromDirectory(archive, sourceDirectory, null);
        }

        /// <summary>
        /// Creates an archive that contains the files and directories from the specified directory. 
        /// </summary>
        /// <param name="archive">Archive</param>
        /// <param name="sourceDirectory">The path to the directory to be archived, specified as a relative or absolute path. A relative path is interpreted as relative to the current working directory.</param>
        /// <param name="destinationRootDirectory">The path of the destination root directory in the zip archive.</param>
        public static void AddFromDirectory(this ZipArchive archive, string sourceDirectory, string destinationRootDirectory)
        {
            DirectoryInfo di = new DirectoryInfo(sourceDirectory);
            // The root is normalised: "\cfg\sub\" becomes "cfg/sub". Null, empty or
            // whitespace-only means entries get no prefix.
            string destinationBase = string.IsNullOrWhiteSpace(destinationRootDirectory) ? null : destinationRootDirectory.Replace('\\', PathSeparator).Trim(PathSeparator);
            string rootFullName = di.FullName;
            // Starts at 260 characters. EnsureCapacity grows it for longer relative paths.
            char[] buffer = new char[MAX_PATH];
            foreach (FileSystemInfo info in di.EnumerateFileSystemInfos("*", SearchOption.AllDirectories))
            {
                // This is the length of the part below the root. Root "C:\src" (6) and file
                // "C:\src\a\b.txt" (14) give 8, which is "\a\b.txt".
                int offset = info.FullName.Length - rootFullName.Length;
                if (info is FileInfo)
                {
                    var entryName = EntryFromPath(info.FullName, rootFullName.Length, offset, ref buffer, destinationBase, false);
                    DoCreateEntryFromFile(archive, info.FullName, entryName);
                }
                else if (info is DirectoryInfo dir && IsDirEmpty(dir))
                {
                    string entryName = EntryFromPath(info.FullName, rootFullName.Length, offset, ref buffer, destinationBase, true);
                    archive.CreateEntry(entryName);
                }
            }
        }

        /// <summary>
        /// Gets all file names from root recursively.
        /// </summary>
        /// <param name="archive"></param>
        /// <param name="rootPath"></param>
        /// <returns></returns>
        public static IEnumerable<ZipArchiveEntry> GetEntriesFromRoot(this ZipArchive archive, string rootPath)
        {
            string destinationRoot = rootPath?.Replace('\\', PathSeparator).Trim(PathSeparator);
            if (string.IsNullOrWhiteSpace(destinationRoot))
            {
                return archive.Entries;
            }

            // The trailing separator stops root "cfg" from matching "cfg2/...". The match is
            // case-sensitive.
            destinationRoot = destinationRoot + PathSeparator;
            return archive.Entries.Where(e => e.FullName.StartsWith(destinationRoot));
        }

        public static string GetFullNameWithoutRoot(this ZipArchiveEntry entry, string rootPath)
        {
            string destinationRoot = rootPath?.Replace('\\', PathSeparator).Trim(PathSeparator);
            if (string.IsNullOrWhiteSpace(destinationRoot))
            {
                return entry.FullName;
            }

            destinationRoot = destinationRoot + PathSeparator;
            // The entry must lie under rootPath, as returned by GetEntriesFromRoot with the same
            // root. "cfg/a/b.xml" with root "cfg" gives "a/b.xml".
            return entry.FullName.Substring(destinationRoot.Length);
        }

        #region private Methods

        private const int MAX_PATH = 260;

        private static string EntryFromPath(string entry, int offset, int length, ref char[] buffer, string destinationRoot, bool appendPathSeparator)
        {
            // Leading separators are skipped, so "\a\b.txt" is copied as "a\b.txt".
            for (; length > 0; --length)
            {
                if (entry[offset] != Path.DirectorySeparatorChar && entry[offset] != Path.AltDirectorySeparatorChar)
                {
                    break;
                }
                ++offset;
            }
            // The relative part held only separators.
            if (length == 0)
            {
                return appendPathSeparator ? PathSeparator.ToString() : string.Empty;
            }
            // One extra slot holds the trailing '/' of a directory entry.
            int outLength = appendPathSeparator ? (length + 1) : length;
            EnsureCapacity(ref buffer, outLength);
            entry.CopyTo(offset, buffer, 0, length);
            // Pretty slow since it's running char-by-char. Could maybe use String.Replace  instead,
            // but I'm not sure it has the same semantics.
            for (int i = 0; i < length; ++i)
            {
                char current = buffer[i];
                if (current == Path.DirectorySeparatorChar || current == Path.AltDirectorySeparatorChar)
                {
                    buffer[i] = PathSeparator;
                }
            }
            if (appendPathSeparator)
            {
                buffer[length] = PathSeparator;
            }
            // For example, prefix "cfg" and "a/b.txt" give "cfg/a/b.txt".
            return destinationRoot == null 
                ? new string(buffer, 0, outLength) 
                : destinationRoot + '/' + new string(buffer, 0, outLength);
        }

        private static void EnsureCapacity(ref char[] buffer, int min)
        {
            if (buffer.Length >= min)
            {
                return;
            }
            // Capacity doubles, but never ends below the required minimum.
            int length = buffer.Length * 2;
            if (length < min) 
            {
                length = min;
            }
            Array.Resize(ref buffer, length);
        }

        // Checking for empty dir is moderately expensive but we need it for correct behavior
        private static bool IsDirEmpty(DirectoryInfo possiblyEmptyDir)
        {
            // This stops after the first entry instead of listing the whole directory.
            using (IEnumerator<string> enumerator = Directory.EnumerateFileSystemEntries(possiblyEmptyDir.FullName).GetEnumerator())
            {
                return !enumerator.MoveNext();
            }
        }

        private static void DoCreateEntryFromFile(ZipArchive destination, string sourceFileName, string entryName)
        {
            if (destination == null)
            {
                throw new ArgumentNullException(nameof(destination));
            }
            if (sourceFileName == null)
            {
                throw new ArgumentNullException(nameof(sourceFileName));
            }
            if (entryName == null)
            {
                throw new ArgumentNullException(nameof(entryName));
            }
            // FileShare.Read lets other readers keep the file open while it is archived.
            using (Stream fs = new FileStream(sourceFileName, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, false))
            {
                ZipArchiveEntry entry = destination.CreateEntry(entryName);
                DateTime lastWrite = File.GetLastWriteTime(sourceFileName);
                // If file to be archived has an invalid last modified time, use the first datetime representable in the Zip timestamp format
                // (midnight on January 1, 1980):
                if (lastWrite.Year < 1980 || lastWrite.Year > 2107)
                {
                    lastWrite = new DateTime(1980, 1, 1, 0, 0, 0);
                }
                entry.LastWriteTime = lastWrite;
                // Closing the entry stream before the next CreateEntry matters: an archive in
                // create mode allows only one open entry at a time.
                using (Stream stream = entry.Open())
                {
                    fs.CopyTo(stream);
                }
            }
        }

        #endregion
    }
}
