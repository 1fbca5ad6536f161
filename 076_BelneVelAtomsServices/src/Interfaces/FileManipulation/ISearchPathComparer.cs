namespace BelneVel.AtomsServices.Interfaces.FileManipulation
{
  /// <summary>
  /// interface for comparing search pattern with paths
  /// </summary>
  public interface ISearchPathComparer
  {
    /// <summary>
    /// Determines whether the specified full path matches the search pattern
    /// </summary>
    /// <param name="searchPattern">the search pattern</param>
    /// <param name="fullPath">the path that is compared with the search pattern</param>
    /// <param name="isRecursive">indicates recursive comparison</param>
    /// <returns>true - file found</returns>
    bool IsMatch(string searchPattern, string fullPath, bool isRecursive);
  }
}
