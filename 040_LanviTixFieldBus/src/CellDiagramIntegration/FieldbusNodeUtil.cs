/*
 * Decides whether a device controller is the one the UI currently has active, by comparing it with
 * the controller stored in the UI framework context under the key shown.
 */
using Syritia.Components;
using Syritia.UIFramework;
using Caliburn.Micro;
using BelneVel.Atoms.Device;

namespace LanviTix.FieldBus.CellDiagramIntegration
{
  internal static class FieldbusNodeUtil
  {
    public static bool IsActive(this IDeviceController deviceController)
    {
      var componentFramework = IoC.Get<ISyritiaComponentFramework>();
      var uiFramework = componentFramework?.GetService(typeof(IUIFramework2)) as IUIFramework2;
      // Without a UI framework or an active controller the answer is false.
      if (uiFramework == null)
        return false;

      var activeDeviceController = uiFramework.GetContext("BelneVel.ActiveDeviceController").Value as IDeviceController;
      if (activeDeviceController == null)
        return false;

      return Equals(deviceController, activeDeviceController);
    }
  }
}
