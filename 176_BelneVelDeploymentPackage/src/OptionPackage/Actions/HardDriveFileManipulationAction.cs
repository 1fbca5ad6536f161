/*
 * Applies one file manipulation definition to files on the controller's drive during an option
 * install or removal, with a backup kept for rollback. Execute resolves the target files,
 * expanding wildcard patterns, and hands them to the compensate backup manager before anything
 * changes. It then runs the option file manipulation service in Install mode for an installation,
 * or in Uninstall and then Additional mode for an uninstallation; any other action throws. Each
 * run picks a solution container, builds a data context, may clear the option's manipulation
 * history, then prepares, reports errors and applies. Compensate leaves restoring to the backup
 * manager.
 */
namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Interfaces.FileManipulation;
    using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
    using BelneVel.AtomsServices.Interfaces.OptionHandling;
    using BelneVel.AtomsServices.OptionHandling;
    using BelneVel.AtomsServices.OptionHandling.Contracts;
    using BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles;
    using BelneVel.AtomsServices.OptionHandling.FileManipulations;
    using BelneVel.CoreUtil.ExceptionHandling;
    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.CoreUtil.IO;
    using BelneVel.DeploymentPackage.Installer;
    using BelneVel.DeploymentPackage.Logging;
    using BelneVel.DeploymentPackage.OptionPackage.FileManipulation;
    using BelneVel.DeploymentPackage.OptionPackage.Actions.BackupSystemForCompensate;

    using ModificationType = BelneVel.Contracts.Deployment.ModificationType;

    #endregion

    [ExcludeFromCodeCoverage]
    internal class HardDriveFileManipulationAction : InstallAction
    {
        #region Constants and Fields

        private const bool GlobalAction = true;

        private readonly ICompensateBackupManager compensateBackupManager;

        private readonly FileManipulationModifiedFile fileManipulationModifiedFile;

        private readonly InstallationAction installationAction;

        private readonly IOptionDescription optionDescription;

        private readonly IOptionFileManipulationService optionFileManipulationService;

        private readonly IFileManipulationHistoryManager fileManipulationHistoryKrcManager;

        private readonly ISolutionContainer newSolutionContainer;

        /// <summary>
        /// Solution of the project currently on the controller; it may be null, and it is used for
        /// removal modes when its project differs from the new one.
        /// </summary>
        private readonly ISolutionContainer currentSolutionContainer;

        private readonly IFileSystemAccess fileSystemAccess;

        /// <summary>
        /// Built from krcDirectory; the same resolver finds backup targets and is handed to the
        /// manipulation context, so backup and manipulation resolve paths with one resolver.
        /// </summary>
        private readonly ITargetFileResolver targetFileResolver;

        /// <summary>
        /// The manipulation's name serves as manifest action and step target; subOrder follows the
        /// numeric ExecuteFileManipulation order in the base call.
        /// </summary>
        internal HardDriveFileManipulationAction(IOptionDescription optionDescription, ISolutionContainer newSolutionContainer, ISolutionContainer currentSolutionContainer, ICompensateBackupManager compensateBackupManager,
            FileManipulationModifiedFile fileManipulationModifiedFile, InstallationAction installationAction, IOptionFileManipulationService optionFileManipulationService,
            IFileManipulationHistoryManager fileManipulationHistoryKrcManager, string krcDirectory, int subOrder, IFileSystemAccess fileSystemAccess)
            : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = fileManipulationModifiedFile.FileManipulation.Name, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.File) }),
                   nameof(InstallSequence.ExecuteFileManipulation), fileManipulationModifiedFile.FileManipulation.Name, (int)InstallSequence.ExecuteFileManipulation, subOrder, GlobalAction)
        {
            this.optionDescription = optionDescription;
            this.newSolutionContainer = newSolutionContainer;
            this.currentSolutionContainer = currentSolutionContainer;
            this.compensateBackupManager = compensateBackupManager;
            this.fileManipulationModifiedFile = fileManipulationModifiedFile;
            this.installationAction = installationAction;
            this.optionFileManipulationService = optionFileManipulationService;
            this.fileManipulationHistoryKrcManager = fileManipulationHistoryKrcManager;
            this.targetFileResolver = new ControllerTargetFileResolver(krcDirectory);
            this.fileSystemAccess = fileSystemAccess;
        }
        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Execute the roll back operation for a transaction step
        /// </summary>
        public override void Compensate()
        {
            this.compensateBackupManager.Compensate();
        }

        /// <summary>
        ///     Execute the transaction step and may return a rollback operation
        /// </summary>
        public override void Execute(IInstallationSession session)
        {
            this.WriteExecuting(this);

            var fileManipulationTargets = this.GetFileManipulationTargets();
            // ToList runs the lazy target search here, so wildcard matches are fixed before the
            // backup and before any file is changed.
            this.compensateBackupManager.SaveForCompensate(session.BackupPath, fileManipulationTargets.ToList());

            // Fixed folder under the session backup path; CreateDirectory does nothing when it
            // exists, so both uninstall passes share it.
            var workingDirectory = Path.Combine(session.BackupPath, "WD_FileManipulations");
            Directory.CreateDirectory(workingDirectory);

            switch (this.installationAction)
            {
                case InstallationAction.Installation:
                    this.ExecuteFileManipulationService(workingDirectory, ManipulateMode.Install);
                    break;
                // Uninstall runs before Additional; both use the same working directory and the
                // single backup taken above.
                case InstallationAction.Uninstallation:
                    this.ExecuteFileManipulationService(workingDirectory, ManipulateMode.Uninstall);
                    this.ExecuteFileManipulationService(workingDirectory, ManipulateMode.Additional);
                    break;
                default:
                    // Update and any other action reach this branch.
                    throw new NotSupportedException(
                        StringExtensions.FormatInvariant(
                            "Installation action '{0}' is not supported",
                            this.installationAction));
            }
        }

        public override void Initialize(IInstallationSession environment)
        {
            this.Modification = ModificationType.FileManipulation;
        }

        #endregion

        #region Methods

        private static bool HasWildcard(string path)
        {
            // Returns true only when ? or * appears after the first character; a pattern starting
            // with either character counts as having no wildcard.
            return path.IndexOf('?') > 0 || path.IndexOf('*') > 0;
        }

        /// <summary>
        /// Clears the stored history of each of this manipulation's actions for the given option;
        /// each action gets its own commit or rollback using the flag returned by
        /// StartTransactionIf.
        /// </summary>
        private void RemoveFileManipulationHistory(IOptionDescription newOptionDescription, ISolutionContainer solutionContainer)
        {
            var deviceController = solutionContainer.DeviceController;

            var optionIdentifier = newOptionDescription.Identifier;

            // Histories are reread from the controller for each action, so a removal saved for one
            // action is seen by the next.
            foreach (var action in this.fileManipulationModifiedFile.FileManipulation.Actions)
            {
                var fileManipulationHistories = this.fileManipulationHistoryKrcManager.GetFileManipulationHistories(deviceController).ToList();
                var fileManipulationName = action.FileManipulation.Name;
                var actionName = action.Name;
                var historyToRemove = fileManipulationHistories.FirstOrDefault(
                    history => history.OptionIdentifier == optionIdentifier && history.FileManipulationName == fileManipulationName
                               && history.ActionName == actionName);

                var saved = false;
                try
                {
                    if (historyToRemove != null)
                    {
                        // The path is KrcTechInstallationDirectory, then the option identifier,
                        // then FileManipulationHistoriesNodeName with .xml; it is deleted before
                        // the reduced list is saved.
                        var path = Path.Combine(
                            Path.Combine(
                                OptionHandlingConstants.KrcTechInstallationDirectory,
                                optionIdentifier),
                            $"{OptionHandlingConstants.FileManipulationHistoriesNodeName}.xml");
                        this.fileSystemAccess.DeleteFile(
                            path,
                            true);

                        fileManipulationHistories.Remove(historyToRemove);

                        // A transaction is started only around saving the reduced list; when no
                        // entry matched, saved stays false and that false goes to Commit or
                        // Rollback.
                        saved = solutionContainer.ObjectStore.CurrentTransactionDomain.StartTransactionIf("SaveFileManipulationHistorye");
                        this.fileManipulationHistoryKrcManager.SaveFileManipulationHistories(deviceController, fileManipulationHistories);
                    }

                    // Called for every action, whether or not a matching entry was found above.
                    this.fileManipulationHistoryKrcManager.RemoveFileManipulationHistory(
                        deviceController,
                        newOptionDescription.Identifier,
                        newOptionDescription.MinVersion,
                        this.fileManipulationModifiedFile.FileManipulation.Name,
                        action.Name);

                    solutionContainer.ObjectStore.CurrentTransactionDomain.CommitTransaction(saved);
                }
                catch
                {
                    // Any failure rolls back with the same flag and rethrows, which stops the
                    // remaining actions.
                    solutionContainer.ObjectStore.CurrentTransactionDomain.RollbackTransaction(saved);
                    throw;
                }
            }
        }

        private void ExecuteFileManipulationService(string workingDirectory, ManipulateMode manipulateMode)
        {
            var differentProjects = false;

            // Projects count as different only when the current container and its project info
            // exist and the names differ, ignoring case.
            if (this.currentSolutionContainer?.ProjectInfo != null)
            {
                differentProjects = !this.newSolutionContainer.ProjectInfo.Name.Equals(this.currentSolutionContainer.ProjectInfo.Name, StringComparison.InvariantCultureIgnoreCase);
            }
            
            // Example: current project ProjA, new project ProjB; Uninstall or Additional run
            // against ProjA's container, Install against ProjB's. With the same name or no current
            // project, the new container is used.
            var solutionContainer = differentProjects && (manipulateMode == ManipulateMode.Uninstall || manipulateMode == ManipulateMode.Additional) ? this.currentSolutionContainer : this.newSolutionContainer;

            this.WriteInfoToAllLogs("[{0}]\tExecuting manipulation on '{1}', Mode = {2}", this.Name, this.fileManipulationModifiedFile.FileManipulation.TargetFile, manipulateMode);

            var settings = FileManipulationSettings.CreateInstance(workingDirectory, manipulateMode);
            // The context bundles the container's external files for manipulations, its device
            // controller and object store, this single manipulation, the mode settings, the shared
            // resolver and a logger wrapper.
            var context = new FileManipulationDataContext(
                OptionCommandHelper.GetSuitableExternalFilesForFileManipulations(solutionContainer.DeviceController),
                solutionContainer.DeviceController,
                this.optionDescription,
                solutionContainer.ObjectStore,
                new[] { this.fileManipulationModifiedFile.FileManipulation },
                settings,
                this.targetFileResolver,
                false,
                new OptionInstallationLoggerWrapper(this.OptionInstallationLogger));

            // History is cleared only for Install when the modified file is marked not to use
            // history; removal modes keep it.
            if (!this.fileManipulationModifiedFile.UseHistory && settings.ManipulateMode == ManipulateMode.Install)
            {
                this.RemoveFileManipulationHistory(this.optionDescription, solutionContainer);
            }

            // Prepare comes first and its errors are reported; only then does Apply run with the
            // same preparation result and context.
            var preparationResult = this.optionFileManipulationService.Prepare(context);

            this.HandleManipulationErrors(preparationResult);
            this.optionFileManipulationService.Apply(preparationResult, context);
        }

        private IEnumerable<string> GetFileManipulationTargets()
        {
            var targetFile = this.targetFileResolver.ResolveAbsolutePath(this.fileManipulationModifiedFile.FileManipulation.TargetFile);
            // Without a wildcard, the one resolved path is returned whether or not the file
            // exists.
            if (!HasWildcard(targetFile))
            {
                yield return targetFile;
            }
            else
            {
                var distinctResults = new Collection<string>();
                // Each action searches the target's folder with the file name as pattern,
                // recursively when that action asks for it; a file found by several actions is
                // yielded once.
                foreach (var action in this.fileManipulationModifiedFile.FileManipulation.Actions)
                {
                    var recursiveSearch = action.GetIsRecursiveSearch();
                    var directory = Path.GetDirectoryName(targetFile);
                    var fileName = Path.GetFileName(targetFile);
                    foreach (var file in Directory.GetFiles(directory, fileName, recursiveSearch ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
                    {
                        // Duplicates are detected by lower-cased path, so matches that differ only
                        // in case count as one and the first spelling found is kept.
                        if (distinctResults.Contains(file.ToLowerInvariant()))
                        {
                            continue;
                        }
                        
                        yield return file;
                        distinctResults.Add(file.ToLowerInvariant());
                    }
                }
            }
        }

        private void HandleManipulationErrors(IFileManipulationPreparationResult preparationResult)
        {
            FileManipulationKrcLogger.LogHardDriveFileManipulationErrors(
                preparationResult.Errors,
                this.OptionInstallationLogger,
                preparationResult.LogFilePath,
                this.Name);

            // On uninstallation, errors are only logged and never reach the error checker.
            if (this.installationAction == InstallationAction.Uninstallation)
            {
                return;
            }

            FileManipulationErrorChecker.CheckAndThrowFileManipulationError(
                preparationResult.Errors,
                this.installationAction,
                this.optionDescription,
                this.fileManipulationModifiedFile.FileManipulation,
                this.Name,
                this.OptionInstallationLogger);
        }

        #endregion
    }
}
