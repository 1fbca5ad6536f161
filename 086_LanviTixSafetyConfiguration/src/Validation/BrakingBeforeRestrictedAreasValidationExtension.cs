/*
 * Validates the braking-before-restricted-areas activation flag, combining the flag with the
 * model's overall configuration validity into one bool result.
 */
using System.ComponentModel;

using LanviTix.SafetyConfiguration.Contracts.BrakingBefore;
using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.Validation
{
    static internal class BrakingBeforeRestrictedAreasValidationExtension
    {
        public static IBrakeBeforeRestrictedAreasValidationInfo Validate(this ISafetyBrakeBeforeRestrictedAreasData bbraModel)
        {
            // This runs before IsConfigurationValid is read below, so the validity is taken after
            // the update.
            bbraModel.UpdateBrakingBeforeParameters();

            // A disabled feature is always valid; when enabled, validity follows
            // IsConfigurationValid. For example, Enabled true with IsConfigurationValid false
            // gives isValid false, and Enabled.Error is passed along.
            bool isValid = !bbraModel.Enabled.CurrentBoolValue || bbraModel.IsConfigurationValid;
            var activationValidation = new ValidationResult<bool>(bbraModel.Enabled.CurrentBoolValue, isValid, bbraModel.Enabled.Error, false);

            return new BrakeBeforeRestrictedAreasValidationInfo(activationValidation);
        }
    }
}
