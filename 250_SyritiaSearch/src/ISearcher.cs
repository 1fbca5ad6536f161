using System;
using System.Collections.Generic;
using Syritia.Documents;

namespace Syritia.Search
{
    /// <summary>
    /// Searches the text of one document.
    /// </summary>
    public interface ISearcher
    {
        IDocument2 Document { get; }

        IEnumerable<SearchResult> FindAll(string searchText, SearchOptions searchOptions);

        /// <summary>
        /// The next hit after <paramref name="documentPosition"/>; an empty result when there is none.
        /// </summary>
        SearchResult FindNext(Uri documentPosition, string searchText, SearchOptions searchOptions);
    }
}
