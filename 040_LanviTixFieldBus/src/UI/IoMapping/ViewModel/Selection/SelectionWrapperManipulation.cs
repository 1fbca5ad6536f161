/*
 * Turns selection wrappers back into the matching tree node wrappers. All searches walk the whole
 * node tree, flattened depth-first. If no node matches by selection identification, the search
 * falls back to the parent named by the first wrapper's ParentId. When that parent's data is an
 * INodeIdentification, it can map a signal to a child node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.UI.IoMapping.Interface;
using LanviTix.FieldBus.UI.IoMapping.ViewModel.Util;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel.Selection
{
  public class SelectionWrapperManipulation
  {
    /// <summary>
    /// Enumerated anew, and flattened, on every search.
    /// </summary>
    private readonly IEnumerable<ITreeNodeWrapper> busNodes;

    public SelectionWrapperManipulation(IEnumerable<ITreeNodeWrapper> busNodes)
    {
      this.busNodes = busNodes;
    }

    public ITreeNodeWrapper[] GetSelectedObjects(ISelectionWrapper<ITreeNodeWrapper>[] selectionWrappers)
    {
      // An empty array gives null; a single wrapper uses case-insensitive matching, while several
      // use the exact matching in SearchNodes.
      if (selectionWrappers.Any() == false)
      {
        return null;
      }

      if (selectionWrappers.Any() && selectionWrappers.Length == 1)
      {
        return SearchSingleSelection(selectionWrappers.FirstOrDefault());
      }

      if (selectionWrappers.Any())
      {
        return SearchNodes(selectionWrappers);
      }

      return null;
    }

    private static string GetSignalIdentification(ISignal signal)
    {
      // Signals that carry an original identification are looked up by it; otherwise their normal
      // SelectionIdentification is used.
      var original = signal as ISignalIdentification;
      if (original != null)
      {
        return original.OriginalSelectionIdentification;
      }
      return signal.SelectionIdentification;
    }

    private ITreeNodeWrapper[] SearchForOriginalSignal(ISelectionWrapper<ITreeNodeWrapper> selectedNode)
    {
      // The parent is found by exact equality of ParentId with a node's DisplayName; no match
      // gives null.
      var parent = busNodes.Flatten().FirstOrDefault(node => selectedNode?.ParentId == node?.DisplayName);
      if (parent == null)
      {
        return null;
      }

      var encoderNode = parent.Data as INodeIdentification;
      if (encoderNode != null)
      {
        // Encoder exists
        var signal = selectedNode.SelectionObject.Data as ISignal;
        if (signal != null)
        {
          // Here we search for original signal
          var childIdent = encoderNode.GetSignalIdent(GetSignalIdentification(signal));
          if (childIdent != null)
          {
            // Case-insensitive match. If no node matches, the returned array holds a single null
            // entry.
            var child = busNodes.Flatten().FirstOrDefault(node => string.Equals(node.SelectionIdentification, childIdent, StringComparison.InvariantCultureIgnoreCase));
            return new ITreeNodeWrapper[]
            {
              child
            };
          }
        }
      }

      // No Encoder
      return new ITreeNodeWrapper[]
      {
        parent
      };
    }

    private ITreeNodeWrapper[] SearchNodes(ISelectionWrapper<ITreeNodeWrapper>[] nodes)
    {
      // The query is deferred, so Any and ToArray each walk the tree again.
      var result = busNodes.Flatten().Where(node => nodes.Select(x => x.SelectionIdentification).Contains(node?.SelectionIdentification));
      // If nothing matches, only the first wrapper is used for the fallback search.
      return result.Any() ? result.ToArray() : SearchForOriginalSignal(nodes.FirstOrDefault());
    }

    private ITreeNodeWrapper[] SearchSingleSelection(ISelectionWrapper<ITreeNodeWrapper> selectionWrapper)
    {
      var node = busNodes.Flatten().FirstOrDefault(n => string.Equals(selectionWrapper.SelectionIdentification, n?.SelectionIdentification, StringComparison.InvariantCultureIgnoreCase));
      return node != null ? new[]
      {
        node
      } : SearchForOriginalSignal(selectionWrapper);
    }
  }
}
