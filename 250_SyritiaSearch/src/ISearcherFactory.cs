using Syritia.Documents;

namespace Syritia.Search
{
    /// <summary>
    /// Creates searchers for the documents of one kind.
    /// </summary>
    public interface ISearcherFactory
    {
        ISearcher CreateSearcher(IDocument2 document);
    }
}
