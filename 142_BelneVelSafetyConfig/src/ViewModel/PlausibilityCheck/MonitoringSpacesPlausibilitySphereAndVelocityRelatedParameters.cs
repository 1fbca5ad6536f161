/*
 * Gives the sphere and velocity space-size check its inputs by forwarding to the safety view model
 * and to the range monitoring parameters. Every property is computed when it is read. The check
 * therefore always sees the current spaces, tools and velocity, not copies made at construction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Common.ResourceAccess;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Helpers;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    public class MonitoringSpacesPlausibilitySphereAndVelocityRelatedParameters : IMonitoringSpacesPlausibilitySphereAndVelocityRelatedParameters
    {
        private readonly IRangeMonitoringParameter rangeMonitoringParameter;
        private readonly ISafetyConfigBaseVM viewModel;

        /// <summary>
        /// Both sources are required; a null argument throws at once, so the properties never have
        /// to handle missing sources.
        /// </summary>
        public MonitoringSpacesPlausibilitySphereAndVelocityRelatedParameters(
            ISafetyConfigBaseVM viewModel,
            IRangeMonitoringParameter rangeMonitoringParameter)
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
        /// Activation value that marks a space as disabled; the check skips spaces that carry it.
        /// </summary>
        public uint DisabledSpaceValue => this.rangeMonitoringParameter.DisabledSpaceValue;

        public ReadOnlyCollection<ISafetyMonitoringSpace> MonitoringSpaces
        {
            get { return this.viewModel.SpaceData.MonitoringSpaces; }
        }

        public IIndexedResourceAccessor Resources => this.viewModel.Resources;

        /// <summary>
        /// A single global velocity record; the check uses its value, accuracy and unit.
        /// </summary>
        public IDoubleValueData CartesianVelocityGlobal => this.viewModel.CommonData.CartesianVelocityGlobal;

        /// <summary>
        /// List of all tools; the check filters it by activation on every run.
        /// </summary>
        public IList<ISafetyTool> Tools => this.viewModel.ToolData.Tools;

        public uint VMaxValidIfSpaceNotViolated => this.rangeMonitoringParameter.VMaxValidIfSpaceNotViolated;
    }
}
