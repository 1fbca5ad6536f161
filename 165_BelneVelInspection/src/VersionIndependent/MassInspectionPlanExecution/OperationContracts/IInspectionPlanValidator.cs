/*
 * Checks one plan against a function folder and returns an InspectionPlanValidationResult. The
 * folder path is marked NotNull, but the plan itself carries no such mark.
 */
using JetBrains.Annotations;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data;
using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts
{
    public interface IInspectionPlanValidator
    {
        InspectionPlanValidationResult ValidateInspectionPlan(InspectionPlan inspectionPlan, [NotNull] string functionFolderPath);
    }
}
