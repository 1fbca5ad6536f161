/*
 * Path-string helpers that strip trailing forward and back slashes and compare or lowercase paths;
 * each transforming method returns null or empty input unchanged.
 */
using System;
using System.IO;

namespace BelneVel.WorkOnline.FileOperationsUtil
{
    public class Normalize
    {
        public static readonly char[] DirectorySeparators = { System.IO.Path.AltDirectorySeparatorChar, System.IO.Path.DirectorySeparatorChar };

        public static bool ArePathsEqual(string path1, string path2)
        {
            // Ignores case and trailing separators: C:\Dir\ and c:\dir are equal.
            return String.Equals(Normalize.Path(path1), Normalize.Path(path2), StringComparison.OrdinalIgnoreCase);
        }

        public static string Path(string path)
        {
            if (String.IsNullOrEmpty(path))
            {
                return path;
            }

            return path.TrimEnd(DirectorySeparators);
        }

        public static string Separators(string path)
        {
            if (String.IsNullOrEmpty(path))
            {
                return path;
            }

            return path.Replace(System.IO.Path.AltDirectorySeparatorChar, System.IO.Path.DirectorySeparatorChar);
        }

        public static string ToLower(string path)
        {
            if (String.IsNullOrEmpty(path))
            {
                return path;
            }

            // Lowercases with the invariant culture so the result does not depend on the user's
            // locale, then trims trailing separators.
            return path.ToLowerInvariant().TrimEnd(DirectorySeparators);
        }
    }
}
