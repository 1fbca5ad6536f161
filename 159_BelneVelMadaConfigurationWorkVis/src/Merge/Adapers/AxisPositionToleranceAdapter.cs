/*
 * Holds one side of an axis position and tolerance comparison for the merge view. isTarget picks
 * the actual values, otherwise the compare values are used. The "different" flags are worked out
 * from both sides, so the two adapters built from one comparison carry the same flags.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Diff.ViewModels.Contracts;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.Adapers
{
    public class AxisPositionToleranceAdapter
    {
        #region Constants

        /// <summary>
        /// Differences must exceed this to count. For example, 10.0 against 10.5 is not flagged,
        /// but 10.0 against 10.6 is.
        /// </summary>
        private const double Delta = 0.5;

        #endregion

        #region Constructors

        public AxisPositionToleranceAdapter([NotNull] AxisPositionTolerance axisPositionTolerance, bool isTarget)
        {
            if (axisPositionTolerance == null)
            {
                throw new ArgumentNullException(nameof(axisPositionTolerance));
            }

            this.Id = axisPositionTolerance.Id;

            this.Position = isTarget ? axisPositionTolerance.ActualPosition : axisPositionTolerance.ComparePosition;
            this.Tolerance = isTarget ? axisPositionTolerance.ActualTolerance : axisPositionTolerance.CompareTolerance;

            // Uses a strict greater-than, so a gap of exactly 0.5 counts as equal.
            this.PositionDifferent = Math.Abs(axisPositionTolerance.ActualPosition -
                                              axisPositionTolerance.ComparePosition) > Delta;
            this.ToleranceDifferent = Math.Abs(axisPositionTolerance.ActualTolerance -
                                               axisPositionTolerance.CompareTolerance) > Delta;
        }

        #endregion

        #region Public Properties

        public string Id { get; set; }

        public double Position { get; set; }

        public bool PositionDifferent { get; set; }

        public double Tolerance { get; set; }

        public bool ToleranceDifferent { get; set; }

        #endregion
    }
}
