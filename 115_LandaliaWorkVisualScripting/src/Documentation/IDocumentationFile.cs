namespace Landalia.WorkVisual.Scripting.Documentation
{
  using Common;


  /// <summary>
  /// Represents a documentation file.
  /// </summary>
  [GenerateApiDocumentation]
  public interface IDocumentationFile :
    IFileSource
  {
    #region Properties
    /// <summary>
    /// Gets the priority of the documentation file.
    /// </summary>
    int Priority { get; }

    #endregion Properties
  }
}
