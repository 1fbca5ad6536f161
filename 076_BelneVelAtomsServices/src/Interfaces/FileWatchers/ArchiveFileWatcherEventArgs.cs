using System;
using Syritia.Archive;

namespace BelneVel.AtomsServices.Interfaces.FileWatchers
{
  /// <summary>
  /// Event data of a file changed, created or deleted in an opened archive.
  /// </summary>
  public class ArchiveFileWatcherEventArgs : EventArgs
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ArchiveFileWatcherEventArgs"/> class.
    /// </summary>
    /// <param name="archiveFile">the archive file</param>
    public ArchiveFileWatcherEventArgs(IArchiveFile archiveFile)
    {
      this.ArchiveFile = archiveFile;
    }

    /// <summary>
    /// Gets the archive file.
    /// </summary>
    public IArchiveFile ArchiveFile { get; private set; }
  }
}
