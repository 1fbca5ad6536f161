namespace BelneVel.TreeViews.Nodes.Interfaces
{
  using System.Collections.Generic;
  /// <summary>
  /// Defines an abstraction of a command for the documentation export of the documentation folder.
  /// </summary>
  public interface IExportDocumentationFolderCommand
  {
    /// <summary>
    /// Executes the documentation export of a given node.
    /// </summary>
    /// <param name="landaliaTreeBaseNodesList">The Landalia tree base nodes list.</param>
    void Execute(IEnumerable<ILandaliaTreeBaseNode> landaliaTreeBaseNodesList);
  }
}
