using Syritia.Components;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.BatchExecutor
{
    /// <summary>
    /// Reports the progress of a batch run (steps per project) and passes on a cancel request;
    /// the wizard, the console program and scripts each show it their own way.
    /// </summary>
    public interface IBatchExecutorProgressReporter : IProgress
    {
    }
}
