/*
 * Decides whether the current axis positions break the configured ranges of a space.
 * IsAnyRangeViolatedInSpace walks every monitored axis range of the space and asks
 * IsRangeViolatedInSpace about each axis. That check reads the axis, its live joint position from
 * the kinematic tracker, the range bounds and the space type, then applies one of two bound
 * checks. A protected space counts as violated when a position lies inside its range, and a
 * working space when a position lies outside it.
 */
using LanviTix.SafetyConfiguration.Contracts.AxisMonitoring;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using System.ComponentModel.Composition;
using System.Linq;

namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring
{
    [Export(typeof(IRangeViolationUiService))]
    public class RangeViolationUiService : IRangeViolationUiService
    {
        private readonly IAxisMonitoringAppServiceOptionProxy axisAppService;
        private readonly IKinematicTracker kinematicTracker;
        private readonly IRangeMonitoringAppServiceOptionProxy rangeAppService;
        private readonly ISpaceMonitoringAppServiceOptionProxy spaceAppService;

        [ImportingConstructor]
        public RangeViolationUiService([Import] ISpaceMonitoringAppServiceOptionProxy spaceAppService,
            [Import] IAxisMonitoringAppServiceOptionProxy axisAppService, [Import] IRangeMonitoringAppServiceOptionProxy rangeAppService, [Import]IKinematicTracker kinematicTracker)
        {
            this.spaceAppService = spaceAppService;
            this.axisAppService = axisAppService;
            this.rangeAppService = rangeAppService;
            this.kinematicTracker = kinematicTracker;
        }

        public bool IsAnyRangeViolatedInSpace(uint spaceNumber, string controllerId)
        {
            // Starts from false and ORs each axis result, so an empty range list gives false, and
            // once one axis is violated the || skips the per-axis lookups for the rest.
            return rangeAppService.GetAllMonitoredAxisRangeDtos(spaceNumber, controllerId)
                .Aggregate(false,
                    (current, rangeDto) =>
                        current || IsRangeViolatedInSpace(rangeDto.AxisId, spaceNumber, controllerId));
        }

        public bool IsRangeViolatedInProtectedSpace(double lowerBound, double upperBound, double axisPosition)
        {
            // Bounds are inclusive: with 0 and 10, a position of 10 is inside and so counts as a
            // violation.
            return lowerBound <= axisPosition && axisPosition <= upperBound;
        }

        public bool IsRangeViolatedInWorkingSpace(double lowerBound, double upperBound, double axisPosition)
        {
            // This is the exact complement of the protected check: with bounds 0 and 10, a
            // position of 10 is not a violation but 10.5 is.
            return !(lowerBound <= axisPosition && axisPosition <= upperBound);
        }

        private bool IsRangeViolatedInSpace(uint axisId, uint spaceNumber, string controllerId)
        {
            // An axis that is not monitored in this space never counts, and none of the lookups
            // below run for it.
            if (!rangeAppService.GetIsAxisMonitored(axisId, spaceNumber, controllerId))
            {
                return false;
            }

            var vmAxis = axisAppService.GetAxisDto(axisId, controllerId);
            // The joint is looked up by the axis's interpolator number, not by its axis id.
            var axisJointDto = kinematicTracker.GetAxisJointDto(vmAxis.InterpolatorNumber, controllerId);
            var axisRangeDto = rangeAppService.GetAxisRangeDto(axisId, spaceNumber, controllerId);

            if (spaceAppService.GetSpaceDto(spaceNumber, controllerId).IsProtectedSpace)
            {
                return IsRangeViolatedInProtectedSpace(axisRangeDto.LowerBound.Value, axisRangeDto.UpperBound.Value,
                    axisJointDto.CurrentPosition);
            }

            return IsRangeViolatedInWorkingSpace(axisRangeDto.LowerBound.Value, axisRangeDto.UpperBound.Value,
                axisJointDto.CurrentPosition);
        }
    }
}
