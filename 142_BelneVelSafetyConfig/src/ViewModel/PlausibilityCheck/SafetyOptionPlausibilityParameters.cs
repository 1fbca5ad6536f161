/*
 * Presents the safety option flags, the axis, tool and monitoring-space data of a configuration
 * view model, and the disabled-space value of a range monitoring accessor through the
 * ISafetyOptionPlausibilityParameters interface. Every getter reads its source again on each
 * access, so a check sees the view model as it is at that moment rather than a snapshot taken at
 * construction. The two constructor arguments are the only state, and they are fixed once set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Repositories;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    /// <summary>
    /// Plausibility check class for safety options.
    /// </summary>
    public class SafetyOptionPlausibilityParameters : ISafetyOptionPlausibilityParameters
    {
        /// <summary>
        /// Source of every value here except DisabledSpaceValue; the getters reach into its
        /// AxisData, ToolData, SpaceData and CommonData sections, so those must be non-null
        /// whenever a property is read.
        /// </summary>
        private readonly ISafetyConfigBaseVM viewModel;
        /// <summary>
        /// Consulted only for DisabledSpaceValue.
        /// </summary>
        private readonly IRangeMonitoringParameter rangeMonitoringParameter;

        /// <summary>
        /// Constructor for SafetyConfiguration plausibility check for safety options.
        /// </summary>
        /// <param name="viewModel">The current ViewModel.</param>
        /// <param name="rangeMonitoringParameter">The current RMO accessor.</param>
        public SafetyOptionPlausibilityParameters(ISafetyConfigBaseVM viewModel, IRangeMonitoringParameter rangeMonitoringParameter)
        {
            // Both arguments are checked up front so that the getters can dereference the fields
            // without further null checks.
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

        /// <inheritdoc />
        public bool SafeOperationOption
        {
            get { return viewModel.SafeOperationOption; }
        }

        /// <inheritdoc />
        public bool SafeRangeMonitoringOption
        {
            get { return viewModel.SafeRangeMonitoringOption; }
        }

        /// <inheritdoc />
        public bool SafeSingleBrakeOption
        {
            get { return viewModel.SafeSingleBrakeOption; }
        }

        /// <inheritdoc />
        public bool SafeVelocityMonitoringOption
        {
            get { return viewModel.SafeVelocityMonitoringOption; }
        }

        /// <inheritdoc />
        public bool ReducedVelocityEnabled
        {
            // The axis, space and common flags are unwrapped from value objects through
            // CurrentBoolValue, while the four option flags above come from the view model as
            // plain booleans.
            get { return viewModel.AxisData.ReducedVelocityEnabled.CurrentBoolValue; }
        }

        /// <inheritdoc />
        public bool SafetyStopEnabled
        {
            get { return viewModel.AxisData.SafetyStopEnabled.CurrentBoolValue; }
        }

        /// <inheritdoc />
        public IList<ISafetyTool> Tools
        {
            // Tools, Axes and MonitoringSpaces are handed out exactly as the view model exposes
            // them; this class adds no copy or filter.
            get { return viewModel.ToolData.Tools; }
        }

        /// <inheritdoc />
        public uint DisabledSpaceValue
        {
            get { return rangeMonitoringParameter.DisabledSpaceValue; }
        }

        /// <inheritdoc />
        public ReadOnlyCollection<ISafetyMonitoringSpace> MonitoringSpaces
        {
            get { return viewModel.SpaceData.MonitoringSpaces; }
        }

        /// <inheritdoc />
        public bool CellSpaceMonitoringEnabled
        {
            get { return viewModel.SpaceData.CellSpaceMonitoringEnabled.CurrentBoolValue; }
        }

        /// <inheritdoc />
        public bool ReducedCartesianVelocityEnabled
        {
            get { return viewModel.CommonData.ReducedCartesianVelocityEnabled.CurrentBoolValue; }
        }

        /// <inheritdoc />
        public IList<ISafetyAxis> Axes
        {
            get { return viewModel.AxisData.Axes; }
        }
    }
}
