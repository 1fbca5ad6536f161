/*
 * Builds the list of ModifiedFile entries that installing, updating or removing an option would
 * apply to a device controller. GetModifiedFilesToAdd and GetModifiedFilesToDelete are the two
 * entry points. Each takes a snapshot of the controller's external files and options, plus the
 * entries already planned by queued option installations, and then chains private generators for
 * external files, file deletes, file manipulations, dependent options' manipulations and file
 * updates. Later stages receive the union of the entries produced so far with the queued ones, so
 * each stage's execution target or removal paths reflect the earlier stages. History lookups
 * decide whether each entry is marked as having and using file history.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles;
using BelneVel.AtomsServices.OptionHandling.DependencyNode;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Data;
using BelneVel.AtomsServices.OptionHandling.DependencyNode.Interfaces;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Extract;

namespace BelneVel.AtomsServices.OptionHandling
{
    /// <summary>
    /// Stateless apart from its injected collaborators; every call recomputes its result from the
    /// option, the controller and the queue passed in.
    /// </summary>
    public class OptionModifiedFilesProvider : IOptionModifiedFilesProvider
    {
        /// <summary>
        /// Optional; when null, manipulations of files that are not in the project never get a
        /// default-file add entry in GetInstallFileManipulationModifiedFiles.
        /// </summary>
        private readonly IDefaultFileProvider defaultFileProvider;
        private readonly IDependencyFileInfoBuilder dependencyFileInfoBuilder;
        private readonly IDependencyFileInformationMatcher dependencyFileInformationMatcher;
        private readonly ITargetFileBlacklistProvider targetFileBlacklistProvider;
        [NotNull]
        private readonly IMovedOptionExternalFilesInR1Handler movedOptionExternalFilesInR1Handler;
        [NotNull]
        private readonly IOptionExternalFileToRemoveFilter optionExternalFileToRemoveFilter;
        /// <summary>
        /// Answers whether an external file or file delete has recorded history for a controller,
        /// looked up in projectObjectStore.
        /// </summary>
        private readonly IFileHistoryManager fileHistoryManager;
        /// <summary>
        /// Answers whether a single file manipulation action already changed the controller, per
        /// option identifier and minimum version.
        /// </summary>
        private readonly IFileManipulationHistoryReader fileManipulationHistoryReader;
        private readonly IOptionFileDeleteProvider optionFileDeleteProvider;
        /// <summary>
        /// Project store passed to every file history lookup, independent of any object store given
        /// to GetModifiedFilesToDelete.
        /// </summary>
        private readonly IObjectStore projectObjectStore;

        /// <summary>
        /// Every dependency except defaultFileProvider is required and throws ArgumentNullException
        /// when null; a null defaultFileProvider is accepted and only switches off the default-file
        /// step.
        /// </summary>
        public OptionModifiedFilesProvider([NotNull] IOptionFileDeleteProvider optionFileDeleteProvider, [NotNull] IFileHistoryManager fileHistoryManager,
            [NotNull] IFileManipulationHistoryReader fileManipulationHistoryReader, [NotNull] IObjectStore projectObjectStore,
            [CanBeNull] IDefaultFileProvider defaultFileProvider, 
            [NotNull] IDependencyFileInfoBuilder dependencyFileInfoBuilder,
            [NotNull] IDependencyFileInformationMatcher dependencyFileInformationMatcher, 
            [NotNull] ITargetFileBlacklistProvider targetFileBlacklistProvider,
            [NotNull] IMovedOptionExternalFilesInR1Handler movedOptionExternalFilesInR1Handler,
            [NotNull] IOptionExternalFileToRemoveFilter optionExternalFileToRemoveFilter)
        {
            if (optionFileDeleteProvider == null)
            {
                throw new ArgumentNullException("optionFileDeleteProvider");
            }

            if (fileHistoryManager == null)
            {
                throw new ArgumentNullException("fileHistoryManager");
            }

            if (fileManipulationHistoryReader == null)
            {
                throw new ArgumentNullException("fileManipulationHistoryReader");
            }

            if (projectObjectStore == null)
            {
                throw new ArgumentNullException("projectObjectStore");
            }

            if (dependencyFileInfoBuilder == null)
            {
                throw new ArgumentNullException("dependencyFileInfoBuilder");
            }

            if (dependencyFileInformationMatcher == null)
            {
                throw new ArgumentNullException("dependencyFileInformationMatcher");
            }

            if (targetFileBlacklistProvider == null)
            {
                throw new ArgumentNullException("targetFileBlacklistProvider");
            }

            if (movedOptionExternalFilesInR1Handler == null)
            {
                throw new ArgumentNullException("movedOptionExternalFilesInR1Handler");
            }

            if (optionExternalFileToRemoveFilter == null)
            {
                throw new ArgumentNullException("optionExternalFileToRemoveFilter");
            }

            this.optionFileDeleteProvider = optionFileDeleteProvider;
            this.fileHistoryManager = fileHistoryManager;
            this.fileManipulationHistoryReader = fileManipulationHistoryReader;
            this.projectObjectStore = projectObjectStore;

            this.defaultFileProvider = defaultFileProvider;
            this.dependencyFileInfoBuilder = dependencyFileInfoBuilder;
            this.dependencyFileInformationMatcher = dependencyFileInformationMatcher;
            this.targetFileBlacklistProvider = targetFileBlacklistProvider;
            this.movedOptionExternalFilesInR1Handler = movedOptionExternalFilesInR1Handler;
            this.optionExternalFileToRemoveFilter = optionExternalFileToRemoveFilter;
        }

        /// <summary>
        /// Entries come in a fixed order: external files first, then (integrated installs only)
        /// file deletes and install manipulations, then (updates only) dependent options' install
        /// manipulations and file updates. A non-integrated call therefore returns only
        /// external-file Add or Overwrite entries.
        /// </summary>
        public IEnumerable<ModifiedFile> GetModifiedFilesToAdd(IOptionDescription optionDescription, IOptionDescription existingUpdateOption,
            InstructionOperationType instructionOperationType, IDeviceController deviceController, bool isInstallIntegrated,
            ICollection<OptionInstallationData> queuedOptionInstallationData)
        {
            if (optionDescription == null)
            {
                throw new ArgumentNullException("optionDescription");
            }

            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }
            
            if (queuedOptionInstallationData == null)
            {
                throw new ArgumentNullException("queuedOptionInstallationData");
            }

            var walker = new DependencyHierarchyWalker(null);
            var controllerType = deviceController.GetControllerType();
            var controllerVersion = deviceController.GetFirmwareVersion();
            
            // Entries already planned by queued options, so a file another queued option will add
            // counts as present when targets are chosen below.
            var preInstalledModifiedFiles = queuedOptionInstallationData.SelectMany(optionData => optionData.AllModifiedFiles).ToList();
            var controllerExternalFiles = deviceController.ExternalFiles.ToList();
            
            var modifiedFiles = new List<ModifiedFile>();
            var optionExternalFiles = optionDescription.ExternalFiles.ToList();
            var deviceControllerOptions = deviceController.Options.ToList();


            // External files come first so their Add and Overwrite entries are in modifiedFiles
            // when the delete and manipulation stages merge it with the queued entries.
            modifiedFiles.AddRange(this.GetExternalFilesToAdd(optionExternalFiles, deviceControllerOptions, controllerExternalFiles, optionDescription, 
                                                              controllerType, controllerVersion, instructionOperationType, existingUpdateOption,
                                                              queuedOptionInstallationData, deviceController));
            if (!isInstallIntegrated)
            {
                return modifiedFiles;
            }

            // The union is read in full inside GetMergedControllerFilesAndProjectModifiedFilesPath
            // before the first entry is yielded, so AddRange appending to modifiedFiles does not
            // disturb that enumeration.
            modifiedFiles.AddRange(
                this.GetFileDeleteFiles(optionDescription, controllerExternalFiles, controllerType, controllerVersion, 
                    modifiedFiles.Union(preInstalledModifiedFiles)));

            // Install manipulations see the external files and file deletes planned so far, so a
            // target added by this option or a queued one is resolved as Project rather than Krc.
            modifiedFiles.AddRange(this.GetFileManipulations(optionDescription, deviceController, FileManipulationActionType.Install, instructionOperationType, modifiedFiles.Union(preInstalledModifiedFiles), queuedOptionInstallationData));

            // Install and Reinstall stop here; only Update also re-applies dependent options'
            // manipulations and file update actions.
            if (instructionOperationType != InstructionOperationType.Update)
            {
                return modifiedFiles;
            }
            
            modifiedFiles.AddRange(this.GetDependentFileManipulations(optionDescription, deviceController, FileManipulationActionType.Install, walker, queuedOptionInstallationData, instructionOperationType));

            modifiedFiles.AddRange(this.GetFileUpdateActions(optionDescription, deviceController, queuedOptionInstallationData));
            

            return modifiedFiles;
        }

        /// <summary>
        /// Reverse order to the add path: file deletes are first restored from history, then
        /// uninstall and dependent manipulations are planned, and external file removals come last.
        /// Without an integrated install, only the removals are returned.
        /// </summary>
        public IEnumerable<ModifiedFile> GetModifiedFilesToDelete(IOptionDescription optionDescription, IObjectStore objectStore, IDeviceController deviceController, 
            bool isInstallIntegrated, ICollection<OptionInstallationData> queuedOptionInstallationData)
        {
            if (optionDescription == null)
            {
                throw new ArgumentNullException("optionDescription");
            }

            if (objectStore == null)
            {
                throw new ArgumentNullException("objectStore");
            }

            if (deviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }

            if (queuedOptionInstallationData == null)
            {
                throw new ArgumentNullException("queuedOptionInstallationData");
            }

            var walker = new DependencyHierarchyWalker(null);
            var controllerType = deviceController.GetControllerType();
            var controllerVersion = deviceController.GetFirmwareVersion();
            var controllerExternalFiles = deviceController.ExternalFiles.ToList();
            
            var modifiedFiles = new List<ModifiedFile>();
            var preInstalledModifiedFiles = queuedOptionInstallationData.SelectMany(optionData => optionData.AllModifiedFiles).ToList();
            
            if (isInstallIntegrated)
            {
                // Restored files are Add entries targeting Project, so the merged path list used
                // by later stages includes them.
                modifiedFiles.AddRange(this.GetFileDeleteFilesToRestore(optionDescription, controllerExternalFiles, controllerType,
                    controllerVersion, deviceController));

                modifiedFiles.AddRange(this.GetFileManipulations(optionDescription, deviceController,
                    FileManipulationActionType.Uninstall, InstructionOperationType.Delete, modifiedFiles.Union(preInstalledModifiedFiles), queuedOptionInstallationData));

                // Dependent options get their manipulations re-evaluated with Uninstall, which
                // also accepts their Install actions (see GetDependentFileManipulations).
                modifiedFiles.AddRange(this.GetDependentFileManipulations(optionDescription, deviceController,
                    FileManipulationActionType.Uninstall, walker, queuedOptionInstallationData, InstructionOperationType.Delete));
            }

            // Runs whether or not the install is integrated, and receives every entry planned
            // above plus the queued ones.
            modifiedFiles.AddRange(this.GetExternalFilesToDelete(optionDescription, controllerExternalFiles,
                modifiedFiles.Union(preInstalledModifiedFiles), deviceController));

            return modifiedFiles;
        }

        /// <summary>
        /// Starts from the controller's ActionParameter paths and replays only Project-targeted
        /// entries. A Remove with neither history available nor used drops the path, while Add and
        /// Overwrite append it. Example: controller ["a","b"], then Remove "a" without history
        /// gives ["b"], then Add "c" gives ["b","c"]. A Remove with history keeps its path in the
        /// list.
        /// </summary>
        private static List<string> GetMergedControllerFilesAndProjectModifiedFilesPath(IEnumerable<IExternalFile> controllerExternalFiles, 
            IEnumerable<ModifiedFile> previousModifiedFiles)
        {
            var mergedFileList = controllerExternalFiles.Select(x => x.Manifest.ActionParameter).ToList();
            foreach (var modifiedFile in previousModifiedFiles.Where(modifiedFile => modifiedFile.ExecutionTarget == ExecutionTarget.Project))
            {
                if (modifiedFile.ModificationType == ModificationType.Remove && !modifiedFile.IsHistoryAvailable && !modifiedFile.UseHistory)
                {
                    // List.Remove drops only the first exact, case-sensitive match; a differently
                    // cased path stays in the list.
                    mergedFileList.Remove(modifiedFile.Path);
                }

                if (modifiedFile.ModificationType == ModificationType.Add || modifiedFile.ModificationType == ModificationType.Overwrite)
                {
                    mergedFileList.Add(modifiedFile.Path);
                }
            }

            return mergedFileList;
        }

        /// <summary>
        /// Both paths pass through TargetFileResolver before a case-insensitive comparison.
        /// Example: if any controller path resolves to the same relative target as filePath, the
        /// result is Project; if none does, including an empty list, the result is Krc.
        /// </summary>
        private static ExecutionTarget GetExecutionTarget(IEnumerable<string> controllerFilePaths, string filePath)
        {
            var resolvedFilePath = TargetFileResolver.GetResolvedRelativeTargetFilePath(filePath);

            var targetCoincidence = controllerFilePaths.Any(
                path => string.Equals(TargetFileResolver.GetResolvedRelativeTargetFilePath(path), resolvedFilePath, StringComparison.InvariantCultureIgnoreCase));
            return !targetCoincidence ? ExecutionTarget.Krc : ExecutionTarget.Project;
        }

        /// <summary>
        /// Yields at most one entry. An Install action with history available wins and is marked as
        /// using history; otherwise an Uninstall action yields an entry without history; a
        /// manipulation with neither yields nothing.
        /// </summary>
        private static IEnumerable<ModifiedFile> GetUninstallFileManipulationModifiedFiles(FileManipulation fileManipulation, bool isHistoryAvailable, ExecutionTarget executionTarget)
        {
            // A wildcard in TargetFile (a '*' or '?' after its first character) widens the target
            // to All, overriding the target computed by the caller.
            if (fileManipulation.TargetFile.IndexOfAny(new[] { '*', '?' }) > 0)
            {
                executionTarget = ExecutionTarget.All;
            }

            // When executing a file manipulaiton with an option containing both actions (Install + Uninstall), we shouldn't add both actions 
            // to modified files. This causes a wrong behavior and could cause controller crashes if the use history for the uninstall part
            // is active. Instead we only use the install part and ignore the uninstall part.
            if (fileManipulation.Actions.Any(a => a.ActionType == FileManipulationActionType.Install) && isHistoryAvailable)
            {
                var modifiedFile = new FileManipulationModifiedFile(ModificationType.Manipulate, executionTarget, isHistoryAvailable, fileManipulation,
                                                                    true,
                                                                    false);
                yield return modifiedFile;

                yield break;
            }

            // Reached when there is no Install action or no history; the entry is created with
            // history unavailable and unused, whatever isHistoryAvailable was.
            if (fileManipulation.Actions.Any(a => a.ActionType == FileManipulationActionType.Uninstall))
            {
                var modifiedFile = new FileManipulationModifiedFile(ModificationType.Manipulate, executionTarget, false, fileManipulation,
                                                                    false,
                                                                    false);
                yield return modifiedFile;
            }
        }
        /// <summary>
        /// Applies only the best-matching file update actions for the controller's firmware, type
        /// and the combined installed and queued options. Each one becomes a FileUpdate entry on
        /// Project with history flags false.
        /// </summary>
        private IEnumerable<ModifiedFile> GetFileUpdateActions(IOptionDescription optionDescription, IDeviceController deviceController, IEnumerable<OptionInstallationData> optionQueue)
        {
            var fileUpdateActions = optionDescription.GetAllFileChangesManipulations<FileUpdateAction>();
            
            // Overwrites each container's target path with the action's Name, so the matcher
            // compares these actions by name rather than by a file path.
            fileUpdateActions.ForEach(container => container.DependencyFileInfo.TargetFilePath = container.ReferenceClass.Name);

            // Queued options count as installed, so an action whose dependencies are only being
            // installed in this batch can still match.
            var options = new List<IOptionDescription>(deviceController.Options.Union(optionQueue.Select(x => x.Option)));
            var controllerType = deviceController.GetControllerType();
            return this.dependencyFileInformationMatcher
                .GetBestMatchDependencyFileInformations(fileUpdateActions, deviceController.FirmwareVersion, controllerType, options)
                .Select(fileUpdateAction => new FileUpdateModifiedFile(ModificationType.FileUpdate, ExecutionTarget.Project, fileUpdateAction.ReferenceClass, false, false));
        }

        /// <summary>
        /// Lazy. It finds every option depending on this one at any level, skips those queued for
        /// deletion, and re-plans their manipulations whose target matches one of this option's
        /// external files. History is derived only from the first XchgFile action of each
        /// manipulation.
        /// </summary>
        private IEnumerable<ModifiedFile> GetDependentFileManipulations(IOptionDescription option, IDeviceController deviceController, FileManipulationActionType actionType, 
            IDependencyHierarchyWalker dependencyHierarchyWalker, ICollection<OptionInstallationData> queuedOptionInstallationData, InstructionOperationType instructionOperationType)
        {
            // Identifiers of options queued for deletion; their manipulations are not re-planned,
            // because that option is going away.
            var optionIdentifierThatWillBeDelete = queuedOptionInstallationData.Where(optionData => optionData.InstructionOperationType == InstructionOperationType.Delete).Select(optionData => optionData.OptionIdentifier).ToList();

            var dependentOptions =
                dependencyHierarchyWalker.GetAllLevelsDependentOptions(
                    option,
                    deviceController.Options.ToList(),
                    deviceController.GetControllerType(),
                    deviceController.GetFirmwareVersion()).ToList();
            
            // Without dependents there is nothing to re-plan, and the option list below is never
            // built.
            if (!dependentOptions.Any())
            {
                yield break;
            }

            var options = new List<IOptionDescription>(deviceController.Options.Union(queuedOptionInstallationData.Select(x => x.Option)));
            var controllerType = deviceController.GetControllerType();

            foreach (var dependentOption in dependentOptions)
            {
                // Identifier comparison ignores case, so "Opt" and "OPT" are treated as the same
                // option.
                if (optionIdentifierThatWillBeDelete.Any(optionToDeleteIdentifier => optionToDeleteIdentifier.Equals(dependentOption.Identifier, StringComparison.InvariantCultureIgnoreCase)))
                {
                    continue;
                }

                var fileManipulations = dependentOption.GetAllFileChangesManipulations<FileManipulation>();
                fileManipulations.ForEach(container => container.DependencyFileInfo.TargetFilePath = container.ReferenceClass.Name);

                // Same best-match and action filter as GetFileManipulations, but applied to the
                // dependent option's manipulations.
                IEnumerable<FileManipulation> bestFileManipulations = this.dependencyFileInformationMatcher.GetBestMatchDependencyFileInformations(
                    fileManipulations, deviceController.FirmwareVersion, controllerType, options)
                    .Select(x => x.ReferenceClass)
                    .Where(m => m.Actions.Any(a => a.ActionType == actionType
                                //Uninstall changes are replaced by Install changes for dependent options when this option is uninstalled
                                || actionType == FileManipulationActionType.Uninstall && a.ActionType == FileManipulationActionType.Install));

                foreach (var fileManipulation in bestFileManipulations)
                {
                    // Matching uses the external files of the option being processed, not those of
                    // the dependent option; a manipulation touching none of them is skipped.
                    var externalFilesToExtract = option.ExternalFiles.Where(externalFile => IsMatch(externalFile, fileManipulation)).ToList();

                    if (!externalFilesToExtract.Any())
                    {
                        continue;
                    }

                    // Starts from the manipulation's flag and may be cleared below for the
                    // uninstall-of-install case.
                    var ignoreFileHistoryOnReinstall = fileManipulation.IgnoreFileHistoryOnReinstall;

                    // Only the first XchgFile action is consulted; without one, isHistoryAvailable
                    // stays false and the history reader is not called.
                    var xchgAction =
                        fileManipulation.Actions.FirstOrDefault(action => action.Tool == FileManipulationTool.XchgFile);
                    var isHistoryAvailable = false;
                    if (xchgAction != null)
                    {
                        // When this option is being removed and the dependent's XchgFile action is
                        // an Install, history is always looked up, regardless of
                        // IgnoreFileHistoryOnReinstall.
                        if (xchgAction.ActionType == FileManipulationActionType.Install && actionType == FileManipulationActionType.Uninstall)
                        {
                            ignoreFileHistoryOnReinstall = false;
                        }

                        if (!ignoreFileHistoryOnReinstall)
                        {
                            // History is keyed by the dependent option's identifier and minimum
                            // version, not by the option being processed.
                            var fileManipulationHistory = this.fileManipulationHistoryReader.GetFileManipulationHistory(deviceController,
                                dependentOption.Identifier, dependentOption.MinVersion, xchgAction);

                            if (fileManipulationHistory != null)
                            {
                                // A history object without changes leaves isHistoryAvailable
                                // false.
                                isHistoryAvailable = fileManipulationHistory.HasChanges;
                            }
                        }
                    }

                    if (actionType == FileManipulationActionType.Install)
                    {
                        // useHistory comes from UseHistoryRecognizer with the manipulation's
                        // ignore flags and the operation type; the override flag is always false
                        // for dependent entries.
                        var useHistory = UseHistoryRecognizer.GetUseHistory(isHistoryAvailable, fileManipulation.IgnoreFileHistoryOnUpdate,
                                                                            fileManipulation.IgnoreFileHistoryOnReinstall, instructionOperationType);
                        yield return new DependentFileManipulationModifiedFile(ModificationType.Manipulate, ExecutionTarget.Project, isHistoryAvailable, fileManipulation, dependentOption, useHistory, false);
                    }

                    if (actionType == FileManipulationActionType.Uninstall)
                    {
                        // Mirrors GetUninstallFileManipulationModifiedFiles but always targets
                        // Project and has no wildcard handling. Install with history yields an
                        // entry using history; otherwise an Uninstall action yields one without;
                        // otherwise nothing is yielded.
                        if (fileManipulation.Actions.Any(a => a.ActionType == FileManipulationActionType.Install) && isHistoryAvailable)
                        {
                            yield return new DependentFileManipulationModifiedFile(ModificationType.Manipulate, ExecutionTarget.Project, true, fileManipulation, dependentOption, true, false);  
                        }
                        else if (fileManipulation.Actions.Any(a => a.ActionType == FileManipulationActionType.Uninstall))
                        {
                            yield return new DependentFileManipulationModifiedFile(ModificationType.Manipulate, ExecutionTarget.Project, false, fileManipulation, dependentOption, false, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both the manipulation target and the file's ActionParameter pass through the dependency
        /// file info builder and then TargetFileResolver, so both sides are compared in the same
        /// resolved form. Recursive search is on if any action asks for it, and
        /// ArchiveFileExtractor.ShouldExtract makes the decision.
        /// </summary>
        private bool IsMatch(IExternalFile externalFile, FileManipulation fileManipulation)
        {
            var fileExtractor = new ArchiveFileExtractor();
            var resolvedTargetFile = TargetFileResolver.GetResolvedRelativeTargetFilePath(this.dependencyFileInfoBuilder.BuildDependencyFileInfoFromFilePath(fileManipulation.TargetFile).TargetFilePath);
            var resolvedActionParameter = TargetFileResolver.GetResolvedRelativeTargetFilePath(this.dependencyFileInfoBuilder.BuildDependencyFileInfoFromFilePath(externalFile.Manifest.ActionParameter).TargetFilePath);
            var recursiveSearch = fileManipulation.Actions.Any(action => action.GetIsRecursiveSearch());
            var targetFileMatchingRule = new TargetFileMatchingRule { TargetFile = resolvedTargetFile, IsRecursiveSearch = recursiveSearch };

            return fileExtractor.ShouldExtract(externalFile, new List<TargetFileMatchingRule> { targetFileMatchingRule }, resolvedActionParameter);
        }

        /// <summary>
        /// Lazy. It keeps only the option's external files that match the controller version, type
        /// and the installed plus queued options, and yields nothing if the option has no object
        /// root folder. Each kept file becomes an Add or Overwrite entry on Project, with history
        /// flags derived from the operation type.
        /// </summary>
        private IEnumerable<ModifiedFile> GetExternalFilesToAdd(ICollection<IExternalFile> optionExternalFiles, IEnumerable<IOptionDescription> deviceControllerOptions, 
            IList<IExternalFile> controllerExternalFiles, IOptionDescription option, ControllerType controllerType, Version controllerVersion, InstructionOperationType instructionOperationType, 
            IOptionDescription oldOption, IEnumerable<OptionInstallationData> queuedOptionInstallationData, IDeviceController deviceController)
        {
            var options = deviceControllerOptions.Union(queuedOptionInstallationData.Select(data => data.Option)).ToList();
            // Each external file is wrapped with its ActionParameter as path, so the matcher can
            // read dependency info from that path.
            var optionPackageExternalFiles = this.dependencyFileInfoBuilder.BuildDependencyFileInfoContainersFromReferenceObjectsAndFilePaths(optionExternalFiles,
                optionExternalFiles.Select(x => x.Manifest.ActionParameter)).ToList();

            // The controller version is passed as a string here, whereas other matcher calls pass
            // FirmwareVersion.
            var optionPackageExternalFilesMatching = this.dependencyFileInformationMatcher.GetMatchingDependencyFileInformations(optionPackageExternalFiles, 
                controllerVersion.ToString(), controllerType, options);
            
            Syritia.Archive.IArchiveFolder sourceObjectFolder = OptionFileAndFolderOperations.GetObjectRootFolder(option);

            if (sourceObjectFolder == null)
            {
                yield break;
            }

            foreach (var optionPackageExternalFile in optionPackageExternalFilesMatching)
            {
                // Overwrite is chosen when the controller already has a file with the exact same
                // ActionParameter, compared ordinally and ignoring case; resolved-path equivalents
                // do not count here.
                var packagePathMatches = controllerExternalFiles.Any(
                    controllerExternalFile => string.Equals(
                        controllerExternalFile.Manifest.ActionParameter,
                        optionPackageExternalFile.ReferenceClass.Manifest.ActionParameter,
                        StringComparison.OrdinalIgnoreCase));

                var ignoreFileHistoryOnReinstall = optionPackageExternalFile.ReferenceClass.GetIgnoreFileHistoryOnReinstall();
                var ignoreFileHistoryOnUpdate = optionPackageExternalFile.ReferenceClass.GetIgnoreFileHistoryOnUpdate();
                var isHistoryAvailable = false;

                // On Update, history availability means only that the old option shipped the same
                // target file; the file history manager is not consulted. With a null oldOption it
                // stays false.
                if (instructionOperationType == InstructionOperationType.Update)
                {
                    // Colons are stripped from both sides, so "X:\dir\f" and "X\dir\f" compare
                    // equal.
                    var externalFileTargetPath =
                        this.dependencyFileInfoBuilder
                            .BuildDependencyFileInfoFromFilePath(optionPackageExternalFile.ReferenceClass.Manifest.ActionParameter)
                            .TargetFilePath.Replace(":", string.Empty);

                    if (oldOption != null &&
                        oldOption.ExternalFiles.Any(
                            file => file.Manifest.ActionParameter.Replace(":", string.Empty).Equals(externalFileTargetPath, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        isHistoryAvailable = true;
                    }

                }
                else
                {
                    // For every other operation type, history is available when the manager
                    // returns any history for this file and option.
                    isHistoryAvailable = this.fileHistoryManager.GetFileHistory(deviceController, this.projectObjectStore, optionPackageExternalFile.ReferenceClass, option, HistoryType.Default) != null;
                }
                
                var targetFile = optionPackageExternalFile.DependencyFileInfo.TargetFilePath;
                // Add and Overwrite differ only by whether the controller already has the file;
                // both target Project.
                ModificationType externalModificationType = packagePathMatches ? ModificationType.Overwrite : ModificationType.Add;
                var useHistory = UseHistoryRecognizer.GetUseHistory(isHistoryAvailable, ignoreFileHistoryOnUpdate, ignoreFileHistoryOnReinstall, instructionOperationType);
                var useHistoryCanBeOverridden = UseHistoryRecognizer.GetUseHistoryCanBeOverridden(isHistoryAvailable, ignoreFileHistoryOnReinstall, instructionOperationType);
                var modifiedFile = new ExternalModifiedFile(externalModificationType, ExecutionTarget.Project, targetFile, isHistoryAvailable, 
                                                            optionPackageExternalFile.ReferenceClass, sourceObjectFolder, 
                                                            useHistory, 
                                                            useHistoryCanBeOverridden);
                yield return modifiedFile;
            }
        }

        /// <summary>
        /// Lazy. It yields one Remove entry on Project for every merged path that resolves
        /// (case-insensitively) to one of the option's target files, plus every file reported as
        /// moved in R1. Each entry uses history exactly when history exists, and its use can never
        /// be overridden.
        /// </summary>
        private IEnumerable<ModifiedFile> GetExternalFilesToDelete(IOptionDescription optionToRemove, IEnumerable<IExternalFile> controllerExternalFiles, 
            IEnumerable<ModifiedFile> previousModifiedFiles, IDeviceController deviceController)
        {
            var domainRoot = optionToRemove.Root();
            
            // An option with no domain root yields nothing, so no removal is planned.
            if (domainRoot == null)
            {
                yield break;
            }
            
            var controllerFiles = controllerExternalFiles.ToList();
            
            var optionExternalFiles = optionToRemove.ExternalFiles.ToList();
            // Lower-cased resolved targets; Contains below is then effectively case-insensitive
            // because the candidate paths are lowered the same way.
            var optionTargetFileLowerCasePaths = optionExternalFiles.Select(
                file => TargetFileResolver.GetResolvedRelativeTargetFilePath(file.Manifest.ActionParameter).ToLowerInvariant()).ToList();

            // Candidates come from the merged list, so files added earlier in the same batch can
            // be removed and files already planned for removal without history are left out.
            var targetFilePaths = GetMergedControllerFilesAndProjectModifiedFilesPath(controllerExternalFiles, previousModifiedFiles)
                .Where(controllerFilePath => optionTargetFileLowerCasePaths.Contains(TargetFileResolver.GetResolvedRelativeTargetFilePath(controllerFilePath).ToLowerInvariant())).ToList();

            // Moved files are added by their ActionParameter as-is, without the resolution and
            // filtering applied above.
            var movedExternalFilesInR1 = this.movedOptionExternalFilesInR1Handler.GetMovedOptionFilesInR1(optionExternalFiles, controllerFiles);
            if (movedExternalFilesInR1 != null && movedExternalFilesInR1.Any())
            {
                targetFilePaths.AddRange(movedExternalFilesInR1.Select(x => x.Manifest.ActionParameter));
            }

            // Removed files are associated with the option root's custom file archive rather than
            // the option's object folder used when adding.
            IArchive rootArchiveFolder = (IArchive)domainRoot.CustomFileArchive;

            foreach (var targetFilePath in targetFilePaths)
            {
                // The filter maps each path back to the option or moved external file it belongs
                // to, and that file is used for the history lookup.
                var optionExternalFileToRemove = this.optionExternalFileToRemoveFilter.GetOptionExternalFileToRemove(targetFilePath, movedExternalFilesInR1, optionExternalFiles);

                var fileHistory = this.fileHistoryManager.GetFileHistory(deviceController, this.projectObjectStore, optionExternalFileToRemove, optionToRemove, HistoryType.Default);
                var isHistoryAvailable = fileHistory != null;
                var useHistory = isHistoryAvailable;

                var modifiedFile = new ExternalModifiedFile(ModificationType.Remove, ExecutionTarget.Project, targetFilePath, isHistoryAvailable, optionExternalFileToRemove, rootArchiveFolder,
                                                            useHistory, 
                                                            false);
                yield return modifiedFile;
            }
        }

        /// <summary>
        /// Every path the delete provider returns becomes a Remove entry without history. The
        /// target is Project when the path resolves to a controller file or a file planned in the
        /// project, and Krc otherwise.
        /// </summary>
        private IEnumerable<ModifiedFile> GetFileDeleteFiles(IOptionDescription optionDescription, IEnumerable<IExternalFile> controllerExternalFiles, 
            ControllerType controllerType, Version controllerVersion, IEnumerable<ModifiedFile> previousModifiedFiles)
        {
            var fileDeleteFiles = this.optionFileDeleteProvider.GetFileDeleteFiles(optionDescription, controllerType, controllerVersion);
            var controllerFiles = GetMergedControllerFilesAndProjectModifiedFilesPath(controllerExternalFiles, previousModifiedFiles);

            foreach (var filePath in fileDeleteFiles)
            {
                var executionTarget = GetExecutionTarget(controllerFiles, filePath);
                yield return new FileDeleteModifiedFile(ModificationType.Remove, executionTarget, filePath, false, false, false);
            }
        }

        /// <summary>
        /// Re-adds files the option's install deleted, but only where a FileDelete history for this
        /// option exists and the controller does not already hold that file. Such entries are
        /// marked as having and using history.
        /// </summary>
        private IEnumerable<ModifiedFile> GetFileDeleteFilesToRestore(IOptionDescription optionDescription, IList<IExternalFile> controllerExternalFiles, 
            ControllerType controllerType, Version controllerVersion, IDeviceController deviceController)
        {
            // Reads only this option's histories of type FileDelete, once, before the loop.
            var histories = this.fileHistoryManager.GetFileHistories(deviceController, this.projectObjectStore, new FileHistoryOptionFilter(optionDescription))
                .Where(history => history.HistoryTypeEnum == HistoryType.FileDelete).ToList();

            var fileDeleteFiles = this.optionFileDeleteProvider.GetFileDeleteFilesToRestore(
                optionDescription, controllerExternalFiles, controllerType, controllerVersion);

            foreach (var filePath in fileDeleteFiles)
            {
                // treat controller special paths R1: or R2: 
                var cleanedFilePath = filePath.Replace(":\\", "\\");
                var fileHistory = histories.FirstOrDefault(history => history.OriginalExternalFilePath.EndsWith(cleanedFilePath, StringComparison.OrdinalIgnoreCase));

                // Without a history nothing can be restored; if a controller file already sits at
                // the history's original path, re-adding it is skipped.
                if (fileHistory == null || controllerExternalFiles.Any(file => string.Equals(file.ArchiveFolderPath, fileHistory.OriginalExternalFilePath, StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }
                
                yield return new FileDeleteModifiedFile(ModificationType.Add, ExecutionTarget.Project, filePath, true, true, false);
            }
            
        }

        /// <summary>
        /// Lazy. It keeps the option's best-matching manipulations that carry an action of the
        /// requested type, then decides history per manipulation and delegates to the install or
        /// uninstall builder. The merged path list is computed once, before the first yield, from
        /// the controller files and the earlier entries.
        /// </summary>
        private IEnumerable<ModifiedFile> GetFileManipulations(IOptionDescription option, IDeviceController deviceController, FileManipulationActionType actionType, 
            InstructionOperationType instructionOperationType, IEnumerable<ModifiedFile> previousModifiedFiles, IEnumerable<OptionInstallationData> optionQueue)
        {
            IList<DependencyFileInfoContainer<FileManipulation>> fileManipulations = option.GetAllFileChangesManipulations<FileManipulation>();
            // Target path replaced by the manipulation's Name before matching, as in
            // GetFileUpdateActions.
            fileManipulations.ForEach(container => container.DependencyFileInfo.TargetFilePath = container.ReferenceClass.Name);
            
            var options = new List<IOptionDescription>(deviceController.Options.Union(optionQueue.Select(x => x.Option)));
            var controllerType = deviceController.GetControllerType();
            IEnumerable<FileManipulation> bestFileManipulations = this.dependencyFileInformationMatcher.GetBestMatchDependencyFileInformations(
                fileManipulations, deviceController.FirmwareVersion, controllerType, options)
                .Select(x => x.ReferenceClass)
                .Where(m => m.Actions.Any(a => a.ActionType == actionType
                            // Uninstall changes are replaced by Install changes when installing an already installed option
                            || actionType == FileManipulationActionType.Uninstall && a.ActionType == FileManipulationActionType.Install));

            
            var controllerFiles = GetMergedControllerFilesAndProjectModifiedFilesPath(deviceController.ExternalFiles, previousModifiedFiles);

            foreach (var fileManipulation in bestFileManipulations)
            {
                // Update counts as having history without any lookup. Otherwise actions are
                // checked in order until one has recorded changes. Example: with actions [A1, A2],
                // A1 without history and A2 with changes, the result is true after A2.
                var isHistoryAvailable = instructionOperationType == InstructionOperationType.Update;

                foreach (FileManipulationAction a in fileManipulation.Actions)
                {
                    if (isHistoryAvailable)
                    {
                        break;
                    }

                    var fileManipulationHistory = this.fileManipulationHistoryReader.GetFileManipulationHistory(deviceController, option.Identifier, option.MinVersion, a);
                    isHistoryAvailable = fileManipulationHistory != null && fileManipulationHistory.HasChanges;
                }

                // Computed from the manipulation's TargetFile; the install builder may still
                // change it to All or to Project.
                var executionTarget = GetExecutionTarget(controllerFiles, fileManipulation.TargetFile);

                if (actionType == FileManipulationActionType.Install)
                {
                    var useHistory = UseHistoryRecognizer.GetUseHistory(isHistoryAvailable, fileManipulation.IgnoreFileHistoryOnUpdate,
                                                         fileManipulation.IgnoreFileHistoryOnReinstall, instructionOperationType);
                    var useHistoryCanBeOverridden = UseHistoryRecognizer.GetUseHistoryCanBeOverridden(isHistoryAvailable, fileManipulation.IgnoreFileHistoryOnReinstall, instructionOperationType);

                    foreach (var installFileManipulationModifiedFile in this.GetInstallFileManipulationModifiedFiles(fileManipulation, isHistoryAvailable, executionTarget, deviceController, useHistory, useHistoryCanBeOverridden))
                    {
                        yield return installFileManipulationModifiedFile;
                    }
                }

                if (actionType == FileManipulationActionType.Uninstall)
                {
                    foreach (var uninstallFileManipulationModifiedFile in GetUninstallFileManipulationModifiedFiles(fileManipulation, isHistoryAvailable, executionTarget))
                    {
                        yield return uninstallFileManipulationModifiedFile;
                    }
                }
            }
        }

        /// <summary>
        /// Yields nothing without an Install action. A wildcard target yields one All-targeted
        /// manipulation. Otherwise it may yield a default-file Add before the manipulation, so the
        /// file exists in the project when the manipulation is applied there.
        /// </summary>
        private IEnumerable<ModifiedFile> GetInstallFileManipulationModifiedFiles(FileManipulation fileManipulation, bool isHistoryAvailable, ExecutionTarget executionTarget, 
            IDeviceController deviceController, bool useHistory, bool useHistoryCanBeOverridden)
        {
            if (fileManipulation.Actions.All(a => a.ActionType != FileManipulationActionType.Install))
            {
                yield break;
            }

            if (fileManipulation.TargetFile.IndexOfAny(new[] { '*', '?' }) > 0)
            {
                // In case of a wild card, the manipulation applies to all targets, we don't care if the file exist or not on the system
                var modifiedFile = new FileManipulationModifiedFile(ModificationType.Manipulate, ExecutionTarget.All, isHistoryAvailable, fileManipulation, useHistory, useHistoryCanBeOverridden);
                yield return modifiedFile;
            
                yield break;
            }

            // The default file is requested only for targets outside the project, when a provider
            // was injected and the target is not blacklisted.
            if (executionTarget == ExecutionTarget.Krc && this.defaultFileProvider != null && !this.targetFileBlacklistProvider.IsBlacklisted(fileManipulation.TargetFile))
			{
				// The stream is only tested for null and disposed; the yielded entry carries the
				// target path, not the stream.
				using (var defaultFileStream = this.defaultFileProvider.GetDefaultFile(fileManipulation.TargetFile, deviceController.ControllerType, deviceController.FirmwareVersion))
				{
					if (defaultFileStream != null)
					{
						// With a default file now added to the project, the manipulation entry
						// that follows targets Project instead of Krc.
						executionTarget = ExecutionTarget.Project;
						var defaultFileModifiedFile = new DefaultProviderFileModifiedFile(ModificationType.Add, ExecutionTarget.Project, fileManipulation.TargetFile, false, useHistory, useHistoryCanBeOverridden);
						yield return defaultFileModifiedFile;
					}
				}
			}

            var modifiedFile2 = new FileManipulationModifiedFile(ModificationType.Manipulate, executionTarget, isHistoryAvailable, fileManipulation, useHistory, useHistoryCanBeOverridden);
            yield return modifiedFile2;
        }
    }
}
