using BelneVel.SafetyConfig.ViewModel.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    /// <summary>
    /// Provides plausibility checks for the cell space.
    /// </summary>
    public class CellSpacePlausibility : IPlausibilityCheck
    {
        /// <summary>
        /// The only dependency of this check. Everything it tests, including the hull calculator,
        /// comes through it.
        /// </summary>
        private readonly ICellSpacePlausibilityParameters evaluationParameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="CellSpacePlausibility"/> class.
        /// </summary>
        /// <param name="cellSpacePlausibilityParameters">Parameters, must not be null.</param>
        /// <exception cref="ArgumentNullException">The passed value is null.</exception>
        public CellSpacePlausibility(ICellSpacePlausibilityParameters cellSpacePlausibilityParameters)
        {
            if (cellSpacePlausibilityParameters == null)
            {
                throw new ArgumentNullException("cellSpacePlausibilityParameters");
            }

            this.evaluationParameters = cellSpacePlausibilityParameters;
        }

        /// <summary>
        /// Determines if the plausibility of the given space is OK.
        /// </summary>
        /// <returns>
        /// Returns a list of occured plausibility errors. If no errors occured empty list is returned.
        /// </returns>
        public IList<IPlausibilityResult> IsValid()
        {
            // The method always returns this list. It is empty when nothing fails and never null.
            List<IPlausibilityResult> errors = new List<IPlausibilityResult>();
            if (!this.evaluationParameters.CellSpaceMonitoringEnabled)
            {
                // no plausi if cell space monitoring is not enabled
                return errors;
            }

            // convex hull is checked in the convex hull calculation
            if (this.evaluationParameters.ZMax.Value <= this.evaluationParameters.ZMin.Value)
            {
                // Equal bounds fail as well, because a cell space needs a positive height. For
                // example, ZMin 500 with ZMax 500 is reported.
                errors.Add(
                    new PlausibilityResult(
                        new PlausibilityErrorInfo(
                            "Plausi_CellSpace_Height",
                            this.evaluationParameters.ZMax.Label,
                            this.evaluationParameters.ZMin.Label),
                        PlausibilityType.Normal));
            }

            // The node list is read once into a local. The property fetches it from the view model
            // on every access, so this keeps the count test, the duplicate test and the hull test
            // on the same list.
            var cellSpaceNodes = this.evaluationParameters.ActiveCellSpaceNodes;
            // Fewer than three nodes cannot enclose an area. The method goes on after this error,
            // so duplicate and hull errors may be added for the same list.
            if (cellSpaceNodes.Count < 3)
            {
                errors.Add(
                    new PlausibilityResult(
                        new PlausibilityErrorInfo("Plausi_CellSpace_NodeCount"),
                        PlausibilityType.Normal));
            }

            // The first two nodes of each yielded item are named in the message.
            foreach (var duplicate in this.evaluationParameters.ConvexHull.RemoveDuplicatedNodes(cellSpaceNodes))
            {
                errors.Add(
                    new PlausibilityResult(
                        new PlausibilityErrorInfo(
                            "Plausi_CellSpace_DuplicatedNode",
                            duplicate[0].Name,
                            duplicate[1].Name),
                        PlausibilityType.Normal));
            }

            // ToList materialises the hull errors before they are added, so the sequence is
            // enumerated only once.
            foreach (var error in this.evaluationParameters.ConvexHull.TestConvexHull(cellSpaceNodes).ToList())
            {
                errors.Add(new PlausibilityResult(error, PlausibilityType.Normal));
            }

            return errors;
        }
    }
}
