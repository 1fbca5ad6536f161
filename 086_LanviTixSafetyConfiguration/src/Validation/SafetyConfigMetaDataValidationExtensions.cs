/*
 * Validates the project metadata by turning the project name into a result, which
 * SafetyConfigMetaDataValidationInfo exposes as the configuration name.
 */
using LanviTix.SafetyConfiguration.Contracts.SafetyConfigMetaData;
using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.Validation
{
    static internal class SafetyConfigMetaDataValidationExtensions
    {
        public static ISafetyConfigMetaDataValidationInfo Validate(this IProjectMetaData metaDataModel)
        {
            var configNameValidation = ValidationResultFactory.Create(metaDataModel.ProjectName);

            return new SafetyConfigMetaDataValidationInfo(configNameValidation);
        }
    }
}
