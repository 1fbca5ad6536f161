/*
 * Bundles the services a batch executor relies on into a single object whose properties are all
 * get-only. These cover directory walking, environment and plan validation, error handling, file
 * system access, folder resolution, logging, plan loading, project conversion, execution context
 * handling, project execution and report generation.
 */
using BelneVel.CoreUtil.IO;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Plan;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.ProjectExecutor;
using IReportGenerator = BelneVel.Inspection.VersionIndependent.Contracts.Operation.IReportGenerator;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.BatchExecutor
{
    public interface IBatchExecutorOperationContext
    {
        IDirectoryWalker DirectoryWalker { get; }

        IEnvironmentValidator EnvironmentValidator { get; }

        IExecutorErrorHandler ExecutorErrorHandler { get; }

        IFileSystemAccess FileSystemAccess { get; }

        IFolderResolver FolderResolver { get; }

        IInspectionLogger InspectionLogger { get; }

        IInspectionPlanProvider InspectionPlanProvider { get; }

        IInspectionPlanValidator InspectionPlanValidator { get; }

        IProjectConverter ProjectConverter { get; }

        IProjectExecutionContextHandler ProjectExecutionContextHandler { get; }

        IProjectExecutor ProjectExecutor { get; }

        /// <summary>
        /// The alias at the top selects the Inspection Contracts.Operation IReportGenerator, so
        /// this property offers the batch report, run report and robot sheet methods declared
        /// there.
        /// </summary>
        IReportGenerator ReportGenerator { get; }
    }
}
