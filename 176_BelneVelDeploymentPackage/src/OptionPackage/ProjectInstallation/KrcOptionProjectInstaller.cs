/*
 * Adds options to a project's object store and removes them again. AddOptions looks up each
 * requested name in the controller repository catalog and merges the results with the options
 * already installed. It opens the solution if needed and picks a history restore mode. It then
 * runs one AddOptionCommand per queued option through one shared add behavior. DeleteOptions runs
 * one DeleteOptionCommand for every option on the local device controller whose identifier matches
 * a requested name. Each command gets a freshly built graph of file manipulation, update and
 * delete services. Both public methods save the solution if it is dirty, and close it only if they
 * opened it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.AtomsServices.OptionHandling.Dependencies;
using BelneVel.AtomsServices.OptionHandling.DependencyNode;
using BelneVel.AtomsServices.OptionHandling.Enums;
using BelneVel.AtomsServices.OptionHandling.FileDelete;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Collect;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Extract;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress;
using BelneVel.AtomsServices.OptionHandling.FileUpdate;
using BelneVel.AtomsServices.OptionHandling.Logging;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.DeploymentPackage.Logging;
using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess;
using BelneVel.DeploymentPackage.OptionPackage.FileManipulation;

namespace BelneVel.DeploymentPackage.OptionPackage.ProjectInstallation
{
    /// <summary>
    /// KRC的选项项目安装程序
    /// </summary>
    public class KrcOptionProjectInstaller : IKrcOptionProjectInstaller
    {
        private readonly IObjectStoreManager objectStoreManager;
        private readonly IOptionPackageAccess optionPackageAccess;
        /// <summary>
        /// Taken from the action handler at construction and given to both the add and the delete
        /// command behaviors; the handler itself is not kept.
        /// </summary>
        private readonly IOptionInstallationLoggerFactory optionInstallationLoggerFactory;
        /// <summary>
        /// Folder of the file handling tools, given to every file manipulation and file update
        /// service built per option.
        /// </summary>
        private readonly IFileManipulationToolsLocation fileManipulationToolsLocation;

        /// <summary>
        /// Rejects null for all four arguments, including the tools location, which carries no
        /// NotNull attribute but is checked the same way.
        /// </summary>
        public KrcOptionProjectInstaller([NotNull] IOptionPackageAccess optionPackageAccess,
            [NotNull] IOptionActionHandler optionActionHandler, [NotNull] IObjectStoreManager objectStoreManager,
            IFileManipulationToolsLocation fileManipulationToolsLocation)
        {
            if (optionPackageAccess == null)
                throw new ArgumentNullException(nameof(optionPackageAccess));
            if (optionActionHandler == null)
                throw new ArgumentNullException(nameof(optionActionHandler));
            if (objectStoreManager == null)
                throw new ArgumentNullException(nameof(objectStoreManager));
            if (fileManipulationToolsLocation == null)
                throw new ArgumentNullException(nameof(fileManipulationToolsLocation));
            this.optionPackageAccess = optionPackageAccess;
            // The factory is read once here, so the handler's property is not consulted again
            // later.
            optionInstallationLoggerFactory = optionActionHandler.OptionInstallationLoggerFactory;
            this.objectStoreManager = objectStoreManager;
            this.fileManipulationToolsLocation = fileManipulationToolsLocation;
        }
       
        /// <summary>
        /// 向项目添加选项
        /// <para>添加一个选项文件到一个KRC项目中</para>
        /// </summary>
        /// <param name="optionsToAdd">包含要添加的选项的列表</param>
        /// <param name="projectFilePath">project(ctrl)文件的路径</param>
        /// <param name="projectObjectStore">project的Ade OS</param>
        /// <param name="installedOptionCatalogAccess">包含每项已安装的条目</param>
        /// <param name="accessRightsManager">对访问权限处理的访问管理器</param>
        /// <param name="historyRestoreType">如果选项已被卸载，恢复历史的方式</param>
        public void AddOptions(IEnumerable<OptionData> optionsToAdd, string projectFilePath,
            IObjectStore projectObjectStore,
            IOptionCatalogAccess installedOptionCatalogAccess, IAccessRightsManager accessRightsManager,
            HistoryRestoreType historyRestoreType)
        {
             // The catalog access is disposed when this block ends, which is after the finally
             // below has saved and possibly closed the solution.
             using (IOptionCatalogAccess controllerRepositoryOptionCatalogAccess = optionPackageAccess.CreateControllerRepositoryOptionCatalogAccess(objectStoreManager))
            {
                // Names with no entry in the repository catalog are dropped without error. ToList
                // runs the lazy lookup once, while the catalog access is open, so later loops do
                // not query the catalog again.
                List<IOptionDescription> queuedOptions =
                    GetOptionDescriptions(optionsToAdd, controllerRepositoryOptionCatalogAccess).ToList();
                // Installed option names are resolved against the caller's installed-option
                // catalog, and names it does not know are skipped.
                List<IOptionDescription> installedOptions =
                    optionPackageAccess.GetInstalledOptionData()
                        .Select(optionData => installedOptionCatalogAccess.GetOptionFromCatalog(optionData.Name))
                        .Where(option => option != null).ToList();
                // Lazy sequence: installed options not being re-added come first, then every
                // queued option. Because both inputs are lists, enumerating it again gives the
                // same items. Example: queued {A v2}, installed {A v1, B v1} gives B v1, A v2.
                IEnumerable<IOptionDescription> allOptions = ResolveMissingRepositoryOptions(queuedOptions, installedOptions);
                // Records whether the caller already had the solution open, so the finally block
                // closes it only if it was opened here.
                bool wasProjectOpen = projectObjectStore.Solution.IsOpen;
                try
                {
                    if (!wasProjectOpen)
                        projectObjectStore.Solution.Open(projectFilePath);

                    // Fetched once after the solution is open, then shared by every AddOption call
                    // in the loop.
                    IDeviceController deviceController = GetLocalDeviceController(projectObjectStore);

                    // 检查是否添加了不同版本的相同选项
                    bool referenceRetainment = allOptions.Any(repositoryOption =>
                        installedOptions.Any(
                            installedOption =>
                                installedOption.Identifier == repositoryOption.Identifier &&
                                repositoryOption.MinVersion.NormalizeVersion() >
                                installedOption.MinVersion.NormalizeVersion()));

                    // A single external-file command, reached through the behavior, serves every
                    // queued option.
                    var addExternalFileCommand = new AddExternalFileCommand(projectObjectStore);
                    // The behavior receives the full merged set, not only the queued options, so
                    // it also knows about installed options that are not being re-added.
                    IAddOptionCommandBehavior addOptionCommandKrcBehavior = new AddOptionCommandKrcBehavior(allOptions,
                        optionInstallationLoggerFactory,
                        referenceRetainment ? HistoryRestoreType.None : historyRestoreType, addExternalFileCommand);

                    // Only the queued options are executed; the installed ones serve only as
                    // context for the behavior and the version check.
                    foreach (IOptionDescription optionToAdd in queuedOptions)
                    {
                        AddOption(optionToAdd, projectObjectStore, deviceController, addOptionCommandKrcBehavior, accessRightsManager,
                            fileManipulationToolsLocation);
                    }
                }
                finally
                {
                    // Runs even when an add throws. If Open failed, the solution is not open and
                    // nothing is saved or closed; otherwise it is saved only when dirty and closed
                    // only when this method opened it.
                    if (projectObjectStore.Solution.IsOpen)
                    {
                        if (projectObjectStore.Solution.IsDirty)
                            projectObjectStore.Solution.Save();
                        if (!wasProjectOpen)
                            projectObjectStore.Solution.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 删除一个或多个选项
        /// </summary>
        /// <param name="optionsToDelete">要删除的选项列表</param>
        /// <param name="projectFilePath">包含项目的文件的路径</param>
        /// <param name="projectObjectStore">属于 project 的 SYRITIA 对象存储</param>
        public IList<IOptionDescription> DeleteOptions(IList<OptionData> optionsToDelete, string projectFilePath,
            IObjectStore projectObjectStore)
        {
            bool wasProjectOpen = projectObjectStore.Solution.IsOpen;
            var deletedOptions = new List<IOptionDescription>();

            try
            {
                if (!wasProjectOpen)
                    projectObjectStore.Solution.Open(projectFilePath);

                // The behavior is built from the raw requested list, before any name is matched
                // against the device controller, and is shared by every delete.
                IDeleteOptionCommandBehavior deleteOptionCommandKrcBehavior = new DeleteOptionCommandKrcBehavior(optionsToDelete,
                    optionInstallationLoggerFactory, true);

                IDeviceController localDeviceController = GetLocalDeviceController(projectObjectStore);

                // Each requested name may delete zero, one or several installed options; results
                // are appended in request order.
                foreach (OptionData optionToDelete in optionsToDelete)
                {
                    // DeleteOption is an iterator, so no deletion happens until it is enumerated.
                    // AddRange enumerates it right away, which keeps every delete inside the try,
                    // while the solution is open.
                    IEnumerable<IOptionDescription> deletedOption = DeleteOption(optionToDelete, projectObjectStore,
                        deleteOptionCommandKrcBehavior, localDeviceController, fileManipulationToolsLocation);

                    deletedOptions.AddRange(deletedOption);
                }
            }
            finally
            {
                // Same cleanup as in AddOptions: save only when dirty, close only when this method
                // opened the solution, and do nothing if it never opened.
                if (projectObjectStore.Solution.IsOpen)
                {
                    if (projectObjectStore.Solution.IsDirty)
                        projectObjectStore.Solution.Save();
                    if (!wasProjectOpen)
                        projectObjectStore.Solution.Close();
                }
            }

            // Holds the Option of each executed command; the list is empty when no requested name
            // matched an installed option.
            return deletedOptions;
        }

        /// <summary>
        /// 删除选项的文件更改
        /// </summary>
        /// <param name="optionToDelete">要删除的选项</param>
        /// <param name="projectObjectStore">属于project的ADE对象存储</param>
        /// <param name="deleteOptionCommandKrcBehavior">在 KRC 项目中删除选项时要使用的命令行为。</param>
        /// <param name="deviceController">适用于控制器的设备控制器的AtomsServices表示形式</param>
        /// <param name="fileManipulationKrcToolsLocation">包含文件处理工具的文件夹的位置。</param>
        private static IEnumerable<IOptionDescription> DeleteOption(OptionData optionToDelete,
            IObjectStore projectObjectStore, IDeleteOptionCommandBehavior deleteOptionCommandKrcBehavior,
            IDeviceController deviceController, IFileManipulationToolsLocation fileManipulationKrcToolsLocation)
        {
            // Case-insensitive match on identifier, evaluated lazily as the loop runs; if several
            // installed options share the name, each one is deleted in turn.
            IEnumerable<IOptionDescription> installedOptionsWithDesiredIdentifier =
                deviceController.Options.Where(option =>
                    option.Identifier.Equals(optionToDelete.Name, StringComparison.InvariantCultureIgnoreCase));

            foreach (IOptionDescription optionDescription in installedOptionsWithDesiredIdentifier)
            {
                // Every matched option gets its own newly built services; only the store, behavior
                // and controller are shared across iterations.
                IOptionFileManipulationService fileManipulationService =
                    CreateOptionFileManipulationService(fileManipulationKrcToolsLocation);
                IOptionFileDeleteService fileDeleteService = CreateOptionFileDeleteService();
                IOptionFileUpdateService fileUpdateService = CreateOptionFileUpdateService(fileManipulationKrcToolsLocation);
                var dependencyFileInfoBuilder = new DependencyFileInfoBuilder();
                var externalFilesUtilitiesWrapper = new ExternalFilesUtilitiesWrapper();
                var movedOptionExternalFilesInR1Handler =
                    new MovedOptionExternalFilesInR1Handler(externalFilesUtilitiesWrapper);
                var optionExternalFileToRemoveFilter = new OptionExternalFileToRemoveFilter();
                var fileHistoryManager = new FileHistoryManager(dependencyFileInfoBuilder);
                var optionFileDeleteProvider = new OptionFileDeleteProvider();
                var fileManipulationHistoryReader = new FileManipulationHistoryManager();
                var dependencyFileInformationMatcher = new DependencyFileInformationMatcher();
                // Unlike AddOption, no access rights manager is available on this path; the same
                // dependency-file builder and matcher are passed on to the installation data
                // generator below.
                var optionModifiedFilesProvider = new OptionModifiedFilesProvider(optionFileDeleteProvider,
                    fileHistoryManager, fileManipulationHistoryReader, projectObjectStore, null,
                    dependencyFileInfoBuilder, dependencyFileInformationMatcher,
                    new FileManipulationTargetFileBlacklistProvider(), movedOptionExternalFilesInR1Handler,
                    optionExternalFileToRemoveFilter);
                var optionDescriptionDuplicator = new OptionDescriptionDuplicator();

                // The access rights argument is null here, while AddOption passes the caller's
                // manager in this position.
                var optionInstallationDataGenerator = new OptionInstallationDataGenerator(optionModifiedFilesProvider,
                    optionDescriptionDuplicator, null, dependencyFileInfoBuilder, dependencyFileInformationMatcher);
                // Because this method is static, dependencies are read from the package directory
                // of OptionPackageAccess.Instance, not from the injected optionPackageAccess
                // field.
                var legacyDependencyReader = new LegacyDependencyReader(OptionPackageAccess.Instance.OptionPackageDirectory);
                var kopFileDependencyReader = new KopFileDependencyReader(legacyDependencyReader);
                var dependencyHierarchyWalker = new DependencyHierarchyWalker(kopFileDependencyReader);
                var optionCompatibilityAnalyzer = new OptionCompatibilityAnalyzer(dependencyHierarchyWalker);
                var optionReinstallRecognizer =
                    new OptionReinstallRecognizer(fileHistoryManager, fileManipulationHistoryReader);
                var optionInstructionGenerator = new OptionInstructionGenerator(dependencyHierarchyWalker,
                    optionCompatibilityAnalyzer, optionReinstallRecognizer);
                // The context gets no access rights manager and no add behavior, and it shares the
                // manipulation, update and delete services handed to Execute below.
                var operationContext = new OptionHandlingOperationContext(null, null, null, fileUpdateService,
                    fileDeleteService, optionInstructionGenerator, fileManipulationService, optionDescriptionDuplicator,
                    fileHistoryManager, fileManipulationHistoryReader, optionInstallationDataGenerator, null,
                    new OptionHandlingLogger(), movedOptionExternalFilesInR1Handler, optionExternalFileToRemoveFilter,
                    externalFilesUtilitiesWrapper);
                var deleteOptionCommand = new DeleteOptionCommand(projectObjectStore, operationContext);

                deleteOptionCommand.Execute(optionDescription, fileManipulationService, fileDeleteService,
                    deleteOptionCommandKrcBehavior);

                // Yielded after Execute returns, so the caller receives each option only once its
                // deletion has run.
                yield return deleteOptionCommand.Option;
            }
        }

        /// <summary>
        /// Builds the delete service used on the delete path, with its own history manager and a
        /// plain OptionHandlingLogger; AddOption builds its own delete service with the package
        /// installation logger instead.
        /// </summary>
        private static IOptionFileDeleteService CreateOptionFileDeleteService()
        {
            var fileHistoryManager = new FileHistoryManager(new DependencyFileInfoBuilder());
            var editorControlCloser = new NullableEditorControlCloser();

            return new OptionFileDeleteService(fileHistoryManager, editorControlCloser, new OptionHandlingLogger());
        }

        /// <summary>
        /// Composes the manipulation service; one FileManipulationHistoryManager instance is shared
        /// by the file manipulator and the manipulation factory inside it, and progress reporting
        /// goes through the nullable progress creator.
        /// </summary>
        private static IOptionFileManipulationService CreateOptionFileManipulationService(
            IFileManipulationToolsLocation fileManipulationKrcToolsLocation)
        {
            var xchgExecutorFactory = new XchgExecutorFactory(fileManipulationKrcToolsLocation);
            var fileManipulationHistoryReader = new FileManipulationHistoryManager();
            var fileManipulationHistoryDifferFactory = new FileManipulationHistoryDifferFactory();
            var fileManipulationPathResolver =
                new FileManipulationPathResolver(new SearchPathComparer());
            var logFileParser = new LogFileParser();
            var xchgFileManipulator = new FileManipulator(xchgExecutorFactory, fileManipulationHistoryReader,
                fileManipulationHistoryDifferFactory, fileManipulationPathResolver, logFileParser);
            var fileManipulationExternalFilesCollector = new ProjectFileManipulationExternalFilesCollector();
            var fileManipulationExternalFilesExtractor =
                new ProjectFileManipulationExternalFilesExtractor(new NullableEditorControlCloser(),
                    new DependencyFileInfoBuilder());
            var optionFileManipulationFactory = new OptionFileManipulationFactory(fileManipulationHistoryReader);

            return new OptionFileManipulationService(new FileManipulationProgressReportNullableCreator(),
                fileManipulationExternalFilesExtractor, fileManipulationExternalFilesCollector, xchgFileManipulator,
                optionFileManipulationFactory);
        }

        /// <summary>
        /// Composes the update service with its own executor factory over the same tools location
        /// and a separate log file parser.
        /// </summary>
        private static IOptionFileUpdateService CreateOptionFileUpdateService(
            IFileManipulationToolsLocation fileManipulationToolsLocation)
        {
            var fileManipulationExternalFilesExtractor =
                new ProjectFileUpdateExternalFilesExtractor(new NullableEditorControlCloser());
            var fileUpdateExternalFilesCollector = new FileUpdateExternalFilesCollector();
            var xchgExecutorFactory = new XchgExecutorFactory(fileManipulationToolsLocation);
            var logFileParser = new LogFileParser();
            var xchgFileManipulator = new FileUpdater(xchgExecutorFactory, logFileParser);

            return new OptionFileUpdateService(new FileManipulationProgressReportNullableCreator(),
                fileManipulationExternalFilesExtractor, fileUpdateExternalFilesCollector, xchgFileManipulator,
                new OptionHandlingLogger());
        }

        /// <summary>
        /// Lazy lookup: each name is resolved only when enumerated, unknown names are skipped, and
        /// the input order is kept.
        /// </summary>
        private static IEnumerable<IOptionDescription> GetOptionDescriptions(IEnumerable<OptionData> optionsToAdd,
            IOptionCatalogAccess controllerRepositoryOptionCatalogAccess)
        {
            foreach (OptionData optionData in optionsToAdd)
            {
                IOptionDescription optionDescription =
                    controllerRepositoryOptionCatalogAccess.GetOptionFromCatalog(optionData.Name);

                if (optionDescription != null)
                    yield return optionDescription;
            }
        }

        /// <summary>
        /// Builds a new AtomsServicesComponent over the store on every call and returns its local
        /// device controller.
        /// </summary>
        private static IDeviceController GetLocalDeviceController(IObjectStore activeProjectObjectStore)
        {
            var deploymentPackagesComponent = new AtomsServicesComponent(activeProjectObjectStore);

            return deploymentPackagesComponent.LocalDeviceController;
        }

        /// <summary>
        /// Yields installed options whose identifier is not queued, then every queued option,
        /// including duplicates. Identifiers are compared with ==, which is case-sensitive, unlike
        /// the case-insensitive match in DeleteOption.
        /// </summary>
        private static IEnumerable<IOptionDescription> ResolveMissingRepositoryOptions(
            List<IOptionDescription> queuedOptions, IEnumerable<IOptionDescription> installedOptions)
        {
            foreach (IOptionDescription installedOption in installedOptions)
            {
                if (queuedOptions.All(option => option.Identifier != installedOption.Identifier))
                    yield return installedOption;
            }

            foreach (IOptionDescription option in queuedOptions)
            {
                yield return option;
            }
        }

        private void AddOption(IOptionDescription optionToAdd, IObjectStore projectObjectStore, IDeviceController deviceController,
            IAddOptionCommandBehavior addOptionCommandKrcBehavior, IAccessRightsManager accessRightsManager,
            IFileManipulationToolsLocation fileManipulationToolsLocation)
        {
           
            // Options the controller refuses are skipped silently, before any services are built,
            // and no error reaches AddOptions.
            if (!OptionCommandHelper.CanAddOption(deviceController, optionToAdd))
            {
                return;
            }           

            // This builder and the history manager are shared by the delete service, the
            // modified-files provider and the reinstall recognizer for this one option.
            var dependencyFileInfoBuilder = new DependencyFileInfoBuilder();
            var fileHistoryManager = new FileHistoryManager(dependencyFileInfoBuilder);
            // The same wrapper logs for the delete service and for the add command.
            var packageInstallationLogger = new PackageInstallationLoggerWrapper();
            var fileManipulationService = CreateOptionFileManipulationService(fileManipulationToolsLocation);
            var fileUpdateService = CreateOptionFileUpdateService(fileManipulationToolsLocation);
            var fileDeleteService = new OptionFileDeleteService(fileHistoryManager, new NullableEditorControlCloser(),
                packageInstallationLogger);
            var externalFilesUtilitiesWrapper = new ExternalFilesUtilitiesWrapper();
            var movedOptionExternalFilesInR1Handler =
                new MovedOptionExternalFilesInR1Handler(externalFilesUtilitiesWrapper);
            var optionExternalFileToRemoveFilter = new OptionExternalFileToRemoveFilter();
            var optionFileDeleteProvider = new OptionFileDeleteProvider();
            var fileManipulationHistoryReader = new FileManipulationHistoryManager();
            var dependencyFileInformationMatcher = new DependencyFileInformationMatcher();
            var optionModifiedFilesProvider = new OptionModifiedFilesProvider(optionFileDeleteProvider,
                fileHistoryManager, fileManipulationHistoryReader, projectObjectStore, null, dependencyFileInfoBuilder,
                dependencyFileInformationMatcher, new FileManipulationTargetFileBlacklistProvider(),
                movedOptionExternalFilesInR1Handler, optionExternalFileToRemoveFilter);
            var optionDescriptionDuplicator = new OptionDescriptionDuplicator();
            // The caller's access rights manager is passed both here and into the operation
            // context.
            var optionInstallationDataGenerator = new OptionInstallationDataGenerator(optionModifiedFilesProvider,
                optionDescriptionDuplicator, accessRightsManager, dependencyFileInfoBuilder,
                dependencyFileInformationMatcher);
            var legacyDependencyReader = new LegacyDependencyReader(OptionPackageAccess.Instance.OptionPackageDirectory);
            var kopFileDependencyReader = new KopFileDependencyReader(legacyDependencyReader);
            var dependencyHierarchyWalker = new DependencyHierarchyWalker(kopFileDependencyReader);
            var optionCompatibilityAnalyzer = new OptionCompatibilityAnalyzer(dependencyHierarchyWalker);
            var optionReinstallRecognizer =
                new OptionReinstallRecognizer(fileHistoryManager, fileManipulationHistoryReader);
            var optionInstructionGenerator = new OptionInstructionGenerator(dependencyHierarchyWalker,
                optionCompatibilityAnalyzer, optionReinstallRecognizer);
            // The context carries the shared add behavior, so each option's command works with the
            // merged option set built in AddOptions.
            var operationContext = new OptionHandlingOperationContext(null, null, accessRightsManager, fileUpdateService,
                fileDeleteService, optionInstructionGenerator, fileManipulationService, optionDescriptionDuplicator,
                fileHistoryManager, fileManipulationHistoryReader, optionInstallationDataGenerator,
                addOptionCommandKrcBehavior, new OptionHandlingLogger(), movedOptionExternalFilesInR1Handler,
                optionExternalFileToRemoveFilter, externalFilesUtilitiesWrapper);
            var addOptionCommand = new AddOptionCommand(projectObjectStore, operationContext)
            {
                Logger = packageInstallationLogger
            };

            addOptionCommand.Logger = packageInstallationLogger;

            // Nothing is returned; an exception thrown here propagates to AddOptions, whose
            // finally still saves and closes the solution.
            addOptionCommand.Execute(deviceController, optionToAdd, fileManipulationService, fileUpdateService,
                    addOptionCommandKrcBehavior);
        }
    }
}
