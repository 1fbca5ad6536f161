using System;

namespace Syritia.Search
{
    /// <summary>
    /// One hit: the text around it and the document uri carrying its position. The parameterless
    /// form is the empty result.
    /// </summary>
    public class SearchResult
    {
        public SearchResult()
        {
        }

        public SearchResult(string context, Uri uri)
        {
            this.Context = context;
            this.Uri = uri;
        }

        public string Context { get; }

        public Uri Uri { get; }
    }
}
