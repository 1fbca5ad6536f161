using BelneVel.SafetyConfig.ViewModel.Interfaces;
using System;
using System.Collections.Generic;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    /// <summary>
    /// Provides plausibility checks for the common parameters.
    /// </summary>
    public class CommonParametersPlausibility : IPlausibilityCheck
    {
        /// <summary>
        /// The parameters needed for the plausibility checks.
        /// </summary>
        private readonly ICommonParametersPlausibilityParameters evaluationParameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonParametersPlausibility"/> class.
        /// </summary>
        /// <param name="commonParametersPlausibilityParameters">Parameters, must not be null.</param>
        /// <exception cref="ArgumentNullException">The passed value is null.</exception>
        public CommonParametersPlausibility(ICommonParametersPlausibilityParameters commonParametersPlausibilityParameters)
        {
            this.evaluationParameters = commonParametersPlausibilityParameters
                ?? throw new ArgumentNullException("commonParametersPlausibilityParameters");
        }

        /// <summary>
        /// Determines if the plausibility of the given parameters is OK.
        /// </summary>
        /// <returns>
        /// Returns a list of occured plausibility errors. If no errors occured empty list is returned.
        /// </returns>
        public IList<IPlausibilityResult> IsValid()
        {
            // The method always returns this list, and it holds at most one entry because only one
            // check follows.
            List<IPlausibilityResult> errors = new List<IPlausibilityResult>();
            // The remaining check is skipped only when both options are missing. Either option
            // alone keeps it active.
            if (!this.evaluationParameters.SafeOperationOption &&
                !this.evaluationParameters.SafeRangeMonitoringOption)
            {
                // no safe operation data so no more plausi checks required.
                return errors;
            }

            // An error is raised only when neither source exists. One device at the cabinet or one
            // on the bus is enough.
            if (!this.evaluationParameters.ExistsDeviceForMasteringTestInputAtCabinet &&
                !this.evaluationParameters.ExistsDeviceForMasteringTestInputByBusInterface)
            {
                // no mastering switch outside of safety controller
                errors.Add(
                    new PlausibilityResult(
                        new PlausibilityErrorInfo("Plausi_SafeMonitoringNoDeviceForMasteringInput"),
                        PlausibilityType.Normal));
            }

            return errors;
        }
    }
}
