/*
 * Tree control factory that creates a plain CatalogTree.
 */
namespace BelneVel.TreeViews.StructureViews
{
  public class CatalogTreeControlFactory : ITreeControlFactory
  {
    public CatalogTree CreateTreeControl() => new CatalogTree();
  }
}
