/*
 * Gives the robot stop speed check its inputs. It reads the monitoring spaces from the view model
 * and the activation and velocity-validity codes from the range monitoring parameters, each time a
 * property is accessed.
 */
using System;
using System.Collections.ObjectModel;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    public class MonitoringSpacesSpeedRobotStopsPlausibilityParameters : IMonitoringSpacesSpeedRobotStopsPlausibilityParameters
    {
        private readonly IRangeMonitoringParameter rangeMonitoringParameter;
        private readonly ISafetyConfigBaseVM viewModel;

        /// <summary>
        /// Both sources are mandatory; a null argument throws before any property can be read.
        /// </summary>
        public MonitoringSpacesSpeedRobotStopsPlausibilityParameters(ISafetyConfigBaseVM viewModel, IRangeMonitoringParameter rangeMonitoringParameter)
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

        public uint ActivationAlwaysActiveValue => this.rangeMonitoringParameter.ActivationAlwaysActiveValue;

        public uint DisabledSpaceValue => this.rangeMonitoringParameter.DisabledSpaceValue;

        public ReadOnlyCollection<ISafetyMonitoringSpace> MonitoringSpaces => this.viewModel.SpaceData.MonitoringSpaces;

        public uint VMaxValidIfSpaceNotViolated => this.rangeMonitoringParameter.VMaxValidIfSpaceNotViolated;

        /// <summary>
        /// Code that the check compares with each space's maximum velocity validity setting.
        /// </summary>
        public uint VMaxValidIfSpaceViolated => this.rangeMonitoringParameter.VMaxValidIfSpaceViolated;
    }
}
