/*
 * Exposes the seven safety data sections of a safety config view model to
 * InvalidDataValuesPlausibility through a narrow interface. Each property forwards to the view
 * model on every access rather than copying the section at construction. The check therefore
 * always walks the sections the view model currently holds, even if they are replaced between
 * checks.
 */
using System;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    /// <summary>
    /// Class to transfer values from SafetyConfigVM to InvalidDataValuesPlausibility.
    /// </summary>
    public class InvalidDataValuesPlausibilityParameters : IInvalidDataValuesPlausibilityParameters
    {
        private readonly ISafetyConfigBaseVM viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidDataValuesPlausibilityParameters"/> class.
        /// </summary>
        /// <param name="viewModel">The SafetyConfigViewModel.</param>
        public InvalidDataValuesPlausibilityParameters(ISafetyConfigBaseVM viewModel)
        {
            // A null view model is rejected here because every property dereferences it.
            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }

            this.viewModel = viewModel;
        }

        /// <inheritdoc/>
        public ISafetyAxisData AxisData => this.viewModel.AxisData;

        /// <inheritdoc/>
        public ISafetyBrakeBeforeRestrictedAreasData BrakeBeforeRestrictedAreasData => this.viewModel.BrakeBeforeRestrictedAreasData;

        /// <inheritdoc/>
        public ICommonSafetyData CommonData => this.viewModel.CommonData;

        /// <inheritdoc/>
        public ISafetyDeviceManagementData DeviceManagementData => this.viewModel.DeviceManagementData;

        /// <inheritdoc/>
        public ISafetyMachineData MachineData => this.viewModel.MachineData;

        /// <inheritdoc/>
        public ISafetySpaceData SpaceData => this.viewModel.SpaceData;

        /// <inheritdoc/>
        public ISafetyToolData ToolData => this.viewModel.ToolData;
    }
}
