using System;
using System.IO;
using BelneVel.CoreUtil.IO;
using BelneVel.ProjectExtractor.Interfaces;

namespace BelneVel.ProjectExtractor.Implementation
{
  /// <summary>
  /// File system access that can also tell whether a directory can be written to.
  /// </summary>
  public class FileSystemAccessExtended : FileSystemAccess, IFileSystemAccessExtended
  {
    /// <summary>
    /// True when the directory exists and a file can be created and deleted in it.
    /// </summary>
    public bool IsDirectoryAccessible(string path)
    {
      if (!Directory.Exists(path))
      {
        return false;
      }

      try
      {
        var probe = Path.Combine(path, Guid.NewGuid().ToString("N") + ".tmp");
        File.WriteAllText(probe, string.Empty);
        File.Delete(probe);
        return true;
      }
      catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
      {
        return false;
      }
    }
  }
}
