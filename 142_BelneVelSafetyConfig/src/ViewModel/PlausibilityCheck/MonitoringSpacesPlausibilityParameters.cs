using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.Common.ResourceAccess;
using System;
using System.Collections.ObjectModel;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    /// <summary>
    /// Provides parameters which are used for plausibility checks of monitoring spaces.
    /// </summary>
    public class MonitoringSpacesPlausibilityParameters : IMonitoringSpacesPlausibilityParameters
    {
        #region Private Members
        private readonly IRangeMonitoringParameter rangeMonitoringParameter;
        private readonly ISafetyConfigBaseVM viewModel;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="MonitoringSpacesPlausibilityParameters"/> class.
        /// </summary>
        /// <param name="viewModel">View model, must not be null.</param>
        /// <param name="rangeMonitoringParameter">Instance for accessing live parameters, must not be null.</param>
        /// <exception cref="ArgumentNullException">The passed values are null.</exception>
        public MonitoringSpacesPlausibilityParameters(
            ISafetyConfigBaseVM viewModel,
            IRangeMonitoringParameter rangeMonitoringParameter)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException("viewModel");
            }

            if (rangeMonitoringParameter == null)
            {
                throw new ArgumentNullException("rangeMonitoringParameter");
            }

            this.viewModel = viewModel;
            this.rangeMonitoringParameter = rangeMonitoringParameter;
        }
        #endregion

        #region IMonitoringSpacesPlausibilityParameters Members

        /// <summary>
        /// Gets the monitoring space activation always active value.
        /// </summary>
        public uint ActivationAlwaysActiveValue
        {
            // The code values come from the range monitoring parameters, not the view model.
            get { return this.rangeMonitoringParameter.ActivationAlwaysActiveValue; }
        }

        /// <summary>
        /// Gets the disabled space value.
        /// </summary>
        public uint DisabledSpaceValue
        {
            // The size check compares Activation.Value only against this code. Any space matching
            // it is skipped whatever its dimensions.
            get { return this.rangeMonitoringParameter.DisabledSpaceValue; }
        }

        /// <summary>
        /// Gets the monitoring spaces
        /// </summary>
        public ReadOnlyCollection<ISafetyMonitoringSpace> MonitoringSpaces
        {
            // The read-only collection holds all spaces, enabled or not. Filtering by activation
            // and range type is left to the check.
            get { return this.viewModel.SpaceData.MonitoringSpaces; }
        }

        /// <summary>
        /// Gets the resources.
        /// </summary>
        public IIndexedResourceAccessor Resources
        {
            // Supplies the localised "Length", "Width" and "Height" names used in the size error
            // messages.
            get { return this.viewModel.Resources; }
        }

        /// <summary>
        /// Gets the velocity maximum valid if space is not violated value.
        /// </summary>
        public uint VMaxValidIfSpaceNotViolated
        {
            get { return this.rangeMonitoringParameter.VMaxValidIfSpaceNotViolated; }
        }
        #endregion
    }
}
