/*
 * Builds a platform description from a full device info by cutting its version text down to
 * major.minor and mapping its type text to a controller type.
 */
using BelneVel.AtomsServices.Interfaces.PlatformList;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.AtomsServices.ExtensionMethods
{
  /// <summary>
  /// Extension methods for <see cref="FullDeviceInfo"/>.
  /// </summary>
  public static class FullDeviceInfoExtension
  {
    /// <summary>Returns the platform description to the full device information instance.</summary>
    /// <param name="fullDeviceInfo">The full device information.</param>
    /// <returns>Description of the controller platform.</returns>
    public static PlatformDescription GetPlatformDescription(this FullDeviceInfo fullDeviceInfo)
    {
      if (fullDeviceInfo == null)
      {
        throw new System.NullReferenceException("fullDeviceInfo");
      }
      ControllerType controllerType;
      // Stays null when the device info has no version text, so the description then carries no
      // version.
      string controllerVersion = null;
      if (!string.IsNullOrEmpty(fullDeviceInfo.Version))
      {
        // Example: "V8.3.12" loses its leading V and splits into 8, 3 and 12, which gives "8.3";
        // "V8" gives just "8".
        string[] numbers = fullDeviceInfo.Version.TrimStart('V').Split('.');
        controllerVersion = numbers[0];
        if (numbers.Length > 1)
        {
          controllerVersion = (string.Format("{0}.{1}", controllerVersion, numbers[1]));
        }
      }

      // Only the exact texts "KR C" and "VKR C" match; any other type, null included, becomes
      // NoController.
      switch (fullDeviceInfo.Type)
      {
        case "KR C":
          controllerType = ControllerType.KRController;
          break;
        case "VKR C":
          controllerType = ControllerType.VirtualKRController;
          break;

        default: 
          controllerType = ControllerType.NoController;
          break;
      }
      return new PlatformDescription(controllerType, controllerVersion);

    }

  }
}
