using System;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler
{

  /// <summary>
  /// Stores the Profinet device stack import mode as a string property of the robot controller
  /// device.
  /// </summary>
  public static class PartialProjectProfinetDeviceStackHelper
  {
    private const string ProfinetDeviceStackImportModeKey = "ProfinetDeviceStackImportMode";

    /// <summary>
    /// Getter for <see cref="ProfinetDeviceStackImportMode"/>.
    /// </summary>
    /// <param name="device">Robot controller device.</param>
    /// <returns><see cref="ProfinetDeviceStackImportMode"/>.</returns>
    public static ProfinetDeviceStackImportMode GetProfinetDeviceStackImportMode(IActiveDevice device)
    {
      // An absent property falls back to UserQuery through the default value.
      var profinetDeviceStackImportModeString = device.PropertiesRoot.GetValue(ProfinetDeviceStackImportModeKey, ProfinetDeviceStackImportMode.UserQuery.ToString());
      // Enum.TryParse is case-sensitive here, and any numeric string parses even if it is not a
      // defined member; other unknown text falls back to UserQuery.
      if (Enum.TryParse(profinetDeviceStackImportModeString, out ProfinetDeviceStackImportMode mode))
      {
        return mode;
      }
      return ProfinetDeviceStackImportMode.UserQuery;
    }

    /// <summary>
    /// Setter for <see cref="ProfinetDeviceStackImportMode"/>.
    /// </summary>
    /// <param name="device">Robot controller device.</param>
    /// <param name="profinetDeviceStackImportMode"><see cref="ProfinetDeviceStackImportMode"/></param>
    public static void SetProfinetDeviceStackImportMode(IActiveDevice device, ProfinetDeviceStackImportMode profinetDeviceStackImportMode)
    {
      // Comparing with the effective value means storing UserQuery on a device with no property is
      // skipped, so the property stays absent.
      if (GetProfinetDeviceStackImportMode(device) == profinetDeviceStackImportMode)
      {
        //Nothing to do if the import mode is unchanged
        return;
      }

      device.PropertiesRoot.SetValue(ProfinetDeviceStackImportModeKey, profinetDeviceStackImportMode.ToString());
    }

  }
}
