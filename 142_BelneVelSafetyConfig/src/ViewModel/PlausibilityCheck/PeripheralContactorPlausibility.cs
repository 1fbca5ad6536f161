/*
 * Checks the peripheral contactor setting against the firmware, the communication setup, the
 * available devices and the controller subtype. On firmware 8.2 an external-PLC contactor needs a
 * ProfiSafe interface; on other firmware it needs a matching device. Whenever the contactor is
 * used at all, a missing device or a Small or Tiny controller yields a result that can be
 * corrected automatically by setting the contactor to the not-used value. The results are
 * independent, so one call can return up to three.
 */
namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    using System;
    using System.Collections.Generic;

    using BelneVel.AtomsServices.DeviceControllerServices;
    using BelneVel.Interfaces.Safety;
    using BelneVel.SafetyConfig.Common;
    using BelneVel.SafetyConfig.ViewModel.Helpers;
    using BelneVel.SafetyConfig.ViewModel.Interfaces;

    public class PeripheralContactorPlausibility : IPlausibilityCheck
    {
        private readonly IPeripheralContactorPlausibilityParameters evaluationParameters;

        public PeripheralContactorPlausibility(IPeripheralContactorPlausibilityParameters peripheralContactorPlausibilityParameters)
        {
            this.evaluationParameters = peripheralContactorPlausibilityParameters ?? throw new ArgumentNullException(nameof(peripheralContactorPlausibilityParameters));
        }

        public IList<IPlausibilityResult> IsValid()
        {
            var results = new List<IPlausibilityResult>();
            // The firmware decides which of the two external-PLC rules applies; exactly one of
            // them is evaluated.
            if (this.evaluationParameters.IsFirmwareVersion82)
            {
                if (!this.evaluationParameters.IsProfiSafeInterface && this.evaluationParameters.PeripheralContactor.Value == this.evaluationParameters.PeripheralContactorByExternalPlc)
                {
                    results.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_PeripheralContactor_ProfiSafe"), PlausibilityType.Normal));
                }
            }
            else
            {
                if (!this.evaluationParameters.ExistsDeviceForPeripheralContactorFromExternalPlc && (this.evaluationParameters.PeripheralContactor.Value == this.evaluationParameters.PeripheralContactorByExternalPlc))
                {
                    results.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_PeripheralContactorNotDefined"), PlausibilityType.Normal));
                }
            }

            // Both following checks run only when a contactor is configured, and each adds its own
            // result with its own correction.
            if (this.evaluationParameters.PeripheralContactor.Value != this.evaluationParameters.PeripheralContactorNotUsed)
            {
                if (!this.evaluationParameters.ExistsDeviceForPeripheralContactor)
                {
                    results.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_NoDeviceForPeripheralContactor"), PlausibilityType.AutomaticCorrectionPossible, this.CalculateSolutionForPeripheralContactor(this.evaluationParameters.PeripheralContactorNotUsed)));
                }

                // D. 107296: Check if there isn't configured a peripheral contact for compacts.
                if (this.evaluationParameters.ControllerSubtype == ControllerSubtype.Small || this.evaluationParameters.ControllerSubtype == ControllerSubtype.Tiny)
                {
                    // This may also fire alongside the missing-device result, giving two
                    // corrections that both set the same not-used value.
                    results.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_NoPeripheralContactorCompactSmallSize"), PlausibilityType.AutomaticCorrectionPossible, this.CalculateSolutionForPeripheralContactor(this.evaluationParameters.PeripheralContactorNotUsed)));
                }
            }

            return results;
        }

        /// <summary>
        /// Builds a correction that writes goodValue into the enum value it receives and stores the
        /// contactor setting as its tag.
        /// </summary>
        private PlausibilitySolution CalculateSolutionForPeripheralContactor(uint goodValue)
        {
            return new PlausibilitySolution(
                rcv =>
                    {
                        // Fails without change if the argument is not an enum value or SetValue
                        // rejects the value.
                        if (!(rcv is IEnumValueData enum1) || !enum1.SetValue(goodValue))
                        {
                            return false;
                        }

                        SCHelpers.TraceVerbose($" - Force \"PeripheralContactor\" to {goodValue}.");
                        return true;
                    },
                this.evaluationParameters.PeripheralContactor);
        }
    }
}
