namespace BelneVel.EditorsAdapter.Common.Search
{
    using System;
    using System.IO;
    using System.Text.RegularExpressions;

    using BelneVel.AtomsServices.Interfaces.Search;

    /// <summary>
    /// Utilities to search
    /// </summary>
    public static class SearchUtils
    {
        #region Members
        private const string ExternalFilesPrefix = "ExternalFiles";

        #endregion

        /// <summary>
        /// Creates a pattern for a given SearchOptions.
        /// </summary>
        /// <param name="searchOptions">Search options.</param>
        /// <param name="text">Original search text</param>
        /// <returns>Pattern to search</returns>
        public static Regex CreatePattern(string text, ISearchOptions searchOptions)
        {
            // use the options to filter the search results.
            if (searchOptions.MatchWholeWord)
            {
                // The boundaries are added around the escaped or regex text. They only take effect
                // next to word characters, so a search text that starts with punctuation may never
                // match.
                text = @"\b" + text + @"\b";
            }

            var regexOptions = searchOptions.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase;
            // An invalid pattern in regex mode makes this constructor throw ArgumentException.
            return new Regex(text, regexOptions);
        }

        /// <summary>
        /// Escapes a string from regex content
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>Escaped string</returns>
        /// <example>InputString="My.String" will be converted to "My\.String"</example>
        public static string EscapeString(this string text)
        {
            // escape no regex search only for interactive search
            var escapedString = text.Replace("\\", "\\\\").Replace("+", "\\+").Replace("*", "\\*").Replace("?", "\\?").
                Replace(".", "\\.").Replace("(", "\\(").Replace(")", "\\)").Replace("[", "\\[").Replace("]", "\\]")
                .Replace("{", "\\{").Replace("}", "\\}").Replace("/", "\\/").Replace("|", "\\|").Replace("^", "\\^")
                .Replace("$", "\\$");

            return escapedString;
        }

        /// <summary>
        /// Gets the user friendly name from an object store path.
        /// </summary>
        /// <param name="archiveFilePath">The object filePath.</param>
        /// <returns>User friendly name. Empty string, if archiveFilePath is null.</returns>
        public static string GetUserfriendlyName(string archiveFilePath)
        {
            if (archiveFilePath == null)
            {
                return string.Empty;
            }

            var index = archiveFilePath.IndexOf(ExternalFilesPrefix, StringComparison.InvariantCultureIgnoreCase);

            if (index < 0)
            {
                // Temp paths only count when the path starts with the temp folder; the index is
                // then moved past the folder.
                index = archiveFilePath.IndexOf(Path.GetTempPath(), StringComparison.InvariantCultureIgnoreCase);
                if (index == 0)
                {
                    index = Path.GetTempPath().Length;
                }
            }

            // Both cases cut the path after the first backslash found at or beyond index. If there
            // is none, endIndex is -1 and the whole path is returned. An "ExternalFiles" match at
            // index 0 is not trimmed.
            if (index > 0)
            {
                var endIndex = archiveFilePath.IndexOf(@"\", index, StringComparison.InvariantCultureIgnoreCase);
                return archiveFilePath.Substring(endIndex + 1);
            }

            return archiveFilePath;
        }
    }
}
