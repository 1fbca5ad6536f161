using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.AtomsServices.Interfaces.ProjectMonitoring;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles;
using BelneVel.AtomsServices.OptionHandling.ControllerOptionPackageEventsImplementation;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using DependentFileManipulationModifiedFile = BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles.DependentFileManipulationModifiedFile;
using ExternalModifiedFile = BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles.ExternalModifiedFile;
using IOptionFileManipulationService = BelneVel.AtomsServices.Interfaces.FileManipulation.IOptionFileManipulationService;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command that uninstalls an option from a virtual or real controller.
    /// Files which are not added by the option (because they already exists in the controller), will not be overridden in the first place or removed from the controller object tree.
    /// The files created during installation and modified will be removed from the controller object tree.
    /// Files that are deleted during installation will be restored from the controller's archive.
    /// </summary>
    public class DeleteOptionCommand : CommandBase, IDeleteOptionCommand
    {
        #region Fields

        private readonly IMovedOptionExternalFilesInR1Handler movedOptionExternalFilesInR1Handler;

        private readonly IOptionHandlingOperationContext optionHandlingOperationContext;

        private IDeleteOptionCommandBehavior commandBehaviour;

        private IOptionFileDeleteService optionFileDeleteService;

        private IOptionFileManipulationService optionFileManipulationService;

        private OptionRollback optionRollback;

        private readonly IControllerOptionPackageEventsHandler controllerOptionPackageEventsHandler;

        private bool optionRemovalAborted;

        #endregion

        #region Initialization

        /// <summary>
        ///     Initializes a new instance of the <see cref="DeleteOptionCommand" /> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        public DeleteOptionCommand(IObjectStore objectStore)
            : this(objectStore, objectStore.GetService<IOptionHandlingOperationContext>() ?? new OptionHandlingOperationContext(objectStore))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteOptionCommand" /> class.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        /// <param name="optionHandlingOperationContext">The option handling operation context.</param>
        public DeleteOptionCommand(IObjectStore objectStore, IOptionHandlingOperationContext optionHandlingOperationContext)
            : base(objectStore)
        {
            this.ProjectMonitoring = optionHandlingOperationContext.ProjectMonitoring;
            this.optionHandlingOperationContext = optionHandlingOperationContext;
            this.optionFileDeleteService = optionHandlingOperationContext.OptionFileDeleteService;
            this.optionFileManipulationService = optionHandlingOperationContext.OptionFileManipulationService;
            this.movedOptionExternalFilesInR1Handler = optionHandlingOperationContext.MovedOptionExternalFilesInR1Handler;
            // The defaults are a non-interactive behaviour and no rollback. The Execute overloads
            // replace them for each call, and the values persist into later calls on the same
            // instance.
            this.commandBehaviour = new DeleteOptionCommandDefaultBehavior(false);
            this.optionRollback = new OptionRollback(false);
            this.Logger = this.optionHandlingOperationContext.Logger;
            this.Successful = false;
            // A shared singleton handler is used, so event subscribers see removals from every
            // command instance.
            this.controllerOptionPackageEventsHandler = ControllerOptionPackageEventsHandler.Instance;
        }

        #endregion

        #region Protected Members

        /// <summary>
        /// A name for this command.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public override string CommandName
        {
            get { return "BelneVel.DeleteOptionCommand"; }
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Executes the action to uninstall the option from the controller using the default command behavior.
        /// </summary>
        /// <param name="option">The option that shall be removed.</param>
        public void Execute(IOptionDescription option)
        {
            this.Option = option;
            this.Execute();
        }

        /// <summary>
        /// Execute the action to uninstall the option from the controller using a customized command.
        /// </summary>
        /// <param name="option">The option that shall be removed.</param>
        /// <param name="behaviour">The configuration behaviour how to react on several duplicated file operations to undo or keep these changes during uninstallation.</param>
        public void Execute([NotNull] IOptionDescription option, [NotNull] IDeleteOptionCommandBehavior behaviour)
        {
            if (option == null)
            {
                throw new ArgumentNullException("option");
            }

            if (behaviour == null)
            {
                throw new ArgumentNullException("behaviour");
            }

            this.Option = option;
            this.commandBehaviour = behaviour;

            this.Execute();
        }

        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
        /// <value>
        /// The logger.
        /// </value>
        public ILogger Logger { get; set; }

        /// <summary>
        /// Gets or sets the option that shall be uninstalled.
        /// </summary>
        /// <value>
        /// The option.
        /// </value>
        public IOptionDescription Option { get; set; }

        /// <summary>
        /// Gets or sets the project monitoring to raise events to update the UI.
        /// </summary>
        public IProjectMonitoring ProjectMonitoring { get; set; }

        /// <summary>
        ///     Gets a value indicating whether uninstallation was successful.
        /// </summary>
        /// <value>
        ///     <c>true</c> if uninstallation was successful; otherwise, <c>false</c>.
        /// </value>
        public bool Successful { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether an option package is in update mode.
        /// </summary>
        public bool OptionPackageUpdate { get; set; }

        /// <summary>
        /// Executes the specified option description.
        /// </summary>
        /// <param name="optionDescription">The option description to remove.</param>
        /// <param name="fileManipulationService">The file manipulation service.</param>
        /// <param name="optionFileDeleteService">The file delete service.</param>
        /// <param name="commandBehaviour">The option command behaviour.</param>
        public void Execute(IOptionDescription optionDescription, IOptionFileManipulationService fileManipulationService, IOptionFileDeleteService optionFileDeleteService, IDeleteOptionCommandBehavior commandBehaviour)
        {
            // This overload delegates with a fresh non-rollback setting, so an earlier rollback
            // configuration does not carry over into this call.
            this.Execute(optionDescription, fileManipulationService, optionFileDeleteService, commandBehaviour, new OptionRollback(false));
        }

        /// <summary>
        /// Executes the specified option description with the given rollback settings.
        /// </summary>
        /// <param name="optionDescription">Description of the option, which get rollbacked.</param>
        /// <param name="fileManipulationService">Service to manipulate file content which get used during rollback.</param>
        /// <param name="optionFileDeleteService">The file delete service, used to restore deleted files.</param>
        /// <param name="commandBehaviour">Defines the behaviour of option command. Which Actions are handled.</param>
        /// <param name="optionRollback">Defines the Subbehaviour (eg. OverrideNets) for the command.</param>
        public void Execute(IOptionDescription optionDescription, IOptionFileManipulationService fileManipulationService, IOptionFileDeleteService optionFileDeleteService, IDeleteOptionCommandBehavior commandBehaviour, OptionRollback optionRollback)
        {
            this.Option = optionDescription;
            this.commandBehaviour = commandBehaviour;

            // Set new context.
            this.optionFileManipulationService = fileManipulationService;
            this.optionFileDeleteService = optionFileDeleteService;
            this.optionRollback = optionRollback;

            this.Execute();
        }

        /// <summary>
        /// Executes the specified option description.
        /// </summary>
        /// <param name="optionDescription">The option description to remove.</param>
        /// <param name="fileManipulationService">The file manipulation service.</param>
        /// <param name="optionFileDeleteService">The file deletion service.</param>
        /// <param name="commandBehaviour">The option command behaviour.</param>
        /// <param name="optionRollback">The option rollback.</param>
        /// <param name="optionPackageUpdate">indicating if option package is an update.</param>
        public void Execute(IOptionDescription optionDescription, IOptionFileManipulationService fileManipulationService, IOptionFileDeleteService optionFileDeleteService, IDeleteOptionCommandBehavior commandBehaviour, OptionRollback optionRollback, bool optionPackageUpdate)
        {
            this.Option = optionDescription;
            this.commandBehaviour = commandBehaviour;

            // Set new context
            this.optionFileManipulationService = fileManipulationService;
            this.optionFileDeleteService = optionFileDeleteService;
            this.optionRollback = optionRollback;
            // The flag persists on the instance for later Execute calls that don't set it.
            this.OptionPackageUpdate = optionPackageUpdate;

            this.Execute();
        }

        #endregion

        /// <summary>
        /// Uninstalls the option and its dependencies from the controller.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Thrown if <see cref="Option" /> is not set.</exception>
        protected override void DoExecute()
        {
            if (Option == null)
            {
                throw new InvalidOperationException("Set the Option property first.");
            }

            IDeviceController deviceController = Option.GetOptionDeviceController();

            IEnumerable<OptionInstruction> optionInstructions = this.GetDeleteOptionInstructions(deviceController, commandBehaviour.RemoveDependencies);
            try
            {
                // The list is materialized up front so the can-delete check and the removal loop
                // see the same set and the same order. Dependencies come from the instruction
                // generator's order.
                var optionsToRemove = optionHandlingOperationContext.OptionInstallationDataGenerator.GetDeleteOptionInstallationData(optionInstructions, deviceController, ObjectStore).ToList();
                // The behaviour may veto. In that case nothing is removed, and Successful stays
                // false because of the constructor default.
                bool canDelete = commandBehaviour.CanDeleteOption(Option, optionsToRemove, deviceController.GetControllerType(), deviceController.GetFirmwareVersion(), deviceController.Options.ToList());

                if (!canDelete)
                {
                    return;
                }

                foreach (OptionInstallationData optionData in optionsToRemove)
                {
                    // Each option is bracketed by removing and removed events. An exception in
                    // RemoveOption skips the removed event and escapes, unless it is a
                    // CyclicReferenceException.
                    FireControllerOptionPackageRemovingEvent(optionData, deviceController, OptionPackageUpdate);

                    this.optionRemovalAborted = false;
                    RemoveOption(optionData, commandBehaviour, deviceController);
                    if (this.optionRemovalAborted)
                    {
                        Successful = false;
                        return;
                    }

                    FireControllerOptionPackageRemovedEvent(optionData, deviceController, OptionPackageUpdate);
                }

                Successful = true;
            }
            catch (CyclicReferenceException cyclicReferenceException)
            {
                Successful = false;

                MessageLogger.WriteError("General", "Error while trying uninstall " + cyclicReferenceException.Parent.Identifier + ". Cyclic dependency with " +
                                         cyclicReferenceException.Child.Identifier);
                Logger.WriteError("Couldn't uninstall " + cyclicReferenceException.Parent.Identifier + ". Cyclic dependency with " + cyclicReferenceException.Child.Identifier);
            }
        }

        /// <summary>
        /// Fires the controller option package removed event.
        /// </summary>
        /// <param name="optionInstallationData">The option description.</param>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="optionPackageUpdate">indicating if option package is an update.</param>
        private void FireControllerOptionPackageRemovedEvent(OptionInstallationData optionInstallationData, IDeviceController deviceController, bool optionPackageUpdate)
        {
            var args = new ControllerOptionPackageEventsArgs(ControllerOptionPackageEventTypes.OptionRemoved, optionInstallationData, deviceController, optionPackageUpdate);
            this.controllerOptionPackageEventsHandler.RaiseControllerOptionPackageEvents(this, args);
            args.GetTextAndLog(ControllerOptionPackageEventTypes.OptionRemoved);
        }

        /// <summary>
        /// Fires the controller option package removing event.
        /// </summary>
        /// <param name="optionInstallationData">The option installation data.</param>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="optionPackageUpdate">indicating if option package is an update.</param>
        private void FireControllerOptionPackageRemovingEvent(OptionInstallationData optionInstallationData, IDeviceController deviceController, bool optionPackageUpdate)
        {
            var args = new ControllerOptionPackageEventsArgs(ControllerOptionPackageEventTypes.RemovingOption, optionInstallationData, deviceController, optionPackageUpdate);
            this.controllerOptionPackageEventsHandler.RaiseControllerOptionPackageEvents(this, args);
            args.GetTextAndLog(ControllerOptionPackageEventTypes.RemovingOption);
        }

        #region Private Members

        /// <summary>
        /// Adds all parent folders.
        /// </summary>
        /// <param name="optionDescriptionEndFolders">The option description end folders.</param>
        private static void AddParentFolders(IList<string> optionDescriptionEndFolders)
        {
            // The loop bound is re-read on every pass. Parents appended during the walk are
            // therefore processed too, and each adds nothing new because its own ancestors come
            // earlier in its path.
            for (int i = 0; i < optionDescriptionEndFolders.Count; i++)
            {
                // Each entry is split on the platform separator, but the prefixes are rejoined
                // with a backslash. The two only match on Windows. The loop starts at j = 2
                // because entries begin with a separator, so element 0 is empty. For "\A\B\C" this
                // adds "\A" and "\A\B"; the entry itself is already present.
                string[] splittedParents = optionDescriptionEndFolders[i].Split(Path.DirectorySeparatorChar);

                for (int j = 2; j < splittedParents.Length; j++)
                {
                    string subFolderPath = string.Join("\\", splittedParents.Take(j).ToArray());

                    // This comparison is case-sensitive, while the lookup in
                    // RemoveEmptyFoldersFromController ignores case. A parent that differs only in
                    // case is added a second time, which does no harm.
                    if (!optionDescriptionEndFolders.Any(name => string.Equals(name, subFolderPath)))
                    {
                        optionDescriptionEndFolders.Add(subFolderPath);
                    }
                }
            }
        }

        /// <summary>
        /// Checks if the files are equal.
        /// </summary>
        /// <param name="deviceControllerFile">The device controller file.</param>
        /// <param name="optionFile">The option file.</param>
        /// <param name="optionToRemove">The option to remove.</param>
        /// <returns>
        ///   <c>true</c> if files are equal; <c>false</c> otherwise.
        /// </returns>
        private static bool CheckIfFilesAreEqual(IExternalFile deviceControllerFile, IExternalFile optionFile, IDomainObject optionToRemove)
        {
            IArchiveFile deviceControllerArchiveFile = deviceControllerFile.GetArchiveFile();
            IArchiveFile optionArchiveFile;
            try
            {
                IArchiveFolder optionRootArchiveFolder = optionToRemove.GetObjectRootFolder();
                // This takes the option's path from the ExternalFiles known directory onward, so
                // the file can be looked up under the option's own root folder. If that segment is
                // absent, IndexOf returns -1 and Substring throws ArgumentOutOfRangeException,
                // which the catch below does not handle.
                string customFilePath = optionFile.ArchiveFolderPath.Substring(optionFile.ArchiveFolderPath.IndexOf(ExternalFilesUtilities.KnownDirectories.ExternalFiles.ToString(), StringComparison.InvariantCultureIgnoreCase));
                optionArchiveFile = ExternalFilesUtilities.GetFileFromPath(optionRootArchiveFolder, customFilePath);
            }
            catch (InvalidOperationException)
            {
                return false;
            }

            if (deviceControllerArchiveFile == null)
            {
                return false;
            }

            if (optionArchiveFile == null)
            {
                return false;
            }

            return OptionFileAndFolderOperations.CheckIfArchiveFilesAreEqual(deviceControllerArchiveFile, optionArchiveFile);
        }

        /// <summary>
        /// Removes the empty folders from controller.
        /// </summary>
        /// <param name="controllerEndFoldersToRemove">The controller end folders to remove.</param>
        /// <param name="optionDescriptionFolder">The option description folder.</param>
        /// <param name="optionDescriptionRootPathLength">Length of the option description root path.</param>
        /// <param name="optionDescriptionEndFolders">The option description end folders.</param>
        private static void RemoveEmptyFoldersFromController(ICollection<IArchiveFolder> controllerEndFoldersToRemove, IArchiveFolder optionDescriptionFolder, int optionDescriptionRootPathLength, ICollection<string> optionDescriptionEndFolders)
        {
            if (!optionDescriptionFolder.Exists || !controllerEndFoldersToRemove.Any())
            {
                return;
            }

            var parentFoldersToRemove = new List<IArchiveFolder>();

            foreach (IArchiveFolder archiveFolder in controllerEndFoldersToRemove)
            {
                // Paths are cut relative to the controller root length passed in, not the option
                // root. This is what lets them be compared against optionDescriptionEndFolders,
                // which hold root-relative fragments.
                string folderPath = archiveFolder.FullName.Substring(optionDescriptionRootPathLength);

                if (string.IsNullOrEmpty(folderPath) || !optionDescriptionEndFolders.Any(path => string.Equals(path, folderPath, StringComparison.InvariantCultureIgnoreCase)))
                {
                    continue;
                }

                // Only folders that are actually empty are removed. A folder that still holds user
                // or other-option content stops the upward walk at that branch.
                if (!archiveFolder.Exists || archiveFolder.Files.Any() || archiveFolder.Folders.Any())
                {
                    continue;
                }

                // Remember parent folder.
                IArchiveFolder parentArchiveFolder = archiveFolder.Parent;
                if (parentArchiveFolder != null && !parentFoldersToRemove.Contains(parentArchiveFolder))
                {
                    parentFoldersToRemove.Add(parentArchiveFolder);
                }

                // The parent is recorded before removal because the folder's Parent may not be
                // usable once it has been removed.
                archiveFolder.Remove();
            }

            // This recurses on the parents of the folders just removed, so emptiness travels
            // upward one level per call. It ends when no folder in the set qualifies, because the
            // guard returns on an empty set.
            RemoveEmptyFoldersFromController(parentFoldersToRemove, optionDescriptionFolder, optionDescriptionRootPathLength, optionDescriptionEndFolders);
        }

        /// <summary>
        /// Executes the file manipulations of dependent options.
        /// </summary>
        /// <param name="dependentFileManipulations">The dependent file manipulations.</param>
        /// <param name="workingDirectory">The working directory.</param>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="optionToDelete">The option that should be deleted.</param>
        /// <param name="deleteOptionCommandBehavior">The delete option command behavior.</param>
        /// <returns>
        ///   <c>true</c> if file manipulation was executed successfully; <c>false</c> otherwise.
        /// </returns>
        private bool ExecuteFileManipulationsOfDependentOptions(IEnumerable<DependentFileManipulationModifiedFile> dependentFileManipulations, string workingDirectory, IDeviceController deviceController, IOptionDescription optionToDelete, IOptionCommandBehavior deleteOptionCommandBehavior)
        {
            foreach (var dependentFileManipulationGroup in dependentFileManipulations.GroupBy(
                dependentFileManipulation => dependentFileManipulation.DependentOption))
            {
                IOptionDescription dependentOption = dependentFileManipulationGroup.Key;
                List<FileManipulation> fileManipulations = dependentFileManipulationGroup.Select(
                    dependentFileManipulation => dependentFileManipulation.FileManipulation).ToList();
                // The available files are recomputed for each dependent option, because the
                // previous group's manipulation may have changed them.
                List<IExternalFile> availableExternalFilesToManipulate = OptionCommandHelper.GetAvailableFilesToManipulate(deviceController, optionToDelete).ToList();

                this.UndoFileManipulationActions(dependentOption, workingDirectory, fileManipulations, availableExternalFilesToManipulate, deviceController);

                if (!this.ExecuteUninstallFileManipulationActions(dependentOption, deleteOptionCommandBehavior, availableExternalFilesToManipulate, deviceController, workingDirectory, fileManipulations))
                {
                    return false;
                }
            }

            return true;
        }

        private bool ExecuteUninstallFileManipulationActions(IOptionDescription option, IOptionCommandBehavior deleteOptionCommandBehavior, IEnumerable<IExternalFile> availableExternalFilesToManipulate, IDeviceController deviceController, string workingDirectory, IEnumerable<FileManipulation> fileManipulations)
        {
            var fileManipulationSettings = FileManipulationSettings.CreateInstance(workingDirectory, ManipulateMode.Uninstallation);
            var fileManipulationDataContext = OptionCommandHelper.CreateFileManipulationDataContext(fileManipulations, option, deviceController, availableExternalFilesToManipulate, ObjectStore, fileManipulationSettings, this.Logger);

            IFileManipulationPreparationResult fileManipulationPreparationResult = OptionCommandHelper.PrepareFileManipulation(optionFileManipulationService, fileManipulationDataContext);

            // When preparation is only a warning continue with execution
            if (fileManipulationPreparationResult != null)
            {
                // Missing target files are dropped from the errors, since a file already gone
                // needs no uninstall edit.
                OptionCommandHelper.RemoveFileManipulationErrors(fileManipulationPreparationResult, FileManipulationErrorType.TargetFileDoesNotExist);

                // If there are errors, ask user how to proceed.
                if (fileManipulationPreparationResult.HasErrors)
                {
                    // Errors are reported to the behaviour only outside a rollback. A rollback
                    // undoes a failed install and should not prompt again.
                    if (this.optionRollback == null || (this.optionRollback != null && !this.optionRollback.IsRollback))
                    {
                        deleteOptionCommandBehavior.FileManipulationErrorsOccurred(option, fileManipulationPreparationResult.Errors, fileManipulationPreparationResult.LogFilePath, FileManipulationActionType.Uninstall);
                    }
                }

                //// Abort installation if some files are opened in the KRL editor.
                if (fileManipulationPreparationResult.Errors.Any(e => e.ErrorType == FileManipulationErrorType.TargetFileIsOpenNotSavedKrlEditor))
                {
                    return false;
                }

                OptionCommandHelper.ExecuteFileManipulation(optionFileManipulationService, fileManipulationPreparationResult, fileManipulationDataContext);
            }

            return true;
        }

        /// <summary>
        /// Gets the delete option instructions.
        /// </summary>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="resolveDependencies">if set to <c>true</c> [resolve dependencies].</param>
        /// <returns>
        /// The option instructions.
        /// </returns>
        private IEnumerable<OptionInstruction> GetDeleteOptionInstructions(IDeviceController deviceController, bool resolveDependencies)
        {
            return optionHandlingOperationContext.OptionInstructionGenerator.GenerateInstructionsToRemoveFromProject(Option, deviceController, resolveDependencies).ToList();
        }

        /// <summary>
        /// Removes the external files and folders.
        /// </summary>
        /// <param name="optionDataToRemove">The option data to remove.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="externalModifiedFilesToRemove">The external modified files to delete from the controller.</param>
        private void RemoveExternalFilesAndFolders(OptionInstallationData optionDataToRemove, IObjectStore objectStore, IDeviceController deviceController, List<ExternalModifiedFile> externalModifiedFilesToRemove)
        {
            IOptionDescription optionToRemove = optionDataToRemove.Option;

            if (!externalModifiedFilesToRemove.Any())
            {
                return;
            }

            // Find root path.
            IArchiveFolder archiveFolder = externalModifiedFilesToRemove.First().ArchiveFolder;

            // Remove all added files from controller.
            this.RemoveExternalFilesFromController(externalModifiedFilesToRemove, optionDataToRemove.Option, objectStore, deviceController, archiveFolder);

            // Check if option folder structure should be removed.
            string controllerDescriptionRootPath = deviceController.GetRootPath();
            IArchiveFolder controllerDescriptionRootArchiveFolder = archiveFolder.GetFolder(controllerDescriptionRootPath);
            List<IArchiveFolder> endFolders = controllerDescriptionRootArchiveFolder.FindEndFolders().ToList();

            string optionDescriptionRootPath = optionToRemove.GetRootPath();
            IArchiveFolder optionDescriptionRootArchiveFolder = archiveFolder.GetFolder(optionDescriptionRootPath);
            List<string> optionDescriptionEndFolders = optionDescriptionRootArchiveFolder.FindEndFolders().Select(x => x.FullName.Substring(optionDescriptionRootPath.Length)).ToList();

            // Additional delete the folders that only contains the folders of the dependencies directly from controller.
            // Example: KrcDiag => KRC/Roboter/R1/Appdata/KrcDiag => Folders/User/BuiltIn/Program/R1/MyProjects/KrcDiag
            var endFoldersOfMovedOptionExternalFiles = optionToRemove.ExternalFiles.Select(x => Path.GetDirectoryName(x.ArchiveFolderPath).Substring(controllerDescriptionRootPath.Length)).Distinct();
            foreach (var folder in endFoldersOfMovedOptionExternalFiles)
            {
                var path = folder;
                if (!optionDescriptionEndFolders.Any(name => string.Equals(name, path, StringComparison.InvariantCultureIgnoreCase)))
                {
                    optionDescriptionEndFolders.Add(path);
                }
            }

            // Add all parent folders. Example: KrcDiag (in R1) => KRC => Roboter => R1.
            AddParentFolders(optionDescriptionEndFolders);

            // Remove empty folders of controller.
            RemoveEmptyFoldersFromController(endFolders, optionDescriptionRootArchiveFolder, controllerDescriptionRootPath.Length, optionDescriptionEndFolders);

            // Whatever is left of the option's own folder tree is removed, content included.
            if (optionDescriptionRootArchiveFolder.Exists)
            {
                optionDescriptionRootArchiveFolder.Remove();
            }
        }

        /// <summary>
        /// Removes the external files from controller.
        /// </summary>
        /// <param name="externalModifiedFilesToRemove">The external modified files to remove.</param>
        /// <param name="optionToRemove">The option to remove.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="rootArchiveFolder">The root archive folder.</param>
        private void RemoveExternalFilesFromController(List<ExternalModifiedFile> externalModifiedFilesToRemove, IOptionDescription optionToRemove, IObjectStore objectStore, IDeviceController deviceController, IArchiveFolder rootArchiveFolder)
        {
            IEnumerable<IExternalFile> movedExternalModifiedFiles =
                this.movedOptionExternalFilesInR1Handler.GetMovedExternalFilesFromController(optionToRemove, deviceController, externalModifiedFilesToRemove);

            // Files the option placed in the moved R1 location are handled here first. The generic
            // loop below then sees the list after the handler has had a chance to adjust it.
            foreach (IExternalFile movedExternalModifiedFile in movedExternalModifiedFiles)
            {
                //Find the original option description's external file
                IExternalFile optionOriginalFile = optionToRemove.ExternalFiles.FirstOrDefault(
                    x => Path.GetFileName(x.Manifest.ActionParameter).Equals(
                        Path.GetFileName(movedExternalModifiedFile.Manifest.ActionParameter), StringComparison.InvariantCultureIgnoreCase));

                if (optionOriginalFile == null)
                {
                    continue;
                }

                //Find the same external file in device controller if it exists.
                //Notice that it would probably exist in R1/MyProjects folder under R1/AppData.
                IExternalFile deviceControllerExternalFile = deviceController.ExternalFiles.FirstOrDefault(x => Path.GetFileName(x.Manifest.ActionParameter.ToUpperInvariant()) ==
                    Path.GetFileName(optionOriginalFile.Manifest.ActionParameter.ToUpperInvariant()) &&
                    Path.GetDirectoryName(x.Manifest.ActionParameter.ToUpperInvariant()) == Path.GetDirectoryName(optionOriginalFile.Manifest.ActionParameter.ToUpperInvariant()));
                // First throws if no entry matches. This assumes the handler only returns files
                // taken from externalModifiedFilesToRemove.
                ExternalModifiedFile externalModifiedFile = externalModifiedFilesToRemove.First(x => string.Equals(x.OptionExternalFile.Manifest.ActionParameter, movedExternalModifiedFile.Manifest.ActionParameter, StringComparison.InvariantCultureIgnoreCase));
                IArchive optionArchive = (IArchive)optionToRemove.Root().CustomFileArchive;

                //If the file was copied from version 1 it will be in AppData.
                if (deviceControllerExternalFile == null)
                {
                    this.movedOptionExternalFilesInR1Handler.HandleMovedExternalFile(externalModifiedFilesToRemove, optionArchive, objectStore, deviceController, rootArchiveFolder, movedExternalModifiedFile, optionOriginalFile, externalModifiedFile);
                }
                else
                {
                    //In less extreme cases the file will be copied to MyProjects entirely.
                    this.movedOptionExternalFilesInR1Handler.HandleDuplicatedExternalFilesInR1(movedExternalModifiedFile, externalModifiedFile, objectStore, deviceController, optionOriginalFile, rootArchiveFolder, optionArchive, externalModifiedFilesToRemove, deviceControllerExternalFile);
                }
            }

            foreach (ExternalModifiedFile modifiedFileToRemove in externalModifiedFilesToRemove)
            {
                foreach (IExternalFile deviceControllerFile in deviceController.ExternalFiles.Where(deviceControllerExternalFile => deviceControllerExternalFile.Manifest.ActionParameter.Equals(modifiedFileToRemove.OptionExternalFile.Manifest.ActionParameter, StringComparison.InvariantCultureIgnoreCase)))
                {
                    // Equal content means the project file is still exactly what the option
                    // installed. Then any earlier user version can be recovered from history.
                    // Otherwise the user edited it, and the edited version has to be preserved.
                    bool canRecover = CheckIfFilesAreEqual(deviceControllerFile, modifiedFileToRemove.OptionExternalFile, optionToRemove);

                    // Get file history.
                    FileHistory fileHistory = optionHandlingOperationContext.FileHistoryManager.GetFileHistory(deviceController, objectStore, deviceControllerFile, optionToRemove, HistoryType.Default);

                    // There are four outcomes. With history and unchanged content, the pre-install
                    // version is restored and the history is dropped. With history and changed
                    // content, the project file and the history are swapped. Without history, a
                    // changed file is saved to history before being deleted, and an unchanged one
                    // is just deleted.
                    if (fileHistory != null)
                    {
                        if (canRecover)
                        {
                            // Recover file history to project.
                            optionHandlingOperationContext.FileHistoryManager.RecoverHistoryToProject(deviceController, objectStore, deviceControllerFile, optionToRemove, this.Logger);

                            // Remove file histories.
                            optionHandlingOperationContext.FileHistoryManager.RemoveFileHistory(deviceController, objectStore, fileHistory);
                        }
                        else
                        {
                            optionHandlingOperationContext.FileHistoryManager.SwapProjectFileWithHistory(deviceController, objectStore, deviceControllerFile, optionToRemove, this.Logger);
                        }
                    }
                    else
                    {
                        if (!canRecover)
                        {
                            optionHandlingOperationContext.FileHistoryManager.SaveFileHistory(deviceController, objectStore, deviceControllerFile, optionToRemove, HistoryType.Default);
                        }

                        this.movedOptionExternalFilesInR1Handler.DeleteExternalFile(deviceController.ExternalFiles, rootArchiveFolder, deviceControllerFile);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the option.
        /// </summary>
        /// <param name="optionDataToRemove">The option data to remove.</param>
        /// <param name="deleteOptionCommandBehavior">The delete option command behaviour.</param>
        /// <param name="deviceController">The device controller.</param>
        private void RemoveOption(OptionInstallationData optionDataToRemove, IOptionCommandBehavior deleteOptionCommandBehavior, IDeviceController deviceController)
        {
            this.TryLog("Removing option '{0} (V{1})'", optionDataToRemove.OptionIdentifier, optionDataToRemove.OptionVersion);

            string workingDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

            try
            {
                var fileManipulationsToExecute =
                    optionDataToRemove.DeleteProjectModifiedFiles.OfType<FileManipulationModifiedFile>()
                        .Where(OptionCommandHelper.IsProjectExecutionTarget).Select(modifiedFile => modifiedFile.FileManipulation).
                        ToList();

                // In rollback mode with the matching flag set, the step runs even when the list is
                // empty. The same pattern is used for deleted-file restore and external-file
                // removal below.
                if (fileManipulationsToExecute.Any() || (this.optionRollback.IsRollback && (this.optionRollback.RollbackActions & OptionRollbackActions.ExecuteFileManipulations) == OptionRollbackActions.ExecuteFileManipulations))
                {
                    List<IExternalFile> availableExternalFilesToManipulate =
                        OptionCommandHelper.GetSuitableExternalFilesForFileManipulations(deviceController).ToList();

                    // Content is first restored from history, and then the uninstall-mode
                    // manipulations run on the restored files. Reversing the order would apply
                    // uninstall edits to files that are still in their installed state.
                    this.UndoFileManipulationActions(optionDataToRemove.Option, workingDirectory, fileManipulationsToExecute, availableExternalFilesToManipulate, deviceController);

                    if (!this.ExecuteUninstallFileManipulationActions(optionDataToRemove.Option, deleteOptionCommandBehavior, availableExternalFilesToManipulate, deviceController, workingDirectory, fileManipulationsToExecute))
                    {
                        // An aborted manipulation, for example because a file is open unsaved in
                        // the KRL editor, leaves the option description in place. The option is
                        // therefore still listed and removal can be retried. The caller raises
                        // no removed event, and Successful stays false.
                        this.optionRemovalAborted = true;
                        return;
                    }
                }

                var dependentFileManipulationsToExecute =
                    optionDataToRemove.DeleteProjectModifiedFiles.OfType<DependentFileManipulationModifiedFile>()
                        .Where(OptionCommandHelper.IsProjectExecutionTarget).ToList();
                if (dependentFileManipulationsToExecute.Any())
                {
                    // Dependent options' edits are undone and reapplied per dependent option,
                    // after this option's own edits. Each group gets its own data context.
                    if (!this.ExecuteFileManipulationsOfDependentOptions(dependentFileManipulationsToExecute, workingDirectory, deviceController, optionDataToRemove.Option, deleteOptionCommandBehavior))
                    {
                        this.optionRemovalAborted = true;
                        return;
                    }
                }

                var filesToDelete =
                    optionDataToRemove.DeleteProjectModifiedFiles.OfType<FileDeleteModifiedFile>()
                        .Where(OptionCommandHelper.IsProjectExecutionTarget).Select(modifiedFile => modifiedFile.Path).ToList();
                if (filesToDelete.Any() || (this.optionRollback.IsRollback && (this.optionRollback.RollbackActions & OptionRollbackActions.RestoreDeletedFiles) == OptionRollbackActions.RestoreDeletedFiles))
                {
                    this.RestoreDeleteFiles(optionDataToRemove, ObjectStore, deviceController, filesToDelete);
                }

                var externalModifiedFilesToRemove = optionDataToRemove.DeleteProjectModifiedFiles.OfType<ExternalModifiedFile>().Where(
                        modifiedFileToRemove => modifiedFileToRemove.ModificationType == ModificationType.Remove && OptionCommandHelper.IsProjectExecutionTarget(modifiedFileToRemove)).ToList();

                if (externalModifiedFilesToRemove.Any() || (this.optionRollback.IsRollback && (this.optionRollback.RollbackActions & OptionRollbackActions.RemoveExternalFiles) == OptionRollbackActions.RemoveExternalFiles))
                {
                    this.RemoveExternalFilesAndFolders(optionDataToRemove, ObjectStore, deviceController, externalModifiedFilesToRemove);
                }

                // The description is removed last, so every earlier step can still read the
                // option's external files and root path.
                this.RemoveOptionDescription(optionDataToRemove.Option, deviceController);

                this.TryLog("Option '{0} (V{1})' removed successfully", optionDataToRemove.OptionIdentifier, optionDataToRemove.OptionVersion);
            }
            finally
            {
                try
                {
                    // Clear file manipulation working directory
                    if (!string.IsNullOrEmpty(workingDirectory) && Directory.Exists(workingDirectory))
                    {
                        Directory.Delete(workingDirectory, true);
                    }
                }
                catch (Exception e)
                {
                    DebugLogger.WriteError(e, "Deletion of temp directory failed");
                }
            }
        }

        /// <summary>
        /// Removes the option description.
        /// </summary>
        /// <param name="optionToRemove">The option to remove.</param>
        /// <param name="deviceController">The device controller.</param>
        private void RemoveOptionDescription(IOptionDescription optionToRemove, IDeviceController deviceController)
        {
            IEnumerable<IOptionDescription> featuresOfOption;

            // Remove required options (aka features)
            if (optionToRemove.RequiredOptions != null)
            {
                // With no required options, the option counts as its own feature. This decrements
                // its own usage count.
                featuresOfOption = optionToRemove.RequiredOptions.Count > 0 ? optionToRemove.RequiredOptions : new[] { optionToRemove };
                if (featuresOfOption != null)
                {
                    foreach (var feature in featuresOfOption)
                    {
                        if (string.IsNullOrEmpty(feature.Identifier))
                        {
                            continue;
                        }

                        foreach (IOptionDescription supportedFeature in deviceController.SupportedFeatures)
                        {
                            if (string.IsNullOrEmpty(supportedFeature.Identifier) ||
                                !supportedFeature.Identifier.Equals(feature.Identifier, StringComparison.OrdinalIgnoreCase))
                            {
                                continue;
                            }

                            // The count is clamped at zero, so a dependent count larger than the
                            // supported count cannot go negative. At zero the supported feature
                            // entry is removed. For example, 3 - 1 = 2 is kept, while 1 - 2 gives
                            // 0 and the entry is removed.
                            supportedFeature.NrOfUssages = Math.Max(0, supportedFeature.NrOfUssages - feature.NrOfUssages);
                            if (supportedFeature.NrOfUssages == 0)
                            {
                                supportedFeature.Remove();
                            }

                            // Only the first matching supported feature per identifier is
                            // adjusted.
                            break;
                        }
                    }
                }
            }

            // Delete option.
            optionToRemove.Remove();

            // The event carries a copy of the option when the last offline version differs, so
            // listeners still get usable data after the original is removed.
            var args = new OptionDeletedEventArgs(this.optionHandlingOperationContext.OptionDescriptionDuplicator.CopyOptionIfLastOfflineVersionIsDifferent(ObjectStore, optionToRemove), deviceController);
            this.ProjectMonitoring?.RaiseOptionDeleted(this, args);
        }

        /// <summary>
        /// Restores the delete files.
        /// </summary>
        /// <param name="optionDataToRemove">The option data to remove.</param>
        /// <param name="objectStore">The object store.</param>
        /// <param name="deviceController">The device controller.</param>
        /// <param name="fileDeleteFiles">The file delete files.</param>
        private void RestoreDeleteFiles(OptionInstallationData optionDataToRemove, IObjectStore objectStore, IDeviceController deviceController, IEnumerable<string> fileDeleteFiles)
        {
            // Without a delete service, deleted files are silently not restored.
            if (this.optionFileDeleteService == null)
            {
                return;
            }

            // A separate temp directory is created here. It is not the working directory that
            // RemoveOption cleans up.
            var context = new FileDeleteContext(objectStore, deviceController, optionDataToRemove.Option, Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")), fileDeleteFiles);
            this.optionFileDeleteService.Restore(context);
        }

        /// <summary>
        /// Tries the log.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="arguments">The arguments.</param>
        private void TryLog(string message, params object[] arguments)
        {
            DebugLogger.WriteInfo("General", message.FormatInvariant(arguments));
        }

        /// <summary>
        /// Undoes the file manipulation actions.
        /// </summary>
        /// <param name="option">The option.</param>
        /// <param name="workingDirectory">The working directory.</param>
        /// <param name="fileManipulations">The file manipulations.</param>
        /// <param name="availableExternalFilesToManipulate">The available external files to manipulate.</param>
        /// <param name="deviceController">The device controller.</param>
        private void UndoFileManipulationActions(IOptionDescription option, string workingDirectory, IEnumerable<FileManipulation> fileManipulations, IEnumerable<IExternalFile> availableExternalFilesToManipulate, IDeviceController deviceController)
        {
            // Unmanipulate files. During unmanipulate phase with history backup of dependent options, duplicated backup actions will be discarded.
            var fileManipulationSettings = FileManipulationSettings.CreateInstance(workingDirectory, ManipulateMode.UndoFromHistory);
            var fileManipulationDataContext = OptionCommandHelper.CreateFileManipulationDataContext(fileManipulations, option, deviceController, availableExternalFilesToManipulate, ObjectStore, fileManipulationSettings, this.Logger);

            var fileManipulationPreparationResult = OptionCommandHelper.PrepareFileManipulation(optionFileManipulationService, fileManipulationDataContext);

            // When preparation is only a warning continue with execution
            if (fileManipulationPreparationResult != null)
            {
                // Manipulation runs before the error check, so an undo is applied even when
                // preparation reported errors. The errors are only reported afterwards, tagged as
                // the Install action type.
                OptionCommandHelper.ExecuteFileManipulation(optionFileManipulationService, fileManipulationPreparationResult, fileManipulationDataContext);

                if (fileManipulationPreparationResult.HasErrors)
                {
                    if (this.optionRollback == null || (this.optionRollback != null && !this.optionRollback.IsRollback))
                    {
                        commandBehaviour.FileManipulationErrorsOccurred(option, fileManipulationPreparationResult.Errors, fileManipulationPreparationResult.LogFilePath, FileManipulationActionType.Install);
                    }
                }
            }
        }

        #endregion
    }
}
