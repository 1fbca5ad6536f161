/*
 * Moves the start of each closed filtered segment to a stored position index, and optionally to a
 * stored coordinate, by rotating its position list. The list is closed again with a clone of its
 * new first position.
 */
using System.Collections.Generic;
using System.Linq;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.Shared.Extensions.SnapperSegment;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using TelveVo.UX.PathSnapper;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers;

public class StartPointAdjusterForClosedSegmentProcessor : IPathFilter, IPathSnapperStage
{
    public void Filter(ISnapperPath path, ISnapperFocus snapperFocus)
    {
        // A NaN vector means no stored start coordinate; AdjustStart detects it through its NaN
        // Length.
        var errorPos = new TelveVo.Create3D.Vector3(double.NaN, double.NaN, double.NaN);
        if (path is null)
        {
            return;
        }

        foreach (var segment in path.FilteredSegments)
        {
            if (segment.IsClosed() &&
                segment.HasContainerPropertyValue(SnapperPropertyNames.ClosedSegmentStartIndex,
                    out int nrOfPosToRemoveFromStart) && nrOfPosToRemoveFromStart >= 0
                                                  && nrOfPosToRemoveFromStart < segment.Positions.Count)
            {
                AdjustStart(segment.Positions, nrOfPosToRemoveFromStart,
                    segment.GetPropertyValueOrDefaultValue(SnapperPropertyNames.ClosedSegmentStartPos, errorPos));
            }
        }
    }

    private void AdjustStart(IList<TelveVo.Create3D.ISnapperPosition> posList,
        int nrOfPosToRemoveFromStart, TelveVo.Create3D.Vector3 coordsFirstPos)
    {
        posList.RemoveAt(posList.Count - 1);
        var removedFromStart = 0;
        // After the last position is dropped, this loop and the final rotation below turn the list
        // left n times in all. For example, [A,B,C,D,A] with n = 3 becomes [D,A,B,C,D]. Both n = 0
        // and n = 1 give a single turn.
        for (; removedFromStart < nrOfPosToRemoveFromStart - 1; removedFromStart++)
        {
            posList.Add(posList.ElementAt(0));
            posList.RemoveAt(0);
        }

        // Skips positions that coincide with their successor, so the start is not a zero length
        // step. If every position shares one point, it stops after one full turn.
        var skipped = 0;
        while (skipped++ < posList.Count && posList[0].Position.GetP().EqualsThreshold(posList[1].Position.GetP()))
        {
            posList.Add(posList.ElementAt(0));
            posList.RemoveAt(0);
        }


        // With no stored coordinate, or when the next position lies within 0.001 of it, that
        // position becomes the start. Otherwise a copy of the first position is moved to the
        // coordinate, has its normals interpolated between that position and its successor, and is
        // inserted as the new start.
        if (double.IsNaN(coordsFirstPos.Length) || (posList.ElementAt(1).Position.GetP() - coordsFirstPos).Length < 0.001)
        {
            posList.Add(posList.ElementAt(0));
            posList.RemoveAt(0);
            posList.Add(posList.ElementAt(0).Clone());
        }
        else
        {
            var start = posList[0].Clone();
            var startMatrix = start.Position;
            startMatrix.SetP(coordsFirstPos);
            start.Position = startMatrix;
            NormalInterpolation.InterpolateNormalsFromIndex(new List<TelveVo.Create3D.ISnapperPosition>(3)
                { posList[0], start, posList[1] });
            posList.Add(posList.ElementAt(0));
            posList.RemoveAt(0);
            posList.Insert(0, start);
            posList.Add(start.Clone());
        }
    }
}
