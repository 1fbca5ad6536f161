namespace BelneVel.CoreUtil.IO.Comparison
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Security.Cryptography;
    using System.Xml;

    /// <summary>
    /// Takes snapshots of directories (relative file paths with content hashes), stores them in streams and
    /// compares them, e.g. to tell whether a library on disk still equals the copy stored in a repository.
    /// </summary>
    public static class DirectoryComparer
    {
        private static readonly DataContractSerializer Serializer = new DataContractSerializer(typeof(ComparableDirectory), new[] { typeof(SortedDictionary<string, string>) });

        /// <summary>
        /// A snapshot of every file below the directory.
        /// </summary>
        public static IComparableDirectory GetComparableDirectory(string directoryPath, string name)
        {
            return GetComparableDirectory(directoryPath, name, null, null);
        }

        /// <summary>
        /// A snapshot of the given entries of the directory (files, or folders with every file below them; all
        /// entries when null), leaving out files whose name is one of <paramref name="ignoreFiles"/> (case-insensitive).
        /// Entries that do not exist are left out.
        /// </summary>
        public static IComparableDirectory GetComparableDirectory(string directoryPath, string name, IEnumerable<string> entries, ICollection<string> ignoreFiles)
        {
            if (directoryPath == null)
            {
                throw new ArgumentNullException("directoryPath");
            }

            var ignored = new HashSet<string>(ignoreFiles ?? new string[0], StringComparer.OrdinalIgnoreCase);
            var result = new ComparableDirectory(name);
            var root = Path.GetFullPath(directoryPath);
            IEnumerable<string> files;
            if (entries == null)
            {
                files = Directory.Exists(root) ? Directory.GetFiles(root, "*", SearchOption.AllDirectories) : new string[0];
            }
            else
            {
                files = entries.SelectMany(entry =>
                {
                    var path = Path.Combine(root, entry);
                    if (Directory.Exists(path))
                    {
                        return Directory.GetFiles(path, "*", SearchOption.AllDirectories);
                    }

                    return File.Exists(path) ? new[] { path } : new string[0];
                });
            }

            foreach (var file in files)
            {
                if (ignored.Contains(Path.GetFileName(file)))
                {
                    continue;
                }

                var relative = file.Substring(root.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).Replace('/', '\\');
                result.Files[relative] = Hash(file);
            }

            return result;
        }

        /// <summary>
        /// Writes the snapshot to the stream (XML); the stream is closed afterwards when <paramref name="closeStream"/> is set.
        /// </summary>
        public static void SaveData(IComparableDirectory directory, Stream stream, bool closeStream)
        {
            if (directory == null)
            {
                throw new ArgumentNullException("directory");
            }

            var data = new ComparableDirectory(directory.Name);
            foreach (var file in directory.Files)
            {
                data.Files[file.Key] = file.Value;
            }

            using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { CloseOutput = closeStream, Indent = true }))
            {
                Serializer.WriteObject(writer, data);
            }
        }

        /// <summary>
        /// Reads a snapshot that <see cref="SaveData"/> wrote.
        /// </summary>
        public static IComparableDirectory LoadData(Stream stream)
        {
            using (var reader = XmlReader.Create(stream, new XmlReaderSettings { CloseInput = false }))
            {
                return (ComparableDirectory)Serializer.ReadObject(reader);
            }
        }

        /// <summary>
        /// True when both snapshots hold the same files (paths compared case-insensitively) and, unless
        /// <paramref name="namesOnly"/> is set, the same contents; two missing snapshots are equal, one is not.
        /// </summary>
        public static bool AreEqual(IComparableDirectory first, IComparableDirectory second, bool namesOnly)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }

            if (first.Files.Count != second.Files.Count)
            {
                return false;
            }

            var other = new Dictionary<string, string>(second.Files, StringComparer.OrdinalIgnoreCase);
            foreach (var file in first.Files)
            {
                string hash;
                if (!other.TryGetValue(file.Key, out hash))
                {
                    return false;
                }

                if (!namesOnly && !string.Equals(hash, file.Value, StringComparison.Ordinal))
                {
                    return false;
                }
            }

            return true;
        }

        private static string Hash(string file)
        {
            using (var sha = SHA256.Create())
            using (var stream = File.OpenRead(file))
            {
                return BitConverter.ToString(sha.ComputeHash(stream)).Replace("-", string.Empty);
            }
        }
    }
}
