namespace BelneVel.TreeViews.Nodes.AllOptionsCatalog
{
  /// <summary>
  /// Specifies how the verification document or documentation folder should be handled on double click.
  /// </summary>
  public enum OnDoubleClickBehavior
  {
    /// <summary>
    /// On double click, the file will be opened in an external application.
    /// </summary>
    OpenFile,

    /// <summary>
    /// On double click, the export dialog will be opened.
    /// </summary>
    OpenExportDialog
  }
}
