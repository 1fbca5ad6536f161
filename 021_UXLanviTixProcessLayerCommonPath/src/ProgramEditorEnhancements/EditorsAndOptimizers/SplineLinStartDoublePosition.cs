/*
 * Makes the path start with a LIN by putting a copy of the first position of the first non-empty
 * filtered segment in front of it and typing that copy Lin, so the position appears twice. Filter
 * finds the segment and the helper adds the copy; the original keeps its own type.
 */
using System.Linq;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Enums;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers
{
    public class SplineLinStartDoublePosition : IPathFilter, IPathSnapperStage
    {
        public void Filter(ISnapperPath path, ISnapperFocus snapperFocus)
        {
            var filteredSegments = path?.FilteredSegments;

            if (filteredSegments == null)
            {
                return;
            }

            // Null segments and segments without positions are skipped; if none remain, the path
            // stays unchanged.
            var firstSegment = filteredSegments
                .Where(segment => segment?.Positions != null && segment.Positions.Count > 0)
                .FirstOrDefault();

            if (firstSegment != null)
            {
                SetFirstPositionToLinAndDuplicateIt(firstSegment);
            }
        }

        private static void SetFirstPositionToLinAndDuplicateIt(ISnapperSegment segment)
        {
            var firstPosition = segment.Positions.FirstOrDefault();

            if (firstPosition != null)
            {
                var lin = firstPosition.Clone();
                lin.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Lin);
                // Index 0 puts the copy ahead of the original.
                segment.Positions.Insert(0, lin);
            }
        }
    }
}
