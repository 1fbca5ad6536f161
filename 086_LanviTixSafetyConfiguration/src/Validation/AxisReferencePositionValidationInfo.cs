/*
 * Carries the one reference position result for an axis.
 * ReferencePositionValidationExtensions.ValidateReferencePosition supplies it either straight from
 * the factory or rebuilt with a minimum-distance error.
 */
using LanviTix.SafetyConfiguration.Contracts.ReferencePosition;
using LanviTix.SafetyConfiguration.Contracts.Validation;
using LanviTix.SafetyConfiguration.Properties;

namespace LanviTix.SafetyConfiguration.Validation
{
    class AxisReferencePositionValidationInfo : IAxisReferencePositionValidationInfo
    {
        public AxisReferencePositionValidationInfo(IValidationResult<double> referencePositionValidation)
        {
            ReferencePositionValidation = referencePositionValidation;
        }

        public IValidationResult<double> ReferencePositionValidation { get; }
    }
}
