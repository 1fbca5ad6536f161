namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation.ProjectExecutor
{
    using Syritia.Components;

    using BelneVel.AtomsServicesInterfaces;
    using BelneVel.CoreUtil.DependencyInjection;
    using BelneVel.CoreUtil.IO.Compression.Zip.ZipFileFeatures;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Plan;
    using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;
    using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts;
    using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.ProjectExecutor;

    /// <summary>
    /// Holds necessary components for the project project execution context.
    /// By copying the components to the project executor and the execution context,
    /// usage is kept short an clear.
    /// </summary>
    public class ProjectExecutionContext : IProjectExecutionContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectExecutionContext"/> class.
        /// </summary>
        /// <param name="readOnlyObjectStore">
        /// The read only object store.
        /// </param>
        /// <param name="atomsServices">
        /// The atoms services.
        /// </param>
        /// <param name="readOnlySolution">
        /// The read only solution.
        /// </param>
        /// <param name="rdcDataReader">
        /// The RDC data reader.
        /// </param>
        /// <param name="runDataEnvironmentCreator">
        /// The run data environment creator.
        /// </param>
        /// <param name="logger">
        /// The logger.
        /// </param>
        /// <param name="projectRunRobotInfoDataProvider">
        /// The project run robot info data provider.
        /// </param>
        /// <param name="progress">
        /// The progress.
        /// </param>
        /// <param name="inspectionPlanRunner">
        /// The inspection plan runner.
        /// </param>
        /// <param name="container">
        /// The dependency injection container.
        /// </param>
        public ProjectExecutionContext(
            IReadOnlyObjectStore readOnlyObjectStore,
            IAtomsServices atomsServices,
            IReadOnlySolution readOnlySolution,
            IRdcDataReader rdcDataReader,
            IRunDataEnvironmentCreator runDataEnvironmentCreator,
            IInspectionLogger logger,
            IProjectRunRobotInfoDataProvider projectRunRobotInfoDataProvider,
            IProgress progress,
            IInspectionPlanRunner inspectionPlanRunner,
            IContainer container)
        {
            // No argument is checked here; null components are stored as given.
            this.ReadOnlyObjectStore = readOnlyObjectStore;
            this.AtomsServices = atomsServices;
            this.ReadOnlySolution = readOnlySolution;
            this.RdcDataReader = rdcDataReader;
            this.RunDataEnvironmentCreator = runDataEnvironmentCreator;
            this.Logger = logger;
            this.ProjectRunRobotInfoDataProvider = projectRunRobotInfoDataProvider;
            this.Progress = progress;
            this.InspectionPlanRunner = inspectionPlanRunner;
            this.Container = container;
        }

        /// <summary>
        /// The store, services, solution, readers, logger, robot info provider and container are
        /// fixed for the lifetime of the context, while progress and plan runner can be replaced.
        /// </summary>
        public IReadOnlyObjectStore ReadOnlyObjectStore { get; }

        public IAtomsServices AtomsServices { get; }

        public IReadOnlySolution ReadOnlySolution { get; }

        public IRdcDataReader RdcDataReader { get; }

        public IRunDataEnvironmentCreator RunDataEnvironmentCreator { get; }

        public IInspectionLogger Logger { get; }

        public IProjectRunRobotInfoDataProvider ProjectRunRobotInfoDataProvider { get; }

        /// <inheritdoc />
        public IProgress Progress { get; set; }

        /// <inheritdoc />
        public IInspectionPlanRunner InspectionPlanRunner { get; set; }

        public IContainer Container { get; }
    }
}
