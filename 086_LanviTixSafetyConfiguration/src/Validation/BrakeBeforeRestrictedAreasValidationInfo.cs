/*
 * Holds the single activation result for braking before restricted areas.
 * BrakingBeforeRestrictedAreasValidationExtension.Validate fills it after updating the model's
 * parameters.
 */
using LanviTix.SafetyConfiguration.Contracts.BrakingBefore;
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Validation
{
    internal class BrakeBeforeRestrictedAreasValidationInfo : IBrakeBeforeRestrictedAreasValidationInfo
    {
        public BrakeBeforeRestrictedAreasValidationInfo(IValidationResult<bool> activationValidation)
        {
            ActivationValidation = activationValidation;
        }

        public IValidationResult<bool> ActivationValidation { get; }
    }
}
