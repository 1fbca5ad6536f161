/*
 * Tree control factory that returns a TabTree in place of a CatalogTree.
 */
namespace BelneVel.TreeViews.StructureViews
{
  public class TabTreeControlFactory : ITreeControlFactory
  {
    public CatalogTree CreateTreeControl() => new TabTree();
  }
}
