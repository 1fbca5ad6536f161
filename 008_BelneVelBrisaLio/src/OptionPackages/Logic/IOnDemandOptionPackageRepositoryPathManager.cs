/*
 * Takes a repository path string and an option package name and returns a sequence of
 * IDirectoryInfo entries.
 */
using System.Collections.Generic;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
  public interface IOnDemandOptionPackageRepositoryPathManager
  {
    IEnumerable<IDirectoryInfo> GetVersionedDirectoryNames(string repositoryPath, LandaliaOptionPackageName optionPackageName);
  }
}
