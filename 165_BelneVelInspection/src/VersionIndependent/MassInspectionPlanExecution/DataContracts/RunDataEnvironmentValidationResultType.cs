/*
 * Lists the outcomes of creating a run data environment. Zero is Success, and each failure has its
 * own negative value from -1 to -6.
 */
namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts
{
    public enum RunDataEnvironmentValidationResultType
    {
        NoFunctionFolderPath = -6,

        PartialInvalidInspectionPlans = -5,

        OnlyExistingInspectionPlanIsNotValid = -4,

        NoValidInspectionPlan = -3,

        NoProject = -2,

        NoInspectionPlan = -1,

        Success = 0
    }
}
