using System;
using Syritia.Archive;

namespace BelneVel.AtomsServices.Interfaces.FileWatchers
{
  /// <summary>
  /// Event data of a file moved in an opened archive.
  /// </summary>
  public class ArchiveFileWatcherMovedEventArgs : EventArgs
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ArchiveFileWatcherMovedEventArgs"/> class.
    /// </summary>
    /// <param name="archiveFile">the archive file at its new place</param>
    /// <param name="oldPath">the full name before the move</param>
    public ArchiveFileWatcherMovedEventArgs(IArchiveFile archiveFile, string oldPath)
    {
      this.ArchiveFile = archiveFile;
      this.OldPath = oldPath;
    }

    /// <summary>
    /// Gets the archive file at its new place.
    /// </summary>
    public IArchiveFile ArchiveFile { get; private set; }

    /// <summary>
    /// Gets the full name before the move.
    /// </summary>
    public string OldPath { get; private set; }
  }
}
