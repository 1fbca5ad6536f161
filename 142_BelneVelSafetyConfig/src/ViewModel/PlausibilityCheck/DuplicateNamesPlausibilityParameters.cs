using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using System;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    /// <summary>
    /// Provides parameters which are used for plausibility checks of duplicate object names.
    /// </summary>
    public class DuplicateNamesPlausibilityParameters : IDuplicateNamesPlausibilityParameters
    {
        #region Private Members
        private readonly ISafetyConfigBaseVM viewModel;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DuplicateNamesPlausibilityParameters"/> class.
        /// </summary>
        /// <param name="viewModel">View model, must not be null.</param>
        /// <exception cref="ArgumentNullException">The passed values are null.</exception>
        public DuplicateNamesPlausibilityParameters(ISafetyConfigBaseVM viewModel)
        {
            // This is the only dependency. Both getters dereference it without further checks.
            if (viewModel == null)
            {
                throw new ArgumentNullException("viewModel");
            }

            this.viewModel = viewModel;
        }
        #endregion
        #region IDuplicateNamesPlausibilityParameters Members

        /// <summary>
        /// Gets the tool data.
        /// </summary>
        public ISafetyToolData ToolData
        {
            // The whole tool data is returned because the check needs both Tools and ToolsView
            // from it.
            get { return this.viewModel.ToolData; }
        }

        /// <summary>
        /// Gets the space data.
        /// </summary>
        public ISafetySpaceData SpaceData
        {
            // The whole space data is returned because the check needs both MonitoringSpaces and
            // MonitoringSpacesView.
            get { return viewModel.SpaceData; }
        }
        #endregion
    }
}
