using BelneVel.CoreUtil.Misc;
using BelneVel.Contracts.DeviceInfo;
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage
{
    /// <summary>
    /// Converts a dependency version given as string to a <see cref="DependencyVersionInfo"/>
    /// </summary>
    public interface IDependencyVersionInfoConverter
    {
        /// <summary>
        /// Converts a dependency version as string to a <see cref="DependencyVersionInfo"/>
        /// </summary>
        /// <param name="dependencyVersion">Dependency version as string</param>
        /// <returns>Converted dependency version</returns>
        DependencyVersionInfo GetDependencyVersionInfo(
            [NotNull] DependencyVersion dependencyVersion);
    }
}
