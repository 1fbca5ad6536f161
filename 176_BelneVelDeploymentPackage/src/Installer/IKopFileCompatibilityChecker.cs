/*
 * Validates option packages before they are installed, and reports a problem by throwing an
 * exception rather than by returning a result.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess;


namespace BelneVel.DeploymentPackage.Installer
{
    public interface IKopFileCompatibilityChecker
    {

        /// <summary>
        /// Compares the files of the given KOP containers with the options already installed, read
        /// through the catalog access and container factory.
        /// </summary>
        void ThrowExceptionIfDuplicateFilesFound(IList<IKopFileContainer> kopFileContainers, IOptionCatalogAccess installedOptionCatalogAccess, IEnumerable<OptionData> installedOptions, IKopFileContainerFactory kopFileContainerFactory);

        /// <summary>
        /// Checks one option's installation type against the requested installation action; the
        /// option must not be null.
        /// </summary>
        void ThrowExceptionIfOptionInstallationTypeIsIncompatible([NotNull] IOptionDescription optionDescription, InstallationAction installationAction);

        /// <summary>
        /// Used when updating: compares the installation type of the option to install with the one
        /// already installed.
        /// </summary>
        void ThrowExceptionOnUpdateIfOptionIsIncompatibleInstallationType(IOptionDescription optionToInstall, IOptionDescription installedOption);
    }
}
