namespace BelneVel.Search.SearchResults
{
    using System.Windows.Forms.Integration;

    /// <summary>
    /// Windows Forms host of the <see cref="SearchResultView"/> in the search results control bar.
    /// </summary>
    public class SearchResultElementHost : ElementHost
    {
    }
}
