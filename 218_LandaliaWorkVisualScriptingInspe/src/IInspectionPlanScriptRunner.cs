/*
 * Declares a single operation that takes inspection-plan script parameters and a logger for script
 * output, and returns a batch run result.
 */
using JetBrains.Annotations;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.Enums;
using Landalia.Logging;

namespace Landalia.WorkVisual.Scripting.InspectionPlan
{
    public interface IInspectionPlanScriptRunner
    {
        BatchRunResult Execute([NotNull] ScriptingInspectionPlanParameters scriptingInspectionPlanParameters, [NotNull] ILogger scriptLogger);
    }
}
