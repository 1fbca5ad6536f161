/*
 * Static helpers used by option package commands to decide whether an option may be added, updated
 * or counted as in use by active devices, and to drive file manipulation and deletion for an
 * option on its device controller. Version decisions combine an option's MinVersion with a
 * LastOfflineVersion property kept on the domain object: ExecuteManualOptionUpdate writes that
 * property, and GetLastOfflineVersion, the version comparison and the manual-update checks read
 * it. Whether a manual update also skips the integrated update depends on exclusion entries read
 * from configuration and matched by identifier and version range. File manipulation runs as
 * prepare, apply, then record executions on the device controller, with change history stamped on
 * the affected external files.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

using JetBrains.Annotations;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.ProjectMonitoring;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles;
using BelneVel.Contracts;
using static BelneVel.CoreUtil.ExtensionMethods.VersionExtensions;
using BelneVel.CoreUtil.Logging;
using OptionPackage = BelneVel.Contracts.OptionPackage;
using Version = System.Version;

#pragma warning disable 1591

namespace BelneVel.AtomsServices.OptionHandling
{
    public static class OptionCommandHelper
    {
        /// <summary>
        /// Property key written by ExecuteManualOptionUpdate and read by GetLastOfflineVersion;
        /// both must use this same name for manual updates to be recognised later.
        /// </summary>
        public const string LastOfflineVersionPropertyName = "LastOfflineVersion";

        /// <summary>
        /// Checks if the specified option can be added to the specified deviceController
        /// </summary>
        /// <param name="deviceController">The device controller</param>
        /// <param name="optionDescription">The option to check for addability</param>
        /// <returns>True if the option can be added to specified deviceController , otherwise false</returns>
        public static bool CanAddOption(IDeviceController deviceController, IOptionDescription optionDescription)
        {
            // A missing controller or option is treated as not addable rather than raising.
            if (deviceController == null || optionDescription == null)
            {
                return false;
            }

            foreach (var option in deviceController.Options)
            {
                // The comparison runs for every existing option, but only counts when the
                // identifier also matches.
                var compareResult = CompareProjectOptionVersionWithWorkVisualInstalledVersion(option, optionDescription);
                // Blocks the add only when the same identifier is already present at an identical
                // version; a lower or greater version of the same option does not block it.
                if (option.Identifier == optionDescription.Identifier &&
                    compareResult == VersionCompareResult.Identical)
                {
                    return false;
                }

            }

            // The result is decided by the first required option that has a matching supported
            // feature, since the loop returns there; required options with no matching feature are
            // not limiting.
            foreach (var requiredOption in optionDescription.RequiredOptions)
            {
                foreach (var feature in deviceController.SupportedFeatures)
                {
                    if (!requiredOption.Identifier.Equals(feature.Identifier, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    // Adding must not push usage over the limit, e.g. 2 used plus 1 required
                    // against a maximum of 3 gives 3 <= 3, true; with a maximum of 2 it is false.
                    return feature.NrOfUssages + requiredOption.NrOfUssages <= feature.MaxNrOfUssages;
                }
            }

            // Reached when no existing option blocks the add and no required option matches any
            // supported feature.
            return true;
        }

        public static System.Version GetVersionToCompare(IOptionDescription option)
        {
            // Starts from the normalized MinVersion and replaces it only for project objects that
            // carry a last offline version.
            var checkingVersion = option.MinVersion.NormalizeVersion();
            var lastOfflineVersion = GetLastOfflineVersion(option);

            if (lastOfflineVersion != null
                && option.IsProjectObject())
            {
                checkingVersion = lastOfflineVersion.NormalizeVersion();
            }

            return checkingVersion;
        }

        public static VersionCompareResult CompareProjectOptionVersionWithWorkVisualInstalledVersion(
                                IOptionDescription projectOptionDescription,
                                IOptionDescription workVisualInstalledOptionDescription)
        {
            // Both MinVersions are normalized so that differently written forms compare alike; the
            // last offline version is compared as stored.
            var projectOptionVersion = projectOptionDescription.MinVersion.NormalizeVersion();

            var workVisualInstalledVersion = workVisualInstalledOptionDescription.MinVersion.NormalizeVersion();

            var projectOptionLastOfflineVersion = GetLastOfflineVersion(projectOptionDescription);

            // && binds tighter than ||, so this reads as: project MinVersion lower, or a last
            // offline version exists and is lower. Lower is tested first, so if MinVersion is
            // higher but the last offline version is lower, the result is Lower.
            if (projectOptionVersion < workVisualInstalledVersion
                || projectOptionLastOfflineVersion != null
                && projectOptionLastOfflineVersion < workVisualInstalledVersion)
            {
                return VersionCompareResult.Lower;
            }

            // Mirrors the Lower test; e.g. project 1.4 against installed 1.3 gives Greater.
            if (projectOptionVersion > workVisualInstalledVersion
                || projectOptionLastOfflineVersion != null
                && projectOptionLastOfflineVersion > workVisualInstalledVersion)
            {
                return VersionCompareResult.Greater;
            }

            // Identical only when MinVersion equals the installed version and the last offline
            // version is absent or equal too.
            return VersionCompareResult.Identical;
        }

        /// <summary>
        /// Checks if an option is already deployed bei any active device
        /// </summary>
        /// <returns>The result of the check</returns>
        public static bool HaveActiveDevicesInUse(IOptionDescription optionDescription)
        {
            // Options not hanging under a device controller cannot be in use, so they report
            // false.
            var deviceController = GetOptionDeviceController(optionDescription);
            if (deviceController == null)
            {
                return false;
            }

            // Direct match: an active device whose owner option identifier equals this option's
            // identifier.
            if (deviceController.ActiveDevices.Any(device => device.GetOwnerOptionIdentifier() == optionDescription.Identifier))
            {
                return true;
            }

            // because of switching of the code generator variant, the Identifier of the active device might be different from the option identifier
            var sourceCatalogName = optionDescription.GetOriginalCatalogName();

            // Without a catalog name on the option, the result is the identifier match alone.
            if (string.IsNullOrEmpty(sourceCatalogName))
            {
                return deviceController.ActiveDevices.Any(device => device.GetOwnerOptionIdentifier() == optionDescription.Identifier);
            }

            // Local function so the captured catalog name can be passed to Any as a method group.
            bool CheckIfActiveDeviceCatalogNameEqualsOptionCatalogName(IActiveDevice device)
                => OptionCatalogNameAndDeviceCatalogNameEqualsAndAreNotNull(sourceCatalogName, device);

            // Second chance: a device counts as using the option when both share the same original
            // catalog name, compared case-insensitively.
            return deviceController.ActiveDevices.Any(CheckIfActiveDeviceCatalogNameEqualsOptionCatalogName);
        }

        public static IDeviceController? GetOptionDeviceController(this IOptionDescription option)
        {
            // Walks up through nested options, e.g. sub-option, then option, then controller, and
            // returns the parent of the topmost option, or null if that parent is not a device
            // controller.
            while (option.Parent is IOptionDescription parent)
            {
                option = parent;
            }

            return option.Parent as IDeviceController;
        }

        public static IEnumerable<IExternalFile> GetSuitableExternalFilesForFileManipulations(IDeviceController deviceController)
        {
            // A null ExternalFiles yields an empty sequence; otherwise files whose action
            // parameter starts with "FileHistory:", in any casing, are excluded. The result is
            // lazy and reevaluated on each enumeration.
            return deviceController.ExternalFiles == null
                    ? Enumerable.Empty<IExternalFile>()
                    : deviceController.ExternalFiles.Where(x => !x.Manifest.ActionParameter.StartsWith("FileHistory:", StringComparison.InvariantCultureIgnoreCase));
        }

        public static bool IsManualOptionUpdate([CanBeNull] this OptionInstallationData? optionToUpdate)
        {
            if (optionToUpdate == null)
            {
                return false;
            }

            // Only Update instructions can be manual updates; installs and other operation types
            // return false.
            if (optionToUpdate.InstructionOperationType != InstructionOperationType.Update)
            {
                return false;
            }

            // The existing option is taken as the project side and the new option as the installed
            // side.
            return IsManualOptionUpdate(optionToUpdate.ExistingUpdateOption, optionToUpdate.Option);
        }

        public static bool ShouldExecuteManualOptionUpdate(
                                    IOptionDescription projectOption,
                                    IOptionDescription workVisualOption,
                                    ISyritiaConfigurationService configService)
        {
            // The configuration is read only once the option is known to be a manual update.
            if (!IsManualOptionUpdate(projectOption, workVisualOption))
            {
                return false;
            }

            var config = GetOptionConfig(configService);
            return IgnoreIntegratedUpdateForHybridOption(config, workVisualOption);
        }

        public static bool IgnoreIntegratedUpdateForHybridOption(OptionConfig? optionConfig, IOptionDescription workVisualOption)
        {
            // No configuration or no exclusion list means the integrated update is never skipped.
            if (optionConfig?.ExcludeFromHybridIntegratedUpdates == null)
            {
                return false;
            }

            foreach (var excludeFromHybridIntegratedUpdate in optionConfig.ExcludeFromHybridIntegratedUpdates)
            {
                // Entries without a package name, or naming another option, are skipped; names
                // compare case-insensitively.
                if (string.IsNullOrEmpty(excludeFromHybridIntegratedUpdate.OptionPackageName) ||
                    !excludeFromHybridIntegratedUpdate.OptionPackageName.Equals(
                        workVisualOption.Identifier,
                        StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }

                // An entry with no version excludes every version of the named option.
                if (string.IsNullOrEmpty(excludeFromHybridIntegratedUpdate.Version))
                {
                    return true;
                }

                OptionPackage.ParsedDependencyVersion dependencyVersion;
                try
                {
                    // The version text is parsed as a dependency range with minimum, maximum and
                    // inclusiveness flags.
                    dependencyVersion = OptionPackage.NuGetVersionParser.Parse(excludeFromHybridIntegratedUpdate.Version);
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex, "Version for option config is not valid");
                    // An unparseable range stops the search and returns false, so later entries
                    // for other ranges are not examined.
                    return false;
                }

                // Returns true on the first matching entry whose range contains the installed
                // MinVersion; otherwise the loop continues.
                if (IsVersionValid(workVisualOption.MinVersion, dependencyVersion))
                {
                    return true;
                }
            }

            return false;
        }

        public static OptionConfig GetOptionConfig([NotNull] ISyritiaConfigurationService configService)
        {
            if (configService == null)
            {
                throw new ArgumentNullException(nameof(configService));
            }

            var optionConfig = new OptionConfig();

            // The section is used only when it is an UpdateBehaviorConfiguration array; a missing
            // section or another type yields a config with no added exclusions.
            var section = configService.ReadConfiguration("BelneVel.OptionPackages.UpdateBehavior") as UpdateBehaviorConfiguration[];
            if (section == null)
            {
                return optionConfig;
            }

            foreach (var elem in section)
            {
                // Each configured entry maps its Name to the package name and its
                // TargetVersionRange to the version range text.
                optionConfig.ExcludeFromHybridIntegratedUpdates.Add(
                    new ExcludeFromHybridIntegratedUpdate
                    {
                        OptionPackageName = elem.Name,
                        Version = elem.TargetVersionRange
                    });
            }

            return optionConfig;
        }

        internal static IOptionDescription? RemoveExistingOption(
                                                        IObjectStore objectStore,
                                                        IOptionHandlingOperationContext optionHandlingOperationContext,
                                                        IOptionDescription optionToRemove,
                                                        IDeleteOptionCommandBehavior optionCommandBehaviour,
                                                        OptionRollback optionRollback,
                                                        IProjectMonitoring projectMonitoring,
                                                        bool optionPackageUpdate)
        {
            // ProjectMonitoring is set before Execute so the delete runs with the monitoring
            // passed in.
            var deleteOptionCommand = new DeleteOptionCommand(objectStore, optionHandlingOperationContext)
                                                                { ProjectMonitoring = projectMonitoring };
            deleteOptionCommand.Execute(
                                            optionToRemove,
                                            optionHandlingOperationContext.OptionFileManipulationService,
                                            optionHandlingOperationContext.OptionFileDeleteService,
                                            optionCommandBehaviour,
                                            optionRollback,
                                            optionPackageUpdate);

            // The same option instance passed in is returned, not a copy.
            return optionToRemove;
        }

        internal static IOptionDescription? CreateOptionDescription(
                                                    IObjectStore objectStore,
                                                    string identifier,
                                                    Version minVersion)
        {
            // The object store creates the domain object; the caller gets it with only identifier
            // and MinVersion set.
            var optionDescription = objectStore.CreateDomainObject<IOptionDescription>(null);
            optionDescription.Identifier = identifier;
            optionDescription.MinVersion = minVersion;

            return optionDescription;
        }

        internal static void ExecuteFileManipulation(
            IOptionFileManipulationService fileManipulationService,
            IFileManipulationPreparationResult? fileManipulationPreparationResult,
            FileManipulationDataContext fileManipulationDataContext)
        {
            // Apply must run first, since the executions recorded next are read from the
            // preparation result after applying.
            fileManipulationService.Apply(fileManipulationPreparationResult, fileManipulationDataContext);
            // Records the manipulation executions for the source option on the device controller
            // through the object store.
            var fileManipulationCommand =
                new SetFileManipulationExecutionsToDeviceControllerCommand(fileManipulationDataContext.ObjectStore);
            fileManipulationCommand.Execute(
                                            fileManipulationPreparationResult.FileManipulationExecutions,
                                            fileManipulationDataContext.SourceOption,
                                            fileManipulationDataContext.DeviceController);
        }

        internal static IFileManipulationPreparationResult? PrepareFileManipulation(IOptionFileManipulationService fileManipulationService, FileManipulationDataContext fileManipulationDataContext)
        {
            // With no service there is nothing to prepare, so callers receive null.
            return fileManipulationService == null
                ? null
                : fileManipulationService.Prepare(fileManipulationDataContext);
        }

        internal static FileManipulationDataContext? CreateFileManipulationDataContext(
                                                                    IEnumerable<FileManipulation> fileManipulations,
                                                                    IOptionDescription sourceOption,
                                                                    IDeviceController deviceController,
                                                                    IEnumerable<IExternalFile> availableExternalFilesToManipulate,
                                                                    IObjectStore objectStore,
                                                                    FileManipulationSettings fileManipulationSettings,
                                                                    [CanBeNull] ILogger? logger)

        {
            // Target paths in manipulations are resolved against the configured working directory.
            var updateTargetFileResolver = new ProjectTargetFileResolver(fileManipulationSettings.WorkingDirectory);

            // The manipulations are copied into a list so later enumeration does not depend on the
            // caller's sequence; the context is always marked as the latest software option pack.
            return new FileManipulationDataContext(
                availableExternalFilesToManipulate,
                deviceController,
                sourceOption,
                objectStore,
                fileManipulations.ToList(),
                fileManipulationSettings,
                updateTargetFileResolver,
                isLatestSoftwareOptionPack: true,
                logger);
        }

        internal static IEnumerable<IExternalFile> GetAvailableFilesToManipulate(IDeviceController deviceController, IOptionDescription optionDescription)
        {
            // Keeps the controller's suitable files whose action parameter matches,
            // case-insensitively, the action parameter of any of the option's own external files.
            return
                GetSuitableExternalFilesForFileManipulations(deviceController)
                    .Where(deviceControllerExternalFile =>
                        optionDescription.ExternalFiles.Any(
                                                            optionExternalFile =>
                                                                deviceControllerExternalFile.Manifest
                                                                .ActionParameter.Equals(optionExternalFile.Manifest.ActionParameter, StringComparison.InvariantCultureIgnoreCase)));
        }

        internal static void RemoveFileManipulationErrors(IFileManipulationPreparationResult? fileManipulationPreparationResult, FileManipulationErrorType fileManipulationErrorType)
        {
            // ToList takes a snapshot before filtering, so removing from Errors inside the loop
            // does not change the collection being enumerated.
            var errorsToRemove =
                fileManipulationPreparationResult.Errors.ToList()
                                                       .Where(error => error.ErrorType == fileManipulationErrorType);
            foreach (var error in errorsToRemove)
            {
                fileManipulationPreparationResult.Errors.Remove(error);
            }
        }

        internal static void WriteChangeHistoryInformationForManipulatedFiles(
                                               IFileManipulationPreparationResult fileManipulationPreparationResult,
                                               FileManipulationDataContext fileManipulationDataContext)
        {
            var option = fileManipulationDataContext.SourceOption;

            // One shared entry, stamped with local time and the normalized option version, is
            // written to every affected file.
            var history = new ChangeHistoryEntry
                             {
                                 Name = option.Identifier,
                                 Version = option.MinVersion.NormalizeVersion(),
                                 ChangeType = ChangeType.Edit,
                                 Timestamp = DateTime.Now,
                             };

            ActionOnManipulatedExternalFiles(fileManipulationDataContext, ef => ChangeHistoryAccessor.SetSingleChangeHistoryEntry(history, ef));
        }

        internal static System.Version? GetLastOfflineVersion(IDomainObject domainObject)
        {
            // Options that never went through a manual update lack the property and give null.
            if (!domainObject.ContainsProperty(LastOfflineVersionPropertyName))
            {
                return null;
            }

            return domainObject.GetPropertyValue<System.Version>(LastOfflineVersionPropertyName);
        }

        internal static IFileDeleteResult ExecuteFileDelete([NotNull] IOptionFileDeleteService fileDeleteService, FileDeleteContext fileDeleteContext)
        {
            // A null service is reported as an argument error rather than a silent no-op.
            if (fileDeleteService == null)
            {
                throw new ArgumentNullException(nameof(fileDeleteService));
            }

            return fileDeleteService.Delete(fileDeleteContext);
        }

        internal static bool IsProjectExecutionTarget(ModifiedFile modifiedFileToRemove)
        {
            // Files marked for All targets count as project targets too.
            return modifiedFileToRemove.ExecutionTarget == ExecutionTarget.Project || modifiedFileToRemove.ExecutionTarget == ExecutionTarget.All;
        }

        internal static void ExecuteManualOptionUpdate(IOptionDescription projectOption)
        {
            // Storing the current MinVersion as last offline version makes a later
            // IsManualOptionUpdate see equal values and return false, so the same version is not
            // handled as a manual update again.
            projectOption.SetProperty(LastOfflineVersionPropertyName, projectOption.MinVersion);
            // Marks the option as not installed integrated.
            OptionPropertiesRoot.SetOptionInstallIntegrated(projectOption, installedIntegrated: false);
        }

        internal static bool IsVersionValid(Version optionVersion, OptionPackage.ParsedDependencyVersion dependencyVersion)
        {
            try
            {
                // Both bounds are built from strings; a null or malformed bound throws and the
                // catch returns false.
                var minimumVersion = new Version(dependencyVersion.MinimumVersion);
                var maximumVersion = new Version(dependencyVersion.MaximumVersion);
                return IsVersionValid(optionVersion, minimumVersion, maximumVersion, dependencyVersion.MinimumIncluded, dependencyVersion.MaximumIncluded);
            }
            catch (Exception e)
            {
                DebugLogger.WriteError(e, "DependencyVersion is not valid");
                return false;
            }
        }

        private static bool IsVersionValid(Version optionVersion, Version minimumVersion, Version maximumVersion, bool minimumIncluded, bool maximumIncluded)
        {
            // Option version is reduced to major, minor and build with revision 0, so the revision
            // never affects the range check.
            var optionV = CreateNewNormalizedVersionWithThreeDigits(optionVersion, isMinimum: true, isIncluded: false);
            var optionVersionWithMaxRevision = new Version(optionV.Major, optionV.Minor, optionV.Build, 0);
            var minVersionChecked = CreateNewNormalizedVersionWithThreeDigits(minimumVersion, isMinimum: true, isIncluded: minimumIncluded);
            var maxVersionChecked = CreateNewNormalizedVersionWithThreeDigits(maximumVersion, isMinimum: false, isIncluded: maximumIncluded);

            // A minimum bound rejects versions below it; when excluded, an equal version is
            // rejected too, e.g. (1.2.0, ...) rejects 1.2.0.
            if (minVersionChecked != null)
            {
                if (minimumIncluded)
                {
                    if (minVersionChecked > optionVersionWithMaxRevision)
                    {
                        return false;
                    }
                }
                else
                {
                    if (minVersionChecked >= optionVersionWithMaxRevision)
                    {
                        return false;
                    }
                }
            }

            // Maximum bound: with [.., 2.0.0] version 2.0.0 passes, with [.., 2.0.0) it fails
            // since 2.0.0 <= 2.0.0.
            if (maxVersionChecked != null)
            {
                if (maximumIncluded)
                {
                    if (maxVersionChecked < optionV)
                    {
                        return false;
                    }
                }
                else
                {
                    if (maxVersionChecked <= optionV)
                    {
                        return false;
                    }
                }
            }

            // Passing both bounds, or having none, means the version lies in the range.
            return true;
        }

        private static System.Version? CreateNewNormalizedVersionWithThreeDigits(System.Version? version, bool isMinimum, bool isIncluded)
        {
            if (version == null)
            {
                return null;
            }

            // A maximum given without a build number is widened before normalization: inclusive
            // "2.1" becomes 2.1.int.MaxValue so every 2.1.x passes, exclusive "2.1" becomes 2.1.0
            // so every 2.1.x fails.
            if (version.Build < 0 && !isMinimum)
            {
                version = new System.Version(version.Major, version.Minor, isIncluded ? int.MaxValue : 0);
            }

            var v = version.NormalizeVersion();
            // Revision is forced to 0 so all three compared versions line up on major, minor and
            // build.
            return new Version(v.Major, v.Minor, v.Build, 0);
        }

        private static bool OptionCatalogNameAndDeviceCatalogNameEqualsAndAreNotNull(string sourceCatalogName, IActiveDevice activeDevice)
        {
            var deviceCatalogName = activeDevice.GetOriginalCatalogName();
            // A device without its own catalog name never matches, even against an equal option
            // name.
            if (string.IsNullOrEmpty(deviceCatalogName))
            {
                return false;
            }

            return string.Equals(sourceCatalogName, deviceCatalogName, StringComparison.OrdinalIgnoreCase);
        }

        private static void ActionOnManipulatedExternalFiles(FileManipulationDataContext context, Action<IExternalFile> action)
        {
            var optionExternalFiles = context.SourceOption.ExternalFiles;

            // Files belonging to the option itself, matched by display name, are left out; only
            // other controller files get history entries.
            var externalFilesToUse =
                context.DeviceController.ExternalFiles.Where(eF => optionExternalFiles.All(oeF => oeF.DisplayName != eF.DisplayName));

            // Each manipulation's target is resolved and lowercased; the query is lazy, so paths
            // are resolved again for each external file tested.
            var targetFiles =
                context.FileManipulations
                .Select(fm =>
                    context.TargetFileResolver.ResolveRelativePath(fm.TargetFile).ToLowerInvariant());

            // A file is affected when its lowercased archive folder path ends with any resolved
            // target path.
            var pEsToUpdate = externalFilesToUse
                              .Where(eF => targetFiles.Any(t => eF.ArchiveFolderPath.ToLowerInvariant().EndsWith(t)));

            // Materialized first so the action runs over a fixed list.
            pEsToUpdate.ToList().ForEach(action);
        }

        private static bool IsManualOptionUpdate([CanBeNull] IOptionDescription? projectOption, [CanBeNull] IOptionDescription? workVisualOption)
        {
            // if the IOptionDescription is not exists then is not a manual update.
            if (projectOption == null || workVisualOption == null)
            {
                return false;
            }

            // Manual when both MinVersions are equal but the stored last offline version differs,
            // including when none is stored, since null != a version is true; e.g. both at 1.3
            // with last offline 1.2 gives true.
            if (GetLastOfflineVersion(projectOption) != workVisualOption.MinVersion && workVisualOption.MinVersion == projectOption.MinVersion)
            {
                return true;
            }

            return false;
        }
    }
}
