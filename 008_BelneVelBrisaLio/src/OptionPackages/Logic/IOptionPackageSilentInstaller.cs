/*
 * Installs from a package file path into a named target profile asynchronously, reporting integer
 * progress and returning a non-null task that wraps a GeneralOperationResult.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Misc;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
  public interface IOptionPackageSilentInstaller
  {
    [NotNull]
    Task<OperationExecutionResult<GeneralOperationResult>> InstallPackage([NotNull] string packageFilePath, [NotNull] string targetProfile, [NotNull] IProgress<int> installationProgress);
  }
}
