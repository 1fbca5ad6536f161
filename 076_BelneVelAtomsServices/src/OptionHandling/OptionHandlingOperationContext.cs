/*
 * Gathers the services an option-handling operation needs into one object whose sixteen read-only
 * properties are set only by its constructors. The public constructor is marked for dependency
 * injection, receives every service from the container and stores each as given. The obsolete
 * internal constructor builds an equivalent graph from an IObjectStore: six services come from the
 * store and the rest are constructed here. Several of those instances, such as the history
 * managers, the dependency helpers and the removal filter, are shared between consumers. After
 * construction, callers only read the properties.
 */
namespace BelneVel.AtomsServices.OptionHandling
{
    using System;
    using JetBrains.Annotations;
    using BelneVel.AtomsServices.AccessRights;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.AtomsServices.Interfaces.FileDelete;
    using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
    using BelneVel.AtomsServices.Interfaces.FileManipulation;
    using BelneVel.AtomsServices.Interfaces.FileUpdate;
    using BelneVel.AtomsServices.Interfaces.ProjectMonitoring;
    using BelneVel.AtomsServices.Interfaces.OptionHandling;
    using OptionHandling.CommandBehavior;
    using OptionHandling.Contracts;
    using OptionHandling.Dependencies;
    using OptionHandling.FileManipulations;
    using OptionHandling.FileDelete;
    using OptionHandling.Logging;
    using Syritia.ObjectStore;
    using CoreUtil.DependencyInjection;
    using AFApplicationCore;
    using DependencyNode;

    public class OptionHandlingOperationContext : IOptionHandlingOperationContext
	{
        /// <summary>
        /// Only the logger is checked; every other argument, including null, is assigned to its
        /// property unchanged.
        /// </summary>
        [InjectionConstructor]
        public OptionHandlingOperationContext(
            IProjectMonitoring projectMonitoring,
            IDefaultFileProvider defaultFileProvider,
            IAccessRightsManager accessRightsManager,
            IOptionFileUpdateService optionFileUpdateService,
            IOptionFileDeleteService optionFileDeleteService,
            IOptionInstructionGenerator optionInstructionGenerator,
            IOptionFileManipulationService optionFileManipulationService,
            IOptionDescriptionDuplicator optionDescriptionDuplicator,
            IFileHistoryManager fileHistoryManager,
            IFileManipulationHistoryManager fileManipulationHistoryManager,
            IOptionInstallationDataGenerator optionInstallationDataGenerator,
            IAddOptionCommandBehavior addOptionCommandBehavior,
            [NotNull] IOptionHandlingLogger logger,
            IMovedOptionExternalFilesInR1Handler movedOptionExternalFilesInR1Handler,
            IOptionExternalFileToRemoveFilter optionExternalFileToRemoveFilter,
            IExternalFilesUtilitiesWrapper externalFilesUtilitiesWrapper)
        {
            // [NotNull] is only an analysis hint, so this runtime check is what actually rejects a
            // null logger.
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            ProjectMonitoring = projectMonitoring;
            DefaultFileProvider = defaultFileProvider;
            AccessRightsManager = accessRightsManager;
            FileManipulationHistoryManager = fileManipulationHistoryManager;
            OptionFileUpdateService = optionFileUpdateService;
            OptionFileDeleteService = optionFileDeleteService;
            OptionInstructionGenerator = optionInstructionGenerator;
            OptionFileManipulationService = optionFileManipulationService;
            OptionDescriptionDuplicator = optionDescriptionDuplicator;
            FileHistoryManager = fileHistoryManager;
            OptionInstallationDataGenerator = optionInstallationDataGenerator;
            AddOptionCommandBehavior = addOptionCommandBehavior;
            Logger = logger;
            MovedOptionExternalFilesInR1Handler = movedOptionExternalFilesInR1Handler;
            OptionExternalFileToRemoveFilter = optionExternalFileToRemoveFilter;
            ExternalFilesUtilitiesWrapper = externalFilesUtilitiesWrapper;
        }

        /// <summary>
        /// Unlike the injection constructor, this one picks the concrete types itself, and apart
        /// from the guard below it checks none of the services it obtains for null.
        /// </summary>
        [Obsolete("Legacy code architecture support for components which initialize a new Add/Delete -OptionCommand so that old unittests will still run. DO NOT USE this to manually initialize the Add/Delete -OptionCommand.")]
	    internal OptionHandlingOperationContext(IObjectStore objectStore)
	    {
	        // A non-null result means the store already serves a context, so construction stops;
	        // only a store that returns null for this type gets past the guard.
	        if (objectStore.GetService<IOptionHandlingOperationContext>() != null)
	        {
	            // This exception is being thrown, because the service provider is able to handle these requests.
                throw new InvalidOperationException("Do not use this constructor to initialize the OptionHandlingOperationContext. The ServiceProvider handles the IOptionHandlingOperationContext instance already. This is only suitable for bad testable code.");
	        }

            // These five services and the file manipulation service below are the only ones taken
            // from the store, and their results are used without a null check.
            var projectMonitoring = objectStore.GetService<IProjectMonitoring>();
            var defaultFileProvider = objectStore.GetService<IDefaultFileProvider>();
            var accessRightsManager = objectStore.GetService<IAccessRightsManager>();
            var optionFileUpdateService = objectStore.GetService<IOptionFileUpdateService>();
            var optionFileDeleteService = objectStore.GetService<IOptionFileDeleteService>();
            // The history managers are created here rather than fetched, and the same two
            // instances go to the reinstall recognizer, the modified-files provider and the
            // properties.
            var fileManipulationHistoryManager = new FileManipulationHistoryManager();
            // One builder is shared by the file history manager, the modified-files provider and
            // the installation data generator; the matcher goes to the last two, and the blacklist
            // provider only to the modified-files provider.
            var dependencyFileInfoBuilder = new DependencyFileInfoBuilder();
            var dependencyFileInformationMatcher = new DependencyFileInformationMatcher();
            var fileManipulationTargetFileBlacklistProvider = new FileManipulationTargetFileBlacklistProvider();
            var fileHistoryManager = new FileHistoryManager(dependencyFileInfoBuilder);
            // The walker reads dependencies through KopFileDependencyReader over
            // LegacyDependencyReader at the application's option packages path, and this one
            // instance serves both the instruction generator and its compatibility analyzer.
            var dependencyHierarchyWalker = new DependencyHierarchyWalker(new KopFileDependencyReader(new LegacyDependencyReader(TheApplication.OptionPackagesPath)));
            var optionInstructionGenerator = new OptionInstructionGenerator(dependencyHierarchyWalker, new OptionCompatibilityAnalyzer(dependencyHierarchyWalker), new OptionReinstallRecognizer(fileHistoryManager, fileManipulationHistoryManager));
            var optionFileManipulationService = objectStore.GetService<IOptionFileManipulationService>();
            var optionDescriptionDuplicator = new OptionDescriptionDuplicator();
            // This handler shares the ExternalFilesUtilitiesWrapper instance that is also
            // exposed through the ExternalFilesUtilitiesWrapper property.
            var externalFilesUtilitiesWrapper = new ExternalFilesUtilitiesWrapper();
            var movedOptionExternalFilesInR1Handler = new MovedOptionExternalFilesInR1Handler(externalFilesUtilitiesWrapper);
            // This filter is both exposed as a property and handed to the modified-files provider,
            // so both use the same object.
            var optionExternalFileToRemoveFilter = new OptionExternalFileToRemoveFilter();

            // The provider receives the store itself and a fresh OptionFileDeleteProvider; this
            // class does not expose it except through the installation data generator.
            var optionModifiedFilesProvider = new OptionModifiedFilesProvider(new OptionFileDeleteProvider(), fileHistoryManager, fileManipulationHistoryManager, objectStore, defaultFileProvider, dependencyFileInfoBuilder, dependencyFileInformationMatcher, fileManipulationTargetFileBlacklistProvider, movedOptionExternalFilesInR1Handler, optionExternalFileToRemoveFilter);
		    var optionInstallationDataGenerator = new OptionInstallationDataGenerator(
		        optionModifiedFilesProvider,
                optionDescriptionDuplicator, 
                accessRightsManager, 
                dependencyFileInfoBuilder,
                dependencyFileInformationMatcher);

            // On this path the add-option behavior and the logger are always the default
            // implementations, whereas the injection constructor accepts any; the logger is new,
            // so no null check is needed for it.
            var addOptionCommandBehavior = new AddOptionCommandDefaultBehavior(objectStore);
			var logger = new OptionHandlingLogger();

	        // Assigns the same properties as the injection constructor.
	        this.ProjectMonitoring = projectMonitoring;
	        this.DefaultFileProvider = defaultFileProvider;
            this.AccessRightsManager = accessRightsManager;
            this.OptionFileUpdateService = optionFileUpdateService;
	        this.OptionFileDeleteService = optionFileDeleteService;
	        this.FileManipulationHistoryManager = fileManipulationHistoryManager;
	        this.FileHistoryManager = fileHistoryManager;
	        this.OptionInstructionGenerator = optionInstructionGenerator;
	        this.OptionFileManipulationService = optionFileManipulationService;
	        this.OptionDescriptionDuplicator = optionDescriptionDuplicator;
	        this.OptionInstallationDataGenerator = optionInstallationDataGenerator;
	        this.AddOptionCommandBehavior = addOptionCommandBehavior;
	        this.Logger = logger;
	        this.MovedOptionExternalFilesInR1Handler = movedOptionExternalFilesInR1Handler;
	        this.OptionExternalFileToRemoveFilter = optionExternalFileToRemoveFilter;
	        this.ExternalFilesUtilitiesWrapper = externalFilesUtilitiesWrapper;
	    }

	    /// <summary>
	    /// Private setters mean only the constructors assign these properties, so a service cannot
	    /// be swapped after construction.
	    /// </summary>
	    public IProjectMonitoring ProjectMonitoring { get; private set; }
		public IDefaultFileProvider DefaultFileProvider { get; private set; }
		public IAccessRightsManager AccessRightsManager { get; private set; }
        public IAddOptionCommandBehavior AddOptionCommandBehavior { get; private set; }
        public IOptionHandlingLogger Logger { get; private set; }
		public IFileHistoryManager FileHistoryManager { get; private set; }
		public IFileManipulationHistoryManager FileManipulationHistoryManager { get; private set; }
		public IOptionDescriptionDuplicator OptionDescriptionDuplicator { get; private set; }
		public IOptionFileDeleteService OptionFileDeleteService { get; private set; }
		public IOptionFileManipulationService OptionFileManipulationService { get; private set; }
		public IOptionFileUpdateService OptionFileUpdateService { get; private set; }
		public IOptionInstallationDataGenerator OptionInstallationDataGenerator { get; private set; }
		public IOptionInstructionGenerator OptionInstructionGenerator { get; private set; }
        public IMovedOptionExternalFilesInR1Handler MovedOptionExternalFilesInR1Handler { get; private set; }
        public IOptionExternalFileToRemoveFilter OptionExternalFileToRemoveFilter { get; private set; }
        /// <summary>
        /// Only the legacy constructor ties this instance to the moved-files handler; the injection
        /// constructor stores whatever it is given.
        /// </summary>
        public IExternalFilesUtilitiesWrapper ExternalFilesUtilitiesWrapper { get; private set; }
	}
}
