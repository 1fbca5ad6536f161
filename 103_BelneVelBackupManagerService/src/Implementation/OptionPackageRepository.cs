/*
 * Lists the option packages stored under OptionPackageDirectory in the layout root/package
 * folder/version folder/package folder name + .kop, and builds the same paths for a given
 * OptionData. A package is listed only if its .kop file exists and the version read from it gives
 * exactly the name of the folder it sits in; for example, version 1.2.3 must lie in V_1_2_3. All
 * file system access and package reading go through the two injected access objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.BackupManagerService.ErrorHandling;
using BelneVel.BackupManagerService.Interfaces;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.RestorePoints;
using BelneVel.BackupManagerService.Enums;
using BelneVel.Contracts.Archive;
using BelneVel.CoreUtil.IO;
using BelneVel.OnlineServicesFacade;
using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.BackupManagerService.Implementation
{
  internal class OptionPackageRepository : IOptionPackageRepository
  {
    public OptionPackageRepository(IOptionPackageAccess optionPackageAccess, IFileSystemAccess fileSystemAccess)
    {
      OptionPackageAccess = optionPackageAccess;
      FileSystemAccess = fileSystemAccess;
    }

    public IList<LandaliaOptionPackage> GetOptionPackages()
    {
      // A missing root gives an empty list rather than an exception.
      if (!FileSystemAccess.DirectoryExists(OptionPackageAccess.OptionPackageDirectory))
        return new List<LandaliaOptionPackage>();

      // Each nested `select ... into d` wraps the previous projection, which is why the later
      // clause reaches the folder as d.d.d.versionDirectory. A .kop file whose version disagrees
      // with its folder is skipped.
      return (from kopDirectory in FileSystemAccess.GetDirectories("*", OptionPackageAccess.OptionPackageDirectory, System.IO.SearchOption.TopDirectoryOnly)
              from directory in FileSystemAccess.GetDirectories("*", kopDirectory, System.IO.SearchOption.TopDirectoryOnly)
              select new { kopDirectory, versionDirectory = directory } into d
              select new { d, kopFile = Path.Combine(d.versionDirectory, Path.GetFileName(d.kopDirectory) + ".kop") } into d
              where FileSystemAccess.FileExists(d.kopFile)
              select new { d, landaliaOptionPackage = OptionPackageAccess.GetOptionPackage(d.kopFile) } into d
              where Path.GetFileName(d.d.d.versionDirectory) == GetVersionFolderName(d.landaliaOptionPackage.Version)
              select d.landaliaOptionPackage).ToList();
    }

    public string OptionPackageDirectory => OptionPackageAccess.OptionPackageDirectory;

    public string GetVersionFolderName(Version version)
    {
      if (version == null) throw new ArgumentNullException(nameof(version));
      return string.Format("V_{0}", version.ToString().Replace('.', '_'));
    }

    public string GetOptionPackageDirectory(OptionData option)
    {
      if (option == null) throw new ArgumentNullException(nameof(option));
      return Path.Combine(
        Path.Combine(OptionPackageDirectory, option.Name), 
        GetVersionFolderName(option.Version.ToSystemVersion()));
    }

    public string GetOptionPackagePath(OptionData option)
    {
      // The file name is the option name plus .kop, the layout GetOptionPackages reads; for
      // example, option Foo at version 1.0 gives root/Foo/V_1_0/Foo.kop.
      return Path.Combine(GetOptionPackageDirectory(option), option.Name + ".kop");
    }

    private IFileSystemAccess FileSystemAccess { get; set; }

    private IOptionPackageAccess OptionPackageAccess { get; set; }
  }
}
