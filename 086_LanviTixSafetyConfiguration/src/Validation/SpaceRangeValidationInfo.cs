/*
 * Holds the validation results for the lower and upper bounds of a space range.
 */
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Validation
{
    /// <summary>
    /// No check is made between the two bounds.
    /// </summary>
    internal class SpaceRangeValidationInfo : ISpaceRangeValidationInfo
    {
        public SpaceRangeValidationInfo(
            IValidationResultWithUnit<double> lowerBoundValidation,
            IValidationResultWithUnit<double> upperBoundValidation)
        {
            LowerBoundValidation = lowerBoundValidation;
            UpperBoundValidation = upperBoundValidation;
        }

        public IValidationResultWithUnit<double> LowerBoundValidation { get; }

        public IValidationResultWithUnit<double> UpperBoundValidation { get; }
    }
}
