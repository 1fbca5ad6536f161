/*
 * Checks the selected customer interface against the controller and bus setup and reports each
 * conflict as a correctable plausibility result. IsValid reads every input through the injected
 * parameters object and tests four independent rules. It adds one result for each rule that fails,
 * so one selection can produce several results. Every result carries the same kind of
 * PlausibilitySolution, built by CalculateSolutionForCustomerInterface, which writes the automatic
 * customer interface code into the CustomerInterface data object.
 */
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using System;
using System.Collections.Generic;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    /// <summary>
    /// Plausibility check for choosing customer interface.
    /// </summary>
    public class CustomerInterfacePlausibility : IPlausibilityCheck
    {
        /// <summary>
        /// Supplies both the current selection and the option codes it is compared against; these
        /// are queried on each IsValid call.
        /// </summary>
        private readonly ICustomerInterfacePlausibilityParameters evaluationParameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerInterfacePlausibility"/> class.
        /// </summary>
        /// <param name="customerInterfacePlausibilityParameters">
        /// The necessary parameters for the interface plausibility check.
        /// <see cref="ICustomerInterfacePlausibilityParameters"/>
        /// </param>
        public CustomerInterfacePlausibility(ICustomerInterfacePlausibilityParameters customerInterfacePlausibilityParameters)
        {
            if (customerInterfacePlausibilityParameters == null)
            {
                throw new ArgumentNullException(nameof(customerInterfacePlausibilityParameters));
            }

            this.evaluationParameters = customerInterfacePlausibilityParameters;
        }

        /// <inheritdoc/>
        public IList<IPlausibilityResult> IsValid()
        {

            var plausibility = new List<IPlausibilityResult>();

            // Rule 1: the operating-mode-output-on-peripheral code is plausible only when a device
            // providing operating mode output exists.
            if (!this.evaluationParameters.ExistsDeviceWithOperatingModeOutput
                && this.evaluationParameters.CustomerInterface.Value == this.evaluationParameters.CustomerInterfaceOperatingModeOutputOnPeripheralEnabled)
            {
                plausibility.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_CustomerInterfaceWithOperatingModeOutputNotPossible"), PlausibilityType.AutomaticCorrectionPossible, this.CalculateSolutionForCustomerInterface(this.evaluationParameters.CustomerInterfaceAutomatically)));
            }

            // Rule 2: the two discrete C5 micro codes need a C5 micro controller.
            if (this.SelectedCustomerInterfaceIsForC5Micro()
                && !this.evaluationParameters.IsC5MicroController)
            {
                plausibility.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_CustomerInterfaceC5MicroControllerNeeded"), PlausibilityType.AutomaticCorrectionPossible, this.CalculateSolutionForCustomerInterface(this.evaluationParameters.CustomerInterfaceAutomatically)));
            }

            // Rule 3: the Profisafe-with-medical-second-brake code needs a C5 generation
            // controller and ProfiSafe; failing either condition adds one result.
            if (this.evaluationParameters.CustomerInterface.Value == this.evaluationParameters.ProfisafeWithMedical2ndBrake)
            {
                if (!this.evaluationParameters.IsC5Controller
                    || !this.evaluationParameters.HasProfiSafe)
                {
                    plausibility.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_CustomerInterfaceC5MicroControllerWithProfiSafeNeeded"), PlausibilityType.AutomaticCorrectionPossible, this.CalculateSolutionForCustomerInterface(this.evaluationParameters.CustomerInterfaceAutomatically)));
                }
            }

            // Rule 4 is checked independently of rule 3. With that code selected, no ProfiSafe and
            // Ifbsafe added, two results are returned, both offering the same correction.
            if (this.evaluationParameters.CustomerInterface.Value == this.evaluationParameters.ProfisafeWithMedical2ndBrake && this.evaluationParameters.HasIfbsafe)
            {
                plausibility.Add(new PlausibilityResult(
                    new PlausibilityErrorInfo("Plausi_CustomerInterfaceIfbsafeWithProfisafeWithMedical2ndBrakeNotAllowed"),
                    PlausibilityType.AutomaticCorrectionPossible,
                    this.CalculateSolutionForCustomerInterface(this.evaluationParameters.CustomerInterfaceAutomatically)));
            }

            // An empty list means the selection passed all four rules.
            return plausibility;
        }

        /// <summary>
        /// The lambda captures goodValue. It returns false when the receiver is not enum data or
        /// SetValue rejects the value, so the caller can tell the correction did not apply.
        /// CustomerInterface is passed with it as the object to correct.
        /// </summary>
        private PlausibilitySolution CalculateSolutionForCustomerInterface(uint goodValue)
        {
            return new PlausibilitySolution(
                (rcv) =>
                {
                var enumData = rcv as IEnumValueData;
                if (enumData is null)
                {
                    return false;
                }

                if (!enumData.SetValue(goodValue))
                {
                    return false;
                }

                SCHelpers.TraceVerbose($" - Force \"CustomerInterface\" to {goodValue}.");
                return true;
                }, this.evaluationParameters.CustomerInterface);
        }

        /// <summary>
        /// True only for the two discrete C5 micro codes, with and without operating mode output.
        /// </summary>
        private bool SelectedCustomerInterfaceIsForC5Micro()
        {
            return this.evaluationParameters.CustomerInterface.Value == this.evaluationParameters.DiscreteC5MicroWithJr
                    || this.evaluationParameters.CustomerInterface.Value == this.evaluationParameters.DiscreteC5MicroWithJrAndOperatingModeOutput;
        }
    }
}
