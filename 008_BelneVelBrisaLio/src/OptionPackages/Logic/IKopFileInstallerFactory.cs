/*
 * Hands out installers. One overload takes the package access explicitly and the other leaves it
 * to the implementation. The flag defaults to false in both.
 */
using BelneVel.Common.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    /// <summary>
    /// Creates add-on installers.
    /// </summary>
    public interface IKopFileInstallerFactory
    {
        IKopFileInstaller GetKopFileInstaller(IOptionPackageAccess optionPackageAccess, IKopFileInfoBuilder kopFileInfoBuilder, bool finishInstallationAfterRestart = false);

        IKopFileInstaller GetKopFileInstaller(IKopFileInfoBuilder kopFileInfoBuilder, bool finishInstallationAfterRestart = false);
    }
}
