/*
 * Blocks an option installation when its files clash by name, either among the options being
 * installed or with files already on the controller. The constructor wraps each container in a
 * target provider. ThrowExceptionIfKopFileHasDuplicateFiles compares file names across the install
 * and update containers, while ThrowExceptionIfSystemDuplicatesFilesFound runs five type-specific
 * validators against system folders after dropping files that belong to options being uninstalled.
 * Both log the offending names and throw an InstallerException for the first conflict set found,
 * and the second disposes the uninstall containers it creates.
 */
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.Installer.Helper;
using BelneVel.DeploymentPackage.Installer.Implementation;
using BelneVel.DeploymentPackage.Logging;
using BelneVel.DeploymentPackage.OptionPackage.Common;
using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace BelneVel.DeploymentPackage.OptionPackage.DuplicateFiles
{
    internal class DuplicatesChecker
    {
        /// <summary>
        /// Containers of the options in this run; the install-time check filters them by action,
        /// while the system check uses all of them.
        /// </summary>
        private readonly IList<IKopFileContainer> kopFileContainers;
        private readonly IEnumerable<KopFileTargetProvider> kopFileTargetProviders;
        private readonly ILandaliaCpcChecker landaliaCpcChecker;
        private readonly IOptionInstallationLoggerFactory optionInstallationLoggerFactory;

        public DuplicatesChecker(IList<IKopFileContainer> kopFileContainers, IOptionInstallationLoggerFactory optionInstallationLoggerFactory)
        {
            landaliaCpcChecker = new LandaliaCpcChecker();
            this.kopFileContainers = kopFileContainers;
            this.optionInstallationLoggerFactory = optionInstallationLoggerFactory;

            // Select is deferred, so every enumeration of this field builds fresh
            // KopFileTargetProvider objects, all sharing the one LandaliaCpcChecker created above.
            kopFileTargetProviders = kopFileContainers.Select(container =>
               new KopFileTargetProvider(container, landaliaCpcChecker, new UserFileTargetProvider()));
        }
        /// <summary>
        /// Yields new validator instances on each read, in a fixed order; the system check runs
        /// them in that order for each container.
        /// </summary>
        private IEnumerable<IDuplicateFileValidator> DuplicateFilesValidators
        {
            get
            {
                yield return new DuplicateAssemblyValidator(kopFileTargetProviders);
                yield return new DuplicateXmlResourceValidator(kopFileTargetProviders);
                yield return new DuplicateInlineFormValidator(kopFileTargetProviders);
                yield return new DuplicateSmartHmiConfigValidator(kopFileTargetProviders);
                yield return new DuplicateDriverOValidator(kopFileTargetProviders);
            }
        }

        /// <summary>
        /// Get a filtered list without files that already installed on the system
        /// </summary>
        /// <param name="filesToInstall">The files to filter</param>
        /// <param name="filesOnSystem"></param>
        internal static IEnumerable<FileElementInfo> GetFilesThatAreNotInstalledOnTheSystem(
            List<FileElementInfo> filesToInstall,
            IEnumerable<PackageElementInfo> filesOnSystem)
        {
            // Return an empty list if 'filesToInstall' is null
            if (filesToInstall == null)
                return new List<FileElementInfo>();

            // With no installed list, the caller's own list is returned unchanged.
            if (filesOnSystem == null)
                return filesToInstall;

            // Matches are gathered first and removed afterwards, since removing from
            // filesToInstall while Where enumerates it would throw.
            var filesToFilter = new List<FileElementInfo>();
            foreach (var element in filesOnSystem)
            {
                // Every element must be a FileElementInfo; any other PackageElementInfo makes this
                // cast throw.
                var installedPackageFile = (FileElementInfo)element;
                // Only file names are compared, case-insensitively; folders are ignored. Example:
                // installing a\X.kxr and b\Y.kxr with c\x.KXR on the list leaves only b\Y.kxr.
                filesToFilter.AddRange(filesToInstall.Where(file =>
                    new System.IO.FileInfo(file.SourceFilePath).Name.Equals(new System.IO.FileInfo(installedPackageFile.SourceFilePath).Name, StringComparison.InvariantCultureIgnoreCase)));
            }

            foreach (var fileElementInfo in filesToFilter)
            {
                // This edits the list passed in; a file matched by several entries appears several
                // times here, and later removals of it simply find nothing.
                filesToInstall.Remove(fileElementInfo);
            }

            return filesToInstall;
        }

        /// <summary>
        /// Check if the kop file has duplicate files and if yes, throw an InstallerException
        /// </summary>
        internal void ThrowExceptionIfKopFileHasDuplicateFiles()
        {
            if (kopFileTargetProviders == null)
                return;

            var fileList = new List<FileElementInfo>();

            // Containers with any other installation action are left out of the comparison.
            foreach (var kopFileContainer in
                kopFileContainers.Where(
                    container =>
                        container.InstallationAction == InstallationAction.Installation ||
                        container.InstallationAction == InstallationAction.Update))
            {
                fileList.AddRange(kopFileContainer.GetFiles(KopFileType.KxrFiles, new Wildcard("*.kxr")));
                // SmartHmiPlugin files must match both the *.dll wildcard and the SmartHMI config
                // regex.
                fileList.AddRange(kopFileContainer.GetFiles(KopFileType.SmartHmiPlugin, new Wildcard("*.dll"),
                    FileElementInfoFiltering.IsMatchSmartHmiConfigRegex));
                fileList.AddRange(kopFileContainer.GetFiles(KopFileType.UserTechFiles, new Wildcard("*.kfd")));
                fileList.AddRange(kopFileContainer.GetFiles(KopFileType.OFiles, new Wildcard("*.o")));
            }

            // GroupBy uses the default case-sensitive string comparison, so Foo.kxr and foo.kxr
            // are not grouped, and names ending in .resources.dll are never reported. Two
            // containers each holding Foo.kxr give the line "- Foo.kxr".
            var duplicateFileName = fileList.Select(x => new System.IO.FileInfo(x.SourceFilePath).Name)
                .Where(file => !file.EndsWith(".resources.dll", StringComparison.InvariantCultureIgnoreCase))
                .GroupBy(g => g)
                .Where(w => w.Count() > 1)
                .Select(s => s.Key)
                .ToList();

            var errorMessageBuilder = new StringBuilder();

            foreach (var fileName in duplicateFileName)
            {
                errorMessageBuilder.AppendLine("- " + fileName);
            }

            // An empty builder means no name appeared twice.
            if (errorMessageBuilder.Length == 0)
                return;

            var errorInfo = ErrorHelper.CreateErrorInfo(ExceptionSource.DeploymentPackageOptionData, ErrorCode.DuplicateFileInOptionToInstallFound, errorMessageBuilder.ToString());
            PackageInstallationLogger.WriteError(errorInfo.Message, 11, errorMessageBuilder.ToString());
            throw new InstallerException(errorInfo, null);
        }

        /// <summary>
        /// Checks if a file already exist on the robot controller in a different version
        /// </summary>
        /// <param name="optionsToUninstall">The options to uninstall.</param>
        /// <param name="installedOptions">The installed options.</param>
        /// <param name="installedOptionCatalogAccess">All installed option's catalog access.</param>
        /// <param name="kopFileContainerFactory">The container factor</param>
        /// <param name="krcDirectory">KRCDirectory.</param>
        /// <param name="techPackageDirectory">TechPackageDirectory.</param>
        internal void ThrowExceptionIfSystemDuplicatesFilesFound(IEnumerable<string> optionsToUninstall, IEnumerable<OptionData> installedOptions,
                                                    IOptionCatalogAccess installedOptionCatalogAccess,
                                                    IKopFileContainerFactory kopFileContainerFactory, string krcDirectory, string techPackageDirectory)
        {
            // Catalog descriptions of all installed options, passed to the factory when each
            // uninstall container is built.
            var optionDescriptionInstalledOptions = installedOptions.Select(optionData => installedOptionCatalogAccess.GetOptionFromCatalog(optionData.Name)).ToList();

            var filesToUninstall = new List<PackageElementInfo>();
            var kopFileContainerToDispose = new Collection<IKopFileContainer>();

            foreach (var optionName in optionsToUninstall)
            {
                // The container may be null; it is still added to the dispose list, which skips
                // nulls in the finally block.
                var kopFileContainer = CreateUninstallKopFileContainer(optionName,
                                                installedOptionCatalogAccess, kopFileContainerFactory, optionDescriptionInstalledOptions);
                kopFileContainerToDispose.Add(kopFileContainer);

                if (kopFileContainer != null)
                    filesToUninstall.AddRange(kopFileContainer.GetFileList(false));
            }

            // The finally block disposes the uninstall containers whether the check passes or
            // throws.
            try
            {
                // Every container is checked regardless of its installation action, and the first
                // one with any conflict throws, so later containers are not examined.
                foreach (var kopFileContainer in kopFileContainers)
                {
                    var errorMessageBuilder = new StringBuilder();
                    foreach (var duplicateValidator in DuplicateFilesValidators)
                    {
                        // Files of the validator's type that match its filter, minus any that
                        // share a name with a file of an option being uninstalled.
                        var filesToSearch = GetFilesThatAreNotInstalledOnTheSystem(
                            kopFileContainer.GetFiles(duplicateValidator.KopFileTypeToCheck, duplicateValidator.FilterRegex).ToList(), filesToUninstall);

                        foreach (var duplicateFile in duplicateValidator.GetDuplicateFiles(filesToSearch, krcDirectory,
                                                                    techPackageDirectory))
                        {
                            errorMessageBuilder.AppendLine("- " + duplicateFile);
                        }
                    }

                    if (errorMessageBuilder.Length == 0)
                        continue;

                    var installationAction = kopFileContainer.InstallationAction;
                    // An update is logged under the installation logger.
                    if (kopFileContainer.InstallationAction == InstallationAction.Update)
                    {
                        installationAction = InstallationAction.Installation;
                    }

                    var duplicateFileNames = errorMessageBuilder.ToString();
                    // Argument {0} is the list of names and {1} a line break, which places the
                    // list on its own lines.
                    optionInstallationLoggerFactory.GetLoggerInstance(kopFileContainer.Option, installationAction)
                        .Log(LoggingCategory.Error, "The files {1}{0}{1} are already present on the system and conflict with the option. Installation aborted.", duplicateFileNames, Environment.NewLine);

                    var errorMessageDetail = duplicateFileNames;
                    var errorInfo = ErrorHelper.CreateErrorInfo(ExceptionSource.DeploymentPackageOptionData, ErrorCode.DuplicateFileInOptionFound, duplicateFileNames, kopFileContainer.OptionName);
                    PackageInstallationLogger.WriteError(errorInfo.Message, 11, errorMessageDetail, kopFileContainer.Option.Identifier);
                    throw new InstallerException(errorInfo, null);
                }
            }
            finally
            {
                foreach (var container in kopFileContainerToDispose.Where(x => x != null))
                    container.Dispose();
            }

        }

        /// <summary>
        /// May return null, which the caller checks before reading the file list.
        /// </summary>
        [CanBeNull]
        private static IKopFileContainer CreateUninstallKopFileContainer(string optionName, IOptionCatalogAccess installedOptionCatalogAccess,
            IKopFileContainerFactory kopFileContainerFactory, IEnumerable<IOptionDescription> optionDescriptionInstalledOptions)
        {
            return kopFileContainerFactory.CreateUninstallKopFileContainer(installedOptionCatalogAccess.GetOptionFromCatalog(optionName),
                optionDescriptionInstalledOptions, false);
        }
    }
}
