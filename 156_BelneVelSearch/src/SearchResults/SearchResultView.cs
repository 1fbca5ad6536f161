namespace BelneVel.Search.SearchResults
{
    using System.Windows.Controls;

    /// <summary>
    /// WPF view of the search results pane; its data context is a <see cref="SearchResultsViewModel"/>.
    /// </summary>
    public class SearchResultView : UserControl
    {
    }
}
