namespace BelneVel.TreeViews.StructureViews
{
  /// <summary>
  /// Interface to create a tree. Any CatalogWindow needs at least one tree which
  /// is created by that interface.
  /// When no interface is provided then the object catalog is used!
  /// </summary>
  public interface ITreeControlFactory
  {
    /// <summary>
    /// Create a catalog tree.
    /// </summary>
    CatalogTree CreateTreeControl();
  }
}
