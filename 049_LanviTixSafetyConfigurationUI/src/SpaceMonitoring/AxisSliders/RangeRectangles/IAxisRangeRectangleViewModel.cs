/*
 * One range rectangle on an axis slider: its bounds and absolute limits, plus flags for protected
 * space, violation and stopping at boundaries.
 */
namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.AxisSliders.RangeRectangles
{
    public interface IAxisRangeRectangleViewModel
    {
        double AbsoluteMaxPosition { get; }

        double AbsoluteMinPosition { get; }

        bool IsProtectedSpace { get; }

        bool IsViolated { get; }

        double LowerBound { get; }

        bool StopAtBoundaries { get; }

        double UpperBound { get; }
    }
}
