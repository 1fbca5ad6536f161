namespace BelneVel.CoreUtil.IO
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Path operations beyond <see cref="Path"/>. Paths are compared segment by segment and
    /// without regard to case; '/' and '\' both separate segments.
    /// </summary>
    public static class PathExtended
    {
        private static readonly char[] Separators = { '\\', '/' };

        /// <summary>
        /// Writes the path with <see cref="Path.DirectorySeparatorChar"/> only, without "." segments,
        /// doubled or trailing separators, and with ".." resolved where a segment precedes it.
        /// A leading (UNC) separator pair and the separator of a root such as "C:\" are kept.
        /// </summary>
        public static string NormalizePath(this string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            string sep = Path.DirectorySeparatorChar.ToString();
            string prefix = path.Length > 1 && Separators.Contains(path[0]) && Separators.Contains(path[1])
                ? sep + sep
                : Separators.Contains(path[0]) ? sep : string.Empty;

            var segments = new List<string>();
            foreach (var segment in path.Split(Separators, StringSplitOptions.RemoveEmptyEntries))
            {
                if (segment == ".")
                {
                    continue;
                }

                if (segment == ".." && segments.Count > 0 && segments[segments.Count - 1] != ".." && !IsDrive(segments[segments.Count - 1]))
                {
                    segments.RemoveAt(segments.Count - 1);
                    continue;
                }

                segments.Add(segment);
            }

            string result = prefix + string.Join(sep, segments);
            return segments.Count == 1 && IsDrive(segments[0]) && path.Length > 2 ? result + sep : result;
        }

        public static bool Equals(string path1, string path2)
        {
            return string.Equals(NormalizePath(path1), NormalizePath(path2), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Whether <paramref name="childPath"/> lies below <paramref name="parentPath"/> (not the same path).
        /// </summary>
        public static bool IsChildOf(this string parentPath, string childPath)
        {
            var parent = Split(parentPath);
            var child = Split(childPath);
            return child.Length > parent.Length && CommonLength(parent, child) == parent.Length;
        }

        /// <summary>
        /// The path of <paramref name="path"/> seen from <paramref name="basePath"/>, with ".." for
        /// each base segment not shared; an empty string when both are the same.
        /// </summary>
        public static string GetRelativePath(this string basePath, string path)
        {
            var from = Split(basePath);
            var to = Split(path);
            int common = CommonLength(from, to);
            var segments = Enumerable.Repeat("..", from.Length - common).Concat(to.Skip(common));
            return string.Join(Path.DirectorySeparatorChar.ToString(), segments);
        }

        /// <summary>
        /// The type of the drive the path is on; UNC paths are network paths, an unknown drive gives
        /// <see cref="DriveType.NoRootDirectory"/>.
        /// </summary>
        public static DriveType GetPathDriveType(this string path)
        {
            string normalized = NormalizePath(path);
            string sep = Path.DirectorySeparatorChar.ToString();
            if (normalized.StartsWith(sep + sep, StringComparison.Ordinal))
            {
                return DriveType.Network;
            }

            try
            {
                return new DriveInfo(Path.GetPathRoot(Path.GetFullPath(normalized))).DriveType;
            }
            catch (ArgumentException)
            {
                return DriveType.NoRootDirectory;
            }
        }

        private static bool IsDrive(string segment)
        {
            return segment.Length == 2 && segment[1] == ':' && char.IsLetter(segment[0]);
        }

        private static string[] Split(string path)
        {
            return NormalizePath(path ?? string.Empty).Split(new[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static int CommonLength(string[] a, string[] b)
        {
            int i = 0;
            while (i < a.Length && i < b.Length && string.Equals(a[i], b[i], StringComparison.OrdinalIgnoreCase))
            {
                i++;
            }

            return i;
        }
    }
}
