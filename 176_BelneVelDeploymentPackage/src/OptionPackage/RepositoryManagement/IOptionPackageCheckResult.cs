using JetBrains.Annotations;
using BelneVel.CoreUtil.IO;
using OptionPackageAvailability = BelneVel.DeploymentPackage.OptionPackage.OptionPackageAvailability;

namespace BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement
{
    /// <summary>
    /// Provides the result of checking the availability of and option package.
    /// </summary>
    public interface IOptionPackageCheckResult
    {
        /// <summary>
        /// Gets the exception.
        /// </summary>
        [CanBeNull]
        System.Exception Exception { get; }

        /// <summary>
        /// Gets the package availability.
        /// </summary>
        OptionPackageAvailability PackageAvailability { get; }

        /// <summary>
        /// Gets the package file information.
        /// </summary>
        [CanBeNull]
        IFileInfo PackageFileInfo { get; }

        /// <summary>
        /// Gets the version.
        /// </summary>
        System.Version Version { get; }
    }
}
