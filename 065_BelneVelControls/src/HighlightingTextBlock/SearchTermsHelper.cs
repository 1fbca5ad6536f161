namespace BelneVel.Controls.HighlightingTextBlock
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Turns a search text into the terms that are highlighted and matched.
    /// </summary>
    public static class SearchTermsHelper
    {
        /// <summary>
        /// The terms to match: empty and blank terms dropped, the others lower-cased, for
        /// comparison with lower-cased text.
        /// </summary>
        public static IList<string> CreateSearchTerms(List<string> terms)
        {
            return terms.Where(t => !string.IsNullOrWhiteSpace(t)).Select(t => t.ToLower()).ToList();
        }

        /// <summary>
        /// Splits the text at white space; "main  str" gives "main" and "str".
        /// </summary>
        public static IEnumerable<string> SplitSearchTextToTerms(string searchText)
        {
            return (searchText ?? string.Empty).Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
