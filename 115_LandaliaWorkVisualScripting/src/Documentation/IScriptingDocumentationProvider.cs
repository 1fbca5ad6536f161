namespace Landalia.WorkVisual.Scripting.Documentation
{
  using System.Collections.Generic;


  /// <summary>
  /// Represents a documentation provider.
  /// </summary>
  public interface IScriptingDocumentationProvider
  {
    #region Methods

    /// <summary>
    /// Gets the documentation.
    /// </summary>
    IEnumerable<IDocumentationFile> GetDocumentations();
    #endregion Methods
  }
}
