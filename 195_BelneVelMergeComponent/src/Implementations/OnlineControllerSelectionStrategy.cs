/*
 * Selects a cell's device controller by the identifier stored as the last activated device in the
 * solution metadata of the cell's object store, compared ignoring case. It returns null when no
 * identifier is stored or no controller matches.
 */
using System;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;

namespace BelneVel.MergeComponent.Implementations
{
  internal class OnlineControllerSelectionStrategy : IControllerSelectionStrategy
  {
    public IDeviceController SelectController(ICell cell)
    {
      var objectStore = cell.GetService<IObjectStore>();
      var localDeviceId = SolutionMetadataManager.GetExtendedInfoField(
        objectStore.Solution,
        SolutionMetadataManager.PredefinedFields.LastActivatedDevice);

      var controllerList = cell.DeviceControllers;
      if (!string.IsNullOrEmpty(localDeviceId))
        return controllerList.FirstOrDefault(dc => string.Equals(dc.Identifier, localDeviceId, StringComparison.InvariantCultureIgnoreCase));

      return null;
    }
  }
}
