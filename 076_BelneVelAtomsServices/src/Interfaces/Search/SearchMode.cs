namespace BelneVel.AtomsServices.Interfaces.Search
{
  /// <summary>
  /// search mode 
  /// </summary>
  public enum SearchMode
  {
    /// <summary>
    /// search for the next element or search text
    /// </summary>
    Next,
    /// <summary>
    /// search for all matches in the search object
    /// </summary>
    All,
    /// <summary>
    /// search only within the selected text
    /// </summary>
    Selected,
    // Name of the editors adapter's searches: the usual search from one match to the next.
    Normal = Next,
  }
}
