using System;

using JetBrains.Annotations;

namespace BelneVel.AtomsServices
{
  /// <summary>
  ///   Constants of the machine.
  /// </summary>
  public static class MachineConstants
  {
    /// <summary>
    ///   Max length of an external kinematic name. Is represented by the constant
    ///   $MSL_EXTKIN[...].IDENT being defined in SRCHLIB/R1/DEF/sysmachine.dat.
    /// </summary>
    private const int ExternalKinematicNameLength = 20;

    /// <summary>
    /// Doubled limit used by the firmware ranges checked in GetMaxExternalKinematicNameLength.
    /// </summary>
    private const int ExternalKinematicNameLengthExtended = 40;

    /// <summary>
    /// ROBOT_NAME is defined as length of 40
    /// </summary>
    private const int RobotNameLength = 39;

    /// <summary>
    /// The name length of an external kinematic the specified application version supports.
    /// </summary>
    /// <param name="version">The version to determine the external kinematic name length for. If null lowest supported version is assumed.</param>
    /// <returns>The maximum external kinematic name length.</returns>
    public static int GetMaxExternalKinematicNameLength([CanBeNull] Version version)
    {
      if (version == null)
      {
        // use lowest version if application version is null
        return ExternalKinematicNameLength;
      }
      if (((version >= new Version(8, 6, 9)) && (version < new Version(8, 7, 0))) ||
          (version >= new Version(8, 7, 4)))
      {
        return ExternalKinematicNameLengthExtended;
      }
      return ExternalKinematicNameLength;
    }

    /// <summary>
    /// The name length of robot the specified application version supports.
    /// </summary>
    /// <param name="version">The version to determine the robot name length for.</param>
    /// <returns>The maximum robot name length.</returns>
    public static int GetMaxRobotNameLength([CanBeNull] Version version)
    {
      return RobotNameLength;
    }
  }
}
