/*
 * Adapts the configuration view model and the range monitoring parameter to the inputs the
 * axis-space plausibility checks read. Each property forwards to its source on every access, so a
 * check always sees the current values.
 */
namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    using System;
    using System.Collections.ObjectModel;

    using BelneVel.Interfaces.Safety;
    using BelneVel.SafetyConfig.SafeGridParameters;
    using BelneVel.SafetyConfig.ViewModel.Interfaces;

    public class AxisSpacePlausibilityParameters : IAxisSpacePlausibilityParameters
    {
        private readonly IRangeMonitoringParameter rangeMonitoringParameter;

        private readonly ISafetyConfigBaseVM viewModel;

        /// <summary>
        /// Both sources are required and are kept by reference, not copied.
        /// </summary>
        public AxisSpacePlausibilityParameters(ISafetyConfigBaseVM viewModel, IRangeMonitoringParameter rangeMonitoringParameter)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }

            if (rangeMonitoringParameter == null)
            {
                throw new ArgumentNullException(nameof(rangeMonitoringParameter));
            }

            this.viewModel = viewModel;
            this.rangeMonitoringParameter = rangeMonitoringParameter;
        }

        /// <summary>
        /// Read from the view model's axis data on each access, so edits made after construction
        /// are visible.
        /// </summary>
        public double GlobalAxisVelocityLinear => this.viewModel.AxisData.GlobalAxisVelocityLinear.Value;

        public double GlobalAxisVelocityRotational => this.viewModel.AxisData.GlobalAxisVelocityRotational.Value;

        /// <summary>
        /// Returns the view model's collection itself, so the checks iterate the live list of
        /// spaces.
        /// </summary>
        public ReadOnlyCollection<ISafetyMonitoringSpace> MonitoringSpaces => this.viewModel.SpaceData.MonitoringSpaces;

        /// <summary>
        /// These three values come from the range monitoring parameter rather than from the view
        /// model.
        /// </summary>
        public uint ActivationAlwaysActiveValue => this.rangeMonitoringParameter.ActivationAlwaysActiveValue;

        public uint DisabledSpaceValue => this.rangeMonitoringParameter.DisabledSpaceValue;

        public uint VMaxValidIfSpaceNotViolated => this.rangeMonitoringParameter.VMaxValidIfSpaceNotViolated;
    }
}
