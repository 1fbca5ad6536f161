/*
 * Rebuilds the cell diagram tree as either a category view or a hierarchy view. The category view
 * flattens the given tree to the nodes whose INode content is visible in category view and
 * detaches each of them. It then groups them under new CategoryNode views beneath a root that has
 * no content. The hierarchy view keeps the given tree and copies expansion state onto it from the
 * stored root, matching nodes by AutomationId.
 */
using System.Collections.Generic;
using System.Linq;
using LanviTix.CellDiagram.UI.View;
using TelveVo.Create3D;

namespace LanviTix.CellDiagram.UI.ViewModel
{
  internal class ManipulateTreeStructure
  {
    private readonly CellDiagramNodeView root;
    private readonly IApplication application;
    private readonly ICustomizationService customizationService;

    public ManipulateTreeStructure( CellDiagramNodeView root, IApplication application, ICustomizationService customizationService )
    {
      this.root = root;
      this.application = application;
      this.customizationService = customizationService;
    }

    public CellDiagramNodeView ChangedStructureByCategory( CellDiagramNodeView treeView )
    {
      var flattenNodes = CreateFlattenList( treeView, x => x.Content is Interfaces.Nodes.INode node && node.IsVisibleInCategoryView );

      var newTree = new CellDiagramNodeView( null, application, customizationService );

      // Groups follow the order in which each category first appears; for example, nodes with
      // categories A, B, A give group A, then group B.
      foreach (var category in flattenNodes.Select( x => x.Category ).Distinct())
      {
        var categoryNode = new CellDiagramNodeView( new CategoryNode( category ), application, customizationService );
        categoryNode.ChildCollection.AddRange( flattenNodes.Where( x => x.Category == category ) );
        categoryNode.UpdateIcons();

        newTree.ChildCollection.Add( categoryNode );
      }

      return newTree;
    }

    public CellDiagramNodeView ChangedStructureByHierarchy( CellDiagramNodeView treeView )
    {
      Util.SetPropertiesForEachNode( root, treeView );

      return treeView;
    }

    private List<CellDiagramNodeView> CreateFlattenList( CellDiagramNodeView node, System.Func<CellDiagramNodeView, bool> predicate )
    {
      var flattenNodes = Util.GetAllChildNodesRecursive( node ).Where( predicate ).ToList();
      flattenNodes.ForEach( x =>
      {
        // This mutates nodes of the input tree, so each one joins its category without its old
        // subtree or parent.
        x.ChildCollection.Clear();
        x.Parent = null;
      } );

      return flattenNodes;
    }
  }
}
