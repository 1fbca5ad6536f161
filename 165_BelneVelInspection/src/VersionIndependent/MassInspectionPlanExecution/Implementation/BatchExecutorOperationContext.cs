/*
 * Bundles the twelve services the batch executor needs into one object. The constructor rejects
 * any null argument with an ArgumentNullException naming it, then assigns each argument to a
 * get-only property, so the set can't change after construction. BatchExecutor reads every service
 * through this object, some of them from its parallel project workers.
 */
namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation
{
    using System;

    using JetBrains.Annotations;

    using BelneVel.CoreUtil.IO;
    using BelneVel.Inspection.VersionIndependent.Contracts.Operation;
    using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts;
    using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.BatchExecutor;
    using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.ProjectExecutor;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Plan;

    /// <summary>
    /// This context provides all operations required by a batch executor.
    /// </summary>
    public class BatchExecutorOperationContext : IBatchExecutorOperationContext
    {
        /// <summary>
        /// The checks run in a fixed order that differs slightly from the parameter order;
        /// reportGenerator, for instance, is checked before environmentValidator. When several
        /// arguments are null, the exception names the first one checked.
        /// </summary>
        public BatchExecutorOperationContext(
            [NotNull] IProjectExecutor projectExecutor,
            [NotNull] IInspectionLogger inspectionLogger,
            [NotNull] IProjectConverter projectConverter,
            [NotNull] IInspectionPlanProvider inspectionPlanProvider,
            [NotNull] IProjectExecutionContextHandler projectExecutionContextHandler,
            [NotNull] IInspectionPlanValidator inspectionPlanValidator,
            [NotNull] IExecutorErrorHandler executorErrorHandler,
            [NotNull] IEnvironmentValidator environmentValidator,
            [NotNull] IFileSystemAccess fileSystemAccess,
            [NotNull] IFolderResolver folderResolver,
            [NotNull] IReportGenerator reportGenerator,
            [NotNull] IDirectoryWalker directoryWalker)
        {
            if (projectExecutor == null)
            {
                throw new ArgumentNullException(nameof(projectExecutor));
            }

            if (inspectionLogger == null)
            {
                throw new ArgumentNullException(nameof(inspectionLogger));
            }

            if (projectConverter == null)
            {
                throw new ArgumentNullException(nameof(projectConverter));
            }

            if (inspectionPlanProvider == null)
            {
                throw new ArgumentNullException(nameof(inspectionPlanProvider));
            }

            if (projectExecutionContextHandler == null)
            {
                throw new ArgumentNullException(nameof(projectExecutionContextHandler));
            }

            if (inspectionPlanValidator == null)
            {
                throw new ArgumentNullException(nameof(inspectionPlanValidator));
            }

            if (executorErrorHandler == null)
            {
                throw new ArgumentNullException(nameof(executorErrorHandler));
            }

            if (reportGenerator == null)
            {
                throw new ArgumentNullException(nameof(reportGenerator));
            }

            if (environmentValidator == null)
            {
                throw new ArgumentNullException(nameof(environmentValidator));
            }

            if (fileSystemAccess == null)
            {
                throw new ArgumentNullException(nameof(fileSystemAccess));
            }

            if (folderResolver == null)
            {
                throw new ArgumentNullException(nameof(folderResolver));
            }

            if (directoryWalker == null)
            {
                throw new ArgumentNullException(nameof(directoryWalker));
            }

            // Assignment happens only after every check passes, so a failed construction never
            // yields a partly filled context.
            this.ProjectExecutor = projectExecutor;
            this.InspectionLogger = inspectionLogger;
            this.ProjectConverter = projectConverter;
            this.InspectionPlanProvider = inspectionPlanProvider;
            this.ProjectExecutionContextHandler = projectExecutionContextHandler;
            this.InspectionPlanValidator = inspectionPlanValidator;
            this.ExecutorErrorHandler = executorErrorHandler;
            this.EnvironmentValidator = environmentValidator;
            this.FileSystemAccess = fileSystemAccess;
            this.FolderResolver = folderResolver;
            this.ReportGenerator = reportGenerator;
            this.DirectoryWalker = directoryWalker;
        }

        /// <summary>
        /// Reset before each batch run, fed with per-project exceptions, and turned by
        /// BatchExecutor into the run's return code at the end.
        /// </summary>
        public IExecutorErrorHandler ExecutorErrorHandler { get; }

        public IInspectionLogger InspectionLogger { get; }

        /// <summary>
        /// Loads the global inspection plan file named in the runner parameters.
        /// </summary>
        public IInspectionPlanProvider InspectionPlanProvider { get; }

        /// <summary>
        /// Checks a loaded plan against the functions under the function folder.
        /// </summary>
        public IInspectionPlanValidator InspectionPlanValidator { get; }

        /// <summary>
        /// Deletes the files it created when BatchExecutor post-processes the batch.
        /// </summary>
        public IProjectConverter ProjectConverter { get; }

        /// <summary>
        /// Prepares, executes and post-processes single projects; BatchExecutor calls it from
        /// several threads at once.
        /// </summary>
        public IProjectExecutor ProjectExecutor { get; }

        /// <summary>
        /// Generates the batch report and returns its file path.
        /// </summary>
        public IReportGenerator ReportGenerator { get; }

        /// <summary>
        /// Creates one context per project, with ids "ID1", "ID2" and so on.
        /// </summary>
        public IProjectExecutionContextHandler ProjectExecutionContextHandler { get; }

        /// <summary>
        /// Used twice in Prepare: once on the raw parameters and once after the project paths are
        /// collected.
        /// </summary>
        public IEnvironmentValidator EnvironmentValidator { get; }

        /// <summary>
        /// Used for the plan file existence check and for deleting the project copy folder.
        /// </summary>
        public IFileSystemAccess FileSystemAccess { get; }

        public IFolderResolver FolderResolver { get; }

        /// <summary>
        /// Finds the project files under the project folder.
        /// </summary>
        public IDirectoryWalker DirectoryWalker { get; }
    }
}
