/*
 * Holds the validation result, without unit, for one axis reference position.
 */
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Contracts.ReferencePosition
{
    public interface IAxisReferencePositionValidationInfo
    {
        IValidationResult<double> ReferencePositionValidation { get; }
    }
}
