/*
 * Shows a device controller as a renamable node whose icon comes from the DefaultImageAttribute of
 * the controller, with drag-and-drop and deletion inherited from AbstractTreeItemNode.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;

using BelneVel.Atoms.Device;

namespace BelneVel.CatalogEditor.Gui.Tree
{
  class DeviceControllerNode : AbstractTreeItemNode
  {
    #region private fields

    private IDeviceController deviceController;

    #endregion private fields

    #region .Ctor

    public DeviceControllerNode(IStructureProvider provider, IDragNDropHelper dragNDropHelper, IDeviceController item)
      : base(provider, dragNDropHelper, item)
    {
      deviceController = item;
    }

    #endregion .Ctor

    #region overrides

    public override object Object
    {
      get { return deviceController; }
    }

    public override string DisplayName
    {
      get
      {
        return deviceController.DisplayName;
      }
      set
      {
        deviceController.DisplayName = value;
      }
    }

    public override object Image
    {
      get { return DefaultImageAttribute.GetValue(this.Object); }
    }

    public override string ImageName
    {
      // The key joins Name and DisplayName with an underscore; for example, "Ctrl" and "Main" give
      // "Ctrl_Main", so renaming changes the key.
      get { return deviceController.Name + "_" + deviceController.DisplayName; }
    }

    #endregion
  }
}
