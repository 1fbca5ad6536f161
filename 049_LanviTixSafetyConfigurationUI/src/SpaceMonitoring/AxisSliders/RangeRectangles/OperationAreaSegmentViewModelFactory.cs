using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;

namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.AxisSliders.RangeRectangles
{
    public static class OperationAreaSegmentViewModelFactory
    {
        /// <summary>
        /// Returns an empty list when the stopping ranges leave no room, otherwise the gaps between
        /// merged protected ranges inside the safe window, ordered by position.
        /// </summary>
        public static IEnumerable<OperationAreaSegmentViewModel> Create(IEnumerable<ISafetySpaceDto> spaces, uint axisId, string controllerId, double absoluteMin, double absoluteMax)
        {
            var rangeMonAppService = IoC.Get<IRangeMonitoringAppServiceOptionProxy>();
            var spaceMonAppService = IoC.Get<ISpaceMonitoringAppServiceOptionProxy>();

            var safetySpaceDtoList = spaces.ToList();
            //
            // Build a list of all IAxisRangeDtos of every stopping safety space (there should only be non-protected safety spaces)
            //
            var nonProtectedSafetySpaceDtos = safetySpaceDtoList.Where(spaceDto => !spaceDto.IsProtectedSpace);
            var stoppingRangeDtos = GetStoppingRangeDtos(nonProtectedSafetySpaceDtos, axisId, controllerId, rangeMonAppService, spaceMonAppService).ToList();
            
            var dtoListHasContent = stoppingRangeDtos.Any();

            // The safe window is the intersection of all stopping ranges, so the highest lower
            // bound and lowest upper bound win; e.g. [-90,120] and [-50,170] give [-50,120].
            var safeAxisMin = !dtoListHasContent ? absoluteMin : stoppingRangeDtos.Max(dto => dto.LowerBound!.Value);
            var safeAxisMax = !dtoListHasContent ? absoluteMax : stoppingRangeDtos.Min(dto => dto.UpperBound!.Value);

            // An empty or inverted intersection means no position is free on this axis.
            if (safeAxisMin >= safeAxisMax)
            {
                return new List<OperationAreaSegmentViewModel>();
            }

            //
            // Build a list of all IAxisRangeDtos of every PROTECTED safety space
            //
            var protectedSafetySpaceDtos = safetySpaceDtoList.Where(spaceDto => spaceDto.IsProtectedSpace);
            // Protected spaces use the same stopping filter, so only monitored spaces that stop at
            // boundaries split the window.
            var protectedRangeDtos = GetStoppingRangeDtos(protectedSafetySpaceDtos, axisId, controllerId, rangeMonAppService, spaceMonAppService).ToList();

            if (!protectedRangeDtos.Any())
            {
                return new List<OperationAreaSegmentViewModel>
                       {
                           new OperationAreaSegmentViewModel(
                                                             safeAxisMin,
                                                             safeAxisMax,
                                                             absoluteMin,
                                                             absoluteMax)
                       };
            }

            var operationAreaSegmentViewModels = new List<OperationAreaSegmentViewModel>();
            var currentOperationAreaSegmentMin = safeAxisMin;
            foreach (var range in MergeRanges(protectedRangeDtos))
            {
                var (currentMin, currentMax) = range;
                // Merged ranges fully outside the safe window are skipped; a range overlapping an
                // edge still cuts the segment at its own bound.
                if (currentMax < safeAxisMin || currentMin > safeAxisMax) continue;
                
                // A segment may be zero or negative width, e.g. when a protected range starts at
                // or below safeAxisMin.
                operationAreaSegmentViewModels.Add(new OperationAreaSegmentViewModel(
                                                                                     currentOperationAreaSegmentMin,
                                                                                     currentMin,
                                                                                     absoluteMin,
                                                                                     absoluteMax));
                // The next segment starts where this protected range ends, relying on MergeRanges
                // yielding non-overlapping ranges in ascending order.
                currentOperationAreaSegmentMin = currentMax;
            }

            var lastSafeOperationArea = new OperationAreaSegmentViewModel(
                                                                          currentOperationAreaSegmentMin,
                                                                          safeAxisMax,
                                                                          absoluteMin,
                                                                          absoluteMax);

            operationAreaSegmentViewModels.Add(lastSafeOperationArea);
            return operationAreaSegmentViewModels;
        }

        /// <summary>
        /// Both ends are inclusive, so ranges that only touch count as enclosing each other.
        /// </summary>
        private static IEnumerable<IAxisRangeDto> GetEnclosingRanges(IEnumerable<IAxisRangeDto> rangeDtos, double value) =>
            rangeDtos.Where(dto => dto.LowerBound!.Value <= value && value <= dto.UpperBound!.Value);

        private static IEnumerable<IAxisRangeDto> GetStoppingRangeDtos(IEnumerable<ISafetySpaceDto> filteredSpaces, uint axisId,
                                                                       string controllerId,
                                                                       IRangeMonitoringAppServiceOptionProxy rangeMonAppService,
                                                                       ISpaceMonitoringAppServiceOptionProxy spaceMonAppService) =>
            from spaceDto in filteredSpaces
            where rangeMonAppService.GetIsAxisMonitored(axisId, spaceDto.SpaceNumber, controllerId)
                  && spaceMonAppService.GetSpaceStoppingDto(spaceDto.SpaceNumber, controllerId).StopAtBoundaries
            select rangeMonAppService.GetAxisRangeDto(axisId, spaceDto.SpaceNumber, controllerId);

        /// <summary>
        /// Each range is widened by the ranges enclosing its two ends, Distinct removes duplicates,
        /// and the result is sorted by min; e.g. [0,10] and [5,20] both become (0,20). A chain of
        /// three or more overlaps can need more than this single pass.
        /// </summary>
        private static IEnumerable<(double min, double max)> MergeRanges(IList<IAxisRangeDto> rangeDtos) =>
            (from dto in rangeDtos
             let mergedMin = GetEnclosingRanges(rangeDtos, dto.LowerBound!.Value).Min(enclosingDto => enclosingDto.LowerBound!.Value)
             let mergedMax = GetEnclosingRanges(rangeDtos, dto.UpperBound!.Value).Max(enclosingDto => enclosingDto.UpperBound!.Value)
             select (mergedMin, mergedMax)
            ).Distinct()
             .OrderBy(range => range.Item1);
    }
}
