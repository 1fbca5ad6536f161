using System;
using BelneVel.CoreUtil.Misc;
using BelneVel.Contracts.DeviceInfo;
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage
{
    /// <summary>
    /// Functionality to compare dependency versions of a controller
    /// </summary>
    public interface IControllerDependencyVersionValidator : IDependencyVersionInfoConverter
    {
        /// <summary>
        /// Returns if dependency version is valid
        /// </summary>
        /// <param name="dependencyVersion">Minimum required version</param>
        /// <param name="actualVersion">Version of the element which should be ensured</param>
        bool IsValidVersion([NotNull] DependencyVersionInfo dependencyVersion, [NotNull] Version actualVersion);

        /// <summary>
        /// Returns if dependency version is valid
        /// </summary>
        /// <param name="dependencyVersion">Minimum required version</param>
        /// <param name="actualVersion">Version of the element which should be ensured</param>
        bool IsValidVersion([NotNull] DependencyVersion dependencyVersion, [NotNull] Version actualVersion);
    }
}
