namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation.ProjectExecutor
{
    using BelneVel.CoreUtil.IO.FileSystemAccessFeatures;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Plan;
    using BelneVel.Inspection.VersionIndependent.Contracts.Operation;
    using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts;
    using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.ProjectExecutor;

    /// <summary>
    /// Holds necessary components for the project executor and its execution context.
    /// By copying the components to the project executor and the execution context,
    /// usage is kept short an clear.
    /// </summary>
    public class OperationContext : IOperationContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OperationContext"/> class.
        /// </summary>
        /// <param name="copyHandler">
        /// The copy handler.
        /// </param>
        /// <param name="projectConverter">
        /// The project converter.
        /// </param>
        /// <param name="inspectionPlanProvider">
        /// The inspection plan provider.
        /// </param>
        /// <param name="enumerableFileSystemAccess">
        /// The enumerable file system access.
        /// </param>
        /// <param name="executorErrorHandler">
        /// The executor error handler.
        /// </param>
        /// <param name="resourceManagerWrapper">
        /// The resource manager wrapper.
        /// </param>
        /// <param name="reportGenerator">
        /// The report generator.
        /// </param>
        /// <param name="projectExecutionContextHandler">
        /// The project execution context handler.
        /// </param>
        /// <param name="messageGenerator">
        /// The message generator.
        /// </param>
        public OperationContext(
            ICopyHandler copyHandler,
            IProjectConverter projectConverter,
            IInspectionPlanProvider inspectionPlanProvider,
            IEnumerableFileSystemAccess enumerableFileSystemAccess,
            IResourceManagerWrapper resourceManagerWrapper,
            IExecutorErrorHandler executorErrorHandler,
            IReportGenerator reportGenerator,
            IProjectExecutionContextHandler projectExecutionContextHandler,
            IMessageGenerator messageGenerator)
        {
            // No argument is checked here, so any of the components can be null and will only fail
            // when used.
            this.CopyHandler = copyHandler;
            this.ProjectConverter = projectConverter;
            this.InspectionPlanProvider = inspectionPlanProvider;
            this.EnumerableFileSystemAccess = enumerableFileSystemAccess;
            this.ResourceManagerWrapper = resourceManagerWrapper;
            this.ExecutorErrorHandler = executorErrorHandler;
            this.ReportGenerator = reportGenerator;
            this.ProjectExecutionContextHandler = projectExecutionContextHandler;
            // The message generator is set only here, because its property has no setter, while
            // all other components can be replaced after construction.
            this.MessageGenerator = messageGenerator;
        }

        /// <inheritdoc />
        public ICopyHandler CopyHandler { get; set; }

        /// <inheritdoc />
        public IProjectConverter ProjectConverter { get; set; }

        /// <inheritdoc />
        public IInspectionPlanProvider InspectionPlanProvider { get; set; }

        /// <inheritdoc />
        public IEnumerableFileSystemAccess EnumerableFileSystemAccess { get; set; }

        /// <inheritdoc />
        public IResourceManagerWrapper ResourceManagerWrapper { get; set; }

        /// <inheritdoc />
        public IExecutorErrorHandler ExecutorErrorHandler { get; set; }

        /// <inheritdoc />
        public IReportGenerator ReportGenerator { get; set; }

        /// <inheritdoc />
        public IProjectExecutionContextHandler ProjectExecutionContextHandler { get; set; }

        /// <inheritdoc />
        public IMessageGenerator MessageGenerator { get; }
    }
}
