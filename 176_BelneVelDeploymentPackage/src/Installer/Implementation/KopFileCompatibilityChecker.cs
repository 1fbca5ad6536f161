/*
 * Guards option installation in two ways: it rejects KOP containers whose files duplicate each
 * other or files already on the system, and it rejects options whose installation type (manual,
 * integrated or both) does not fit the requested action. Both checks ask the controller option
 * registry whether an option is prepared for uninstall or installed as integrated. Every check
 * signals failure by throwing; returning normally means the option passed. The two directories are
 * used only when handing the system duplicate check its search locations.
 */
namespace BelneVel.DeploymentPackage.Installer.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using JetBrains.Annotations;
    using BelneVel.AtomsServices.OptionHandling;
    using BelneVel.AtomsServices.OptionHandling.Contracts;
    using BelneVel.Atoms.Device;
    using BelneVel.Contracts.DeviceInfoService;
    using DeploymentPackage.Logging;
    using DeploymentPackage.OptionPackage;
    using DeploymentPackage.OptionPackage.CatalogAccess;
    using DeploymentPackage.OptionPackage.DuplicateFiles;

    /// <summary>
    /// Verifies if a given kop file can be compatible with the existing packages
    /// </summary>
    public class KopFileCompatibilityChecker : IKopFileCompatibilityChecker
    {
        /// <summary>
        /// Read-only registry queries: whether an option is prepared for uninstall and whether it
        /// was installed as integrated.
        /// </summary>
        private readonly IControllerOptionRegistryAccess controllerOptionRegistryAccess;
        /// <summary>
        /// Not null-checked; passed unchanged to the system duplicate check together with the tech
        /// package directory.
        /// </summary>
        private readonly string krcDirectory;
        private readonly IOptionInstallationLoggerFactory optionInstallationLoggerFactory;
        private readonly string techPackageDirectory;

        /// <summary>
        /// Initializes a new instance of the <see cref="KopFileCompatibilityChecker"/> class.
        /// </summary>
        /// <param name="controllerOptionRegistryAccess">Controller option registry access instance</param>
        /// <param name="krcDirectory">The path to krc folder.</param>
        /// <param name="techPackageDirectory">tech package directory.</param>
        /// <param name="optionInstallationLoggerFactory">option installation logger factory</param>
        /// <exception cref="System.ArgumentNullException">if controllerOptionRegistryAccess == null</exception>
        public KopFileCompatibilityChecker(
            [NotNull] IControllerOptionRegistryAccess controllerOptionRegistryAccess,
            string krcDirectory,
            string techPackageDirectory,
            [NotNull] IOptionInstallationLoggerFactory optionInstallationLoggerFactory)
        {
            // Only the registry and the logger factory are validated; either directory may be null
            // here.
            if (controllerOptionRegistryAccess == null)
            {
                throw new ArgumentNullException("controllerOptionRegistryAccess");
            }

            if (optionInstallationLoggerFactory == null)
            {
                throw new ArgumentNullException("optionInstallationLoggerFactory");
            }

            this.controllerOptionRegistryAccess = controllerOptionRegistryAccess;
            this.optionInstallationLoggerFactory = optionInstallationLoggerFactory;
            this.krcDirectory = krcDirectory;
            this.techPackageDirectory = techPackageDirectory;
        }

        /// <summary>
        /// Throws the duplicate files exception if the KopFileContainers have duplicate files.
        /// </summary>
        /// <param name="kopFileContainers">The container of Kop files that conatian selected Kopfiles and uninstallable kopfiles.</param>
        /// <param name="installedOptionCatalogAccess">The installed option catalog access.</param>
        /// <param name="installedOptions">The installed options.</param>
        /// <param name="kopFileContainerFactory">The kop file container factory.</param>
        public void ThrowExceptionIfDuplicateFilesFound(
            IList<IKopFileContainer> kopFileContainers,
            IOptionCatalogAccess installedOptionCatalogAccess,
            IEnumerable<OptionData> installedOptions,
            IKopFileContainerFactory kopFileContainerFactory)
        {
            // Duplicates inside the given containers are checked first, so a failure there throws
            // before any registry lookup or system-wide check runs.
            var duplicatesChecker = new DuplicatesChecker(kopFileContainers, this.optionInstallationLoggerFactory);
            duplicatesChecker.ThrowExceptionIfKopFileHasDuplicateFiles();

            // Collects identifiers of containers being uninstalled or updated; the list is
            // extended below and then handed to the system duplicate check.
            var optionIdentifiersOfOptionsToBeInstalled = kopFileContainers 
                .Where(container => container.InstallationAction == InstallationAction.Uninstallation || container.InstallationAction == InstallationAction.Update)
                .Select(container => container.Option.Identifier)
                .ToList();

            // Materialized once so the loop below and the later call enumerate the same items
            // without re-running a lazy sequence.
            installedOptions = installedOptions.ToList();

            foreach (var installedOption in installedOptions)
            {
                // Adds installed options already prepared for uninstall, skipping names already
                // present. Example: containers update A; installed A and B are both prepared, so
                // the list becomes [A, B] with A not repeated.
                if (this.controllerOptionRegistryAccess.IsOptionPreparedForUninstall(installedOption.Name) &&
                    optionIdentifiersOfOptionsToBeInstalled.All(option => option != installedOption.Name))
                {
                    optionIdentifiersOfOptionsToBeInstalled.Add(installedOption.Name);
                }
            }

            duplicatesChecker.ThrowExceptionIfSystemDuplicatesFilesFound(optionIdentifiersOfOptionsToBeInstalled, installedOptions, installedOptionCatalogAccess, kopFileContainerFactory, this.krcDirectory, this.techPackageDirectory);
        }

        /// <summary>
        /// Throws the exception if given option is incompatible to installation action.
        /// </summary>
        /// <param name="optionDescription">The option description.</param>
        /// <param name="installationAction">The installation action.</param>
        /// <exception cref="System.InvalidOperationException">if optionDescription is manual installation</exception>
        public void ThrowExceptionIfOptionInstallationTypeIsIncompatible([NotNull] IOptionDescription optionDescription, InstallationAction installationAction)
        {
            if (optionDescription == null)
            {
                throw new ArgumentNullException("optionDescription");
            }

            // Uninstalling throws only for an option that is not registered as integrated and
            // whose type is Manual or Both.
            if (installationAction == InstallationAction.Uninstallation)
            {
                if (this.IsInstalledOptionOnlyManuallyRemovable(optionDescription))
                {
                    ThrowExceptionIfOptionRequiresManualInstallation(optionDescription, installationAction);
                }
            }
            else
            {
                // Any other action first rejects an option whose identifier is already prepared
                // for uninstall, then rejects Manual options and Both options that are not flagged
                // for integrated install.
                ThrowExceptionIfInstalledOptionForUninstallPrepared(optionDescription, this.controllerOptionRegistryAccess);
                if (optionDescription.GetOptionInstallationType() == OptionInstallationType.Manual ||
                    (optionDescription.GetOptionInstallationType() == OptionInstallationType.Both && !optionDescription.GetOptionInstallIntegrated()))
                {
                    ThrowExceptionIfOptionRequiresManualInstallation(optionDescription, installationAction);
                }
            }
        }

        /// <summary>
        /// Throws the exception if given option is incompatible to installation action.
        /// </summary>
        /// <param name="optionToInstall">The option to install.</param>
        /// <param name="installedOption">The installed dependent option.</param>
        public void ThrowExceptionOnUpdateIfOptionIsIncompatibleInstallationType(IOptionDescription optionToInstall, IOptionDescription installedOption)
        {
            if (optionToInstall == null)
            {
                throw new ArgumentNullException("optionToInstall");
            }

            // A null installed option means there is nothing to compare, so the update passes
            // without a registry lookup.
            if (installedOption == null)
            {
                return;
            }

            // The two checks below reject a mismatch between the new option's integrated flag and
            // how the installed one is registered. Example: the new option is integrated but the
            // installed one was not, so OptionsNeedsToBeInstalledAsManualError is thrown.
            var isOptionInstalledAsIntegrated = this.controllerOptionRegistryAccess.IsOptionIntegratedInstalled(installedOption.Identifier);

            if (optionToInstall.GetOptionInstallIntegrated() && !isOptionInstalledAsIntegrated)
            {
                throw InstallerExceptionCreator.CreateInstallerException(ErrorCode.OptionsNeedsToBeInstalledAsManualError, optionToInstall.Identifier);
            }

            if (!optionToInstall.GetOptionInstallIntegrated() && isOptionInstalledAsIntegrated)
            {
                throw InstallerExceptionCreator.CreateInstallerException(ErrorCode.OptionsNeedsToBeInstalledAsIntegratedError, optionToInstall.Identifier);
            }
        }

        private static void ThrowExceptionIfInstalledOptionForUninstallPrepared(IOptionDescription option,
            IControllerOptionRegistryAccess controllerOptionRegistryAccess)
        {
            if (controllerOptionRegistryAccess.IsOptionPreparedForUninstall(option.Identifier))
            {
                // The error argument joins identifier and minimum version, e.g. identifier "Opt"
                // with MinVersion 2.1 gives "Opt V2.1".
                throw InstallerExceptionCreator.CreateInstallerException(ErrorCode.InstalledOptionForUninstallPrepared, option.Identifier + " V" + option.MinVersion);
            }
        }

        private static void ThrowExceptionIfOptionRequiresManualInstallation(IOptionDescription option, InstallationAction installationAction)
        {
            // Always throws; only the error code varies with the action, and an action outside the
            // three known values raises ArgumentOutOfRangeException.
            switch (installationAction)
            {
                case InstallationAction.Installation:
                    throw InstallerExceptionCreator.CreateInstallerException(ErrorCode.RequiredOptionIsMissing, option.Identifier + " V" + option.MinVersion);

                case InstallationAction.Uninstallation:
                    throw InstallerExceptionCreator.CreateInstallerException(ErrorCode.UnableToUninstallManualOption, option.Identifier + " V" + option.MinVersion);

                case InstallationAction.Update:
                    throw InstallerExceptionCreator.CreateInstallerException(ErrorCode.RequiredOptionWrongVersion, option.Identifier + " V" + option.MinVersion);

                default:
                    throw new ArgumentOutOfRangeException("installationAction");
            }
        }

        /// <summary>
        /// True only when the registry shows no integrated install and the type is Manual or Both,
        /// so a Both option registered as integrated stays removable during uninstall.
        /// </summary>
        private bool IsInstalledOptionOnlyManuallyRemovable(IOptionDescription optionDescription)
        {
            return !this.controllerOptionRegistryAccess.IsOptionIntegratedInstalled(optionDescription.Identifier)
                   && (optionDescription.GetOptionInstallationType() == OptionInstallationType.Manual || (optionDescription.GetOptionInstallationType() == OptionInstallationType.Both));
        }
    }
}
