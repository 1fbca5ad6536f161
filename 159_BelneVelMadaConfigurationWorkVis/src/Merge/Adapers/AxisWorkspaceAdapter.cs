/*
 * Holds one side of an axis workspace comparison for the merge view. isTarget picks the actual min
 * and max, otherwise the compare values are used. The flags are worked out from both sides, so
 * both adapters show the same difference markers.
 */
using System;
using BelneVel.Diff.ViewModels.Contracts;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.Adapers
{
    public class AxisWorkspaceAdapter
    {
        #region Constants

        private const double Delta = 0.5;

        #endregion

        #region Constructors

        public AxisWorkspaceAdapter(AxisWorkspace axisWorkspace, bool isTarget)
        {
            if (axisWorkspace == null)
            {
                throw new ArgumentNullException(nameof(axisWorkspace));
            }

            this.Id = axisWorkspace.Id;

            // Min and Max stay null when that side has no limit.
            this.Min = isTarget ? axisWorkspace.ActualMin : axisWorkspace.CompareMin;
            this.Max = isTarget ? axisWorkspace.ActualMax : axisWorkspace.CompareMax;

            this.MinDifferent = AreDifferent(axisWorkspace.ActualMin, axisWorkspace.CompareMin);
            this.MaxDifferent = AreDifferent(axisWorkspace.ActualMax, axisWorkspace.CompareMax);
        }

        #endregion

        #region Public Properties

        public string Id { get; set; }

        public double? Max { get; set; }

        public bool MaxDifferent { get; set; }

        public double? Min { get; set; }

        public bool MinDifferent { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Two missing values count as equal, and one missing value counts as different. Otherwise
        /// the gap must exceed 0.5. For example, 3.0 and null differ, while 3.0 and 3.4 do not.
        /// </summary>
        private static bool AreDifferent(double? a, double? b)
        {
            if (!a.HasValue && !b.HasValue)
            {
                return false;
            }

            if (!a.HasValue || !b.HasValue)
            {
                return true;
            }

            return Math.Abs(a.Value - b.Value) > Delta;
        }

        #endregion
    }
}
