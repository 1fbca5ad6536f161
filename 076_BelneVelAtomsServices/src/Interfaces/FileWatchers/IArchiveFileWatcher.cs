using System;

namespace BelneVel.AtomsServices.Interfaces.FileWatchers
{
  /// <summary>
  /// For all the files inside any opened archives watch for file changes
  /// </summary>
  public interface IArchiveFileWatcher
  {
    /// <summary>
    /// Event is be raised when a file within an opened archive has been changed
    /// Does not support ExternalDeviceFile (because that is not supported by ITechFile)
    /// </summary>
    event EventHandler<ArchiveFileWatcherEventArgs> FileChanged;

    /// <summary>
    /// Event is be raised when a file has been created within an opened archive
    /// Does not support ExternalDeviceFile (because that is not supported by ITechFile)
    /// </summary>
    event EventHandler<ArchiveFileWatcherEventArgs> FileCreated;

    /// <summary>
    /// Event is be raised when a file within an opened archive has been deleted
    /// Does not support ExternalDeviceFile (because that is not supported by ITechFile)
    /// </summary>
    event EventHandler<ArchiveFileWatcherEventArgs> FileDeleted;

    /// <summary>
    /// Event is be raised when a file within an opened archive has been moved
    /// Does not support ExternalDeviceFile (because that is not supported by ITechFile)
    /// </summary>
    event EventHandler<ArchiveFileWatcherMovedEventArgs> FileMoved;
  }
}
