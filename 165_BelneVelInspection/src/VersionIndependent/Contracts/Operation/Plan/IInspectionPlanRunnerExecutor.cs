/*
 * Runs a single inspection plan and reports through an IProgressReporter. RunCore returns nothing
 * rather than a Task, and both of its arguments are marked NotNull.
 */
using JetBrains.Annotations;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.Inspection.VersionIndependent.Contracts.Views;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Operation.Plan
{
    public interface IInspectionPlanRunnerExecutor
    {
        void RunCore([NotNull] InspectionPlan inspectionPlan, [NotNull] IProgressReporter progressReporter);
    }
}
