/*
 * Turns option instructions into OptionInstallationData records that say which files each option
 * install, update, reinstall, downgrade or removal must add or delete on a device.
 * GetDeleteOptionInstallationData handles pure removals. GetOptionInstallationData works in three
 * passes: Update instructions first become removal records for the old option, then Update, Add
 * and Reinstall become add records, and then Downgrade instructions become records with no files.
 * Each call to the modified-files provider gets the records built so far, so results can depend on
 * earlier instructions. Add records carry a copy of the option whose dependency-specific external
 * files are chosen for the device's firmware, controller type and options.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using JetBrains.Annotations;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles;
using BelneVel.AtomsServices.OptionHandling.DependencyNode;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Interfaces;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.AtomsServices.OptionHandling
{
    public class OptionInstallationDataGenerator : IOptionInstallationDataGenerator
    {
        /// <summary>
        /// Passed to ExternalFilesUtilities.CloneExternalFile when CopyOption clones dependency
        /// files.
        /// </summary>
        private readonly IAccessRightsManager accessRightsManager;
        /// <summary>
        /// Used by CopyOption to parse dependency information from external file paths.
        /// </summary>
        private readonly IDependencyFileInfoBuilder dependencyFileInfoBuilder;
        /// <summary>
        /// Used by CopyOption to pick which dependency variants of a file apply to the target
        /// device.
        /// </summary>
        private readonly IDependencyFileInformationMatcher dependencyFileInformationMatcher;
        private readonly IOptionDescriptionDuplicator optionDescriptionDuplicator;

        /// <summary>
        /// Supplies the lists of files to add or delete for each option; every file list in the
        /// results comes from here.
        /// </summary>
        private readonly IOptionModifiedFilesProvider optionModifiedFilesProvider;

        public OptionInstallationDataGenerator([NotNull] IOptionModifiedFilesProvider optionModifiedFilesProvider, [NotNull] IOptionDescriptionDuplicator optionDescriptionDuplicator, [NotNull] IAccessRightsManager accessRightsManager, [NotNull] IDependencyFileInfoBuilder dependencyFileInfoBuilder, [NotNull] IDependencyFileInformationMatcher dependencyFileInformationMatcher)
        {
            if (optionModifiedFilesProvider == null)
            {
                throw new ArgumentNullException("optionModifiedFilesProvider");
            }

            if (optionDescriptionDuplicator == null)
            {
                throw new ArgumentNullException("optionDescriptionDuplicator");
            }

            if (dependencyFileInfoBuilder == null)
            {
                throw new ArgumentNullException("dependencyFileInfoBuilder");
            }

            if (dependencyFileInformationMatcher == null)
            {
                throw new ArgumentNullException("dependencyFileInformationMatcher");
            }

            this.optionModifiedFilesProvider = optionModifiedFilesProvider;
            this.optionDescriptionDuplicator = optionDescriptionDuplicator;
            this.accessRightsManager = accessRightsManager;
            this.dependencyFileInfoBuilder = dependencyFileInfoBuilder;
            this.dependencyFileInformationMatcher = dependencyFileInformationMatcher;
        }

        /// <summary>
        /// Builds one removal record per instruction, in input order. Each record uses the
        /// instruction's option as both the new and the installed option, and has no files to add.
        /// Each provider call gets a copy, made with ToList, of the records built so far. This lets
        /// earlier removals in the same batch affect later ones, and the provider never holds the
        /// list that is still growing.
        /// </summary>
        public IEnumerable<OptionInstallationData> GetDeleteOptionInstallationData(IEnumerable<OptionInstruction> optionInstructions, IDeviceController deviceController, IObjectStore objectStore)
        {
            List<OptionInstallationData> optionInstallationDatas = new List<OptionInstallationData>();
            foreach (var optionInstruction in optionInstructions)
            {
                IEnumerable<ModifiedFile> modifiedFilesToDelete = Enumerable.Empty<ModifiedFile>();
                IOptionDescription optionToRemove = optionInstruction.Option;
                // Uses the one-argument overload, so a Hybrid option follows its own stored
                // install-integrated flag.
                bool isInstallIntegrated = InstallIntegrated(optionToRemove);
                if (optionModifiedFilesProvider != null)
                {
                    modifiedFilesToDelete = optionModifiedFilesProvider.GetModifiedFilesToDelete(optionToRemove, objectStore, deviceController, isInstallIntegrated, optionInstallationDatas.ToList());
                }

                optionInstallationDatas.Add(new OptionInstallationData(optionInstruction.Option, optionInstruction.Option, optionInstruction.ExistingUpdateOption, Enumerable.Empty<ModifiedFile>(), modifiedFilesToDelete, isInstallIntegrated, optionInstruction.InstructionOriginType, optionInstruction.InstructionOperationType, optionInstruction.Message, optionInstruction.AdditionalInformation, optionInstruction.Errors));
            }

            return optionInstallationDatas;
        }

        /// <summary>
        /// The order of the passes matters. Removal records must exist before the add pass, because
        /// each add record reuses the delete files of the matching removal record and passes all
        /// queued records to the provider. An instruction of any other operation type produces no
        /// record.
        /// </summary>
        public OptionInstallationDataContainer GetOptionInstallationData(ICollection<OptionInstruction> optionInstructions, IDeviceController deviceController, IObjectStore objectStore)
        {
            OptionInstallationDataContainer optionInstallationDataContainer = new OptionInstallationDataContainer();

            // Reversed, so with Update instructions A, B, C the removal records are built and
            // queued as C, B, A. This could be meant to undo in the opposite order to installing,
            // but the code does not say so. ToList makes the filter finish before the container is
            // changed.
            foreach (OptionInstruction optionInstruction in optionInstructions.Where(optionInstruction => optionInstruction.InstructionOperationType == InstructionOperationType.Update).Reverse().ToList())
            {
                // An update is integrated if the new option is Integrated, or if it is Hybrid and
                // the old option was absent or installed integrated.
                bool isInstallIntegrated = InstallIntegrated(optionInstruction.Option, optionInstruction.ExistingUpdateOption);

                // Queues nothing for this call, and keeps only FileUpdateModifiedFile entries from
                // the add list. So a removal record that belongs to an update carries just the
                // file-update changes.
                List<ModifiedFile> modifiedFilesToAdd = GetAddModifiedFiles(optionModifiedFilesProvider, deviceController, optionInstruction, isInstallIntegrated, new Collection<OptionInstallationData>()).Where(f => f is FileUpdateModifiedFile).ToList();
                // Deletes are worked out for ExistingUpdateOption, the installed version.
                // DataToRemove is passed in, so later updates see the removals already queued.
                IEnumerable<ModifiedFile> modifiedFilesToRemove = GetDeleteModifiedFiles(optionModifiedFilesProvider, deviceController, objectStore, optionInstruction, optionInstallationDataContainer.DataToRemove);

                // The operation type is forced to Delete. The record goes into DataToRemove even
                // though the instruction itself is an Update.
                OptionInstallationData data = new OptionInstallationData(optionInstruction.Option, optionInstruction.Option, optionInstruction.ExistingUpdateOption, modifiedFilesToAdd, modifiedFilesToRemove, isInstallIntegrated, optionInstruction.InstructionOriginType, InstructionOperationType.Delete, optionInstruction.Message, optionInstruction.AdditionalInformation, optionInstruction.Errors);
                optionInstallationDataContainer.DataToRemove.Add(data);
            }
            List<OptionInstruction> optionInstructionList =
                optionInstructions.Where(
                    optionInstruction =>
                        optionInstruction.InstructionOperationType == InstructionOperationType.Update
                        || optionInstruction.InstructionOperationType == InstructionOperationType.Add 
                        || optionInstruction.InstructionOperationType == InstructionOperationType.Reinstall).ToList();

            foreach (OptionInstruction optionInstruction in optionInstructionList)
            {
                // Every option in the list is passed to CopyOption, so the dependency matching can
                // consider options that are still to be installed in this batch as well as the
                // ones already on the device.
                IOptionDescription optionDescription = CopyOption(optionInstruction.Option, objectStore, deviceController, optionInstructionList.Select(i => i.Option));
                // A new list holds the add records and then the removal records. The provider sees
                // every record queued so far, and later appends to the container cannot change
                // what it was given.
                List<OptionInstallationData> optionInstallationDatas = new List<OptionInstallationData>();
                optionInstallationDatas.AddRange(optionInstallationDataContainer.DataToAdd);
                optionInstallationDatas.AddRange(optionInstallationDataContainer.DataToRemove);
                bool isInstallIntegrated = InstallIntegrated(optionInstruction.Option, optionInstruction.ExistingUpdateOption);
                IEnumerable<ModifiedFile> modifiedFilesToAdd = GetAddModifiedFiles(optionModifiedFilesProvider, deviceController, optionInstruction, isInstallIntegrated, optionInstallationDatas);
                IEnumerable<ModifiedFile> modifiedFilesToRemove = Enumerable.Empty<ModifiedFile>();

                OptionInstruction instruction = optionInstruction;
                // Matching is by OptionIdentifier and ignores case. Only Update instructions have
                // removal records, so an Add or Reinstall normally finds none here and keeps an
                // empty delete list.
                OptionInstallationData removeData = optionInstallationDataContainer.DataToRemove.FirstOrDefault(optionData => optionData.OptionIdentifier.Equals(instruction.OptionIdentifier, StringComparison.InvariantCultureIgnoreCase));
                if (removeData != null)
                {
                    // Reuses the delete list worked out in the removal pass, rather than asking
                    // the provider again.
                    modifiedFilesToRemove = removeData.DeleteProjectModifiedFiles;
                }

                // The first argument is the copied option and the second is the original one from
                // the instruction.
                optionInstallationDataContainer.DataToAdd.Add(new OptionInstallationData(optionDescription, optionInstruction.Option, optionInstruction.ExistingUpdateOption, modifiedFilesToAdd, modifiedFilesToRemove, isInstallIntegrated, optionInstruction.InstructionOriginType, optionInstruction.InstructionOperationType, optionInstruction.Message, optionInstruction.AdditionalInformation, optionInstruction.Errors));
            }

            // Downgrades get no files to add or delete, and are appended after all the other add
            // records.
            foreach (OptionInstruction optionInstruction in optionInstructions.Where(optionInstruction => optionInstruction.InstructionOperationType == InstructionOperationType.Downgrade))
            {
                bool isInstallIntegrated = InstallIntegrated(optionInstruction.Option, optionInstruction.ExistingUpdateOption);

                optionInstallationDataContainer.DataToAdd.Add(new OptionInstallationData(optionInstruction.Option, optionInstruction.Option, optionInstruction.ExistingUpdateOption, Enumerable.Empty<ModifiedFile>(), Enumerable.Empty<ModifiedFile>(), isInstallIntegrated, optionInstruction.InstructionOriginType, optionInstruction.InstructionOperationType, optionInstruction.Message, optionInstruction.AdditionalInformation, optionInstruction.Errors));
            }

            return optionInstallationDataContainer;
        }

        private static IEnumerable<ModifiedFile> GetAddModifiedFiles(IOptionModifiedFilesProvider optionModifiedFilesProvider, IDeviceController deviceController, OptionInstruction optionToAddOrUpdate, bool isInstallIntegrated, ICollection<OptionInstallationData> queuedOptionInstallationData)
        {
            return optionModifiedFilesProvider.GetModifiedFilesToAdd(optionToAddOrUpdate.Option, optionToAddOrUpdate.ExistingUpdateOption, optionToAddOrUpdate.InstructionOperationType, deviceController, isInstallIntegrated, queuedOptionInstallationData);
        }

        /// <summary>
        /// Uses the installed option, ExistingUpdateOption, and its own integration state, not the
        /// state of the incoming option.
        /// </summary>
        private static IEnumerable<ModifiedFile> GetDeleteModifiedFiles(IOptionModifiedFilesProvider optionModifiedFilesProvider, IDeviceController deviceController, IObjectStore objectStore, OptionInstruction optionToRemove, ICollection<OptionInstallationData> queuedOptionInstallationData)
        {
            bool isInstallIntegrated = InstallIntegrated(optionToRemove.ExistingUpdateOption);
            return optionModifiedFilesProvider.GetModifiedFilesToDelete(optionToRemove.ExistingUpdateOption, objectStore, deviceController, isInstallIntegrated, queuedOptionInstallationData);
        }

        /// <summary>
        /// Used when adding or updating. Hybrid falls back to how the old option was installed.
        /// With no old option (a fresh add) it counts as integrated. An installation type outside
        /// the three cases throws NotSupportedException.
        /// </summary>
        private static bool InstallIntegrated(IOptionDescription newOptionDescription, IOptionDescription oldOptionDescription)
        {
            switch (OptionPropertiesRoot.GetOptionInstallationType(newOptionDescription))
            {
                case OptionInstallationType.Integrated:
                    return true;
                case OptionInstallationType.Manual:
                    return false;
                case OptionInstallationType.Hybrid:
                    return oldOptionDescription == null || OptionPropertiesRoot.GetOptionInstallIntegrated(oldOptionDescription);
                default:
                    throw new NotSupportedException("Value not defined for optionInstallationType");
            }
        }

        /// <summary>
        /// Used when removing. A Hybrid option reports the integration flag stored on the option
        /// itself.
        /// </summary>
        private static bool InstallIntegrated(IOptionDescription optionToRemove)
        {
            switch (OptionPropertiesRoot.GetOptionInstallationType(optionToRemove))
            {
                case OptionInstallationType.Integrated:
                    return true;
                case OptionInstallationType.Manual:
                    return false;
                case OptionInstallationType.Hybrid:
                    return OptionPropertiesRoot.GetOptionInstallIntegrated(optionToRemove);
                default:
                    throw new NotSupportedException("Value not defined for optionInstallationType");
            }
        }

        /// <summary>
        /// A file counts as dependent when its archive folder path yields at least one dependency
        /// node. This static helper creates its own DependencyFileInfoBuilder instead of using the
        /// injected one.
        /// </summary>
        private static bool IsDependingControllerOrOptionFile(IExternalFile file)
        {
            DependencyFileInfoBuilder dependencyFileInfoBuilder = new DependencyFileInfoBuilder();
            DependencyFileInfo dependencyFileInfo = dependencyFileInfoBuilder.BuildDependencyFileInfoFromFilePath(file.ArchiveFolderPath);
            return dependencyFileInfo.DependencyNodeDatas.Any();
        }

        /// <summary>
        /// Sets ActionParameter on the result of Clone rather than on the source file's manifest
        /// object, so the manifest of the original external file is left as it is.
        /// </summary>
        private ExternalFileManifest UpdateManifest(IExternalFile externalFile, string targetFilePath)
        {
            ExternalFileManifest manifest = (ExternalFileManifest)externalFile.Manifest.Clone();
            manifest.ActionParameter = targetFilePath;
            return manifest;
        }

        /// <summary>
        /// Returns a copy of the option. If any external file of the source is dependency-specific,
        /// the copy's external files are rebuilt from the matcher's selection.
        /// </summary>
        private IOptionDescription CopyOption(IOptionDescription option, IObjectStore objectStore, IDeviceController deviceController, IEnumerable<IOptionDescription> optionsToAdd)
        {
            IOptionDescription optionDescription = optionDescriptionDuplicator.CopyOptionDescriptionOverClipboardCatalog(option, objectStore);

            List<IExternalFile> referenceObjects = option.ExternalFiles.ToList();

            // If no file is dependency-specific, the plain copy is returned as is and the matcher
            // is never called.
            if (!referenceObjects.Any(IsDependingControllerOrOptionFile))
            {
                return optionDescription;
            }

            RemoveExternalFileCommand removeExternalFileCommand = new RemoveExternalFileCommand(objectStore);
            // Takes every external file off the copy, so that only files the matcher selects below
            // are added back.
            optionDescription.ExternalFiles.ForEach(removeExternalFileCommand.Execute);

            List<IOptionDescription> allAvailableOptions = deviceController.Options.ToList();
            allAvailableOptions.AddRange(optionsToAdd);

            // Each reference file is paired with its manifest ActionParameter, which serves as the
            // path for dependency parsing.
            List<DependencyFileInfoContainer<IExternalFile>> dependencyFileInfoContainers = dependencyFileInfoBuilder.BuildDependencyFileInfoContainersFromReferenceObjectsAndFilePaths(referenceObjects, referenceObjects.Select(x => x.Manifest.ActionParameter)).ToList();

            var matchingDependencyFileInformations = dependencyFileInformationMatcher.GetMatchingDependencyFileInformations(dependencyFileInfoContainers, deviceController.GetFirmwareVersion().ToString(), deviceController.GetControllerType(), allAvailableOptions);
            foreach (DependencyFileInfoContainer<IExternalFile> matchingDependencyFileInformation in matchingDependencyFileInformations)
            {
                // The new file's name comes from the target path parsed from the reference file's
                // own archive folder path. The manifest's ActionParameter instead comes from the
                // matched dependency info.
                string fileName = dependencyFileInfoBuilder.BuildDependencyFileInfoFromFilePath(matchingDependencyFileInformation.ReferenceClass.ArchiveFolderPath).TargetFilePath;
                ExternalFileManifest manifest = UpdateManifest(matchingDependencyFileInformation.ReferenceClass, matchingDependencyFileInformation.DependencyFileInfo.TargetFilePath);
                // Each matched file becomes a new external file in the object store, rather than
                // the source reference file, so the source option's files are not shared with the
                // copy.
                IExternalFile cloneFile = ExternalFilesUtilities.CloneExternalFile(objectStore, accessRightsManager, matchingDependencyFileInformation.ReferenceClass, manifest, fileName);

                optionDescription.ExternalFiles.Add(cloneFile);
            }

            return optionDescription;
        }
    }
}
