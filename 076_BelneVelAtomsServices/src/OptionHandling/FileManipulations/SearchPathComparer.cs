using System;
using System.IO;
using System.Text.RegularExpressions;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.CoreUtil.Misc;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations
{
    /// <summary>
    /// Checks if the given path is included by the search pattern.
    /// </summary>
    public class SearchPathComparer : ISearchPathComparer
    {
        /// <summary>
        /// True if the given path is included by the search pattern.
        /// </summary>
        /// <param name="searchPattern">The search pattern.</param>
        /// <param name="fullPath">The full Path.</param>
        /// <param name="isRecursive">True if the search is recursive.</param>
        /// <returns>True if the given path is included by the search pattern.</returns>
        public bool IsMatch(string searchPattern, string fullPath, bool isRecursive)
        {
           // An empty string is rejected too, though reported as ArgumentNullException.
           if (string.IsNullOrEmpty(searchPattern))
            {
                throw new ArgumentNullException(nameof(searchPattern));
            }

            if (string.IsNullOrEmpty(fullPath))
            {
                throw new ArgumentNullException(nameof(fullPath));
            }

            // The pattern must contain a backslash; without one LastIndexOf returns -1 and
            // Substring throws. Example: "C:\KRC\*\*.src" gives root "C:\KRC\*".
            var searchPathRoot = searchPattern.Substring(0, searchPattern.LastIndexOf('\\'));
            var searchPathRootWithoutWildcards = searchPathRoot;
            var indexOfFirstWildCard = searchPathRoot.IndexOf('*');
            if (indexOfFirstWildCard >= 0)
            {
                // Only the part before the first wildcard can be checked as a prefix; "C:\KRC\*"
                // gives "C:\KRC\".
                searchPathRootWithoutWildcards = searchPathRoot.Substring(0, indexOfFirstWildCard);
            }

            if (!fullPath.StartsWith(searchPathRootWithoutWildcards, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            var fileName = Path.GetFileName(searchPattern);
            // Assumes fullPath is longer than the root plus separator; a shorter path that still
            // passed the prefix check throws here.
            var rootLength = indexOfFirstWildCard >= 0
                ? GetFolderLength(searchPathRoot, fullPath)
                : searchPathRoot.Length;
            var relativePath = fullPath.Substring(rootLength + 1);
            // For a non-recursive search any further backslash means the file lies in a subfolder,
            // so it is excluded.
            if (!isRecursive && relativePath.IndexOf('\\') >= 0)
            {
                return false;
            }

            // Only the file name is compared against the pattern's last segment, ignoring case.
            return Regex.IsMatch(Path.GetFileName(fullPath), RegexHelper.WildcardToRegex(fileName), RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Length of the folder in the full path at the same depth as the root, or -1 if the path is not that deep.
        /// </summary>
        private static int GetFolderLength(string searchPathRoot, string fullPath)
        {
            var index = -1;
            for (var depth = searchPathRoot.Split('\\').Length; depth > 0; depth--)
            {
                index = fullPath.IndexOf('\\', index + 1);
                if (index < 0)
                {
                    return -1;
                }
            }

            return index;
        }
    }
}
