/*
 * Shows a device controller's external files as an archive root, and rejects names that fail
 * KrlStringValidation for IDeviceController before they are stored.
 */
namespace BelneVel.TreeViews.Nodes.DocumentsView2
{
  using BelneVel.Atoms.Device;
  using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;
  using Syritia.ObjectStoreUI.StructureProvider;

  internal class DeviceControllerDocumentsNode : ArchiveRootNode
  {
    internal DeviceControllerDocumentsNode(IDeviceController deviceController, NodeObject parentNode)
      : base(deviceController.ExternalFiles, parentNode)
    {
    }

    public override string DisplayName
    {
      set
      {
        // The arguments 1 and 24 are passed to the validator; if validation fails, the name stays
        // unchanged.
        if (!KrlStringValidation.ValidateAndShowMessageBox(typeof(IDeviceController), value, 1, 24))
          return;

        base.DisplayName = value;
      }
    }
  }
}
