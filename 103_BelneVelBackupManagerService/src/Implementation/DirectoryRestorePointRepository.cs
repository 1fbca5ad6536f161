/*
 * Maps restore points onto the subdirectories of one root directory, using each subdirectory's
 * name as the restore point id. A subdirectory counts as committed or prepared when its name
 * matches one of two patterns in DirectoryPatterns. Name, date and description come from a project
 * file inside it, and the description is supplied by the pluggable DescriptionProvider. Prepare,
 * commit and restore are handed to BackupHandler, which must be set before those calls. The
 * repository then rereads the resulting directory by name to build the RestorePoint it returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.IO;
using BelneVel.Contracts.RestorePoints;
using BelneVel.BackupManagerService.Implementation;
using BelneVel.BackupManagerService.Interfaces;

namespace BelneVel.BackupManagerService.Implementation
{
  public class DirectoryRestorePointRepository : IRestorePointRepository
  {
    private readonly IDirectoryInfo rootDirectory;
    /// <summary>
    /// The default returns an empty description for any project path; it is replaced through
    /// DescriptionProvider.
    /// </summary>
    private Func<string, string> getSolutionDesctiption = ( string path ) => string.Empty;

    public DirectoryRestorePointRepository([NotNull] IDirectoryInfo rootDirectory)
    {
      if (rootDirectory == null) throw new ArgumentNullException(nameof(rootDirectory));
      // The root must exist when the repository is built; GetDirectories checks Exists again
      // later, but GetDirectory and GetRestorePoint do not.
      if (!rootDirectory.Exists) throw new ArgumentException(@"The directory '" + rootDirectory.FullName + @"' does not exist");
      this.rootDirectory = rootDirectory;
    }

    public void DeleteRestorePoint(RestorePoint restorePoint)
    {
      var directory = GetDirectory(restorePoint);
      if (directory == null) return;
      if (!directory.Exists) return;

      // Renaming with a ' [deleted]' suffix first means that if the recursive delete fails
      // partway, the leftover folder's name no longer equals the id, so id lookups skip it.
      directory.MoveTo(directory.FullName + @" [deleted]");
      directory.Delete(true);
    }

    public IBackupHandler BackupHandler { get; set; }

    public Func<string, string> DescriptionProvider
    {
      // Assigning null is tolerated, because the getter falls back to an empty-description
      // function and GetDescription never invokes null.
      get => getSolutionDesctiption ?? ( s => string.Empty );
      set => getSolutionDesctiption = value;
    }

    [NotNull]
    public IDirectoryInfo[] GetDirectories(bool includeCommited, bool includePrepared)
    {
      if (!rootDirectory.Exists)
        return new IDirectoryInfo[0];

      var directories = rootDirectory.GetDirectories();

      var result = new List<IDirectoryInfo>(directories.Length);

      // The else-if adds a name that matches both patterns only once. With both flags false, the
      // result is empty.
      foreach (var directory in directories)
      {
        if (includeCommited && DirectoryPatterns.RestorePointFolderRegex.IsMatch(directory.Name))
        {
          result.Add(directory);
        }
        else if (includePrepared && DirectoryPatterns.PreparedRestorePointFolderRegex.IsMatch(directory.Name))
        {
          result.Add(directory);
        }
      }

      return result.ToArray();
    }

    public IDirectoryInfo GetDirectory(RestorePoint restore) => GetDirectory(restore.Id);

    public IDirectoryInfo GetDirectory(string restorePointId)
    {
      // The name is compared with the id ignoring case, and no pattern is checked, so any
      // subfolder can be returned; the result is null when none matches.
      return rootDirectory.GetDirectories()
        .FirstOrDefault(d => string.Equals(d.Name, restorePointId, StringComparison.InvariantCultureIgnoreCase));
    }

    public RestorePoint[] GetRestorePoints(bool includeCommitted, bool includePrepared)
    {
      // Directories without a usable project file give null from NewRestorePoint and are dropped
      // here, so there can be fewer restore points than directories.
      return GetDirectories(includeCommitted, includePrepared)
        .Select(NewRestorePoint)
        .Where(rp => rp != null)
        .ToArray();
    }

    private class RestorePointInfo
    {
      public string Name { get; set; }
      public string Description { get; set; }
      public DateTime Date { get; set; }
    }

    private bool TryGetRestorePointInfo(IDirectoryInfo directoryInfo, out RestorePointInfo info)
    {
      // Union yields the .wvs files before the .asz files, so a .wvs project is taken when both
      // exist. Files named BaseProject or InitialProject are never chosen.
      var projectFile =
        directoryInfo.GetFiles(@"*.wvs").Union(directoryInfo.GetFiles(@"*.asz")).FirstOrDefault(file => Path.GetFileNameWithoutExtension(file.Name) != @"BaseProject" && Path.GetFileNameWithoutExtension(file.Name) != @"InitialProject");

      if (projectFile == null)
      {
        info = null;
        return false;
      }
      info = new RestorePointInfo
      {
        Name = Path.GetFileNameWithoutExtension(projectFile.Name),
        Date = projectFile.CreationTime,
        Description = this.GetDescription(projectFile)
      };
      return true;
    }

    private string GetDescription(IFileInfo projectPath)
    {
      if (projectPath == null || !projectPath.Exists) return string.Empty;
      return DescriptionProvider(projectPath.FullName);
    }

    private RestorePoint NewRestorePoint(IDirectoryInfo directory)
    {
      RestorePointInfo info;
      if (TryGetRestorePointInfo(directory, out info))
      {
        // The committed pattern is tested first, the same order as in GetDirectories, so a name
        // matching both patterns is reported as committed.
        if (DirectoryPatterns.RestorePointFolderRegex.IsMatch(directory.Name))
        {
          return NewRestorePoint(directory.Name, info.Name, info.Description, info.Date, true);
        }
        if (DirectoryPatterns.PreparedRestorePointFolderRegex.IsMatch(directory.Name))
        {
          return NewRestorePoint(directory.Name, info.Name, info.Description, info.Date, false);
        }
      }
      return null;
    }

    private static RestorePoint NewRestorePoint(string id, string name, string description,
      DateTime date, bool commited)
    {
      return new RestorePoint
      {
        Id = id,
        Name = name,
        Description = description,
        Date = date,
        Committed = commited
      };
    }


    public RestorePoint GetRestorePoint(string id)
    {
      // This is the same case-insensitive lookup as GetDirectory. A found folder that matches
      // neither pattern or lacks a project file still yields null.
      var directory = rootDirectory.GetDirectories().FirstOrDefault(d => string.Equals(d.Name, id, StringComparison.InvariantCultureIgnoreCase));
      if (directory == null)
        return null;
      return NewRestorePoint(directory);
    }

    public RestorePoint CommitRestorePoint(RestorePoint restorePoint)
    {
      var directory = GetDirectory(restorePoint);
      if (directory == null)
      {
        throw new InvalidOperationException(@"Restorepoint " + restorePoint.Id + @" not found");
      }
      // The handler returns the committed directory, whose name may differ, so the restore point
      // is reread by that folder name. The result is null if the folder fails the pattern or
      // project file checks.
      var commited = BackupHandler.Commit(directory);
      return GetRestorePoint(Path.GetFileName(commited.FullName));
    }

    public RestorePoint PrepareRestorePoint()
    {
      var directory = BackupHandler.Prepare();
      return GetRestorePoint(directory.Name);
    }

    public void RestoreRestorePoint(RestorePoint restorePoint)
    {
      var directory = GetDirectory(restorePoint);
      // The directory is looked up by restore point id, as in DeleteRestorePoint.
      BackupHandler.Restore(directory);
    }
  }
}
