/*
 * Splits one axis's travel into operation-area segments, the free stretches between the ranges of
 * protected safety spaces. First, each non-protected space that monitors the axis and stops at its
 * boundaries contributes a range, and these ranges are intersected into a safe window. If no such
 * range exists, absoluteMin and absoluteMax are used instead. The protected spaces' ranges are
 * then merged and walked in order of their minimum, and a segment is emitted for each gap before a
 * protected range, plus one more segment up to the window's end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;

namespace LanviTix.SafetyConfiguration.UI.SpaceMonitoring.AxisSliders.RangeRectangles
{
    public static class OperationAreaSegmentViewModelFactory
    {
        public static IEnumerable<OperationAreaSegmentViewModel> Create(IEnumerable<ISafetySpaceDto> spaces, uint axisId, string controllerId, double absoluteMin, double absoluteMax)
        {
            // The app services are resolved from the Caliburn IoC container on each call, so that
            // container must be set up before Create runs.
            var rangeMonAppService = IoC.Get<IRangeMonitoringAppServiceOptionProxy>();
            var spaceMonAppService = IoC.Get<ISpaceMonitoringAppServiceOptionProxy>();

            // Materialized because the spaces are filtered twice, once for non-protected and once
            // for protected spaces.
            var safetySpaceDtoList = spaces.ToList();
            //
            // Build a list of all IAxisRangeDtos of every stopping safety space (there should only be non-protected safety spaces)
            //
            var nonProtectedSafetySpaceDtos = safetySpaceDtoList.Where(spaceDto => !spaceDto.IsProtectedSpace);
            var stoppingRangeDtos = GetStoppingRangeDtos(nonProtectedSafetySpaceDtos, axisId, controllerId, rangeMonAppService, spaceMonAppService).ToList();
            
            var dtoListHasContent = stoppingRangeDtos.Any();

            // The safe window is the intersection of the stopping ranges, e.g. [-90,120] and
            // [-50,170] give [-50,120]. A null bound throws here.
            var safeAxisMin = !dtoListHasContent ? absoluteMin : stoppingRangeDtos.Max(dto => dto.LowerBound!.Value);
            var safeAxisMax = !dtoListHasContent ? absoluteMax : stoppingRangeDtos.Min(dto => dto.UpperBound!.Value);

            // An empty or single-point window produces no segments at all.
            if (safeAxisMin >= safeAxisMax)
            {
                return new List<OperationAreaSegmentViewModel>();
            }

            //
            // Build a list of all IAxisRangeDtos of every PROTECTED safety space
            //
            var protectedSafetySpaceDtos = safetySpaceDtoList.Where(spaceDto => spaceDto.IsProtectedSpace);
            // The same filter applies to protected spaces: only those that monitor this axis and
            // stop at their boundaries count.
            var protectedRangeDtos = GetStoppingRangeDtos(protectedSafetySpaceDtos, axisId, controllerId, rangeMonAppService, spaceMonAppService).ToList();

            // With no protected ranges, the whole safe window is one segment.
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
            // Marks where the next free segment begins, and moves past each protected range.
            var currentOperationAreaSegmentMin = safeAxisMin;
            // Example with window [-50,120] and merged ranges (-10,20) and (60,200): this loop
            // yields [-50,-10] and [20,60], and the cursor ends at min(200,120)=120.
            foreach (var range in MergeRanges(protectedRangeDtos))
            {
                var (currentMin, currentMax) = range;
                // Merged ranges fully outside the safe window are skipped; a range overlapping an
                // edge is clipped to the safe window.
                if (currentMax < safeAxisMin || currentMin > safeAxisMax) continue;
                
                // A segment may be zero width, e.g. when a protected range starts at
                // or below safeAxisMin.
                operationAreaSegmentViewModels.Add(new OperationAreaSegmentViewModel(
                                                                                     currentOperationAreaSegmentMin,
                                                                                     Math.Max(currentMin, safeAxisMin),
                                                                                     absoluteMin,
                                                                                     absoluteMax));
                // Clipping to safeAxisMax keeps the cursor inside the window, so the final segment
                // never runs backwards.
                currentOperationAreaSegmentMin = Math.Min(currentMax, safeAxisMax);
            }

            // Closes the window from the last cursor, e.g. [120,120], which has zero width in the
            // example above.
            var lastSafeOperationArea = new OperationAreaSegmentViewModel(
                                                                          currentOperationAreaSegmentMin,
                                                                          safeAxisMax,
                                                                          absoluteMin,
                                                                          absoluteMax);

            operationAreaSegmentViewModels.Add(lastSafeOperationArea);
            return operationAreaSegmentViewModels;
        }

        /// <summary>
        /// Both bounds are inclusive, so ranges that only touch at a point count as enclosing each
        /// other.
        /// </summary>
        private static IEnumerable<IAxisRangeDto> GetEnclosingRanges(IEnumerable<IAxisRangeDto> rangeDtos, double value) =>
            rangeDtos.Where(dto => dto.LowerBound!.Value <= value && value <= dto.UpperBound!.Value);

        /// <summary>
        /// The query is deferred, so the app services are queried when the result is enumerated,
        /// and callers enumerate it once with ToList.
        /// </summary>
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
        /// and the result is sorted by min; e.g. [0,10] and [5,20] both become (0,20). Overlaps
        /// left after this pass, as in chains of three or more, are joined in a final sweep.
        /// </summary>
        private static IEnumerable<(double min, double max)> MergeRanges(IList<IAxisRangeDto> rangeDtos) =>
            CoalesceSortedRanges((from dto in rangeDtos
             let mergedMin = GetEnclosingRanges(rangeDtos, dto.LowerBound!.Value).Min(enclosingDto => enclosingDto.LowerBound!.Value)
             let mergedMax = GetEnclosingRanges(rangeDtos, dto.UpperBound!.Value).Max(enclosingDto => enclosingDto.UpperBound!.Value)
             select (mergedMin, mergedMax)
            ).Distinct()
             .OrderBy(range => range.Item1));

        /// <summary>
        /// Assumes the input is sorted by min. A range whose min is not above the last kept max is
        /// folded into it, e.g. (0,5), (3,8), (7,12) become (0,12).
        /// </summary>
        private static IEnumerable<(double min, double max)> CoalesceSortedRanges(IEnumerable<(double min, double max)> sortedRanges)
        {
            var merged = new List<(double min, double max)>();
            foreach (var range in sortedRanges)
            {
                if (merged.Count > 0 && range.min <= merged[merged.Count - 1].max)
                {
                    var last = merged[merged.Count - 1];
                    merged[merged.Count - 1] = (last.min, Math.Max(last.max, range.max));
                }
                else
                {
                    merged.Add(range);
                }
            }
            return merged;
        }
    }
}
