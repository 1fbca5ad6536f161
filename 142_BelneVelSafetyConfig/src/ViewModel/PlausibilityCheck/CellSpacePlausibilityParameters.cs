using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.SpaceMonitoringModel;
using System;
using System.Collections.Generic;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    /// <summary>
    /// Provides parameters which are used for plausibility checks of cell space.
    /// </summary>
    public class CellSpacePlausibilityParameters : ICellSpacePlausibilityParameters
    {
        #region Private Members
        private readonly ISafetyConfigBaseVM viewModel;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CellSpacePlausibilityParameters"/> class.
        /// </summary>
        /// <param name="viewModel">View model, must not be null.</param>
        /// <param name="convexHull">Convex hull calculator, must not be null.</param>
        /// <exception cref="ArgumentNullException">The passed values are null.</exception>
        public CellSpacePlausibilityParameters(
            ISafetyConfigBaseVM viewModel,
            IConvexHull convexHull)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException("viewModel");
            }

            if (convexHull == null)
            {
                throw new ArgumentNullException("convexHull");
            }

            this.viewModel = viewModel;
            // Exposed as a property because the check reaches the hull calculator only through
            // these parameters.
            this.ConvexHull = convexHull;
        }
        #endregion

        #region ICellSpacePlausibilityParameters Members
        /// <summary>
        /// Gets a value indicating whether the ability to monitor the maximal cell space is enabled.
        /// </summary>
        public bool CellSpaceMonitoringEnabled
        {
            // This flag gates the whole cell space check. When it is false, IsValid returns no
            // errors regardless of nodes or heights.
            get { return this.viewModel.SpaceData.CellSpaceMonitoringEnabled.CurrentBoolValue; }
        }

        /// <summary>
        /// Gets the minimum Z value of the cell space.
        /// </summary>
        public IDoubleValueData ZMin
        {
            // ZMin and ZMax are returned as value objects so the check can compare Value and put
            // Label into its message.
            get { return this.viewModel.SpaceData.ZMin; }
        }

        /// <summary>
        /// Gets the maximum Z value of the cell space.
        /// </summary>
        public IDoubleValueData ZMax
        {
            get { return this.viewModel.SpaceData.ZMax; }
        }

        /// <summary>
        /// Gets the nodes which define the active cell space.
        /// </summary>
        public IList<ISafetyPolygonNode> ActiveCellSpaceNodes
        {
            // GetActiveCellSpaceNodes is called on every read. Callers that use the nodes more
            // than once should keep the result in a local.
            get { return this.viewModel.SpaceData.GetActiveCellSpaceNodes(); }
        }

        /// <summary>
        /// Gets a value indicating whether cell space monitoring is available.
        /// </summary>
        public bool SafeOperationOption
        {
            get
            {
                // Forwarded as is. The cell space check reads CellSpaceMonitoringEnabled, not this
                // option.
                return this.viewModel.SafeOperationOption;
            }
        }

        /// <summary>
        /// Gets the convex hull calculator.
        /// </summary>
        public IConvexHull ConvexHull { get; private set; }
        #endregion
    }
}
