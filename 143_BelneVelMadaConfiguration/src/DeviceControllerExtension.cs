/*
 * Maps a controller's numeric supply voltage to the SupplyVoltage enum, returning Undefined for a
 * null controller, for a missing voltage, or for any value outside the seven listed ones.
 */
#region

using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms.Device;
using BelneVel.MadaConfiguration.KrcTypes;

#endregion

namespace BelneVel.MadaConfiguration
{
  public static class DeviceControllerExtension
  {
    public static SupplyVoltage GetVoltage(this IDeviceController controller)
    {
      // A null controller gives null here instead of calling the extension. For example, 400 maps
      // to SV400, while 415 falls through to Undefined.
      int? x = controller == null ? null : DeviceControllerExtensions.GetSupplyVoltage(controller);
      if (x.HasValue)
      {
        if (x.Value == 120)
        {
          return SupplyVoltage.SV120;
        }
        if (x.Value == 200)
        {
          return SupplyVoltage.SV200;
        }
        if (x.Value == 230)
        {
          return SupplyVoltage.SV230;
        }
        if (x.Value == 380)
        {
          return SupplyVoltage.SV380;
        }
        if (x.Value == 400)
        {
          return SupplyVoltage.SV400;
        }
        if (x.Value == 440)
        {
          return SupplyVoltage.SV440;
        }
        if (x.Value == 480)
        {
          return SupplyVoltage.SV480;
        }
      }
      return SupplyVoltage.Undefined;
    }
  }
}
