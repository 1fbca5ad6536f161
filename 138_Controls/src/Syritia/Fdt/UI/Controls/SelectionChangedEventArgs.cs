using System;
using Syritia.Fdt.Container;

namespace Syritia.Fdt.UI.Controls
{
  /// <summary>
  /// The node selected in an FDT control: a node of the project tree, or the DTM of a catalog entry.
  /// </summary>
  public class SelectionChangedEventArgs : EventArgs
  {
    /// <summary>
    /// Initializes the arguments with the selected node (null when nothing is selected).
    /// </summary>
    public SelectionChangedEventArgs(IProjectNode selectedNode)
    {
      SelectedNode = selectedNode;
    }

    /// <summary>The selected node, or null.</summary>
    public IProjectNode SelectedNode { get; }
  }
}
