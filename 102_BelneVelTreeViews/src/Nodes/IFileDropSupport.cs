namespace BelneVel.TreeViews.Nodes
{
  /// <summary>
  ///  Marker interface to specify that a drag object supports file dropping.
  /// </summary>
  public interface IFileDropSupport
  {
    /// <summary>
    /// Prepares the file which should be dropped.
    /// Can be used to implement additional actions before the file drop.
    /// </summary>
    /// <returns>File name which should be dropped.</returns>
    string PrepareFile();
  }
}
