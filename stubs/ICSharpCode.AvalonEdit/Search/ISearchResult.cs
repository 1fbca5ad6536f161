// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Search
{
    /// <summary>A match found by the search panel: a segment of the document.</summary>
    public interface ISearchResult : ISegment
    {
    }
}
