/*
 * Builds and orders the child install actions that install one option package from its file
 * container, and keeps the controller's reinit request in line with the outcome. The constructor
 * captures the data and operation contexts and builds a target provider that maps each file type
 * to a directory. Initialize stores the session and picks one of three paths: a running controller
 * with a reboot requested before activation gets only a batch-file post action, a running
 * controller gets a reinit request, and in every case except the first AddChildren queues the
 * child actions in a fixed order. Execute does nothing itself. Compensate only removes the reinit
 * request, and only after Initialize has run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles;
using BelneVel.AtomsServices.OptionHandling.Enums;
using BelneVel.AtomsServices.OptionHandling.Logging;
using BelneVel.Common.Configuration;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.Logging;
using BelneVel.DeploymentPackage.OptionPackage.Common;
using BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces;
using BelneVel.DeploymentPackage.OptionPackage.ModifiedFiles;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    /// <summary>
    /// Composite action: its work is done by the children queued in AddChildren, and the
    /// RollbackChildren override keeps them from being rolled back on their own.
    /// </summary>
    internal class InstallOptionAction : InstallAction, ICustomModifiedElementAction
    {
        /// <summary>
        ///     Flag to indicate that reinit flag should be removed in case this option was
        ///     running open on target and compensation is triggered
        /// </summary>
        private const bool GlobalAction = true;

        private readonly OptionActionDataContext dataContext;
        private readonly IKopFileContainer kopFileContainer;
        private readonly IKopFileTargetProvider kopFileTargetProvider;
        private readonly string krcDirectory;
        private readonly IOptionActionOperationContext operationContext;
        private readonly ISolutionContainer solutionContainer;
        /// <summary>
        /// Stays null until Initialize runs. Compensate relies on this to tell that nothing was set
        /// up. AddAppendBatchFilePostAction and AddChildren read it, so it must be assigned before
        /// either is called.
        /// </summary>
        private IInstallationSession session;

        /// <summary>
        /// The option name serves as both the manifest action and the action name, and
        /// InstallSequence.InstallOption sets the sequence position. The target provider is built
        /// from the same container and CPC checker that the certificate actions use later.
        /// </summary>
        internal InstallOptionAction(OptionActionDataContext dataContext, IOptionActionOperationContext operationContext)
            : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = dataContext.KopFileContainer.OptionName, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Option) }),
                   nameof(InstallSequence.InstallOption), dataContext.KopFileContainer.OptionName, (int)InstallSequence.InstallOption, GlobalAction)
        {
            this.dataContext = dataContext;
            this.operationContext = operationContext;
            this.kopFileContainer = dataContext.KopFileContainer;
            this.krcDirectory = dataContext.KrcDirectory;
            this.solutionContainer = dataContext.NewSolutionContainer;
            this.kopFileTargetProvider = new KopFileTargetProvider(this.kopFileContainer, operationContext.LandaliaCpcChecker, new UserFileTargetProvider());
        }

        public InstallAction InstallAction { get; }

        public string ResourceKey { get; set; }

        /// <summary>
        /// Disable rollback for children since InstallOptionsAction (this action) will be rolled back via ParentAction
        /// </summary>
        public override bool RollbackChildren => false;

        /// <summary>
        /// Order matters: AddChildren creates copy actions type by type in this order, so files of
        /// earlier types are queued first. Each enumeration yields the sequence afresh.
        /// </summary>
        [NotNull]
        private static IEnumerable<KopFileType> InstallKopFileTypes
        {
            get
            {
                yield return KopFileType.SmartHmiPlugin;
                yield return KopFileType.KxrFiles;
                yield return KopFileType.OFiles;
                yield return KopFileType.KopFile;
                yield return KopFileType.TraceFiles;
                yield return KopFileType.HelpFiles;
                yield return KopFileType.DocumentationFiles;
                yield return KopFileType.LicenseFiles;
            }
        }

        /// <summary>
        /// Yields the eight install types followed by four types that other actions handle (user
        /// tech, both certificate kinds and templates), so file counts are logged for all twelve.
        /// </summary>
        [NotNull]
        private static IEnumerable<KopFileType> LogKopFileTypes
        {
            get
            {
                foreach (var installKopFileType in InstallKopFileTypes)
                {
                    yield return installKopFileType;
                }
                yield return KopFileType.UserTechFiles;
                yield return KopFileType.CpcCertificates;
                yield return KopFileType.PolcertCertificates;
                yield return KopFileType.Templates;
            }
        }

        public override void Compensate()
        {
            // A null session means Initialize never ran, so no reinit request can have been set.
            if (session == null)
            {
                return;
            }

            ReinitHelper.RemoveReinitRequestIfRequired(session, kopFileContainer);
        }

        public override void Execute(IInstallationSession session)
        {
            // no op
        }

        public override void Initialize(IInstallationSession environment)
        {
            WriteInitializing(this);
            // Stored first because both branches below read the session through it, the
            // post-action list and the installation source.
            session = environment;

            // A running controller with a reboot requested before activation gets no child actions
            // at all. The installation is deferred to a batch file entry, and any reinit request
            // is removed rather than set.
            if (environment.IsKrcRunning && environment.RebootRequestedBeforeActivation)
            {
                AddAppendBatchFilePostAction();
                ReinitHelper.RemoveReinitRequestIfRequired(environment, kopFileContainer);
                return;
            }

            // A stopped controller gets neither a set nor a removed reinit request. Children are
            // still built.
            if (environment.IsKrcRunning)
            {
                ReinitHelper.SetReinitRequestIfRequired(environment, kopFileContainer);
            }

            AddChildren();
        }

        /// <summary>
        /// Iterator: nothing runs until it is enumerated. CPC certificates are copied first, then
        /// Polcert certificates, each into its type's directory. A register action follows only
        /// when the Landalia CPC is installed; otherwise the files are copied but not registered.
        /// </summary>
        internal static IEnumerable<InstallAction> CreateRegisterCertificatesActions(
            IKopFileContainer kopFileContainer,
            IKopFileTargetProvider fileTargetProvider,
            ILandaliaCpcChecker landaliaCpcChecker,
            IProcessStarter processStarter,
            IOptionInstallationLogger logger)
        {
            var cpcCertificates = kopFileContainer.GetFiles(KopFileType.CpcCertificates);
            var targetPath = fileTargetProvider.GetTargetDirectory(KopFileType.CpcCertificates);
            foreach (var file in cpcCertificates)
            {
                yield return CreateCopyAction(kopFileContainer, file, targetPath);
            }

            var polCertificates = kopFileContainer.GetFiles(KopFileType.PolcertCertificates);
            targetPath = fileTargetProvider.GetTargetDirectory(KopFileType.PolcertCertificates);
            foreach (var file in polCertificates)
            {
                yield return CreateCopyAction(kopFileContainer, file, targetPath);
            }

            if (landaliaCpcChecker.IsLandaliaCpcInstalled())
            {
                yield return new RegisterCertificatesAction(kopFileContainer.OptionName,processStarter,
                    landaliaCpcChecker.GetLandaliaCpcInstallationFolder())
                {
                    OptionInstallationLogger = logger
                };
            }
        }

        /// <summary>
        /// Writes the target directory into the given element before wrapping it, so the element
        /// itself is changed. Overwrite is enabled only for an Update; an Installation or any other
        /// action yields a copy without overwrite.
        /// </summary>
        [NotNull]
        private static CopyAction CreateCopyAction(
            [NotNull] IKopFileContainer kopFileContainer, [NotNull] FileElementInfo file, string targetDirectory)
        {
            file.ApplyTargetPath(targetDirectory);
            var overwrite = kopFileContainer.InstallationAction == InstallationAction.Update;
            return new CopyAction(file, overwrite);
        }

        private void AddAppendBatchFilePostAction()
        {
            var optionMarker = new RegistrySetupOptionMarker();
            var appendBatchFilePostAction =
                new AppendBatchFilePostAction(kopFileContainer.Option.Identifier,
                    @"C:\KRC\UTIL\InitialProjectSetup\InitialProjectSetupBatch.koi",
                    optionMarker,
                    kopFileContainer.InstallationAction);

            // Queued on the session rather than as a child, so it runs after the session's actions
            // and not during this option's install.
            session.PostActions.Add(appendBatchFilePostAction);
        }

        private void AddChildren()
        {
            // Materialized once so that the same device option list goes to the modified-files
            // provider and to RegisterOptionAction.
            var deviceOptions = solutionContainer.DeviceController.Options.ToList();
            var modifiedFilesProvider =
                operationContext.CreateKrcOptionModifiedFilesProvider(
                    solutionContainer.DeviceController,
                    OptionInstallationLogger);
            
            // ToList keeps one set of instances. The UseHistory flags set below therefore stay on
            // the same objects that the OfType filters pick up later.
            var modifiedFiles = modifiedFilesProvider.GetModifiedFilesToAdd(dataContext.KopFileContainer,
                true,
                deviceOptions).ToList();
            var historyRestoreType = dataContext.HistoryRestoreType;
            var isBackupManagerRestoreHistory = DeviceControllerPropertiesRoot.GetBackupManagerRestoreHistory(solutionContainer.DeviceController);
            // A null backup-manager flag counts as false. Example: HistoryRestoreType.None with
            // the flag null skips the override entirely.
            if (historyRestoreType != HistoryRestoreType.None || (isBackupManagerRestoreHistory.HasValue && isBackupManagerRestoreHistory.Value))
            {
                SetUseHistoryOnModifiedFiles(modifiedFiles, historyRestoreType, isBackupManagerRestoreHistory);
            }

            // When present, the controller-update restore is queued as the first child.
            if (session.InstallationSource == InstallationSource.ControllerUpdate)
            {
                var restoreAction = new RestoreUserFilesDuringControllerUpdateAction(
                    new RestoreUserFilesDataContext(dataContext.KopFileContainer.Option,
                        ApplicationEnvironment.Current.TechPackageDirectory),
                    new FileSystemAccess());
                Children.Add(restoreAction);
            }

            foreach (var kopFileType in InstallKopFileTypes)
            {
                AddCopyActions(kopFileType);
            }

            foreach (var kopFileType in LogKopFileTypes)
            {
                LogFilesCount(kopFileType);
            }

            // Templates are handled apart from InstallKopFileTypes because their files and target
            // directories come from template action definitions.
            AddTemplateActions();

            // AddRange enumerates the iterator right here, so the certificate files receive their
            // target paths at this point.
            Children.AddRange(CreateRegisterCertificatesActions(kopFileContainer,
                kopFileTargetProvider,
                operationContext.LandaliaCpcChecker,
                operationContext.ProcessStarter,
                OptionInstallationLogger));

            AddKrcTechDllControllerUpdateActions();
            AddExecuteRegistryAction();

            var fileManipulationModifiedFiles = modifiedFiles.OfType<FileManipulationModifiedFile>().ToList();
            AddHardDriveFileManipulationActions(fileManipulationModifiedFiles);

            AddUserTechAction();

            var systemUserFileModifiedFiles = modifiedFiles.OfType<SystemUserFileModifiedFile>().ToList();
            AddUserFilesHandlingAction(systemUserFileModifiedFiles);

            AddProjectFilesToDeleteAction();

            // Must run after every CopyAction is queued, because only CopyAction children present
            // at this moment count, together with the system user files, as copied files for COM
            // registration.
            var copiedFiles = systemUserFileModifiedFiles.Select(action => action.FileElementInfo.Manifest.ActionParameter).ToList();
            copiedFiles.AddRange(Children.OfType<CopyAction>().Select(action => action.ElementInfo.Manifest.ActionParameter));
            AddRegisterComFileAction(copiedFiles);

            // The KrcInfo entry, option registration and result logging come after all file work.
            Children.Add(
                new AppendOptionInstallationKrcInfoAction(kopFileContainer.GetMetadata(),
                    kopFileContainer.Option, kopFileContainer.InstallationAction,
                    @"C:\KRC\ROBOTER\LOG\KrcInfo.log"));
            Children.Add(new RegisterOptionAction(kopFileContainer,
                operationContext.ControllerOptionRegistryAccess,
                operationContext.DependencyHierarchyWalker,
                dataContext.ControllerType,
                dataContext.FirmwareVersion, deviceOptions));
            Children.Add(new OptionInstallationFailedLoggingAction(kopFileContainer.InstallationAction));
            Children.Add(new OptionInstallationSuccessLoggingAction(kopFileContainer.InstallationAction));
            Children.Add(new GeneralManualSetupInfoLoggingAction(kopFileContainer.Option));
        }

        /// <summary>
        /// Each file gets its own target directory. A file whose directory resolves to null or
        /// empty is skipped without notice.
        /// </summary>
        private void AddCopyActions(KopFileType kopFileType)
        {
            var files = kopFileContainer.GetFiles(kopFileType);
            foreach (var file in files)
            {
                var targetDirectory = kopFileTargetProvider.GetTargetDirectory(kopFileType, file, krcDirectory);
                if (!string.IsNullOrEmpty(targetDirectory))
                {
                    Children.Add(CreateCopyAction(kopFileContainer, file, targetDirectory));
                }
            }
        }

        private void AddExecuteRegistryAction()
        {
            var registryFiles = kopFileContainer.GetFiles(KopFileType.RegistryInstallation);
            foreach (var fileElement in registryFiles)
            {
                // Runs each registry file from its source path; the files are not copied first.
                Children.Add(new ExecuteRegistryAction(operationContext.ProcessStarter, fileElement.SourceFilePath));
            }
        }

        private void AddHardDriveFileManipulationActions(
            [NotNull] IEnumerable<FileManipulationModifiedFile> fileManipulationModifiedFiles)
        {
            // A backup-manager restore with history suppresses every file manipulation. A null
            // flag does not.
            var restoreHistory = DeviceControllerPropertiesRoot.GetBackupManagerRestoreHistory(solutionContainer.DeviceController);
            if (restoreHistory.HasValue && restoreHistory.Value)
            {
                WriteInfoToAllLogs("Restore {0} from backup manager. No execution of file manipulations", kopFileContainer.Option.DisplayName);
                return;
            }
            var option = kopFileContainer.Option;

            // Gives each manipulation its position: the first found gets 0, the next 1, and so on
            // in enumeration order.
            var counter = 0;
            foreach (var modifiedFile in fileManipulationModifiedFiles)
            {
                WriteInfoToAllLogs("[{0}]\tFound manipulation on '{1}'", Name,
                    modifiedFile.FileManipulation.Name);
                Children.Add(new HardDriveFileManipulationAction(option,
                    solutionContainer,
                    dataContext.CurrentSolutionContainer,
                    operationContext.CreateCompensateBackupManager(OptionInstallationLogger),
                    modifiedFile,
                    InstallationAction.Installation,
                    operationContext.OptionFileManipulationService,
                    operationContext.FileManipulationHistoryManager,
                    krcDirectory,
                    counter,
                    operationContext.FileSystemAccess));
                ++counter;
            }
        }

        /// <summary>
        /// Copies the fixed KrcTech.dll once into C:\KRC_Option\ followed by the upper-cased option
        /// identifier (identifier "abc" gives C:\KRC_Option\ABC), then queues the ini file for that
        /// same folder.
        /// </summary>
        private void AddKrcTechDllControllerUpdateActions()
        {
            var option = kopFileContainer.Option;
            var configFilePath = Path.Combine(@"C:\KRC_Option", option.Identifier.ToUpperInvariant());
            var sourcePath = @"C:\KRC\UTIL\KrcTech\KrcTech.dll";
            var manifest = new ExternalFileManifest
                {
                    Action = "CopyOnlyOnce"
                }
                ;
            var fileElementKrcTech = new FileElementInfo(manifest, "System", "System", 0,
                sourcePath);
            Children.Add(CreateCopyAction(kopFileContainer, fileElementKrcTech,
                configFilePath));
            Children.Add(new KrcTechIniFileAction(kopFileContainer.OptionName, configFilePath));
        }

        private void AddProjectFilesToDeleteAction()
        {
            Children.Add(new ProjectFilesToDeleteAction(dataContext, operationContext));
        }

        /// <summary>
        /// Registers a COM file only if its install path matches a copied file, compared without
        /// regard to case. Install paths that were not copied get no action.
        /// </summary>
        private void AddRegisterComFileAction([NotNull] ICollection<string> copiedFiles)
        {
            var installedComFilePaths =
                kopFileTargetProvider.GetAbsoluteComInstallFilePaths(krcDirectory).ToList();
            var registerComFileActionFactory = new RegisterComFileActionFactory();
            foreach (var installedComFilePath in installedComFilePaths)
            {
                if (copiedFiles.Any(file => file.Equals(installedComFilePath, StringComparison.OrdinalIgnoreCase)))
                {
                    var action =
                        registerComFileActionFactory.CreateAction(operationContext.ProcessStarter,
                            installedComFilePath);
                    Children.Add(action);
                }
            }
        }

        private void AddTemplateActions()
        {
            var templateActionDefinitions = kopFileTargetProvider.GetTemplateActionDefinitions(krcDirectory);
            foreach (var templateActionDefinition in templateActionDefinitions)
            {
                // Each pair holds a file element and its target directory. The template's own
                // register action is queued after all of its files.
                foreach (var templateFile in templateActionDefinition.TemplateFiles)
                {
                    Children.Add(CreateCopyAction(kopFileContainer, templateFile.Key, templateFile.Value));
                }

                Children.Add(new RegisterTemplateAction(templateActionDefinition.Template));
            }
        }

        private void AddUserFilesHandlingAction(
            [NotNull] IEnumerable<SystemUserFileModifiedFile> systemUserFileModifiedFiles)
        {
            var userFilesHandlingAction = operationContext.UserFilesHandlingActionFactory.Create(dataContext,
                operationContext,
                systemUserFileModifiedFiles,
                kopFileTargetProvider,
                InstallationAction.Installation,
                OptionInstallationLogger);

            Children.Add(userFilesHandlingAction);
        }

        private void AddUserTechAction()
        {
            var userTechFileElements = dataContext.KopFileContainer.GetFiles(KopFileType.UserTechFiles).ToList();
            // No handling action is queued for an option without user tech files.
            if (!userTechFileElements.Any())
            {
                return;
            }

            var userTechHandlingAction = operationContext.UserTechHandlingActionFactory.Create(
                dataContext, operationContext, InstallationAction.Installation, kopFileTargetProvider,
                userTechFileElements);
            Children.Add(userTechHandlingAction);
        }

        /// <summary>
        /// For templates the count is the total number of files across all template definitions;
        /// for other types it is the container's file count. A count of zero logs nothing.
        /// </summary>
        private void LogFilesCount(KopFileType kopFileType)
        {
            int fileCount;
            if (kopFileType == KopFileType.Templates)
            {
                fileCount = kopFileTargetProvider.GetTemplateActionDefinitions(krcDirectory)
                    .SelectMany(x => x.TemplateFiles).Count();
            }
            else
            {
                fileCount = kopFileContainer.GetFiles(kopFileType).Count();
            }

            if (fileCount < 1)
            {
                return;
            }

            var targetDirectory = kopFileTargetProvider.GetTargetDirectory(kopFileType, krcDirectory);

            WriteInfoToAllLogs("{0} file(s) of type {1} will be copied to '{2}'",
                               0,
                               new object[] { fileCount, kopFileType, targetDirectory });
        }

        /// <summary>
        /// Optional selects files whose history use can be overridden. A true backup-manager flag
        /// replaces that choice with every file that has history available. Any other restore type,
        /// with the flag not true, selects nothing.
        /// </summary>
        private void SetUseHistoryOnModifiedFiles(ICollection<ModifiedFile> modifiedFiles, HistoryRestoreType historyRestoreType, bool? isBackupManagerRestoreHistory)
        {
            IEnumerable<ModifiedFile> modifiedFilesToOverride = Enumerable.Empty<ModifiedFile>();
            if (historyRestoreType == HistoryRestoreType.Optional)
            {
                modifiedFilesToOverride = modifiedFiles.Where(x => x.UseHistoryCanBeOverridden);
            }

            if (isBackupManagerRestoreHistory.HasValue && isBackupManagerRestoreHistory.Value)
            {
                WriteInfoToAllLogs("Restore from backup manager - recovering all user files with history");
                modifiedFilesToOverride = modifiedFiles.Where(x => x.IsHistoryAvailable);
            }

            foreach (var modifiedFile in modifiedFilesToOverride)
            {
                // Files reached here always get true, because the selection is empty unless one of
                // these two conditions holds. Files not selected keep their UseHistory value.
                modifiedFile.UseHistory = historyRestoreType == HistoryRestoreType.Optional || (isBackupManagerRestoreHistory.HasValue && isBackupManagerRestoreHistory.Value) ? true : false;
            }
        }
    }
}
