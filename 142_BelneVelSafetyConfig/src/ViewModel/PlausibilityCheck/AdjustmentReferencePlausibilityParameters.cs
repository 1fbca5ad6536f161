/*
 * Adapts the safety view model to the parameter interface taken by
 * AdjustmentReferencePlausibility. Axes, SafeSingleBrakeOption and MachineData are read from the
 * view model on every access, so a check sees current values. LandaliaEnvironment is fixed when
 * the object is constructed.
 */
using System;
using System.Collections.Generic;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    public class AdjustmentReferencePlausibilityParameters : IAdjustmentReferencePlausibilityParameters
    {
        private readonly ISafetyConfigBaseVM viewModel;

        /// <summary>
        /// A null view model is rejected at once, since every delegating property dereferences it.
        /// </summary>
        public AdjustmentReferencePlausibilityParameters(ISafetyConfigBaseVM viewModel, LandaliaEnvironment landaliaEnvironment)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException("viewModel");
            }
            
            this.viewModel = viewModel;
            LandaliaEnvironment = landaliaEnvironment;
        }

        public IList<ISafetyAxis> Axes { get { return viewModel.AxisData.Axes; } }
        public LandaliaEnvironment LandaliaEnvironment { get; }
        public bool SafeSingleBrakeOption { get { return viewModel.SafeSingleBrakeOption; } }
        public ISafetyMachineData MachineData { get { return viewModel.MachineData; } }
    }
}
