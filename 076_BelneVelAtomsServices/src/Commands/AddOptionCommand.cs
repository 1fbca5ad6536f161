/*
 * Adds an option description to a device controller in the object store by carrying out the
 * instructions that the instruction generator produces for it. Each Execute overload sets the
 * option, controller and behavior, then DoExecute generates instructions, raises cancelable update
 * events, and either hands off a manual update or calls TryExecute. TryExecute removes every
 * option listed for removal first, remembering each removed option's list index, and then adds
 * each option at that index. Each add brings its file deletions, external files, file
 * manipulations and file updates. Temporary working directories and history backups are cleaned up
 * in finally blocks.
 */
using Syritia.Archive;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.AtomsServices.Interfaces.ProjectMonitoring;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles;
using BelneVel.AtomsServices.OptionHandling.ControllerOptionPackageEventsImplementation;
using BelneVel.AtomsServices.OptionHandling.Enums;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;
using BelneVel.AtomsServices.OptionHandling.FileUpdate;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

#region Additional usings

using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Contracts.DeviceInfo;

#endregion

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Provides a command to add an option to a target object by using the added ILogger interface. 
    /// </summary>
    public class AddOptionCommand : CommandBase, IAddOptionCommand
    {
        /// <summary>
        /// Default constructor.
        /// </summary>        
        /// <param name="objectStore">The object store from which this command is executed.</param>
        public AddOptionCommand([NotNull] IObjectStore objectStore)
            : this(objectStore, objectStore.GetService<IOptionHandlingOperationContext>() ?? new OptionHandlingOperationContext(objectStore))
        {
            // nothing to do
        }

        /// <summary>
        /// Constructor overload.
        /// </summary>
        /// <param name="objectStore">The object store.</param>
        /// <param name="optionHandlingOperationContext">The option handling operation context.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="objectStore"/> is <see langword="null"/>.</exception>
        public AddOptionCommand(IObjectStore objectStore, IOptionHandlingOperationContext optionHandlingOperationContext)
            : base(objectStore)
        {
            if (objectStore == null) 
            {
                throw new ArgumentNullException("objectStore");            
            }

            // Successful stays false until DoExecute reaches its end. DoExecute also resets it at
            // its start, so a repeated run never reports a stale success.
            this.Successful = false;
            // Behavior, monitoring, access rights and logger are copied out of the context into
            // settable properties. A caller may replace them afterwards, and DoExecute and the
            // longer Execute overloads read the replaced values, while the context keeps the
            // originals.
            this.CommandBehavior = optionHandlingOperationContext.AddOptionCommandBehavior;
            this.ProjectMonitoring = optionHandlingOperationContext.ProjectMonitoring;
            this.AccessRightsManager = optionHandlingOperationContext.AccessRightsManager;
            // Both context fields start on the same instance. Only the execution one is ever
            // swapped, so the instruction generator, history managers, delete service and
            // duplicator are always read from the default context.
            this.defaultOptionHandlingOperationContext = optionHandlingOperationContext;
            this.executionOptionHandlingOperationContext = this.defaultOptionHandlingOperationContext;
            this.Logger = optionHandlingOperationContext.Logger;
            // The package event handler is the shared Instance of
            // ControllerOptionPackageEventsHandler, not one created for this command, so the
            // adding and added events raised below go through that shared handler.
            this.controllerOptionPackageEventsHandler = ControllerOptionPackageEventsHandler.Instance;
        }
        
        /// <summary>
        /// Context supplied at construction and never replaced. It is the source of the instruction
        /// generator, installation data generator, delete service, duplicator and both history
        /// managers.
        /// </summary>
        private readonly IOptionHandlingOperationContext defaultOptionHandlingOperationContext;
        /// <summary>
        /// Context for the current run. Each Execute overload either resets it to the default or
        /// rebuilds it with caller-supplied services. DefaultFileProvider, OptionFileUpdateService
        /// and OptionFileManipulationService are read from here, and RemoveOption passes it on to
        /// RemoveExistingOption.
        /// </summary>
        private IOptionHandlingOperationContext executionOptionHandlingOperationContext;
        private readonly BelneVel.AtomsServices.Interfaces.OptionHandling.IControllerOptionPackageEventsHandler controllerOptionPackageEventsHandler;

        #region ICommand implementation

        /// <summary>
        /// Returns the command name.
        /// </summary>                        
        public override string CommandName
        {
            // The same string is returned for every instance, whatever option is being added.
            get { return "BelneVel.AddOptionCommand"; }
        }

        #endregion ICommand implementation

        #region IAddOptionCommand Implementation

        /// <summary>
        /// Gets or sets the device controller.
        /// </summary>        
        public IDeviceController DeviceController { get; set; }

        /// <summary>
        /// Gets or sets the project monitoring.
        /// </summary>
        public IProjectMonitoring ProjectMonitoring { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the option to add.
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets the maximum version (inclusive) of the option to add.
        /// </summary>
        /// <value>
        /// The maximum version.
        /// </value>
        public Version MaxVersion { get; set; }

        /// <summary>
        /// Gets or sets the minimum version (inclusive) of the option to add.
        /// </summary>
        /// <value>
        /// The minimum version.
        /// </value>
        public Version MinVersion { get; set; }

        /// <summary>
        /// Gets or sets the option that should be added to the controller.
        /// </summary>
        /// <value>
        /// The option.
        /// </value>
        public IOptionDescription Option { get; set; }

        /// <summary>
        /// Gets or sets the command behavior.
        /// </summary>
        /// <value>
        /// The command behavior.
        /// </value>
        public IAddOptionCommandBehavior CommandBehavior { get; set; }

        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
        public BelneVel.CoreUtil.Logging.ILogger Logger { get; set; }

        /// <summary>
        /// Gets a value indicating whether a new external file was saved or if a file's content was modified.
        /// </summary>
        /// <value>
        ///   <c>true</c> if external files were changed; otherwise, <c>false</c>.
        /// </value>
        public bool ExternalFilesModified { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the operation was successful.
        /// </summary>
        /// <value>
        /// <c>true</c> if the operation was successful; otherwise, <c>false</c>.
        /// </value>
        public bool Successful { get; private set; }

        /// <summary>
        /// Gets or sets the access rights manager.
        /// </summary>
        /// <value>The access rights manager.</value>
        public IAccessRightsManager AccessRightsManager { get; set; }

        /// <summary>
        /// Gets a value indicating whether existing options were removed as part of an option package update.
        /// </summary>
        public bool OptionPackageUpdate { get; private set; }

        #endregion

        /// <summary>
        /// Executes the specified controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        public void Execute(IDeviceController controller, string identifier, Version minVersion, string displayName)
        {
            // Builds a fresh option description in the store from the plain arguments, so any
            // Option set earlier is discarded. This overload fills only the display name,
            // identifier and minimum version.
            this.Option = this.ObjectStore.CreateDomainObject<IOptionDescription>();
            this.Option.DisplayName = displayName;            
            this.Option.Identifier = identifier;
            this.Option.MinVersion = minVersion;            
            this.DeviceController = controller;
            // Resetting the execution context drops any services that an earlier call of a longer
            // overload supplied, so they do not carry over into this run. The parameterless
            // Execute inherited from CommandBase then takes over.
            this.executionOptionHandlingOperationContext = this.defaultOptionHandlingOperationContext;
            this.Execute();
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="optionDescription">The option description.</param>
        /// <param name="commandBehavior">The command behavior.</param>
        public void Execute(IDeviceController controller, IOptionDescription optionDescription, IAddOptionCommandBehavior commandBehavior)
        {
            this.Option = optionDescription;
            // The behavior passed here replaces the one from the context. DoExecute and TryExecute
            // consult it for the manual-update decision, the install refusal and all error
            // reports.
            this.CommandBehavior = commandBehavior;
            this.DeviceController = controller;
            this.executionOptionHandlingOperationContext = this.defaultOptionHandlingOperationContext;
            this.Execute();
        }

        /// <summary>
        /// Executes the specified controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="optionDescription">The option description.</param>
        /// <param name="optionFileManipulationService">The option file manipulation service.</param>
        /// <param name="optionFileUpdateService">The option file update service.</param>
        /// <param name="commandBehavior">The command behavior.</param>
        public void Execute(IDeviceController controller, IOptionDescription optionDescription, IOptionFileManipulationService optionFileManipulationService, IOptionFileUpdateService optionFileUpdateService, IAddOptionCommandBehavior commandBehavior)
        {
            this.Option = optionDescription;
            this.CommandBehavior = commandBehavior;
            this.DeviceController = controller;
            // Builds a one-run context that swaps in the given file update service, file
            // manipulation service and behavior, and takes every other service from the default
            // context. ProjectMonitoring and AccessRightsManager come from the current property
            // values.
            this.executionOptionHandlingOperationContext = new OptionHandlingOperationContext(this.ProjectMonitoring, this.defaultOptionHandlingOperationContext.DefaultFileProvider, this.AccessRightsManager, optionFileUpdateService, this.defaultOptionHandlingOperationContext.OptionFileDeleteService, this.defaultOptionHandlingOperationContext.OptionInstructionGenerator, optionFileManipulationService, this.defaultOptionHandlingOperationContext.OptionDescriptionDuplicator, this.defaultOptionHandlingOperationContext.FileHistoryManager, this.defaultOptionHandlingOperationContext.FileManipulationHistoryManager, this.defaultOptionHandlingOperationContext.OptionInstallationDataGenerator, CommandBehavior, this.defaultOptionHandlingOperationContext.Logger, this.defaultOptionHandlingOperationContext.MovedOptionExternalFilesInR1Handler, this.defaultOptionHandlingOperationContext.OptionExternalFileToRemoveFilter, this.defaultOptionHandlingOperationContext.ExternalFilesUtilitiesWrapper);
            this.Execute();
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="optionDescription">The option description.</param>
        /// <param name="optionFileManipulationService">The option file manipulation service.</param>
        /// <param name="optionFileUpdateService">The option file update service.</param>
        /// <param name="commandBehavior">The command behavior.</param>
        /// <param name="defaultFileProvider">The default file provider.</param>
        public void Execute(IDeviceController controller, IOptionDescription optionDescription, IOptionFileManipulationService optionFileManipulationService, IOptionFileUpdateService optionFileUpdateService, IAddOptionCommandBehavior commandBehavior, IDefaultFileProvider defaultFileProvider, IAccessRightsManager accessRightsManager)
        {
            this.Option = optionDescription;
            this.CommandBehavior = commandBehavior;
            this.DeviceController = controller;
            // The access rights manager is stored on the property first, because the new context
            // below reads the property. The given default file provider replaces the one from the
            // default context.
            this.AccessRightsManager = accessRightsManager;
            this.executionOptionHandlingOperationContext = new OptionHandlingOperationContext(this.ProjectMonitoring, defaultFileProvider, this.AccessRightsManager, optionFileUpdateService, this.defaultOptionHandlingOperationContext.OptionFileDeleteService, this.defaultOptionHandlingOperationContext.OptionInstructionGenerator, optionFileManipulationService, this.defaultOptionHandlingOperationContext.OptionDescriptionDuplicator, this.defaultOptionHandlingOperationContext.FileHistoryManager, this.defaultOptionHandlingOperationContext.FileManipulationHistoryManager, this.defaultOptionHandlingOperationContext.OptionInstallationDataGenerator, CommandBehavior, this.defaultOptionHandlingOperationContext.Logger, this.defaultOptionHandlingOperationContext.MovedOptionExternalFilesInR1Handler, this.defaultOptionHandlingOperationContext.OptionExternalFileToRemoveFilter, this.defaultOptionHandlingOperationContext.ExternalFilesUtilitiesWrapper);
            this.Execute();
        }

        /// <summary>
        /// Method containing the actual logic of the command.
        /// </summary>
        protected override void DoExecute()
        {
            // Reset before any check, so an exception or an early failure leaves Successful false.
            // The only exception is the empty-instruction case below.
            this.Successful = false;

            if (this.DeviceController == null)
            {
                throw new InvalidOperationException("Set the DeviceController property first.");
            }

            // Copies the controller's option list before anything changes. RaiseOptionsUpdated
            // later uses this copy to pair each updated option with the description installed
            // before this run.
            var allDeviceControllerOptions = new List<IOptionDescription>(this.DeviceController.Options);

            // Throws InvalidOperationException when neither Option nor the Identifier property
            // yields an identifier; see GetIdentifier.
            var optionToAddIdentifier = this.GetIdentifier();

            // Without a preset Option, a new description is created from the derived identifier
            // and the MinVersion property.
            var optionToAdd = this.Option ?? OptionCommandHelper.CreateOptionDescription(this.ObjectStore, optionToAddIdentifier, this.GetMinVersion());
            
            // Firmware version and controller type are read up front. They are only used by
            // CommandBehavior.CanInstallOption in TryExecute.
            var firmwareVersion = DeviceController.GetFirmwareVersion();
            var controllerType = DeviceController.GetControllerType();
            
            // A supplied Option without an identifier receives the one GetIdentifier derived, such
            // as its upper-cased display name. A description created just above is left alone.
            if (String.IsNullOrEmpty(optionToAdd.Identifier) && this.Option != null)
            {
                optionToAdd.Identifier = optionToAddIdentifier;
            }
            
            // Instructions are materialized once, because they are enumerated again for logging,
            // the cancel check, the installation data and RaiseOptionsUpdated.
            var resultInstructions = this.GetOptionInstructions(optionToAdd, this.ObjectStore, DeviceController).ToList();

            // An empty instruction list counts as success without touching the controller, and
            // Option keeps its current value.
            if (!resultInstructions.Any())
            {
                // no instructions were created
                this.Successful = true;
                return;
            }

            foreach (var instruction in resultInstructions)
            {
                // Each instruction is logged with its operation type, option and error flag before
                // installation data is built. The log therefore lists the instructions even when a
                // later step fails.
                this.TryLog("Instruction '{0}' for Option '{1} V{2}', has errors = {3}", instruction.InstructionOperationType, instruction.OptionIdentifier, instruction.Option.MinVersion, instruction.HasErrors);
            }

            // prepare for update, no actual execution yet
            OptionInstallationDataContainer optionInstallationDataContainer = this.defaultOptionHandlingOperationContext.OptionInstallationDataGenerator.GetOptionInstallationData(resultInstructions, this.DeviceController, this.ObjectStore);

            // do not execute the update of the options if there was an error earlier.
            if (!resultInstructions.Any(x => x.HasErrors) && this.AreOptionsUpdateCanceled(resultInstructions))
            {
                // The batch OptionsUpdating event is raised only when no instruction has errors.
                // If a handler cancels, the run ends with OperationCanceledException and
                // Successful stays false.
                this.TryLog("# Update events canceled installation of option '{0} V{1}'", optionToAdd.Identifier, optionToAdd.MinVersion);
                throw new OperationCanceledException("Update canceled by option.");
            }

            // the 'DoNotUpdate' scenario
            if (this.CommandBehavior.UpdateOptionAsManualOption(optionToAdd, optionInstallationDataContainer.DataToAdd))
            {
                // The behavior chose to handle this option as a manual option. Single requires
                // DataToAdd to hold exactly one entry and throws otherwise. The removal and add
                // steps of TryExecute are skipped in this branch.
                OptionCommandHelper.ExecuteManualOptionUpdate(optionInstallationDataContainer.DataToAdd.Single().ExistingUpdateOption);
            }
            else
            {
                // A false result from TryExecute ends the run with Successful false and without
                // the OptionsUpdated event. Refusals by the behavior arrive as
                // OperationCanceledException instead.
                if (!this.TryExecute(optionInstallationDataContainer, controllerType, firmwareVersion, optionToAdd))
                {
                    return;
                }
            }

            // Option is re-read from the controller by exact, case-sensitive identifier match.
            // After the run it points at the controller's own description, not at the caller's.
            // Successful is true only when such a description exists.
            this.Option = this.DeviceController.Options.FirstOrDefault(o => o.Identifier == optionToAddIdentifier);
            // Raised after Option is reassigned but before Successful is set, so handlers see the
            // final Option while Successful is still false.
            this.RaiseOptionsUpdated(resultInstructions, allDeviceControllerOptions);

            this.Successful = this.Option != null;
        }

        private bool TryExecute(OptionInstallationDataContainer optionInstallationDataContainer, ControllerType controllerType, Version firmwareVersion, IOptionDescription optionToAdd)
        {   
            // The behavior gets a last say, based on the data to add, the controller type and the
            // firmware version. A refusal throws OperationCanceledException before anything is
            // removed.
            if (!this.CommandBehavior.CanInstallOption(optionInstallationDataContainer.DataToAdd, controllerType, firmwareVersion))
            {
                this.TryLog("# CommandBehavior refused installation of option '{0} V{1}'", optionToAdd.Identifier, optionToAdd.MinVersion);
                throw new OperationCanceledException("Update canceled by user.");
            }

            // Maps each removed controller option to the list index it had, so TryAddOption can
            // put the updated option back at the same position.
            var removedControllerOptions = new Dictionary<IOptionDescription, int>();
            // Collects file update preparations made during removal. The add phase looks them up
            // by option identifier to finalize them.
            var fileUpdateDataCache = new FileUpdateDataCache();
            
            // Removal runs completely before any add, so an option being updated is off the
            // controller before its new version goes in. The first failure in either loop returns
            // false at once, and earlier removals and adds stay in place.
            try
            {
                // remove first
                foreach (var optionInstallationData in optionInstallationDataContainer.DataToRemove)
                {
                    // at least one project modification has to be executed
                    this.OptionPackageUpdate = true;

                    // OptionPackageUpdate is already true before the first removal, so
                    // RemoveExistingOption is told this is a package update for every removal in
                    // the run.
                    if (!this.TryRemoveOption(optionInstallationData, removedControllerOptions, fileUpdateDataCache))
                    {
                        this.TryLog("# Removing option '{0} V{1}' failed", optionInstallationData.OptionIdentifier, optionInstallationData.Option.MinVersion);
                        return false;
                    }
                }

                // add after that
                foreach (var optionInstallationData in optionInstallationDataContainer.DataToAdd)
                {
                    // The adding event fires before each attempt and the added event only after a
                    // success. A failed add leaves handlers with an adding event and no matching
                    // added event.
                    this.FireControllerOptionPackageAddingEvent(optionInstallationData);
                    if (!this.TryAddOption(optionInstallationData, removedControllerOptions, fileUpdateDataCache, this.defaultOptionHandlingOperationContext.FileHistoryManager))
                    {
                        this.TryLog("# Adding option '{0} V{1}' failed", optionInstallationData.OptionIdentifier, optionInstallationData.Option.MinVersion);
                        return false;
                    }

                    this.FireControllerOptionPackageAddedEvent(optionInstallationData);
                }
            }
            finally
            {
                // Whatever the outcome, including exceptions, the working directory of each cached
                // file update preparation is deleted together with its contents.
                foreach (FileUpdatePreparationResult fileUpdatePreparationResult in fileUpdateDataCache.FileUpdatePreparationResults)
                {
                    DirectoryExtended.DeleteFailSafe(fileUpdatePreparationResult.WorkingRootDirectory, true);
                }
            }

            return true;
        }

        /// <summary>
        /// Both branches raise the AddingOption event and log its text. They differ only in the
        /// flag passed to ControllerOptionPackageEventsArgs: true for an Update instruction, false
        /// for any other operation type.
        /// </summary>
        private void FireControllerOptionPackageAddingEvent(OptionInstallationData optionInstallationData)
        {
            if (optionInstallationData.InstructionOperationType == InstructionOperationType.Update)
            {
                var installingOptionPackageEvent = new ControllerOptionPackageEventsArgs(ControllerOptionPackageEventTypes.AddingOption, optionInstallationData, this.DeviceController, true);
                this.controllerOptionPackageEventsHandler.RaiseControllerOptionPackageEvents(this, installingOptionPackageEvent);
                installingOptionPackageEvent.GetTextAndLog(ControllerOptionPackageEventTypes.AddingOption);

            }
            else
            {
                var installingOptionPackageEvent = new ControllerOptionPackageEventsArgs(ControllerOptionPackageEventTypes.AddingOption, optionInstallationData, this.DeviceController, false);
                this.controllerOptionPackageEventsHandler.RaiseControllerOptionPackageEvents(this, installingOptionPackageEvent);
                installingOptionPackageEvent.GetTextAndLog(ControllerOptionPackageEventTypes.AddingOption);
            }            
        }

        /// <summary>
        /// Same pattern as the adding event, with OptionAdded: the flag is true only for Update
        /// instructions.
        /// </summary>
        private void FireControllerOptionPackageAddedEvent(OptionInstallationData optionInstallationData)
        {
            if (optionInstallationData.InstructionOperationType == InstructionOperationType.Update)
            {
                var addedOptionPackageEvent = new ControllerOptionPackageEventsArgs(ControllerOptionPackageEventTypes.OptionAdded, optionInstallationData, this.DeviceController, true);
                this.controllerOptionPackageEventsHandler.RaiseControllerOptionPackageEvents(this, addedOptionPackageEvent);
                addedOptionPackageEvent.GetTextAndLog(ControllerOptionPackageEventTypes.OptionAdded);
            }
            else
            {
                var addedOptionPackageEvent = new ControllerOptionPackageEventsArgs(ControllerOptionPackageEventTypes.OptionAdded, optionInstallationData, this.DeviceController, false);
                this.controllerOptionPackageEventsHandler.RaiseControllerOptionPackageEvents(this, addedOptionPackageEvent);
                addedOptionPackageEvent.GetTextAndLog(ControllerOptionPackageEventTypes.OptionAdded);
            }
        }                            
        
        /// <summary>
        /// Copies the option's external files into the controller's archive as one batched archive
        /// update. An empty collection returns before BeginUpdate, so no batch is opened without
        /// files.
        /// </summary>
        private static void AddExternalFiles(ICollection<ExternalModifiedFile> modifiedFilesToAdd, IObjectStore objectStore, IOptionDescription optionOnController, IDeviceController deviceController, ILogger logger, IFileHistoryManager fileHistoryManager)
        {
            if (!modifiedFilesToAdd.Any())
            {
                return;
            }

            IArchiveFolder controllerOptionsFolder = OptionFileAndFolderOperations.GetObjectRootFolder(deviceController);

            // begin update of controller options for adding a lot of files, individual archive updates are not needed
            controllerOptionsFolder.Archive.BeginUpdate();

            try
            {
                // The archive folder of the first entry is passed as the destination for the whole
                // batch.
                IArchiveFolder destinationFolder = modifiedFilesToAdd.First().ArchiveFolder;

                // One change history entry, marked Add, stamped with local time and naming the
                // option's identifier and minimum version, is passed along for every file copied
                // in this call.
                ChangeHistoryEntry changeHistoryEntry = new ChangeHistoryEntry
                {
                    Name = optionOnController.Identifier,
                    Version = optionOnController.MinVersion,
                    ChangeType = ChangeType.Add,
                    Timestamp = DateTime.Now
                };

                OptionFileAndFolderOperations.CopyExternalFiles(objectStore, optionOnController, destinationFolder, modifiedFilesToAdd, controllerOptionsFolder, deviceController, changeHistoryEntry, fileHistoryManager, logger);
                OptionFileAndFolderOperations.CreateEmptyFolders(destinationFolder.Folders, controllerOptionsFolder, logger);
                // After the files and empty folders exist, the destination folder is copied into
                // the root folder of the option on the controller.
                destinationFolder.Copy(OptionFileAndFolderOperations.GetObjectRootFolder(optionOnController), true);
            }
            finally
            {
                // EndUpdate runs in finally, so a failing copy still closes the batch opened by
                // BeginUpdate.
                controllerOptionsFolder.Archive.EndUpdate();
            }
        }

        /// <summary>
        /// Reports whether any file in the option's custom archive, under its external files root
        /// path, already exists in the controller's external files repository. An option without a
        /// domain root or without a custom file archive yields false, and the loop returns at the
        /// first match.
        /// </summary>
        private static bool CheckIfFilesWillBeOverwritten(IObjectStore objectStore, IOptionDescription optionDescription, IDeviceController deviceController)
        {            
            IDomainRoot optionRoot = optionDescription.Root();

            if (optionRoot == null)
            {
                return false;
            }

            if (optionRoot.CustomFileArchive == null)
            {
                return false;
            }

            IEnumerable<string> optionExternalFilePaths = ExternalFilesUtilities.FlatFileList(optionRoot.CustomFileArchive.GetFolder(ExternalFilesUtilities.GetRootPath(optionDescription)));
            IArchiveFolder externalFilesRepository = ExternalFilesUtilities.GetExternalFilesRepository(objectStore, deviceController);         

            foreach (string externalFilePath in optionExternalFilePaths)
            {
                if(ExternalFilesUtilities.CheckIfFileAlreadyExists(externalFilePath, externalFilesRepository))
                { 
                    return true;
                }                
            }

            return false;
        }
        
        /// <summary>
        /// Registers the option's required features in the controller's SupportedFeatures. When
        /// RequiredOptions is empty, the option itself is treated as the single requirement.
        /// </summary>
        private static void AddRequiredOptions(IOptionDescription option, IDeviceController deviceController)
        {
            foreach (IOptionDescription requiredOption in option.RequiredOptions.Count > 0 ? (IEnumerable<IOptionDescription>)option.RequiredOptions : new[] { option })
            {
                //search feature
                IOptionDescription feature = null;
                // Looks for an existing feature with the same identifier, ignoring case. Features
                // with an empty identifier never match.
                foreach (IOptionDescription currentController in deviceController.SupportedFeatures)
                {
                    if (!string.IsNullOrEmpty(currentController.Identifier) && currentController.Identifier.Equals(requiredOption.Identifier, StringComparison.OrdinalIgnoreCase))
                    {
                        feature = currentController;
                        break;
                    }
                }

                //feature not found
                if (feature == null)
                {
                    // A missing feature is added. If the added one has MaxNrOfUssages 0, it takes
                    // the requirement's NrOfUssages as its maximum; a requirement of 2 usages
                    // gives a maximum of 2.
                    feature = deviceController.SupportedFeatures.Add(requiredOption);
                    if (feature.MaxNrOfUssages == 0)
                    {
                        feature.MaxNrOfUssages = requiredOption.NrOfUssages;
                    }
                }

                //feature found
                else
                {                    
                    // For an existing feature the usage counts add up: a feature at 3 usages plus
                    // a requirement of 2 gives 5. No comparison with MaxNrOfUssages happens here.
                    feature.NrOfUssages = feature.NrOfUssages + requiredOption.NrOfUssages;
                }
            }
        }
        
        /// <summary>
        /// Returns -1 when either argument is null, otherwise whatever TryGetValue writes into
        /// index for this description.
        /// </summary>
        private static int GetIndexToAdd(IDictionary<IOptionDescription, int> removedControllerOptions, IOptionDescription optionDescription)
        {
            int index = -1;

            if (optionDescription != null && removedControllerOptions != null)
            {
                removedControllerOptions.TryGetValue(optionDescription, out index);
            }

            return index;
        }
        
        /// <summary>
        /// Puts the option description on the controller and fixes up the stored entry. The
        /// description returned is the one in the controller's list, and later steps work on it.
        /// </summary>
        private static IOptionDescription AddOptionDescriptionToController(IOptionDescription optionDescription, IDeviceController deviceController, int newOptionDescriptionIndex, bool isInstalledIntegrated)
        {
            var optionIdentifier = optionDescription.Identifier;

            var options = deviceController.Options;      
            
            IOptionDescription newOptionDescription;

            // Inserts only when the index points at an existing slot, and appends otherwise. With
            // 4 options, index 2 inserts before the third one, while index 4 or -1 appends at the
            // end.
            if (newOptionDescriptionIndex >= 0 && options.Count - 1 >= newOptionDescriptionIndex)
            {
                newOptionDescription = options.Insert(newOptionDescriptionIndex, optionDescription);
            }
            else
            {
                newOptionDescription = options.Add(optionDescription);
            }

            // A missing display name falls back to the identifier.
            if (String.IsNullOrEmpty(newOptionDescription.DisplayName))
            {
                newOptionDescription.DisplayName = optionIdentifier;
            }

            // The identifier is written back only when it differs ignoring case, so a difference
            // in case alone is kept as returned.
            if (!optionIdentifier.Equals(newOptionDescription.Identifier, StringComparison.OrdinalIgnoreCase))
            {
                newOptionDescription.Identifier = optionIdentifier;
            }
            
            // Stores the source description's minimum version as the LastOfflineVersion property
            // of the new controller option, along with whether it was installed integrated.
            newOptionDescription.SetProperty("LastOfflineVersion", optionDescription.MinVersion);
            OptionPropertiesRoot.SetOptionInstallIntegrated(newOptionDescription, isInstalledIntegrated);

            return newOptionDescription;
        }

        /// <summary>
        /// Creates a uniquely named directory under the system temp path and returns its path. A
        /// plain file with the same name is deleted first, because Directory.CreateDirectory fails
        /// when a file occupies the path. The callers delete the directory in their finally blocks.
        /// </summary>
        private static string CreateWorkingDirectory()
        {
            string temporaryFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            if (File.Exists(temporaryFolder))
            {
                File.Delete(temporaryFolder);
            }

            DirectoryInfo folderInfo = Directory.CreateDirectory(temporaryFolder);
            folderInfo.Attributes = FileAttributes.Normal;
            return temporaryFolder;
        }
        
        /// <summary>
        /// Installs one option at the given index. It adds the description, then applies
        /// default-provider files, external files, file deletions, file manipulations, dependent
        /// manipulations and file update finalization, in that order. Each failing step rolls the
        /// option back and returns false, and exceptions are logged and rethrown.
        /// </summary>
        private bool TryAddOption([JetBrains.Annotations.NotNull] OptionInstallationData optionInstallationData, int newOptionDescriptionIndex, FileUpdateDataCache fileUpdateDataCache, IFileHistoryManager fileHistoryManager)
        {
            if (optionInstallationData == null)
            {
                throw new ArgumentNullException("optionInstallationData");
            }

            TryLog("Adding option '{0} (V{1})'", optionInstallationData.OptionIdentifier, optionInstallationData.OptionVersion);

            // Checked before the option or any file is added, so the result reflects files already
            // in the repository.
            bool externalFilesHaveBeenModified = CheckIfFilesWillBeOverwritten(this.ObjectStore, optionInstallationData.Option, this.DeviceController);
            // Counts as modified only for a fresh add. With ExistingUpdateOption null and an
            // overlapping file this is true; for an update it starts false, whatever the check
            // found.
            bool filesHaveBeenModified = optionInstallationData.ExistingUpdateOption == null & externalFilesHaveBeenModified;

            try
            {
                // The description is added first, so AddExternalFiles and the file manipulations
                // below work against the controller's copy.
                IOptionDescription newOptionDescription = AddOptionDescriptionToController(optionInstallationData.Option, this.DeviceController, newOptionDescriptionIndex, optionInstallationData.IsInstallIntegrated);

                // File updates can be executed independent of the file being present on device controller
                IEnumerable<string> filesToUpdate = optionInstallationData.AddProjectModifiedFiles
                                                                .OfType<DefaultProviderFileModifiedFile>()
                                                                .Where(OptionCommandHelper.IsProjectExecutionTarget)
                                                                .Select(modifiedFile => modifiedFile.Path)
                                                                .ToList();

                // Only files aimed at project execution are copied, through the execution
                // context's DefaultFileProvider, and copying any marks files as modified.
                if (filesToUpdate.Any())
                {
                    OptionFileAndFolderOperations.AddFilesFromDefaultProvider(this.ObjectStore, this.DeviceController, this.executionOptionHandlingOperationContext.DefaultFileProvider, this.Logger, filesToUpdate.ToList());
                    filesHaveBeenModified = true;
                }

                // file manipulations - add external files
                List<ExternalModifiedFile> externalFilesToAdd = optionInstallationData.AddProjectModifiedFiles
                                                                    .OfType<ExternalModifiedFile>()
                                                                    .Where(OptionCommandHelper.IsProjectExecutionTarget)
                                                                    .ToList();

                // External files aimed at project execution go in as one batch under the new
                // controller option.
                if (externalFilesToAdd.Any())
                {
                    AddExternalFiles(externalFilesToAdd, this.ObjectStore, newOptionDescription, this.DeviceController, Logger, fileHistoryManager);
                    filesHaveBeenModified = true;
                }

                // collect files to delete
                List<string> filesToDelete = optionInstallationData.AddProjectModifiedFiles
                    .OfType<FileDeleteModifiedFile>()
                    .Where(OptionCommandHelper.IsProjectExecutionTarget)
                    .Select(modifiedFile => modifiedFile.Path)
                    .ToList();

                // execute file deletion
                if (filesToDelete.Any() && this.defaultOptionHandlingOperationContext.OptionFileDeleteService != null)
                {
                    // This path is only computed here, not created. It is handed to the delete
                    // context.
                    string workingDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                    FileDeleteContext fileDeleteContext = new FileDeleteContext(this.ObjectStore, this.DeviceController, optionInstallationData.Option, workingDirectory, filesToDelete);
                    IFileDeleteResult fileDeleteResult = OptionCommandHelper.ExecuteFileDelete(this.defaultOptionHandlingOperationContext.OptionFileDeleteService, fileDeleteContext);

                    // A null result counts as success. On errors the behavior is informed first,
                    // and then the just-added option is rolled back with the RemoveExternalFiles
                    // action.
                    if (fileDeleteResult != null && fileDeleteResult.HasErrors)
                    {
                        this.CommandBehavior.FileDeleteErrorsOccurred(fileDeleteContext.OptionDescription, fileDeleteResult.Errors);
                        TryLog("# Deleting files of option '{0} (V{1})' failed, rollback!", optionInstallationData.Option.Identifier, optionInstallationData.Option.Version);
                        this.RollbackOption(optionInstallationData.Option, OptionRollbackActions.RemoveExternalFiles);
                        return false;
                    }
                }

                // file manipulations - preparation
                List<FileManipulation> fileManipulationToExecute = optionInstallationData.AddProjectModifiedFiles
                                                                        .OfType<FileManipulationModifiedFile>()
                                                                        .Where(OptionCommandHelper.IsProjectExecutionTarget)
                                                                        .Select(modifiedFile => modifiedFile.FileManipulation)
                                                                        .ToList();

                if (fileManipulationToExecute.Any())
                {
                    // Manipulations run against the controller's external files that
                    // OptionCommandHelper considers suitable. A failure rolls back with
                    // RestoreDeletedFiles.
                    var availableExternalFilesToManipulate = OptionCommandHelper.GetSuitableExternalFilesForFileManipulations(this.DeviceController);
                    
                    if (!this.ExecuteFileManipulations(fileManipulationToExecute, newOptionDescription, availableExternalFilesToManipulate.ToList(), ref filesHaveBeenModified))
                    {
                        TryLog("# Execute file manipulations and add option '{0} (V{1})' failed, rollback!", optionInstallationData.Option.Identifier, optionInstallationData.Option.Version);
                        this.RollbackOption(optionInstallationData.Option, OptionRollbackActions.RestoreDeletedFiles);
                        return false;
                    }
                }

                // dependent file manipulations
                var dependentFileManipulations = optionInstallationData.AddProjectModifiedFiles
                                                        .OfType<DependentFileManipulationModifiedFile>()
                                                        .Where(OptionCommandHelper.IsProjectExecutionTarget)
                                                        .ToList();

                // Skipped entirely when no dependent manipulation is aimed at project execution. A
                // failure rolls back with ExecuteFileManipulations.
                if (dependentFileManipulations.Any() && !this.ExecuteFileManipulationsOfDependentOptions(dependentFileManipulations, newOptionDescription, ref filesHaveBeenModified))
                {
                    TryLog("# Execute file manipulations of dependent options of option '{0} (V{1})' failed, rollback!", optionInstallationData.OptionIdentifier, optionInstallationData.OptionVersion);
                    this.RollbackOption(optionInstallationData.Option, OptionRollbackActions.ExecuteFileManipulations);
                    return false;
                }

                // file updates - first might show message box so take care of the correct procedure!
                if (optionInstallationData.ExistingUpdateOption != null)
                {
                    // file updates
                    // now, controller is updated and we can execute the actual file updates
                    var fileUpdateDataContext = fileUpdateDataCache.GetDataContext(optionInstallationData.OptionIdentifier);
                   
                    // Only an update can have a prepared context, stored under this identifier by
                    // PrepareFileUpdate during removal. Without a context or without a file update
                    // service, this step is skipped.
                    if (fileUpdateDataContext != null && this.executionOptionHandlingOperationContext.OptionFileUpdateService != null)
                    {
                        if (!this.ExecuteFinalizeFileUpdate(optionInstallationData.Option, fileUpdateDataContext, ref filesHaveBeenModified))
                        {
                            TryLog("# Execute finalize file update for option '{0} (V{1})' failed, rollback!", optionInstallationData.OptionIdentifier, optionInstallationData.OptionVersion);
                            this.RollbackOption(optionInstallationData.Option, OptionRollbackActions.ExecuteFileManipulations);
                            return false;
                        }
                    }
                }

                // Feature bookkeeping and the single-option updated event happen only after every
                // file step has succeeded.
                AddRequiredOptions(newOptionDescription, this.DeviceController);
                this.InvokeOptionUpdatedEvent(optionInstallationData.ExistingUpdateOption);
            }
            catch (Exception exception)
            {
                // Logs the exception type and message before rethrowing. The finally block still
                // runs, so ExternalFilesModified reflects files changed before the failure.
                TryLog("# Exception of type '{0}' occured with message '{1}'", exception.GetType(), exception.Message);
                throw;
            }
            finally
            {
                // The flag is only ever raised here, never lowered, and this happens on success,
                // failure and exception alike.
                if (filesHaveBeenModified)
                {
                    this.ExternalFilesModified = true;
                }
            }

            TryLog("Option '{0} (V{1})' added successfully", optionInstallationData.OptionIdentifier, optionInstallationData.OptionVersion);
            
            return true;
        }

        /// <summary>
        /// Reads the old option's position before removing it, because the index is lost once the
        /// option is off the list. For an old option at index 1 of 3, this returns 1.
        /// </summary>
        private int RemoveOptionToUpdate(IOptionDescription oldOptionDescription, IDeviceController deviceController)
        {
            var oldControllerOptionIndex = deviceController.Options.IndexOf(oldOptionDescription);

            // this will remove the option on controller
            this.RemoveOption(oldOptionDescription, new OptionRollback(false));
            return oldControllerOptionIndex;
        }

        /// <summary>
        /// A rollback goes through the same removal path as an update, but with the given rollback
        /// actions.
        /// </summary>
        private void RollbackOption(IOptionDescription oldOptionDescription, OptionRollbackActions optionRollbackActions)
        {
            this.RemoveOption(oldOptionDescription, new OptionRollback(optionRollbackActions));
        }

        /// <summary>
        /// Removes the option from the controller.
        /// </summary>
        /// <param name="newOptionDescription">an option description from the new options package</param>
        /// <param name="optionRollback">The rollback object.</param>
        private void RemoveOption(IOptionDescription newOptionDescription, OptionRollback optionRollback)
        {         
            // Matches on exact identifier and equal MinVersion; when nothing matches, nothing
            // happens. RemoveOptionToUpdate passes the controller's own description, while
            // rollbacks pass the description from the installation data.
            var optionToRemove =
                this.DeviceController.Options.FirstOrDefault(
                    o =>
                        o.Identifier == newOptionDescription.Identifier &&
                        o.MinVersion == newOptionDescription.MinVersion);
            
            if (optionToRemove == null)
            {
                return;
            }

            // Removal is delegated with the execution context, a delete behavior built by the
            // command behavior for this option, the rollback object and the package update flag
            // from TryExecute.
            OptionCommandHelper.RemoveExistingOption(this.ObjectStore, this.executionOptionHandlingOperationContext, optionToRemove, this.CommandBehavior.CreateDeleteOptionCommandBehavior(optionToRemove, false), optionRollback, this.ProjectMonitoring, this.OptionPackageUpdate);
        }

        /// <summary>
        /// Runs the prepared file update through the execution context's service. Warnings are
        /// reported to the behavior but never stop the install.
        /// </summary>
        private bool ExecuteFinalizeFileUpdate(IOptionDescription option, FileUpdateDataContext fileUpdateDataContext, ref bool externalFilesHaveBeenModified)
        {
            FileUpdateExecutionResult fileUpdateExecutionResult = this.executionOptionHandlingOperationContext.OptionFileUpdateService.Execute(fileUpdateDataContext);

            if (fileUpdateExecutionResult.HasWarnings)
            {
                this.CommandBehavior.FileUpdateWarningsOccurred(option, fileUpdateExecutionResult.Warnings);
            }

            if (fileUpdateExecutionResult.HasErrors)
            {
                // With errors present, Finalize is skipped and the result depends on severity:
                // only a Critical error makes the method return false.
                this.CommandBehavior.FileUpdateErrorsOccurred(option, fileUpdateExecutionResult.Errors, fileUpdateExecutionResult.LogFilePath);

                // severity 'Error' instead of 'CriticalError' means: we should ignore the error and not stop the option installation
                // this occurs if there is a directory that will be deleted
                return !fileUpdateExecutionResult.Errors.Any(x => x.Severity.Equals(MessageSeverity.Critical));
            }

            // Finalize runs only after an error-free execution. Afterwards, any action in the
            // context counts as an external file change.
            this.executionOptionHandlingOperationContext.OptionFileUpdateService.Finalize(fileUpdateExecutionResult, fileUpdateDataContext);

            if (fileUpdateDataContext.FileUpdateActions.Any())
            {
                // a file update action was performed
                externalFilesHaveBeenModified = true;
            }
            
            return true;
        }

        private IEnumerable<OptionInstruction> GetOptionInstructions(IOptionDescription optionToAdd, IObjectStore projectObjectStore, IDeviceController deviceController)
        {                                    
            // Settings for adding to a project: dependency errors are resolved automatically,
            // explicit incompatibilities are verified, and the run is not treated as a backup
            // restore.
            var optionInstructionGeneratorSettings = new OptionInstructionGeneratorSettings
            {
                AutoResolveDependencyErrors = true,
                IsRestoreFromBackupManagerBackup = false,
                VerifyExplicitIncompatibleDependencies = true
            };
            
            // The generator gets a copy of the current controller options plus the repository
            // options from the behavior. The result is materialized, so repeated enumeration does
            // not run generation again.
            var actualControllerDescriptions = this.DeviceController.Options.ToList();
            var repositoryOptions = this.CommandBehavior.RepositoryOptions;
            return this.defaultOptionHandlingOperationContext.OptionInstructionGenerator.GenerateInstructionsForAddToProject(optionToAdd, actualControllerDescriptions, repositoryOptions, projectObjectStore, deviceController, optionInstructionGeneratorSettings).ToList();
        }

        /// <summary>
        /// Raised only for an update and only when ProjectMonitoring is set. The new side is
        /// this.Option, which still holds the description set by Execute, because DoExecute
        /// reassigns it only after all adds.
        /// </summary>
        private void InvokeOptionUpdatedEvent(IOptionDescription oldOptionDescription)
        {
            if (oldOptionDescription != null && this.ProjectMonitoring != null)
            {
                var currentUpdateOption = this.defaultOptionHandlingOperationContext.OptionDescriptionDuplicator.CopyOptionIfLastOfflineVersionIsDifferent(this.ObjectStore, oldOptionDescription);
                var optionUpdateEventArgs = new OptionUpdateEventArgs(currentUpdateOption, this.Option, this.DeviceController);
                this.ProjectMonitoring.RaiseOptionUpdated(this, optionUpdateEventArgs);
            }
        }

        /// <summary>
        /// Prepares file updates for an option being updated while its old version is still on the
        /// controller. Without a file update service there is nothing to prepare, and the result is
        /// true.
        /// </summary>
        private bool PrepareFileUpdate(OptionInstallationData optionInstallationData, FileUpdateDataCache fileUpdateDataCache, List<FileUpdateAction> fileUpdateActions)
        {
            if (this.executionOptionHandlingOperationContext.OptionFileUpdateService == null)
            {
                return true;
            }
            
            // The work goes into a uniquely named temp directory, with Destination and Source
            // subfolders for the target and origin files. Anything already at that path is cleared
            // first by DeleteIfExisting.
            string tmpDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            FileExtended.DeleteIfExisting(tmpDirectory);
            DirectoryInfo folderInfo = Directory.CreateDirectory(tmpDirectory);
            folderInfo.Attributes = FileAttributes.Normal;

            var destinationResolver = new ProjectTargetFileResolver(Path.Combine(tmpDirectory, "Destination"));
            var originResolver = new ProjectTargetFileResolver(Path.Combine(tmpDirectory, "Source"));
            var fileUpdateDataContext = new FileUpdateDataContext(optionInstallationData.Option, fileUpdateActions, this.DeviceController, this.ObjectStore, tmpDirectory, destinationResolver, originResolver);
            var preparationResult = this.executionOptionHandlingOperationContext.OptionFileUpdateService.Prepare(fileUpdateDataContext);

            // Errors are reported with an empty log file path, and, as in finalize, only Critical
            // errors return false. With any errors, the preparation result is not added to the
            // cache.
            if (preparationResult.HasErrors)
            {
                this.CommandBehavior.FileUpdateErrorsOccurred(optionInstallationData.Option, preparationResult.Errors, string.Empty);

                // severity 'Error' instead of 'CriticalError' means: we should ignore the error and not stop the option installation
                // this occurs if there is a directory that will be deleted
                return !preparationResult.Errors.Any(x => x.Severity.Equals(MessageSeverity.Critical));
            }
            
            // Cached by identifier, so TryAddOption can finalize it and TryExecute can delete its
            // working directory at the end.
            fileUpdateDataCache.AddPreparationResult(optionInstallationData.Option.Identifier, preparationResult, fileUpdateDataContext);
            return true;
        }

        /// <summary>
        /// Removes the installed version of an option that is about to be replaced and records its
        /// position. The installed option is found by identifier, ignoring case in the invariant
        /// culture; if none exists, InvalidOperationException is thrown.
        /// </summary>
        private bool TryRemoveOption([JetBrains.Annotations.NotNull] OptionInstallationData optionInstallationData, Dictionary<IOptionDescription, int> removedControllerOptions, FileUpdateDataCache fileUpdateDataCache)
        {
            var newOptionDescription = optionInstallationData.Option;

            var oldOptionDescription = this.DeviceController.Options.FirstOrDefault(existingOptionDescription => existingOptionDescription.Identifier.Equals(newOptionDescription.Identifier, StringComparison.InvariantCultureIgnoreCase));

            this.TryLog("Removing option '{0} (V{1})'", newOptionDescription.Identifier, newOptionDescription.MinVersion);

            if (oldOptionDescription == null)
            {
                throw new InvalidOperationException(StringExtensions.FormatInvariant("Old option description could not be found within device controller options for identifier {0}", newOptionDescription.Identifier));
            }

            // When the installed option has no minimum version, the cancel event, file update
            // preparation and external file check are all skipped, and the option is simply
            // removed.
            if (oldOptionDescription.MinVersion != null)
            {
                // A cancel from an OptionUpdating handler returns false, which TryExecute logs as
                // a failed removal.
                if (this.IsOptionUpdateCanceled(oldOptionDescription, newOptionDescription, this.DeviceController))
                {
                    return false;
                }

                // update project target files for file updates first. Performing them twice on the same instance
                // will lead to inconsistent file update results (the second file update will operate on the
                // BustLogFile of the first one (which is not named BustLogFile anymore)).
                // This will become important when installing multiple option files, before controlling and cross file updates
                // happen in one file update context....
                var fileUpdateActions = optionInstallationData.AddProjectModifiedFiles.OfType<FileUpdateModifiedFile>()
                                                        .Select(modifiedFile => modifiedFile.FileUpdateAction).ToList();

                // Preparation happens only when the instruction carries file update actions and a
                // service exists. A Critical preparation error ends the removal with false before
                // anything is removed.
                if (fileUpdateActions.Any() && this.executionOptionHandlingOperationContext.OptionFileUpdateService != null && !this.PrepareFileUpdate(optionInstallationData, fileUpdateDataCache, fileUpdateActions))
                {
                    return false;
                }

                // External files have changed if one of the options has files or the file updates performed some actions
                if (newOptionDescription.ExternalFiles.Any() || oldOptionDescription.ExternalFiles.Any())
                {
                    // If either the old or the new option carries external files, the run counts
                    // as having changed external files before any file is written.
                    this.ExternalFilesModified = true;
                }
            }

            // Removal happens only after the cancel check and file update preparation have passed.
            int oldControllerOptionIndex = this.RemoveOptionToUpdate(oldOptionDescription, this.DeviceController);

            // store the removed controller option.
            if (removedControllerOptions.Keys.FirstOrDefault(o => o.Identifier == oldOptionDescription.Identifier) == null)
            {
                removedControllerOptions.Add(oldOptionDescription, oldControllerOptionIndex);
            }

            this.TryLog("Option '{0} (V{1})' removed successfully", newOptionDescription.Identifier, newOptionDescription.MinVersion);
            
            return true;
        }

        /// <summary>
        /// Formats messages with the invariant culture and writes them to Logger, or to DebugLogger
        /// under the General category when no logger is set.
        /// </summary>
        private void TryLog(string message, params object[] arguments)
        {
            if (this.Logger == null)
            {
                DebugLogger.WriteInfo("General", message.FormatInvariant(arguments), 0);
            }
            else
            {
                this.Logger.WriteInfo(message.FormatInvariant(arguments));
            }
        }

        /// <summary>
        /// Wraps the actual add with history handling. Histories are backed up to a temp directory
        /// and removed where needed, and they are restored only if an integrated install fails.
        /// Returns false without any work when the installation data has no option.
        /// </summary>
        private bool TryAddOption(OptionInstallationData optionInstallationData, IDictionary<IOptionDescription, int> removedControllerOptions, FileUpdateDataCache fileUpdateDataCache, IFileHistoryManager fileHistoryManager)
        {
            if (optionInstallationData.Option == null)
            {
                return false;
            }

            int newOptionToInsertIndex = -1;
            IOptionDescription newOptionDescription = optionInstallationData.ExistingUpdateOption;

            // Only Update instructions reuse the slot of a removed option, looked up with
            // ExistingUpdateOption as the key. Other operations keep -1 and are appended.
            if (optionInstallationData.InstructionOperationType == InstructionOperationType.Update)
            {
                newOptionToInsertIndex = GetIndexToAdd(removedControllerOptions, newOptionDescription);
            }
            
            bool isInstalltionSuccessful = false;
            HistoryRestoreType historyRestoreType = this.CommandBehavior.HistoryRestoreType;
            // A history restore type other than the default is stored on the controller before the
            // install starts.
            if (historyRestoreType != HistoryRestoreType.DefaultValue)
            {
                DeviceControllerPropertiesRoot.SetRestoreHistory(this.DeviceController, historyRestoreType);
            }

            string tempDir = CreateWorkingDirectory();
            var cacheManager = new HistoryCacheManager(this.defaultOptionHandlingOperationContext.FileHistoryManager, this.defaultOptionHandlingOperationContext.FileManipulationHistoryManager);
            // Histories from both managers are backed up into the temp directory before
            // RemoveHistories changes them.
            HistoryCache cache = cacheManager.BackupHistories(tempDir, this.ObjectStore, this.DeviceController);

            try
            {
                this.RemoveHistories(optionInstallationData);
                isInstalltionSuccessful = this.TryAddOption(optionInstallationData, newOptionToInsertIndex, fileUpdateDataCache, fileHistoryManager);

                if (isInstalltionSuccessful)
                {
                    // Blob files are extracted only after a successful add.
                    this.CommandBehavior.ExtractBlobFiles(optionInstallationData.Option, this.DeviceController, this.ObjectStore);
                }
            }
            finally
            {
                // The restore also runs when an exception escaped, because the success flag is
                // then still false, and only for integrated installs. The temp directory is
                // removed in every case.
                if (!isInstalltionSuccessful && optionInstallationData.IsInstallIntegrated)
                {
                    cacheManager.RestoreHistory(cache, this.ObjectStore, this.DeviceController);
                }

                DirectoryExtended.DeleteFailSafe(tempDir, true);
            }

            return isInstalltionSuccessful;
        }

        /// <summary>
        /// Returns false when there is no ProjectMonitoring. Otherwise it raises OptionUpdating
        /// with the duplicator's copy of the old option and the new one, and returns whatever
        /// Cancel a handler left.
        /// </summary>
        private bool IsOptionUpdateCanceled(IOptionDescription oldOptionDescription, IOptionDescription newOptionDescription, IDeviceController deviceController)
        {
            if (this.ProjectMonitoring == null)
            {
                return false;
            }

            var currentUpdateOption = this.defaultOptionHandlingOperationContext.OptionDescriptionDuplicator.CopyOptionIfLastOfflineVersionIsDifferent(this.ObjectStore, oldOptionDescription);

            var optionUpdateCancelEventArgs = new OptionUpdateCancelEventArgs(currentUpdateOption, newOptionDescription, deviceController);
            this.ProjectMonitoring.RaiseOptionUpdating(this, optionUpdateCancelEventArgs);

            return optionUpdateCancelEventArgs.Cancel;
        }

        /// <summary>
        /// Raises one OptionsUpdating event for all Update instructions together. Without
        /// monitoring or without any Update instruction, no event is raised and the result is
        /// false.
        /// </summary>
        private bool AreOptionsUpdateCanceled(IEnumerable<OptionInstruction> resultInstructions)
        {
            if (this.ProjectMonitoring == null)
            {
                return false;
            }

            var updatedInstructions = resultInstructions.Where(instruction => instruction.InstructionOperationType == InstructionOperationType.Update).ToList();

            if (!updatedInstructions.Any())
            {
                return false;
            }

            var updatingOptions = new List<UpdatingOptionPair>();
            
            foreach (OptionInstruction currentInstruction in updatedInstructions)
            {
                IOptionDescription newOptionDescription = currentInstruction.Option;
                
                // Single expects exactly one controller option with this identifier, ignoring
                // case; zero or several throw InvalidOperationException.
                IOptionDescription oldOptionDescription = this.DeviceController.Options.Single(opt => string.Equals(opt.Identifier, newOptionDescription.Identifier, StringComparison.OrdinalIgnoreCase));

                var currentUpdateOption = this.defaultOptionHandlingOperationContext.OptionDescriptionDuplicator.CopyOptionIfLastOfflineVersionIsDifferent(this.ObjectStore, oldOptionDescription);
                var updatingOptionPair = new UpdatingOptionPair(currentUpdateOption, newOptionDescription);

                updatingOptions.Add(updatingOptionPair);
            }

            var optionUpdateCancelEventArgs = new OptionsUpdatingCancelEventArgs(updatingOptions, this.DeviceController);
            this.ProjectMonitoring.RaiseOptionsUpdating(this, optionUpdateCancelEventArgs);

            return optionUpdateCancelEventArgs.Cancel;
        }

        /// <summary>
        /// Raises OptionsUpdated, pairing each updated option with its description from the
        /// snapshot taken at the start of DoExecute.
        /// </summary>
        private void RaiseOptionsUpdated(IEnumerable<OptionInstruction> resultInstructions, ICollection<IOptionDescription> beforeExecuteDeviceControllerOptionDescriptions)
        {
            if (this.ProjectMonitoring == null)
            {
                return;
            }

            var updatedInstructions = resultInstructions.Where(instruction => instruction.InstructionOperationType == InstructionOperationType.Update).ToList();

            if (!updatedInstructions.Any())
            {
                return;
            }

            var updatedOptions = new List<UpdatedOptionPair>();

            foreach (OptionInstruction currentInstruction in updatedInstructions)
            {
                IOptionDescription currentOptionDescription = currentInstruction.Option;
                // Looked up in the snapshot rather than the live list, because the live list now
                // holds the new version. Single throws if the identifier is absent or repeated in
                // the snapshot.
                IOptionDescription beforeUpdateOptionDescription = beforeExecuteDeviceControllerOptionDescriptions.Single(opt => string.Equals(opt.Identifier, currentOptionDescription.Identifier, StringComparison.OrdinalIgnoreCase));
                
                var beforeUpdateOption = this.defaultOptionHandlingOperationContext.OptionDescriptionDuplicator.CopyOptionIfLastOfflineVersionIsDifferent(this.ObjectStore, beforeUpdateOptionDescription);
                var updatedOptionPair = new UpdatedOptionPair(beforeUpdateOption, currentOptionDescription);

                updatedOptions.Add(updatedOptionPair);
            }

            var optionUpdatedEventArgs = new OptionsUpdatedEventArgs(updatedOptions, this.DeviceController);
            this.ProjectMonitoring.RaiseOptionsUpdated(this, optionUpdatedEventArgs);            
        }

        /// <summary>
        /// A set Option wins over the MinVersion property, even when the Option's own MinVersion is
        /// null.
        /// </summary>
        private Version GetMinVersion()
        {
            var minVersion = this.MinVersion;
            if (this.Option != null)
            {
                minVersion = this.Option.MinVersion;
            }

            return minVersion;
        }

        /// <summary>
        /// Whenever Option is set, its identifier replaces the Identifier property, even when it is
        /// empty.
        /// </summary>
        private string GetIdentifier()
        {
            string identifier = this.Identifier;

            if (this.Option != null)
            {
                identifier = this.Option.Identifier;
            }

            // fallback if no identifier is defined for indivualized options
            if (string.IsNullOrEmpty(identifier) && this.Option != null)
            {
                // Fallback for an Option without identifier: the display name is upper-cased, so
                // "Motor Kit" gives "MOTOR KIT". If the result is still empty,
                // InvalidOperationException follows.
                identifier = this.Option.DisplayName.ToUpper();
            }

            if (string.IsNullOrEmpty(identifier))
            {
                throw new InvalidOperationException("Set the Identifier property first.");
            }

            return identifier;
        }
               
        /// <summary>
        /// Applies file manipulations that other options define, grouped by dependent option and
        /// processed group by group. It stops at the first group that fails.
        /// </summary>
        private bool ExecuteFileManipulationsOfDependentOptions(IEnumerable<DependentFileManipulationModifiedFile> dependentFileManipulations, IOptionDescription optionAddedToController, ref bool externalFilesHaveBeenModified)
        {
            foreach (var dependentFileManipulationsByOption in dependentFileManipulations.GroupBy(dependentFileManipulation => dependentFileManipulation.DependentOption))
            {
                IOptionDescription dependentOption = dependentFileManipulationsByOption.Key;

                var fileManipulations = dependentFileManipulationsByOption.Select(dependentFileManipulation => dependentFileManipulation.FileManipulation);
                // Available files are fetched anew for each group, from the controller and the
                // newly added option.
                var availableFilesToManipulate = OptionCommandHelper.GetAvailableFilesToManipulate(this.DeviceController, optionAddedToController).ToList();
                // The dependent option, not the added one, is passed as the source of these
                // manipulations.
                if (!this.ExecuteFileManipulations(fileManipulations.ToList(), dependentOption, availableFilesToManipulate, ref externalFilesHaveBeenModified))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Prepares and then executes file manipulations in a fresh temp directory in Installation
        /// mode. It returns false only for critical preparation errors; a null preparation result
        /// means nothing is executed, and the result is true.
        /// </summary>
        private bool ExecuteFileManipulations(List<FileManipulation> fileManipulations, IOptionDescription sourceOption, ICollection<IExternalFile> availableExternalFilesToManipulate, ref bool externalFilesHaveBeenModified)
        {
            string tempDir = CreateWorkingDirectory();
            try
            {
                var fileManipulationSettings = FileManipulationSettings.CreateInstance(tempDir, ManipulateMode.Installation);
                var fileManipulationContext = OptionCommandHelper.CreateFileManipulationDataContext(fileManipulations, sourceOption, this.DeviceController, availableExternalFilesToManipulate, this.ObjectStore, fileManipulationSettings, this.Logger);

                // preparation
                var preperationResult = OptionCommandHelper.PrepareFileManipulation(this.executionOptionHandlingOperationContext.OptionFileManipulationService, fileManipulationContext);

                // Errors about missing target files are removed first, so they do not count toward
                // the critical check or appear in the errors passed to the behavior.
                if (preperationResult != null)
                {
                    // target file not found errors won't be treated as critical errors
                    OptionCommandHelper.RemoveFileManipulationErrors(preperationResult, FileManipulationErrorType.TargetFileDoesNotExist);

                    if (preperationResult.HasCriticalErrors)
                    {
                        this.CommandBehavior.FileManipulationErrorsOccurred(sourceOption, preperationResult.Errors, preperationResult.LogFilePath, FileManipulationActionType.Install);
                        return false;
                    }
                }
                    
                // execution
                if (preperationResult != null)
                {
                    // Execution gets a new data context built from the same inputs, not the one
                    // used for preparation.
                    fileManipulationContext = OptionCommandHelper.CreateFileManipulationDataContext(fileManipulations, sourceOption, this.DeviceController, availableExternalFilesToManipulate, this.ObjectStore, fileManipulationSettings, this.Logger);
                    OptionCommandHelper.ExecuteFileManipulation(this.executionOptionHandlingOperationContext.OptionFileManipulationService, preperationResult, fileManipulationContext);

                    // remember external files which were changed
                    if (preperationResult.FileManipulationHistory != null && preperationResult.FileManipulationHistory.Any())
                    {
                        // Change history is written only when preparation recorded manipulation
                        // history, and only then does the run count as having modified external
                        // files.
                        OptionCommandHelper.WriteChangeHistoryInformationForManipulatedFiles(preperationResult, fileManipulationContext);
                        externalFilesHaveBeenModified = true;
                    }
                }

                return true;
            }
            finally
            {
                // Cleanup failures are logged and swallowed, so they cannot replace the method's
                // result or an exception already in flight.
                try
                {
                    if (!string.IsNullOrEmpty(tempDir) && Directory.Exists(tempDir))
                    {
                        Directory.Delete(tempDir, true);
                    }
                }
                catch (Exception exception)
                {
                    DebugLogger.WriteError(exception, "Deletion of temp directory failed");
                }
            }
        }
        /// <summary>
        /// Clears the histories of the files this installation touches. historyLogCleared is true
        /// only for a Reinstall instruction when the behavior's restore type is
        /// DoNotRestoreHistory.
        /// </summary>
        private void RemoveHistories(OptionInstallationData optionInstallationData)
        {
            var optionWasUpdated = optionInstallationData.InstructionOperationType == InstructionOperationType.Reinstall;
            bool historyLogCleared = this.CommandBehavior.HistoryRestoreType == HistoryRestoreType.DoNotRestoreHistory & optionWasUpdated;
            
            foreach (ModifiedFile item in optionInstallationData.AddProjectModifiedFiles)
            {
                var fileManipulationModifiedFile = item as FileManipulationModifiedFile;
                // Because | binds tighter than &&, this reads as "not null and (UseHistory false
                // or historyLogCleared)". A file with UseHistory true keeps its history unless the
                // log is cleared.
                if (fileManipulationModifiedFile != null && !fileManipulationModifiedFile.UseHistory | historyLogCleared)
                {
                    this.RemoveFileManipulationHistory(fileManipulationModifiedFile.FileManipulation, optionInstallationData.OptionIdentifier, optionInstallationData.OptionVersion);
                }

                var externalFileModifiedFile = item as ExternalModifiedFile;
                if (externalFileModifiedFile != null && !externalFileModifiedFile.UseHistory | historyLogCleared)
                {
                    this.RemoveFileHistory(externalFileModifiedFile.OptionExternalFile, optionInstallationData.Option);
                }

                var dependentFileManipulationModifiedFile = item as DependentFileManipulationModifiedFile;
                if (dependentFileManipulationModifiedFile != null && !dependentFileManipulationModifiedFile.UseHistory | historyLogCleared)
                {
                    // Dependent manipulation histories are looked up under the dependent option's
                    // identifier but with the installing option's version.
                    this.RemoveFileManipulationHistory(dependentFileManipulationModifiedFile.FileManipulation, dependentFileManipulationModifiedFile.DependentOption.Identifier, optionInstallationData.OptionVersion);
                }
            }
        }
                
        /// <summary>
        /// Removes the manipulation history for each action of the manipulation, looked up by
        /// controller, option identifier, version and action.
        /// </summary>
        private void RemoveFileManipulationHistory(FileManipulation fileManipulation, string optionIdentifier, Version optionVersion)
        {
            foreach (FileManipulationAction action in fileManipulation.Actions)
            {
                FileManipulationHistory history = this.defaultOptionHandlingOperationContext.FileManipulationHistoryManager.GetFileManipulationHistory(this.DeviceController, optionIdentifier, optionVersion, action);
                this.defaultOptionHandlingOperationContext.FileManipulationHistoryManager.RemoveFileManipulationHistory(this.DeviceController, history);   
            }
        }

        /// <summary>
        /// Removes the Default-type history of one external file for the given option.
        /// </summary>
        private void RemoveFileHistory(IExternalFile externalFile, IOptionDescription option)
        {
            FileHistory externalFileHistory = this.defaultOptionHandlingOperationContext.FileHistoryManager.GetFileHistory(this.DeviceController, this.ObjectStore, externalFile, option, HistoryType.Default);
            this.defaultOptionHandlingOperationContext.FileHistoryManager.RemoveFileHistory(this.DeviceController, this.ObjectStore, externalFileHistory);            
        }
    }
}
