using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.CellDiagram.UI.View;
using TelveVo.UX.Shared;

namespace LanviTix.CellDiagram.UI.ViewModel
{
  internal static class Util
  {
    /// <summary>
    /// Checks if the node collection contains the the node that we want to search.
    /// Note that the comparison is done on the content of the node. This is done
    /// because we need to compare views and views are wrapped in a unique ID that is
    /// generated when "Create" in called on the view factory.
    /// </summary>
    /// <param name="nodeCollection"></param>
    /// <param name="nodeToSearch"></param>
    /// <returns></returns>
    public static bool ContainsNode( this TreeNodeCollectionEx nodeCollection, INode nodeToSearch )
    {
      foreach (var node in nodeCollection)
      {
        // Compares content rather than the wrapper view, so a node re-created by the factory still
        // matches.
        if (node.Content.Equals( nodeToSearch ))
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// This extension method is going to find all nodes that satisfies the predicate that we want to search for.
    /// Same extended methods can be found online but this one is handy since it is a generic implementaion
    /// using predicate as parameter.
    /// </summary>
    public static IEnumerable<CellDiagramNodeView> FindNode( this CellDiagramNodeView node, Predicate<CellDiagramNodeView> predicate )
    {
      // Returns matches in pre-order, the node before its descendants; a null start yields
      // nothing.
      if (node == null)
        yield break;

      if (predicate( node ))
        yield return node;

      foreach (var child in node.Children.OfType<CellDiagramNodeView>())
      {
        var results = child.FindNode( predicate );
        foreach (var result in results)
          yield return result;
      }
    }

    public static CellDiagramNodeView FindParentControllerNode( this CellDiagramNodeView node )
    {
      if (node == null)
        return null;

      // Try get parent node.
      //NOTE: Need to do this: "node.Parent as CellDiagramNodeView" because
      // Model3DNodeView actually gets a parent with a class type of
      // TreeNodeExWrapper wrapping a CellDiagramNodeView, we need this actual node.
      var parent = node.Parent as CellDiagramNodeView;
      // Steps upward until a controller node is found; returns null at the root or when a parent
      // is not a CellDiagramNodeView.
      if (parent?.Node is IControllerNode)
        return parent;

      return FindParentControllerNode( parent );
    }

    public static IEnumerable<CellDiagramNodeView> GetAllChildNodesRecursive( this CellDiagramNodeView parentNode )
    {
      if (parentNode == null)
        return Array.Empty<CellDiagramNodeView>();

      var allNodes = new List<CellDiagramNodeView>();
      return AddAllTreeNodesRecursive( parentNode, allNodes );
    }

    /// <summary>
    /// Matches by content; two nodes that both have null content also count as equal.
    /// </summary>
    public static bool NodeExist( this IList<CellDiagramNodeView> nodes, CellDiagramNodeView nodeToFind )
    {
      if (nodeToFind is null)
        return false;

      foreach (var node in nodes)
      {
        if (!(node.Content is null) && node.Content.Equals( nodeToFind.Content ))
          return true;

        if (node.Content is null && nodeToFind.Content is null)
          return true;
      }

      return false;
    }

    /// <summary>
    /// Sets properties in a view based on source view.
    /// </summary>
    public static void SetPropertiesForEachNode( CellDiagramNodeView nodeSource, CellDiagramNodeView nodeTarget )
    {
      if (nodeSource is null || nodeTarget is null)
        return;

      // Every source node with the target's AutomationId applies its state in turn, so with
      // duplicates the last match wins.
      var nodes = nodeSource.FindNode( x => string.Equals( x.AutomationId, nodeTarget.AutomationId ) );
      foreach (var node in nodes)
      {
        if (node.IsExpanded)
          ExpandNode( nodeTarget );
        else
          CollapseNode( nodeTarget );
      }

      foreach (var child in nodeTarget.Children.OfType<CellDiagramNodeView>())
        SetPropertiesForEachNode( nodeSource, child );
    }

    /// <summary>
    /// Copies IsExpanded by AutomationId from the source tree; nodes without content or disabled
    /// nodes keep their state.
    /// </summary>
    public static void SetIsExpandedForAllNodes( this CellDiagramNodeView nodeDestination, CellDiagramNodeView nodeSource )
    {
      if (nodeSource is null)
        return;

      if (!(nodeDestination.Content is null) && nodeDestination.IsEnabled)
      {
        var newDestination = nodeSource.FindNode( x => x.AutomationId == nodeDestination.AutomationId ).FirstOrDefault();
        if (newDestination != null)
          nodeDestination.IsExpanded = newDestination.IsExpanded;
      }

      foreach (var child in nodeDestination.Children.OfType<CellDiagramNodeView>())
      {
        // The lookup uses the parent's AutomationId, not the child's, so each child recurses with
        // the parent's match as its new source.
        var node = nodeSource.FindNode( x => x.AutomationId == nodeDestination.AutomationId ).FirstOrDefault();
        if (node != null)
          child.SetIsExpandedForAllNodes( node );
        else
          child.SetIsExpandedForAllNodes( true );
      }
    }

    /// <summary>
    /// Content-less and disabled nodes are skipped, but their children are still visited.
    /// </summary>
    public static void SetIsExpandedForAllNodes( this CellDiagramNodeView nodeSource, bool isExpanded )
    {
      if (!(nodeSource.Content is null) && nodeSource.IsEnabled)
      {
        nodeSource.IsExpanded = isExpanded;
      }

      foreach (var child in nodeSource.Children.OfType<CellDiagramNodeView>())
      {
        child.SetIsExpandedForAllNodes( isExpanded );
      }
    }

    /// <summary>
    /// Applies the state to the node and every ancestor up to the root, so expanding a deep node
    /// makes its path visible.
    /// </summary>
    public static void SetParentIsExpandedForAllNodes( this TreeNodeEx nodeSource, bool isExpanded )
    {
      if (isExpanded)
        ExpandNode( nodeSource );
      else
        CollapseNode( nodeSource );
      var parent = nodeSource.Parent;
      
      if (!(parent is null))
        SetParentIsExpandedForAllNodes(parent, isExpanded);
    }
    
    /// <summary>
    /// Collects the subtree in pre-order into the shared list and returns a copy of it.
    /// </summary>
    private static IEnumerable<CellDiagramNodeView> AddAllTreeNodesRecursive( CellDiagramNodeView parentNode, IList<CellDiagramNodeView> allNodes )
    {
      allNodes.Add( parentNode );

      foreach (var child in parentNode.Children.OfType<CellDiagramNodeView>())
      {
        // A child that is not a CellDiagramNodeView is skipped.
        AddAllTreeNodesRecursive( child, allNodes );
      }

      return allNodes.ToList();
    }

    private static void CollapseNode( TreeNodeEx nodeSource )
    {
      nodeSource.IsExpanded = false;
    }

    /// <summary>
    /// Only expandable nodes are opened; collapsing has no such check.
    /// </summary>
    private static void ExpandNode( TreeNodeEx node )
    {
      if (node.IsExpandable)
        node.IsExpanded = true;
    }
  }
}
