/*
 * Builds and runs the child actions that remove an installed option package from the controller.
 * Initialize stores the session and then takes one of two paths. If the controller is running and
 * a reboot was requested before activation, it only queues a batch-file post action and withdraws
 * any reinit request. Otherwise it sets a reinit request when the controller is running and fills
 * Children with unregister, delete, file-manipulation, registry, user-file, COM, logging and
 * empty-folder steps. Execute does nothing itself, and Compensate only withdraws the reinit
 * request once Initialize has stored a session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.Contracts;
using BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles;
using BelneVel.CoreUtil;
using BelneVel.Contracts.Deployment;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.OptionPackage.Common;
using BelneVel.DeploymentPackage.OptionPackage.ModifiedFiles;
using BelneVel.DeploymentPackage.OptionPackage.Templates;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    /// <summary>
    /// Action for uninstall option.
    /// </summary>
    internal class UninstallOptionAction : InstallAction
    {
        #region fields

        private const bool GlobalAction = true;
        private readonly IKopFileContainer kopFileContainer;
        private readonly ISolutionContainer newSolutionContainer;
        private readonly string krcDirectory;
        private readonly OptionActionDataContext dataContext;
        private readonly IOptionActionOperationContext operationContext;
        private readonly KopFileTargetProvider kopFileTargetProvider;
        /// <summary>
        /// Assigned as the first step of Initialize. It stays null until then, and Compensate
        /// checks for null so it does nothing when Initialize never ran.
        /// </summary>
        private IInstallationSession installationSession;

        /// <summary>
        /// The option name serves as both the manifest action and the display name, with
        /// UninstallOption as the sequence name and order. The single KopFileTargetProvider built
        /// here is shared by the delete, template, user-file, user-tech and COM steps, so they all
        /// resolve target paths the same way.
        /// </summary>
        internal UninstallOptionAction(OptionActionDataContext dataContext, IOptionActionOperationContext operationContext)
            : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = dataContext.KopFileContainer.OptionName, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Option) }),
                   nameof(InstallSequence.UninstallOption), dataContext.KopFileContainer.OptionName, (int)InstallSequence.UninstallOption, GlobalAction)
        {
            this.dataContext = dataContext;
            this.operationContext = operationContext;
            this.kopFileContainer = dataContext.KopFileContainer;
            this.krcDirectory = dataContext.KrcDirectory;
            this.newSolutionContainer = dataContext.NewSolutionContainer;
            this.kopFileTargetProvider = new KopFileTargetProvider(this.kopFileContainer, operationContext.LandaliaCpcChecker, new UserFileTargetProvider());
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets Kop file container.
        /// </summary>
        /// <value>
        /// Kop file container.
        /// </value>
        public IKopFileContainer KopFileContainer
        {
            get
            {
                return kopFileContainer;
            }
        }

        /// <inheritDoc />
        public override bool RollbackChildren
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The yield order sets the order in which AddChildren appends delete actions, one file
        /// type after another, so all SmartHmiPlugin deletes come before KxrFiles deletes. The
        /// iterator is enumerated afresh each time it is used.
        /// </summary>
        private static IEnumerable<KopFileType> DeleteKopFileTypes
        {
            get
            {
                yield return KopFileType.SmartHmiPlugin;
                yield return KopFileType.KxrFiles;
                yield return KopFileType.OFiles;
                yield return KopFileType.KopFile;
                yield return KopFileType.HelpFiles;
                yield return KopFileType.DocumentationFiles;
                yield return KopFileType.LicenseFiles;
            }
        }

        #endregion

        #region public methods

        /// <inheritdoc />
        public override void Compensate()
        {
            if (installationSession == null)
            {
                return;
            }

            // Reverses the reinit request that Initialize may have set through
            // SetReinitRequestIfRequired while the controller was running.
            ReinitHelper.RemoveReinitRequestIfRequired(installationSession, kopFileContainer);
        }

        /// <inheritdoc />
        public override void Execute(IInstallationSession session)
        {
            /* do nothing. This class is only a container for installation actions */
        }

        /// <inheritdoc />
        public override void Initialize(IInstallationSession environment)
        {
            // Must happen before the branches, because AddAppendBatchFilePostAction reads
            // installationSession.PostActions and Compensate needs the session later.
            installationSession = environment;
            WriteInitializing(this);

            // Running controller with a pending reboot: no children are added at all. The
            // uninstall is handed to the batch post action, and the reinit request is removed
            // rather than set.
            if (environment.IsKrcRunning && environment.RebootRequestedBeforeActivation)
            {
                AddAppendBatchFilePostAction();
                ReinitHelper.RemoveReinitRequestIfRequired(environment, kopFileContainer);
                return;
            }

            // Reached only without a pending reboot. A running controller gets a reinit request,
            // and a stopped one gets none, but both go on to build children.
            if (environment.IsKrcRunning)
            {
                ReinitHelper.SetReinitRequestIfRequired(environment, kopFileContainer);
            }

            AddChildren();
        }

        #endregion

        #region private methods

        /// <summary>
        /// Children are appended in this order, and some later steps read earlier children back.
        /// The COM list and the empty-folder cleanup both collect every DeleteAction that the
        /// template and file-type steps added before them.
        /// </summary>
        private void AddChildren()
        {
            // Computed once from the new solution's device controller, then split below into
            // file-manipulation and system-user-file kinds. ToList fixes the result so the
            // provider is queried only once.
            List<ModifiedFile> modifiedFiles = operationContext.CreateKrcOptionModifiedFilesProvider(newSolutionContainer.DeviceController, OptionInstallationLogger)
                                                               .GetModifiedFilesToDelete(dataContext.KopFileContainer, true)
                                                               .ToList();

            // Keyed by the option identifier, although the receiving constructor names the
            // parameter optionName.
            Children.Add(new UnregisterUninstallPreparedRegistryAction(kopFileContainer.Option.Identifier, operationContext.ControllerOptionRegistryAccess));
            // Template file deletes are added before the per-type deletes, so each template's
            // files and its UnregisterTemplateAction come first.
            AddTemplateActions();
            foreach (KopFileType kopFileType in DeleteKopFileTypes)
            {
                AddDeleteActions(kopFileType);
            }

            // Each file-manipulation entry becomes one HardDriveFileManipulationAction.
            IEnumerable<FileManipulationModifiedFile> fileManipulationModifiedFiles = modifiedFiles.OfType<FileManipulationModifiedFile>().ToList();
            AddHardDriveFileManipulationActions(fileManipulationModifiedFiles);
            AddExecuteRegistryAction();

            IEnumerable<SystemUserFileModifiedFile> systemUserFileModifiedFiles = modifiedFiles.OfType<SystemUserFileModifiedFile>()
                                                                                                .ToList();
            AddUserFilesHandlingAction(systemUserFileModifiedFiles);

            // Candidate paths for COM unregistration are the ActionParameter of every system user
            // file plus the ActionParameter of every DeleteAction added so far. A COM install path
            // gets an unregister action only if it appears in this list.
            List<string> comInstallFileNames = systemUserFileModifiedFiles.Select(modifiedFile => modifiedFile.FileElementInfo.Manifest.ActionParameter)
                                                                          .ToList();
            comInstallFileNames.AddRange(Children.OfType<DeleteAction>()
                                                 .Select(action => action.ElementInfo.Manifest.ActionParameter));

            // Must run after the delete actions exist, because it matches against their paths.
            AddUnregisterComFileAction(comInstallFileNames);

            AddUserTechAction();

            Children.Add(new AppendOptionInstallationKrcInfoAction(kopFileContainer.GetMetadata(),
                                                                   kopFileContainer.Option,
                                                                   InstallationAction.Uninstallation,
                                                                   @"C:\KRC\ROBOTER\LOG\KrcInfo.log"));
            // Execute unregisters the option by identifier. Compensate registers it again, which
            // is why the controller type and firmware version are passed here.
            Children.Add(new UnregisterOptionAction(kopFileContainer,
                                                    operationContext.ControllerOptionRegistryAccess,
                                                    operationContext.DependencyHierarchyWalker,
                                                    dataContext.ControllerType,
                                                    dataContext.FirmwareVersion));
            Children.Add(new OptionInstallationFailedLoggingAction(InstallationAction.Uninstallation));
            Children.Add(new OptionInstallationSuccessLoggingAction(InstallationAction.Uninstallation));
            Children.Add(new GeneralManualSetupInfoLoggingAction(kopFileContainer.Option));
            // Added last so it sees every DeleteAction, including the template deletes. Folder
            // removal is rooted at the option package installation path.
            AddDeleteFolderEmptyActions(Children.OfType<DeleteAction>(), kopFileContainer.OptionPackageInstallationPath);
        }

        private void AddUserTechAction()
        {
            List<FileElementInfo> elementInfos = dataContext.KopFileContainer.GetFiles(KopFileType.UserTechFiles)
                                                            .ToList();

            // A package without user-tech files gets no user-tech child. Otherwise one
            // factory-built action covers all of those files.
            if (!elementInfos.Any())
            {
                return;
            }

            UserTechHandlingAction userTechHandlingAction = operationContext.UserTechHandlingActionFactory
                                                                            .Create(dataContext,
                                                                                    operationContext,
                                                                                    InstallationAction.Uninstallation,
                                                                                    kopFileTargetProvider,
                                                                                    elementInfos);
            Children.Add(userTechHandlingAction);
        }

        private void AddUserFilesHandlingAction(IEnumerable<SystemUserFileModifiedFile> systemUserFileModifiedFiles)
        {
            // Always adds exactly one action, even when the list of system user files is empty.
            UserFilesHandlingAction userFilesHandlingAction = operationContext.UserFilesHandlingActionFactory
                                                                              .Create(dataContext,
                                                                                      operationContext,
                                                                                      systemUserFileModifiedFiles,
                                                                                      kopFileTargetProvider,
                                                                                      InstallationAction.Uninstallation,
                                                                                      OptionInstallationLogger);
            Children.Add(userFilesHandlingAction);
        }

        private void AddHardDriveFileManipulationActions(IEnumerable<FileManipulationModifiedFile> fileManipulationModifiedFiles)
        {
            // Without a device controller, the file-manipulation actions are skipped with a
            // warning instead of failing the uninstall. The other children are still added.
            if (newSolutionContainer?.DeviceController == null)
            {
                WriteWarningToAllLogs("[{0}]\tActions for KRC-filemanipulation could not been added because of not specified device controller.", Name);
                return;
            }

            IOptionDescription optionToRemove = kopFileContainer.Option;
            // The order starts at 0 and goes up by one per file. Three manipulation files
            // therefore get sub-orders 0, 1 and 2 in list order.
            var subOrder = 0;
            AddFileManipulationExecutions(optionToRemove, newSolutionContainer, ref subOrder, fileManipulationModifiedFiles);
        }

        private void AddFileManipulationExecutions(IOptionDescription optionToRemove,
                                                   ISolutionContainer solutionContainer,
                                                   ref int subOrder,
                                                   IEnumerable<FileManipulationModifiedFile> fileManipulationModifiedFiles)
        {
            foreach (FileManipulationModifiedFile fileManipulationModifiedFile in fileManipulationModifiedFiles)
            {
                // Each action gets its own compensate backup manager and sees both the new and the
                // current solution containers.
                Children.Add(new HardDriveFileManipulationAction(optionToRemove,
                                                                 solutionContainer,
                                                                 dataContext.CurrentSolutionContainer,
                                                                 operationContext.CreateCompensateBackupManager(OptionInstallationLogger),
                                                                 fileManipulationModifiedFile,
                                                                 InstallationAction.Uninstallation,
                                                                 operationContext.OptionFileManipulationService,
                                                                 operationContext.FileManipulationHistoryManager,
                                                                 krcDirectory,
                                                                 subOrder,
                                                                 operationContext.FileSystemAccess));
                subOrder++;
            }
        }

        private void AddDeleteActions(KopFileType kopFileType)
        {
            List<FileElementInfo> fileElementInfos = kopFileContainer.GetFiles(kopFileType)
                                                                     .ToList();

            foreach (FileElementInfo fileElementInfo in fileElementInfos)
            {
                // The provider resolves the directory from the file type, the element and
                // krcDirectory. A null or empty result makes AddDeleteAction skip the file without
                // any message.
                string targetDirectory = kopFileTargetProvider.GetTargetDirectory(kopFileType, fileElementInfo, krcDirectory);
                AddDeleteAction(targetDirectory, fileElementInfo);
            }
        }

        private void AddTemplateActions()
        {
            IEnumerable<TemplateActionDefinition> templateActionDefinitions = kopFileTargetProvider.GetTemplateActionDefinitions(krcDirectory);

            foreach (TemplateActionDefinition templateActionDefinition in templateActionDefinitions)
            {
                // Each dictionary key is a template file element and its value is the target path
                // that will be deleted.
                foreach (KeyValuePair<FileElementInfo, string> templateFile in templateActionDefinition.TemplateFiles)
                {
                    AddDeleteAction(templateFile.Value, templateFile.Key);
                }

                // Added after all of this template's file deletes, so the definition's files
                // precede its unregistration.
                Children.Add(new UnregisterTemplateAction(templateActionDefinition.Template));
            }
        }

        private void AddDeleteAction([CanBeNull] string targetPath,
                                     FileElementInfo file)
        {
            // This overload filters out a missing target, and only then does the (file, path)
            // overload run.
            if (string.IsNullOrEmpty(targetPath))
            {
                return;
            }

            AddDeleteAction(file, targetPath);
        }

        private void AddDeleteFolderEmptyActions(IEnumerable<DeleteAction> deleteActions, string targetDirectory)
        {
            DeleteEmptyFolderActionCreator.CreateDeleteEmptyFolderActions(deleteActions, targetDirectory, true)
                                          .ToList()
                                          .ForEach(Children.Add);
        }

        private void AddDeleteAction(FileElementInfo file,
                                     string targetDirectory)
        {
            // Changes the FileElementInfo taken from the container in place. The DeleteAction, and
            // later the COM matching and folder cleanup that read its manifest, all see the
            // applied target path.
            file.ApplyTargetPath(targetDirectory);
            var deleteAction = new DeleteAction(file);
            Children.Add(deleteAction);
        }

        private void AddAppendBatchFilePostAction()
        {
            // An action whose Modification is Removed queues no batch post action.
            if (Modification == global::BelneVel.Contracts.Deployment.ModificationType.Removed)
            {
                return;
            }

            var marker = new RegistrySetupOptionMarker();
            var action = new AppendBatchFilePostAction(kopFileContainer.Option.Identifier,
                                                       @"C:\KRC\UTIL\InitialProjectSetup\InitialProjectSetupBatch.koi",
                                                       marker,
                                                       InstallationAction.Uninstallation);
            // Added to the session's PostActions instead of Children, so it runs outside this
            // action's child list.
            installationSession.PostActions.Add(action);
        }

        private void AddExecuteRegistryAction()
        {
            IEnumerable<FileElementInfo> files = kopFileContainer.GetFiles(KopFileType.RegistryUninstallation);

            foreach (FileElementInfo elementInfo in files)
            {
                // Each registry-uninstallation file is run from its source path inside the
                // package, one ExecuteRegistryAction per file.
                Children.Add(new ExecuteRegistryAction(operationContext.ProcessStarter, elementInfo.SourceFilePath));
            }
        }

        private void AddUnregisterComFileAction(ICollection<string> deletedFiles)
        {
            IEnumerable<string> comInstallFilePaths = kopFileTargetProvider.GetAbsoluteComInstallFilePaths(krcDirectory);
            var unregisterComFileActionFactory = new UnregisterComFileActionFactory();

            foreach (string installedComFilePath in comInstallFilePaths)
            {
                // Exact match ignoring case. Duplicates in deletedFiles still give one action per
                // COM path, because the check only asks whether any entry matches.
                if (deletedFiles.Any(file => file.Equals(installedComFilePath, StringComparison.OrdinalIgnoreCase)))
                {
                    UnregisterComFileAction unregisterComFileAction = unregisterComFileActionFactory.CreateAction(operationContext.ProcessStarter,
                                                                                                                  installedComFilePath);
                    Children.Add(unregisterComFileAction);
                }
            }
        }
        #endregion
    }
}
