using BelneVel.SafetyConfig.ViewModel.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    /// <summary>
    /// Provides plausibility checks for monitoring space activation by input.
    /// </summary>
    public class MonitoringSpacesActivationByInputPlausibility : IPlausibilityCheck
    {
        /// <summary>
        /// The parameters needed for the plausibility checks.
        /// </summary>
        private readonly IMonitoringSpacesActivationByInputPlausibilityParameters evaluationParameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="MonitoringSpacesActivationByInputPlausibility"/> class.
        /// </summary>
        /// <param name="activationByinputPlausibilityParameters">Parameters, must not be null.</param>
        /// <exception cref="ArgumentNullException">The passed value is null.</exception>
        public MonitoringSpacesActivationByInputPlausibility(
            IMonitoringSpacesActivationByInputPlausibilityParameters activationByinputPlausibilityParameters)
        {
            this.evaluationParameters = activationByinputPlausibilityParameters
                ?? throw new ArgumentNullException("activationByinputPlausibilityParameters");
        }

        /// <summary>
        /// Determines if the plausibility of the given parameters is OK.
        /// </summary>
        /// <returns>
        /// Returns a list of occured plausibility errors. If no errors occured empty list is returned.
        /// </returns>
        public IList<IPlausibilityResult> IsValid()
        {
            List<IPlausibilityResult> errors = new List<IPlausibilityResult>();

            // Only spaces whose activation code equals the activation-by-input value are checked.
            // All other spaces pass without error.
            foreach (var space in this.evaluationParameters.MonitoringSpaces.Where(
                space => space.Activation.Value == this.evaluationParameters.ActivationByInputValue))
            {
                if (this.evaluationParameters.SafeOperationOption)
                {
                    // With the option set, a full safety communication interface never yields an
                    // error here. Without it, a space numbered 11 or less is always reported. A
                    // higher number is reported only when
                    // ExistsDeviceForMontoringByInputOfSpace12To16 is false. For example, space 14
                    // with that device passes and space 5 fails.
                    if ((!this.evaluationParameters.ExistsDeviceForMontoringByInputOfSpace12To16 ||
                        space.SpaceNumber <= 11) && !this.evaluationParameters.IsFullSafetyCommunicationInterface)
                    {
                        errors.Add(
                    new PlausibilityResult(
                        new PlausibilityErrorInfo(
                            "Plausi_MonitoringSpace_ActivationByInput",
                            space.Name),
                        PlausibilityType.Normal));
                    }
                }
                else
                {
                    // Without the safe operation option, every space activated by input is an
                    // error, whatever the interface.
                    errors.Add(
                        new PlausibilityResult(
                            new PlausibilityErrorInfo(
                                "Plausi_MonitoringSpace_ActivationByInputForSafeOperationOnly",
                                space.Name),
                            PlausibilityType.Normal));
                }
            }

            return errors;
        }
    }
}
