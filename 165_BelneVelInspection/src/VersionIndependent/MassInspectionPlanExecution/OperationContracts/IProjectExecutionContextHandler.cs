/*
 * Creates an IProjectExecutionContext from an execution id string, and closes an
 * IReadOnlyObjectStore, which is the same kind of store that such a context exposes.
 */
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.ProjectExecutor;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts
{
    public interface IProjectExecutionContextHandler
    {
        void CloseObjectStore(IReadOnlyObjectStore readOnlyObjectStore);

        IProjectExecutionContext CreateProjectExecutionContext(string projectExecutionId);
    }
}
