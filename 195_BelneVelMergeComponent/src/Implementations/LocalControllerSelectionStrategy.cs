/*
 * Picks a cell's device controller for the target controller. A cell with no controllers yields
 * null, and a cell with exactly one yields that one whatever its identifier. Otherwise the result
 * is the first controller whose identifier equals the target's, ignoring case.
 */
using System;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.MergeComponent.Implementations
{
  internal class LocalControllerSelectionStrategy : IControllerSelectionStrategy
  {
    private readonly IDeviceController targetController;

    public LocalControllerSelectionStrategy(IDeviceController targetController)
    {
      this.targetController = targetController;
    }

    public IDeviceController SelectController(ICell cell)
    {
      var controllerList = cell.DeviceControllers;
      if (controllerList.Count == 0)
        return null;

      return controllerList.Count == 1
        ? controllerList[0]
        : controllerList.FirstOrDefault(dc => string.Equals(dc.Identifier, targetController.Identifier, StringComparison.InvariantCultureIgnoreCase));
    }
  }
}
