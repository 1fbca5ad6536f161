/*
 * Groups the services a project executor works with. Unlike the batch executor's context, most of
 * the properties here have setters, so a service can be replaced after the context is built.
 * MessageGenerator and ReportGenerator are the only get-only members.
 */
using BelneVel.CoreUtil.IO.FileSystemAccessFeatures;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.Plan;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.ProjectExecutor
{
    public interface IOperationContext
    {
        ICopyHandler CopyHandler { get; set; }

        IEnumerableFileSystemAccess EnumerableFileSystemAccess { get; set; }

        IExecutorErrorHandler ExecutorErrorHandler { get; set; }

        IInspectionPlanProvider InspectionPlanProvider { get; set; }

        IMessageGenerator MessageGenerator { get; }

        IProjectConverter ProjectConverter { get; set; }

        IProjectExecutionContextHandler ProjectExecutionContextHandler { get; set; }

        IReportGenerator ReportGenerator { get; }

        IResourceManagerWrapper ResourceManagerWrapper { get; set; }
    }
}
