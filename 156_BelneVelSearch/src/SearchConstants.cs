namespace BelneVel.Search
{
    public class SearchConstants
    {
        /// <summary>
        ///     Name of the controlbar window to display search results.
        /// </summary>
        public const string SearchResultsControlBarName = "SearchResults";
    }
}
