using System;
using System.Collections.Generic;

using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    /// <summary>
    /// Class encapsulating all parameters needed for the tools plausibility checks.
    /// </summary>
    internal class ToolsPlausibilityVelocityRelatedParameters : IToolsPlausibilityVelocityRelatedParameters
    {
        /// <summary>
        /// Both properties read live from this view model; nothing is cached.
        /// </summary>
        private readonly ISafetyConfigBaseVM viewModel;

        /// <summary>
        /// The constructor for tool velocity plausibility check class.
        /// </summary>
        /// <param name="viewModel">The ViewModel on which the plausibility checks are performed.</param>
        public ToolsPlausibilityVelocityRelatedParameters(ISafetyConfigBaseVM viewModel)
        {
            // Required, because both getters dereference the view model without further checks.
            if (viewModel == null)
            {
                throw new ArgumentNullException("viewModel");
            }

            this.viewModel = viewModel;
        }

        /// <inheritdoc />
        public IList<ISafetyTool> Tools
        {
            get { return viewModel.ToolData.Tools; }
        }

        /// <inheritdoc />
        public IDoubleValueData CartesianVelocityGlobal
        {
            // Returns the value object itself, so callers also get its Accuracy and Unit.
            get { return viewModel.CommonData.CartesianVelocityGlobal; }
        }
    }
}
