using System;
using System.IO;
using System.Collections.Generic;

namespace BelneVel.Common.ApplicationServices.SystemEvents {
  /// <summary>
  /// Application service interface that provides device information based on system events.
  /// </summary>
  public interface IDriveInformationProvider {
    event EventHandler<DriveInformationEventArgs> FillLevelChanged;

    IEnumerable<DriveInfo> FixedDrives { get; }
    /// <summary>
    /// Takes the drive as a name string rather than a DriveInfo.
    /// </summary>
    bool IsCriticalFreeDriveSpaceReached(String driveName);
  }
}
