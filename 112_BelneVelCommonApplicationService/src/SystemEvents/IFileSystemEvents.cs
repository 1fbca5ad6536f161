using System;

namespace BelneVel.Common.ApplicationServices.SystemEvents {
  public interface IFileSystemEvents {
    /// <summary>
    /// Raised when an additional external device is plugged in or removed
    /// </summary>
    event EventHandler<EventArgs> DeviceChanged;

    /// <summary>
    /// Extended form of DeviceChanged with typed args; DeviceChanged itself carries plain
    /// EventArgs.
    /// </summary>
    event EventHandler<DeviceChangedEventArgs> DeviceChangedExt;

    /// <summary>
    /// Sets a value indicating whether certain standard file change events should be raised.
    /// </summary>
    /// <remarks>
    /// If you need to be able to change and/or save files on the file system from within Tabbed HMI, but you do not require the
    /// files that you are changing to be reloaded, then you can use this property to temporarily disable raising
    /// FileChangedEvents which on getting results in a reload of the specified file.
    /// </remarks>
    Boolean EnableFileChangedEvents { get; set; }

    /// <summary>
    /// Raised when a file on user directory was changed
    /// </summary>
    event EventHandler<FileChangedEventArgs> UserFileChanged;

    /// <summary>
    /// Raised when one of the user configuration files changed
    /// </summary>
    event EventHandler<UserConfigFileChangedEventArgs> UserConfigFileChanged;
  }
}
