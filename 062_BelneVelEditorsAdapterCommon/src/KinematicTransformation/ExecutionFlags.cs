using System;

namespace BelneVel.EditorsAdapter.Common.KinematicTransformation
{
  /// <summary>
  /// EnabledAndActive combines both bits, 0x03.
  /// </summary>
  [Flags]
  public enum ExecutionFlags
  {
    None = 0x00000000,
    IsEnabled = 0x00000001,
    IsActive = 0x00000002,
    EnabledAndActive = IsEnabled | IsActive,
    // Names of the editors adapter's (068) kernel transformations: the item may be edited (enabled) and may run (active).
    AllowEdit = IsEnabled,
    AllowToIdle = IsActive
  }
}
