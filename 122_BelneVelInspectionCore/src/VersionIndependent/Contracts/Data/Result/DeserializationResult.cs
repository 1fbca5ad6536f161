/*
 * Outcome of reading one plan file: the file name, the deserialized configuration, and an error
 * type for what went wrong.
 */
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Configuration;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result
{
    public class DeserializationResult
    {
        public InspectionPlanConfiguration InspectionPlanConfiguration
        {
            get; set;
        }

        public string FileName
        {
            get; set;
        }

        public DeserializationErrorType ErrorType
        {
            get; set;
        }
    }
}
