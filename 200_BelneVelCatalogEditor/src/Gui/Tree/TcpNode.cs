using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Atoms.Kinematic;
using System.ComponentModel;

namespace BelneVel.CatalogEditor.Gui.Tree
{
  /// <summary>
  /// Tree node for a single tool point; it carries the geometric TCP as its object.
  /// </summary>
  internal class TcpNode : AbstractTreeItemNode
  {
    #region Fields

    private readonly IGeometricTcp tcp;

    #endregion

    #region Construction/Destruction

    public TcpNode(IStructureProvider provider, IDragNDropHelper dragNDropHelper, IGeometricTcp item)
      : base(provider, dragNDropHelper, item)
    {
      this.tcp = item;
    }

    #endregion

    #region Interface

    #region Properties

    public override object Object => tcp;

    #endregion

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the DisplayName of the tcp.
    /// </summary>
    public override string DisplayName
    {
      get
      {
        return tcp.DisplayName;
      }

      set
      {
        // Renaming in the tree writes straight to the TCP's display name.
        tcp.DisplayName = value;
      }
    }

    /// <summary>
    /// Gets the image of the node.
    /// </summary>
    public override object Image
    {
      get
      {
        return Properties.Resources.TreeTCP;
      }
    }

    /// <summary>
    /// Gets the image name of the node to display in the tree.
    /// </summary>
    public override string ImageName
    {
      get
      {
        return "Tcp";
      }
    }

    #endregion
  }
}
