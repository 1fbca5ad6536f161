/*
 * Finds one position by a flat index across a list of segments, as if all their positions formed
 * one concatenated list, counting from either end. The path overloads apply this to the path's
 * FilteredSegments.
 */
using System;
using System.Collections.Generic;
using TelveVo.UX.PathSnapper;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions
{
    public static class SnapperPathExtensions
    {
        public static ISnapperPosition GetFilteredPositionAtIndexFromEnd(this ISnapperPath path, Int32 indexFromEnd)
        {
            if (path == null) throw new ArgumentNullException(nameof(path));
            return path.FilteredSegments.GetPositionAtIndexFromEnd(indexFromEnd);
        }

        public static ISnapperPosition GetPositionAtIndexFromEnd(this IList<ISnapperSegment> segmentList, Int32 indexFromEnd)
        {
            if (segmentList == null) throw new ArgumentNullException(nameof(segmentList));
            // A negative index returns null rather than throwing.
            if (indexFromEnd < 0) return null;
            for (Int32 i = segmentList.Count - 1; i >= 0; i--)
            {
                var segment = segmentList[i];
                Int32 segmentCount = segment.Positions.Count;
                // Example with segment sizes [3,2] and indexFromEnd 3: the last segment has 2
                // positions, so the index drops to 1. The first segment then yields
                // Positions[3-1-1], which is Positions[1].
                if (indexFromEnd < segmentCount)
                {
                    return segment.Positions[segmentCount - 1 - indexFromEnd];
                }

                indexFromEnd -= segmentCount;
            }
            // An index at or past the total position count falls through to null, and empty
            // segments are skipped by subtracting zero.
            return null;
        }

        public static ISnapperPosition GetFilteredPositionAtIndexFromStart(this ISnapperPath path, Int32 indexFromStart)
        {
            if (path == null) throw new ArgumentNullException(nameof(path));
            return path.FilteredSegments.GetPositionAtIndexFromStart(indexFromStart);
        }

        public static ISnapperPosition GetPositionAtIndexFromStart(this IList<ISnapperSegment> segmentList, Int32 indexFromStart)
        {
            if (segmentList == null) throw new ArgumentNullException(nameof(segmentList));
            if (indexFromStart < 0) return null;
            foreach (var segment in segmentList)
            {
                Int32 segmentCount = segment.Positions.Count;
                // Example with sizes [3,2] and indexFromStart 4: the index exceeds the first
                // segment, becomes 1, and returns the second segment's Positions[1].
                if (indexFromStart < segmentCount)
                {
                    return segment.Positions[indexFromStart];
                }

                indexFromStart -= segmentCount;
            }
            return null;
        }
    }
}
