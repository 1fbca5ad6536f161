/*
 * Shortens each filtered segment of a snapper path at its start and end by position counts stored
 * in the segment's properties. The outermost counted position is either dropped or replaced by a
 * copy moved to a stored trim coordinate. Filter reads the counts and trim points for each segment
 * and calls TrimStart before TrimEnd on the same Positions list, so the end check sees the already
 * shortened list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers
{
    public class PathTrimmerForTrimProcessor : IPathFilter
    {
        public void Filter(ISnapperPath path, ISnapperFocus snapperFocus)
        {
            // All-NaN value returned when a segment has no trim point; the trim helpers detect it
            // through its NaN length and then only drop positions.
            var invalidPoint = new Vector3(Double.NaN, Double.NaN, Double.NaN);

            if(path == null)
            {
                return;
            }

            foreach(var snapperSegment in path.FilteredSegments)
            {
                int nrOfPosToRemoveFromStart;
                // A missing, zero or negative count leaves that end untouched; the out value then only
                // feeds the size check below.
                var isTrimmedFromStart =
                    snapperSegment.HasContainerPropertyValue(SnapperPropertyNames.PosToRemoveFromStart, out nrOfPosToRemoveFromStart) &&
                    nrOfPosToRemoveFromStart > 0;
                int nrOfPosToRemoveFromEnd;
                var isTrimmedFromEnd =
                    snapperSegment.HasContainerPropertyValue(SnapperPropertyNames.PosToRemoveFromEnd, out nrOfPosToRemoveFromEnd) &&
                    nrOfPosToRemoveFromEnd > 0;

                // The list must hold more positions than the count: with 5 positions and a start
                // count of 5, the start is left as is.
                var areMorePositionsThanWillBeTrimmedFromStart = nrOfPosToRemoveFromStart < snapperSegment.Positions.Count;

                if(isTrimmedFromStart && areMorePositionsThanWillBeTrimmedFromStart)
                {
                    TrimStart(snapperSegment.Positions, nrOfPosToRemoveFromStart,
                        snapperSegment.GetPropertyValueOrDefaultValue(SnapperPropertyNames.TrimStartPosition, invalidPoint));
                }

                // Measured after the start trim: 6 positions with a start count of 3 and no trim
                // point leave 3, so an end count of 3 is skipped.
                var areMorePositionsThanWillBeTrimmedFromEnd = nrOfPosToRemoveFromEnd < snapperSegment.Positions.Count;
                
                if(isTrimmedFromEnd && areMorePositionsThanWillBeTrimmedFromEnd)
                {
                    TrimEnd(snapperSegment.Positions, nrOfPosToRemoveFromEnd,
                        snapperSegment.GetPropertyValueOrDefaultValue(SnapperPropertyNames.TrimEndPosition, invalidPoint));
                }
            }
        }

        private void TrimEnd(IList<ISnapperPosition> posList, int nrOfPosToRemoveFromEnd, Vector3 coordsLastPos)
        {
            var lastIndex = posList.Count - 1;

            // Removes only n-1 positions: with 10 positions and n = 3 the loop takes indices 9 and
            // 8, leaving the last counted position for the step below.
            for(var i = lastIndex; i > lastIndex - nrOfPosToRemoveFromEnd + 1; i--)
            {
                posList.RemoveAt(i);
            }

            // A NaN trim point drops that remaining position as well; otherwise it is replaced by
            // a clone moved to the trim coordinates.
            if(double.IsNaN(coordsLastPos.Length))
            {
                posList.RemoveAt(posList.Count - 1);
            }
            else
            {
                var trimmedEndPosition = posList[posList.Count - 1].Clone();
                var newPosition = trimmedEndPosition.Position;
                newPosition.SetP(coordsLastPos);
                trimmedEndPosition.Position = newPosition;
                // The clone goes to NormalInterpolation between the previous position and the one
                // it will replace; that one is then removed and the clone appended in its place.
                NormalInterpolation.InterpolateNormalsFromIndex(new List<ISnapperPosition>
                {
                    posList[posList.Count - 2],
                    trimmedEndPosition,
                    posList[posList.Count - 1]
                });
                posList.RemoveAt(posList.Count - 1);
                posList.Add(trimmedEndPosition);
            }
        }

        private void TrimStart(IList<ISnapperPosition> posList, int nrOfPosToRemoveFromStart, Vector3 coordsFirstPos)
        {
            // Mirrors TrimEnd: with n = 3, two positions are removed at index 0 and the third is
            // handled below.
            for(var i = 0; i < nrOfPosToRemoveFromStart - 1; i++)
            {
                posList.RemoveAt(0);
            }

            if(double.IsNaN(coordsFirstPos.Length))
            {
                posList.RemoveAt(0);
            }
            else
            {
                var trimmedStartPosition = posList[0].Clone();
                var newPosition = trimmedStartPosition.Position;
                newPosition.SetP(coordsFirstPos);
                trimmedStartPosition.Position = newPosition;
                // Here the clone sits between the position it replaces and the one after it.
                NormalInterpolation.InterpolateNormalsFromIndex(new List<ISnapperPosition>
                {
                    posList[0],
                    trimmedStartPosition,
                    posList[1]
                });
                posList.RemoveAt(0);
                posList.Insert(0, trimmedStartPosition);
            }
        }
    }
}
