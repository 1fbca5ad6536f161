/*
 * Holds the validation result for the configuration name string.
 */
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Contracts.SafetyConfigMetaData
{
    public interface ISafetyConfigMetaDataValidationInfo
    {
        IValidationResult<string> ConfigNameValidation { get; }
    }
}
