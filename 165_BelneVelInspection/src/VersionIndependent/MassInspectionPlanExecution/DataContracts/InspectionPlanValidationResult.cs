/*
 * Lists plan validation outcomes as negative codes, with Success at zero. Valid is an alias with
 * the same value as Success.
 */
namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.DataContracts
{
    public enum InspectionPlanValidationResult
    {
        NotExecutableInspectionFunction = -5,

        NoInspectionSteps = -4,

        NoInspectionPlan = -1,

        Success = 0,

        Valid = Success
    }
}
