/*
 * Two boolean checks on a LandaliaOptionPackage; each also returns an out message that the
 * CanBeNull annotation allows to be null.
 */
using JetBrains.Annotations;
using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
  public interface IOptionCompatibilityChecker
  {
    bool IsCompatibleWithCurrentWorkVisual([NotNull] LandaliaOptionPackage optionPackage, [CanBeNull] out string compatibilityMessage);
    /// <summary>
    /// Unlike the first check, this one also takes the project's OptionPackageInfo.
    /// </summary>
    bool IsCompatibleWithOpenedProject([NotNull] LandaliaOptionPackage optionPackage, [NotNull] OptionPackageInfo optionInProject, [CanBeNull] out string compatibilityMessage);
  }
}
