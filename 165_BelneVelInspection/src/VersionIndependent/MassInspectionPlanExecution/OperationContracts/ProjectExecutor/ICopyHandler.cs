/*
 * Copy takes a copy directory and a project path and returns a FileCopy, the same type that
 * Cleanup takes, so each copy can be handed back for cleanup.
 */
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts.ProjectExecutor;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.ProjectExecutor
{
    public interface ICopyHandler
    {
        void Cleanup(FileCopy fileCopy);

        FileCopy Copy(string copyDirectory, string projectPath);
    }
}
