/*
 * Flags an enabled rescue system setting that the current configuration cannot support and offers
 * to switch it off. IsValid returns nothing while the setting is off. Otherwise it needs both a
 * device for the rescue system input and the safe operation option. If either is missing, it adds
 * one result whose solution from CalculateSolutionForRescueSystem writes false into the
 * RescueSystemEnabled data object.
 */
using System;
using System.Collections.Generic;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    /// <summary>
    /// Plausibility check for <see cref="ISafetyMachineData.RescueSystemEnabled"/>.
    /// </summary>
    public class RescueSystemEnabledPlausibility : IPlausibilityCheck
    {
        private readonly IRescueSystemEnabledPlausibilityParameters evaluationParameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="RescueSystemEnabledPlausibility"/> class.
        /// </summary>
        /// <param name="rescueSystemEnabledPlausibilityParameters">
        /// The necessary parameters for the <see cref="ISafetyMachineData.RescueSystemEnabled"/> plausibility check.
        /// <see cref="IRescueSystemEnabledPlausibilityParameters"/>
        /// </param>
        public RescueSystemEnabledPlausibility(IRescueSystemEnabledPlausibilityParameters rescueSystemEnabledPlausibilityParameters)
        {
            this.evaluationParameters = rescueSystemEnabledPlausibilityParameters ?? throw new ArgumentNullException(nameof(rescueSystemEnabledPlausibilityParameters));
        }

        /// <inheritdoc/>
        public IList<IPlausibilityResult> IsValid()
        {
            var plausibility = new List<IPlausibilityResult>();

            // A disabled setting is always plausible, so the other inputs are not consulted.
            if (!this.evaluationParameters.RescueSystemEnabled.CurrentBoolValue)
            {
                return plausibility;
            }

            // Either missing prerequisite yields the same single result.
            if (!this.evaluationParameters.ExistsDeviceForRescueSystemInput || !this.evaluationParameters.SafeOperationOption)
            {
                plausibility.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_RescueSystemEnabledNotPossible"), PlausibilityType.AutomaticCorrectionPossible, this.CalculateSolutionForRescueSystem(false)));
                return plausibility;
            }

            return plausibility;
        }

        /// <summary>
        /// The solution returns false when the target is not enum data or SetValue rejects the
        /// value, and it traces the forced value only on success.
        /// </summary>
        private PlausibilitySolution CalculateSolutionForRescueSystem(bool goodValue)
        {
            return new PlausibilitySolution(
                (rcv) =>
                {
                    if (!(rcv is IEnumValueData enumData))
                    {
                        return false;
                    }

                    if (!enumData.SetValue(goodValue))
                    {
                        return false;
                    }

                    // nameof keeps the traced name in step with the property name.
                    SCHelpers.TraceVerbose($" - Force \"{nameof(ICommonSafetyData.RescueSystemEnabled)}\" to {goodValue}.");
                    return true;
                }, this.evaluationParameters.RescueSystemEnabled);
        }
    }
}
