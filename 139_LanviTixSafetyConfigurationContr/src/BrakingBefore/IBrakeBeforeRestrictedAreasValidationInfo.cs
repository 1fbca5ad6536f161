/*
 * Holds the one validation result for the bool activation setting.
 */
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Contracts.BrakingBefore
{
    public interface IBrakeBeforeRestrictedAreasValidationInfo
    {
        IValidationResult<bool> ActivationValidation { get; }
    }
}
