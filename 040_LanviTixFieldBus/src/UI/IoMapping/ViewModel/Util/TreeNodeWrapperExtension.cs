/*
 * Flattens a tree of node wrappers lazily in depth-first pre-order: each node is yielded before
 * its descendants. Nodes whose Children is null are treated as leaves.
 */
using System.Collections.Generic;
using LanviTix.FieldBus.UI.IoMapping.Interface;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel.Util
{
  internal static class TreeNodeWrapperExtension
  {
    public static IEnumerable<ITreeNodeWrapper> Flatten(this IEnumerable<ITreeNodeWrapper> nodes)
    {
      foreach (var node in nodes)
      {
        yield return node;

        if (node.Children != null)
        {
          foreach (var child in Flatten(node.Children))
          {
            yield return child;
          }
        }
      }
    }
  }
}
