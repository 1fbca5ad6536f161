using System.Collections.Generic;

namespace BelneVel.AtomsServices.Interfaces.Search
{
  /// <summary>
  ///   The search provider trades search texts for SearchResults
  /// </summary>
  public interface ISearchManager
  {
    /// <summary>
    /// Adds the specific search provider
    /// </summary>
    /// <param name="provider">The provider.</param>
    void AddSearchProvider(ISearchProvider provider);

    /// <summary>
    /// Removes the specific search provider
    /// </summary>
    /// <param name="provider">The provider.</param>
    void RemoveSearchProvider(ISearchProvider provider);

    /// <summary>
    ///   Perform search in all registered search engines and return the results in an enumerable collection.
    ///   Starts search from beginning depending of selected search providers.
    /// </summary>
    /// <param name="searchText">The search text.</param>
    /// <returns></returns>
    IEnumerable<ISearchResult> Search(string searchText);

    /// <summary>
    ///   Perform search in all registered search engines and return the results in an enumerable collection
    ///   always starts search from the provided offset.
    /// </summary>
    /// <param name="searchText">The search text.</param>
    /// <param name="startOffset">The start offset.</param>
    /// <returns></returns>
    IEnumerable<ISearchResult> Search(string searchText, int startOffset);
  }
}
