/*
 * Answers range-violation questions, either for a numbered space of a controller or for one axis
 * position against given bounds.
 */
namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring
{
    public interface IRangeViolationUiService
    {
        bool IsAnyRangeViolatedInSpace(uint spaceNumber, string controllerId);

        bool IsRangeViolatedInProtectedSpace(double lowerBound, double upperBound, double axisPosition);

        bool IsRangeViolatedInWorkingSpace(double lowerBound, double upperBound, double axisPosition);
    }
}
