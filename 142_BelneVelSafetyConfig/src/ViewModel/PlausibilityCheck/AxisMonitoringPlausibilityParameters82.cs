using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using System;
using System.Collections.Generic;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    /// <summary>
    /// Provides parameters which are used for plausibility checks of axis monitoring (for A1-A6).
    /// </summary>
    public class AxisMonitoringPlausibilityParameters82 : IAxisMonitoringPlausibilityParameters82
    {
        #region Private Members
        /// <summary>
        /// Every member forwards to the view model or the software options on each read; nothing is
        /// cached here.
        /// </summary>
        private readonly ISoftwareOptionsParameter softwareOptionsParameter;
        private readonly ISafetyConfigBaseVM viewModel;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="AxisMonitoringPlausibilityParameters82"/> class.
        /// </summary>
        /// <param name="viewModel">View model, must not be null.</param>
        /// <param name="softwareOptionsParameter">Instance for accessing software offline parameters, must not be null.</param>
        /// <exception cref="ArgumentNullException">The passed values are null.</exception>
        public AxisMonitoringPlausibilityParameters82(
            ISafetyConfigBaseVM viewModel,
            ISoftwareOptionsParameter softwareOptionsParameter)
        {
            // Both dependencies are rejected here so that the getters below can dereference them
            // without further checks.
            if (viewModel == null)
            {
                throw new ArgumentNullException("viewModel");
            }

            if (softwareOptionsParameter == null)
            {
                throw new ArgumentNullException("softwareOptionsParameter");
            }

            this.viewModel = viewModel;
            this.softwareOptionsParameter = softwareOptionsParameter;
        }
        #endregion
        #region IAxisMonitoringPlausibilityParameters82 Members

        /// <summary>
        /// Gets a value indicating whether the axis 4 is mechanically fixed.
        /// </summary>
        public bool A4Fix
        {
            // CurrentBoolValue is read at call time, so a check sees the value current at that
            // moment rather than one taken at construction.
            get { return viewModel.MachineData.A4Fix.CurrentBoolValue; }
        }

        /// <summary>
        /// Gets all the axes.
        /// </summary>
        public IList<ISafetyAxis> Axes
        {
            get { return viewModel.AxisData.Axes; }
        }

        /// <summary>
        /// Gets a value indicating whether the axis 5 is mechanically linked to axis 6.
        /// </summary>
        public bool A5Link
        {
            get { return viewModel.MachineData.A5Link.CurrentBoolValue; }
        }

        /// <summary>
        /// Gets a value indicating whether a safety stop is enabled.
        /// </summary>
        public bool SafetyStopEnabled
        {
            get { return viewModel.AxisData.SafetyStopEnabled.CurrentBoolValue; }
        }

        /// <summary>
        /// Gets a value indicating whether the configured safety interface is a ProfiSafe interface.
        /// </summary>
        public bool IsProfiSafeInterface
        {
            // This one is a plain bool on the common data, not a value object with
            // CurrentBoolValue.
            get { return this.viewModel.CommonData.IsProfiSafeInterface; }
        }

        /// <summary>
        /// Gets a value indicating whether the configured customer interface is the extended SIB.
        /// </summary>
        public bool IsSibExtendedConfigured
        {
            // True when the customer interface equals either the extended SIB value or its
            // retrofit variant. Any other value gives false.
            get
            {
                // extended SIB is configured
                return this.viewModel.CommonData.CustomerInterface.Value == this.softwareOptionsParameter.SibExtendedCustomerInterface ||
                    // or extended SIB is configured with retrofit mode
                this.viewModel.CommonData.CustomerInterface.Value == this.softwareOptionsParameter.SibRetrofitExtendedCustomerInterface;
            }
        }
        #endregion
    }
}
