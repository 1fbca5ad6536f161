/*
 * Outcome of loading one inspection plan, pairing the plan with a deserialization error type.
 */
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result
{
    public class InspectionPlanLoadResult
    {
        public DeserializationErrorType DeserializationErrorType
        {
            get;
            set;
        }

        public InspectionPlan InspectionPlan
        {
            get;
            set;
        }
    }
}
