using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Network;
using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.DeploymentPackage.OptionPackage.RepositoryManagement
{
    /// <summary>
    /// Provides access to an option repository.
    /// </summary>
    public interface IOnDemandOptionPackageRepositoryAccessor
    {
        /// <summary>
        /// Gets a value indicating whether this instance is local repository.
        /// If it is not local, Connect can be called to get access.
        /// </summary>
        bool IsLocalRepository { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is repository exist. 
        /// </summary>
        bool IsRepositoryExist { get; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the repository path.
        /// </summary>
        IDirectoryInfo RepositoryPath { get; }

        /// <summary>
        /// Gets the type of the repository.
        /// </summary>
        OptionPackageRepositoryType RepositoryType { get; }

        /// <summary>
        /// Connects to the repository.
        /// </summary>
        NetworkConnectResult Connect();

        /// <summary>
        /// Disconnects from the repository.
        /// </summary>
        NetworkDisconnectResult Disconnect();

        /// <summary>
        /// Gets the names of the option packages.
        /// </summary>
        IEnumerable<string> GetOptionPackageNames();

        /// <summary>
        /// Determines whether there is an option package with the specified name and version.
        /// </summary>
        /// <param name="optionPackageName">Name of the option package.</param>
        /// <param name="version">The version.</param>
        OptionPackageCheckResult IsOptionPackageExists(
            [NotNull] LandaliaOptionPackageName optionPackageName,
            [NotNull] System.Version version);
    }
}
