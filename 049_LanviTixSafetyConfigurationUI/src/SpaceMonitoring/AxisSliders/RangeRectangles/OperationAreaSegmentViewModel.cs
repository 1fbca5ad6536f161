using Caliburn.Micro;

namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.AxisSliders.RangeRectangles
{
    /// <summary>
    /// View Model for a segment of the operation area (which is bordered by the safety spaces and slider boundaries).
    /// Can map the following kinds of elements
    /// - operation area part between two safespaces
    /// - operation area part between negative slider boundary and safespace
    /// - ...
    /// - operation area part between safespace and positive slider boundary
    /// </summary>
    public sealed class OperationAreaSegmentViewModel : PropertyChangedBase, IAxisRangeRectangleViewModel
    {
        /// <summary>
        /// Bounds are stored as given, with no check that lowerBound is at most upperBound or that
        /// both lie inside the absolute range.
        /// </summary>
        public OperationAreaSegmentViewModel(double lowerBound, double upperBound, double absoluteMin, double absoluteMax)
        {
            LowerBound = lowerBound;
            UpperBound = upperBound;
            AbsoluteMinPosition = absoluteMin;
            AbsoluteMaxPosition = absoluteMax;
        }

        /// <summary>
        /// A free operating segment is never protected, never violated and never stops at its
        /// boundaries; these values are fixed.
        /// </summary>
        public bool IsProtectedSpace => false;

        public bool IsViolated => false;

        public double LowerBound { get; }

        public double UpperBound { get; }

        public double AbsoluteMaxPosition { get; }

        public double AbsoluteMinPosition { get; }

        public bool StopAtBoundaries => false;
    }
}
