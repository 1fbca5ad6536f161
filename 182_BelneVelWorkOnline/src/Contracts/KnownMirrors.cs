using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using BelneVel.WorkOnline.FileOperationsUtil;

namespace BelneVel.WorkOnline.Contracts
{
    /// <summary>
    /// Maps between local paths under a repository root and mirror paths like KRC:\R1, where a
    /// mirror prefix names the first folder under the root. The mirror set is static and shared by
    /// all callers, and Initialize replaces it.
    /// </summary>
    public class KnownMirrors
    {
        private const string UnknownMirrorExceptionMessage = "Given path '{0}' does not contain root path.";

        /// <summary>
        /// Entries are uppercase with one trailing colon. The set compares ordinally, so every
        /// lookup uppercases its candidate first.
        /// </summary>
        private static readonly HashSet<string> KnownMirrorsHashSet = new HashSet<string>() { "KRC:", "CONFIG:" };

        public static IEnumerable<string> All
        {
            // Returns the live set, so later Initialize calls change what it yields.
            get { return KnownMirrorsHashSet; }
        }

        public static string CollapseToRelativePath(string rootPath, string absolutePath)
        {
            // Input that already starts with a mirror prefix is used as is. Otherwise the root is
            // stripped, and a path under neither throws ArgumentException.
            var contains = KnownMirrorsHashSet.Any(m => absolutePath.StartsWith(m, StringComparison.InvariantCultureIgnoreCase));

            var relativePath = contains
                                   ? absolutePath
                                   : absolutePath.StartsWith(rootPath, StringComparison.InvariantCultureIgnoreCase)
                                       ? absolutePath.Substring(rootPath.Length).TrimStart('\\')
                                       : throw new ArgumentException(string.Format(UnknownMirrorExceptionMessage, absolutePath));
            // E.g. root C:\Repo and C:\Repo\krc\R1\a.src give krc\R1\a.src here, and KRC:\R1\a.src
            // at the end.
            var offset = relativePath.IndexOf('\\');
            // No separator left means the path names the mirror folder itself: C:\Repo\krc gives
            // KRC:\.
            if (offset < 0)
            {
                var mirror = relativePath.TrimEnd(':').ToUpperInvariant() + ":";
                if (!IsKnownMirror(mirror))
                {
                    throw new ArgumentException(string.Format(UnknownMirrorExceptionMessage, absolutePath));
                }

                return mirror + "\\";
            }

            var currentMirror = relativePath.Substring(0, offset).TrimEnd(':').ToUpperInvariant() + ":";
            if (!IsKnownMirror(currentMirror))
            {
                throw new ArgumentException(string.Format(UnknownMirrorExceptionMessage, absolutePath));
            }

            return currentMirror + "\\" + relativePath.Substring(offset + 1);
        }

        /// <summary>
        /// Combines(Concats) the two specified path, takes account of mirrors.
        /// </summary>
        /// <param name="path1">The path 1.</param>
        /// <param name="path2">The path 2.</param>
        /// <returns>
        /// Returns concat of two paths.
        /// </returns>
        public static string Combine(string path1, string path2)
        {
            // Path.Combine adds no separator after a colon, so a bare root like KRC: would give
            // KRC:a.src. Mirror roots are joined with an explicit separator instead.
            var normalizedPath = Normalize.Path(path1).ToUpperInvariant();
            return IsKnownMirror(normalizedPath) ? string.Format("{0}{1}{2}", normalizedPath, Path.DirectorySeparatorChar, Normalize.Path(path2)) : Path.Combine(path1, path2);
        }

        /// <summary>
        /// The get full path.
        /// </summary>
        /// <param name="rootPath">
        /// The root path.
        /// </param>
        /// <param name="relativePath">
        /// The relative path.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public static string ExpandToAbsolutePath(string rootPath, string relativePath)
        {
            if (rootPath == null)
            {
                throw new ArgumentNullException(nameof(rootPath));
            }

            if (relativePath == null)
            {
                throw new ArgumentNullException(nameof(relativePath));
            }

            var mirror = KnownMirrorsHashSet.FirstOrDefault(m => relativePath.StartsWith(m, StringComparison.InvariantCultureIgnoreCase));
            if (mirror != null)
            {
                // The mirror's colon is dropped so it becomes a folder under the root: C:\Repo and
                // KRC:\R1\a.src give C:\Repo\KRC\R1\a.src.
                var suffixPath = relativePath.Remove(mirror.Length - 1, 1).TrimStart('\\');
                return Path.GetFullPath(Path.Combine(rootPath, suffixPath));
            }

            // Otherwise the path must already start with the root. GetFullPath then normalizes it,
            // for example by resolving "..".
            if (!relativePath.StartsWith(rootPath, StringComparison.InvariantCultureIgnoreCase))
            {
                throw new ArgumentException("Given path does not contain neither known mirror nor root path.");
            }

            return Path.GetFullPath(relativePath);
        }

        public static string GetDisplayPath([NotNull] IRepositoryItem repositoryItem)
        {
            if (repositoryItem == null)
            {
                throw new ArgumentNullException(nameof(repositoryItem));
            }

            // Without a repository only the path is shown; otherwise the form is "[name] - path".
            if (repositoryItem.Repository == null)
            {
                return $"{repositoryItem.RepositoryPath}";
            }

            return $"[{repositoryItem.Repository.Name}] - {repositoryItem.RepositoryPath}";
        }

        /// <summary>
        /// Queries the type of the specific mirror
        /// </summary>
        /// <param name="mirrorCandidate">
        /// The mirror candidate is the prefix of a path e.g. KRC: of KRC:\R1 or CONFIG:
        /// </param>
        /// <returns>
        /// Returns the type of the mirror, or if it is no mirror then returns None.
        /// </returns>
        public static Mirror GetMirrorType(string mirrorCandidate)
        {
            // Accepts krc, KRC: and KRC:\ alike. Known mirrors other than KRC and CONFIG, added
            // through Initialize, give None.
            var candidate = mirrorCandidate.ToUpperInvariant().TrimEnd(':', '\\');
            if (!IsKnownMirror(candidate + ":"))
            {
                return Mirror.None;
            }

            switch (candidate)
            {
                case "KRC":
                    return Mirror.Krc;

                case "CONFIG":
                    return Mirror.Config;

                default:
                    return Mirror.None;
            }
        }

        /// <summary>
        /// Gets the parent path of a given path. Takes account of mirrors.
        /// </summary>
        /// <param name="path">A string containing a directory or a file path.</param>
        /// <returns>
        /// Returns a string containing the path of the parent directory for the given path.
        /// </returns>
        public static string GetParentPath(string path)
        {
            // Empty entries are dropped, so doubled or trailing separators are ignored. The result
            // always uses backslashes.
            var pathParts = path.Split(Normalize.DirectorySeparators, StringSplitOptions.RemoveEmptyEntries);
            // A direct child of a drive or mirror keeps the trailing backslash: KRC:\R1 gives
            // KRC:\, not KRC:.
            if (pathParts.Length == 2 && pathParts[0].EndsWith(":"))
            {
                return pathParts[0] + "\\";
            }

            var sb = new StringBuilder();
            // Joins all but the last part: C:\Repo\a\b gives C:\Repo\a. A single part such as KRC:
            // gives an empty string.
            for (var i = 0; i < pathParts.Length - 1; i++)
            {
                sb.Append(pathParts[i]);

                if (i < pathParts.Length - 2)
                {
                    sb.Append('\\');
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Initializes the "Known Mirrors" hash-set with given enumerable
        /// </summary>
        /// <param name="mirrors">A hash-set of strings containing "Known Mirrors" as prefixes e.g. KRC: or CONFIG:</param>
        public static void Initialize(IEnumerable<string> mirrors)
        {
            // Replaces rather than merges. CONFIG: is gone unless passed in, while KRC: is always
            // added back below.
            KnownMirrorsHashSet.Clear();
            foreach (var mirror in mirrors)
            {
                // Normalized so that config, Config: and CONFIG:\ are all stored as CONFIG:.
                KnownMirrorsHashSet.Add(NormalizeMirror(mirror));
            }

            if (!KnownMirrorsHashSet.Contains("KRC:"))
            {
                KnownMirrorsHashSet.Add("KRC:");
            }
        }

        /// <summary>
        /// Determines whether the given mirror candidate is a known mirror.
        /// </summary>
        /// <param name="mirrorCandidate">
        /// The mirror candidate is the prefix of file path e.g. KRC: of KRC:\R1.
        /// </param>
        /// <returns>
        /// True if it is a known mirror and otherwise false.
        /// </returns>
        public static bool IsKnownMirror(string mirrorCandidate)
        {
            // The candidate must include the colon: KRC: is known, KRC is not.
            return KnownMirrorsHashSet.Contains(mirrorCandidate.ToUpperInvariant());
        }

        /// <summary>
        /// Checks if the given path is a known mirror-path
        /// </summary>
        /// <param name="path">Contains the path of a file or directory</param>
        /// <returns>
        /// <para>Returns true, if the given file- or directory-path element starts with one of the known mirror prefixes (KRC:, CONFIG:</para>
        /// <para>Otherwise it returns false.</para>
        /// </returns>
        public static bool IsKnownMirrorPath(string path)
        {
            // Prefix test ignoring case, so krc:\R1 counts as a mirror path.
            return KnownMirrorsHashSet.Any(i => path.StartsWith(i, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Determines whether the given fullpath is a known mirror-path.
        /// </summary>
        /// <param name="rootPath">The data providers' repository root.</param>
        /// <param name="fullpath">The absolute file- or directory-path.</param>
        /// <returns>
        ///   Returns true if the given path starts with one of the KNOWN_MIRRORS and otherwise false.
        /// </returns>
        public static bool IsKnownMirrorPath(string rootPath, string fullpath)
        {
            // if this is true, then it is not a valid full path.
            if (fullpath.Length < rootPath.Length)
            {
                // A path shorter than the root cannot lie under it.
                return false;
            }

            // get the first sub-directory in relative path
            var relativePath = fullpath.ToUpper().Replace(rootPath.ToUpper(), string.Empty).TrimStart('\\');
            // E.g. root C:\Repo and C:\Repo\krc\R1 give KRC\R1, the leading name KRC, and KRC: is
            // known.
            return KnownMirrorsHashSet.Contains(GetLeadingDirectoryName(relativePath) + ":");
        }

        /// <summary>
        /// Get the the leading directory name of a given path
        /// </summary>
        /// <param name="relativePath">The relative path</param>
        /// <returns>The directory name</returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="relativePath"/> is null.</exception>
        internal static string GetLeadingDirectoryName(string relativePath)
        {
            if (relativePath == null)
            {
                throw new ArgumentNullException(nameof(relativePath));
            }

            // Empty input comes back empty. Leading separators are skipped, so \R1\a gives R1, and
            // a path without a separator comes back whole.
            if (relativePath == string.Empty)
            {
                return relativePath;
            }

            relativePath = relativePath.TrimStart(Normalize.DirectorySeparators);

            var index = relativePath.IndexOfAny(Normalize.DirectorySeparators);
            return relativePath.Substring(0, index < 0 ? relativePath.Length : index);
        }

        private static string NormalizeMirror(string mirror)
        {
            return string.Format("{0}:", mirror.ToUpperInvariant().TrimEnd(':', '\\'));
        }
    }
}
