using System.Collections.Generic;

namespace BelneVel.AtomsServices.Interfaces.Search
{
  /// <summary>
  /// Search Provider for a domain
  /// </summary>
  public interface ISearchProvider
  {
    /// <summary>
    /// Display name for the current search provider
    /// </summary>
    string DisplayText { get; }

    /// <summary>
    /// Gets the unique id for the current search provider
    /// </summary>
    string Id { get; }

    /// <summary>
    /// For current marked item, returns the initial search text (for a json it would be the selected json in the tree)
    /// </summary>
    /// <value>
    /// The initial search text.
    /// </value>
    string InitialSearchText { get; }

    /// <summary>
    /// Gets a value indicating whether the current search provider is available
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is available; otherwise, <c>false</c>.
    /// </value>
    bool IsAvailable { get; }

    /// <summary>
    /// Search provider order calculated by SearchPriority
    /// </summary>
    SearchProviderPriority Priority { get; }

    /// <summary>
    /// Gets the search options for the current provider
    /// </summary>
    ISearchOptions SearchOptions { get; }

    /// <summary>
    /// Test if can replace the search text
    /// </summary>
    /// <param name="searchText">The search text.</param>
    /// <param name="replaceText">The replace text.</param>
    /// <returns></returns>
    bool CanReplace(string searchText, string replaceText);

    /// <summary>
    /// Test if can search / replace
    /// </summary>
    /// <param name="searchText">The search text.</param>
    /// <returns></returns>
    bool CanSearch(string searchText);

    /// <summary>
    /// Search for the specified search text, starts from the supplied offset
    /// </summary>
    /// <param name="searchText">The search text.</param>
    /// <param name="startOffset">The start offset.</param>
    /// <returns></returns>
    IEnumerable<ISearchResult> Search(string searchText, int startOffset);
  }
}
