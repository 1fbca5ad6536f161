using System.Collections.Generic;
using BelneVel.BrisaLio.OptionPackages.Logic;
using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.DeploymentPackage
{
    /// <summary>
    /// Provides the controller version info
    /// </summary>
    public interface IControllerVersionInfoProvider
    {
        /// <summary>
        /// Returns the controllers from the package with the needed component versions
        /// </summary>
        /// <param name="optionPackageInfo">Object with package information</param>
        IEnumerable<KrcVersionInfo> GetControllersWithPackage(OptionPackageInfo optionPackageInfo);
    }
}
