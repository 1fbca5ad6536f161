/*
 * Holds the single configuration name result. Its value comes from the project name in
 * SafetyConfigMetaDataValidationExtensions.Validate and is stored unchanged.
 */
using LanviTix.SafetyConfiguration.Contracts.SafetyConfigMetaData;
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Validation
{
    internal class SafetyConfigMetaDataValidationInfo : ISafetyConfigMetaDataValidationInfo
    {
        public SafetyConfigMetaDataValidationInfo(IValidationResult<string> configNameValidation)
        {
            ConfigNameValidation = configNameValidation;
        }

        public IValidationResult<string> ConfigNameValidation { get; }
    }
}
