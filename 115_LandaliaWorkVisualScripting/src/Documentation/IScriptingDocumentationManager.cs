namespace Landalia.WorkVisual.Scripting.Documentation
{
  using System.Collections.Generic;


  /// <summary>
  /// Represents a documentation manager.
  /// </summary>
  [GenerateApiDocumentation(false)]
  public interface IScriptingDocumentationManager
  {
    #region Methods

    /// <summary>
    /// Gets all documentations.
    /// </summary>
    /// <returns>The documentation files.</returns>
    IEnumerable<IDocumentationFile> GetDocumentation();

    #endregion Methods
  }
}
