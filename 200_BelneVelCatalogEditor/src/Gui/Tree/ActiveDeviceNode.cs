/*
 * Shows an active device as a renamable tree node with a fixed icon, whose children are its
 * geometric frames, tool TCP collection and device interfaces.
 */
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.UIFramework;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CatalogEditor.Properties;

namespace BelneVel.CatalogEditor.Gui.Tree
{
  ///<summary>
  ///  Node of <see cref="IActiveDevice"/> showing its display name.
  ///</summary>
  class ActiveDeviceNode : AbstractTreeItemNode
  {
    #region private fields

    private IActiveDevice activeDevice;

    #endregion private fields

    #region .Ctor

    public ActiveDeviceNode(IStructureProvider provider, IDragNDropHelper dragNDropHelper, IActiveDevice item)
      : base(provider, dragNDropHelper, item)
    {
      activeDevice = item;
      // The three collections are added once, in this order, and are never rebuilt here; each is
      // an object the structure provider maps to its own child node.
      innerList.Add(item.GeometricFrames);
      innerList.Add(item.ToolsTcp);
      innerList.Add(item.DeviceInterfaces);
    }

    #endregion .Ctor

    #region overrides

    public override object Object
    {
      get { return activeDevice; }
    }

    public override string DisplayName
    {
      get
      {
        return activeDevice.DisplayName;
      }
      set
      {
        // Renaming in the tree writes straight into the device's DisplayName.
        activeDevice.DisplayName = value;
      }
    }

    public override object Image
    {
      get { return Resources.TreeActiveDevice; }
    }


    public override string ImageName
    {
      get { return "ActiveDevice"; }
    }

    #endregion
  }
}
