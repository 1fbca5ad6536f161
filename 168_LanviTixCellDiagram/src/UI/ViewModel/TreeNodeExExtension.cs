/*
 * Lazily walks a tree depth-first in pre-order, yielding each node and then all of its descendants
 * before its next sibling; a node with null Children is treated as a leaf.
 */
using System.Collections.Generic;
using TelveVo.UX.Shared;

namespace LanviTix.CellDiagram.UI.ViewModel
{
  public static class TreeNodeExExtension
  {
    public static IEnumerable<TreeNodeEx> Flatten( this IEnumerable<TreeNodeEx> nodes)
    {
      foreach ( TreeNodeEx node in nodes)
      {
        yield return node;

        if (!(node.Children is null))
        { 
          foreach (TreeNodeEx child in Flatten( node.Children ) )
          {
            yield return child;
          }
        }
      }
    }
  }
}
