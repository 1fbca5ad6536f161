/*
 * Holds the validation results for a space's name and its maximum velocity.
 */
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Validation
{
    /// <summary>
    /// Both results are stored as given.
    /// </summary>
    internal class SpaceValidationInfo : ISpaceValidationInfo
    {
        public SpaceValidationInfo(
            IValidationResult<string> nameValidation,
            IValidationResultWithUnit<double> maxVelocityValidation)
        {
            NameValidation = nameValidation;
            MaxVelocityValidation = maxVelocityValidation;
        }

        public IValidationResult<string> NameValidation { get; }

        public IValidationResultWithUnit<double> MaxVelocityValidation { get; }
    }
}
