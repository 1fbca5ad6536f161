using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using Syritia.Fdt.Container;
using Syritia.ObjectStore.DomainObjects;
using Syritia.SignalConnection;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Wov.Interfaces;
using ISignalProvider = Syritia.SignalConnection.ISignalProvider;

namespace LanviTix.FieldBus.Wov.Implementation
{
  /// <summary>
  /// Tree node over a project, tree item or signal provider; naming and identification both
  /// dispatch on the runtime type of Original.
  /// </summary>
  public class BusNode : IProjectBusNode
  {
    /// <summary>
    ///   Creates a new node for busses
    /// </summary>
    /// <param name="busNodeType">Type of the bus node.</param>
    /// <param name="children">Elements contained in this bus.</param>
    /// <param name="image">Image of the bus.</param>
    /// <param name="original">original element</param>
    public BusNode(NodeType busNodeType, IEnumerable<INode> children, BitmapImage image, object original)
    {
      // A null children sequence leaves Children null rather than empty, so callers must check
      // before enumerating.
      Children = children?.ToList();
      Image = image;
      Original = original;
      BusNodeType = busNodeType;
      IsVisible = true;
    }

    /// <inheritdoc cref="INode.Children" />
    public IList<INode> Children { get; }

    /// <inheritdoc cref="INode.BusNodeType" />
    public NodeType BusNodeType { get; }

    /// <summary>
    ///   Gets the name that may be used in the tree view.
    /// </summary>
    /// <value>The name.</value>
    public string Name
    {
      get
      {
        // Node is a ProjectNode
        if (Original is IProjectNode originalNode)
        {
          return originalNode.Name;
        }

        // Order matters: an object that is both a project node and a tree item is named by its
        // project node name.
        if (Original is ITreeItem originalTreeItem)
        {
          return originalTreeItem.DisplayName;
        }

        if (Original is ISignalProvider originalNodeRegionNode)
        {
          return originalNodeRegionNode.DisplayName;
        }

        // Fallback for any other original; throws if Original is null.
        return Original.ToString();
      }
    }

    /// <summary>
    ///   Gets the image that is displayed in the tree item.
    /// </summary>
    /// <value>The image.</value>
    public BitmapImage Image { get; }

    /// <summary>
    ///   Gets the visible.
    /// </summary>
    /// <value>true if visible; otherwise, false.</value>
    public bool IsVisible { get; set; }

    /// <summary>
    ///   Gets the original.
    /// </summary>
    public object Original { get; }

    /// <summary>
    ///   Gets the identification which is used by pack signal to determine the column that contains this node.
    /// </summary>
    /// <value>
    ///   The system name of the original element.
    /// </value>
    public string SelectionIdentification => SystemName;

    /// <summary>
    /// Differs from Name for tree items: uses the icon name without ".Icon", so an icon "Bus.Icon"
    /// yields "Bus"; without an icon name it falls back to the display name.
    /// </summary>
    private string SystemName
    {
      get
      {
        // for all folder
        if (Original is IProjectNode originalNode)
        {
          return originalNode.Name;
        }

        if (Original is ITreeItem originalTreeItem)
        {
          return originalTreeItem.IconName?.Replace(".Icon", "") ?? Name;
        }

        if (Original is ISignalProvider originalSignalProvider)
        {
          return originalSignalProvider.SystemName;
        }

        return Original.ToString();
      }
    }
  }
}
