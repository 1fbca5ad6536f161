/*
 * Thins out the positions of each path segment, and of a focused segment outside the path, keeping
 * only those needed to follow the movement within a tolerance. Regression numbers every position
 * and splits the sequence into runs of equal detected segment type. Linear runs are reduced by a
 * binary search for the longest straight stretch. Circular runs are reduced by growing
 * start-via-end arcs until an intermediate point leaves the tolerance. The kept positions are
 * joined again and all others are removed from the segment's own list, matched by their stored
 * position number. Residuum carries the tolerance from Filter into both reductions.
 */
namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using LanviTix.ProcessLayer.Shared;
  using LanviTix.ProcessLayer.Shared.Enums;
  using LanviTix.ProcessLayer.Shared.Extensions;
  using LanviTix.ProcessLayer.Shared.Utilities;
  using TelveVo.Create3D;
  using TelveVo.UX.PathSnapper;
  using TelveVo.UX.Shared;

  public class MovementRegression : IPathFilter, IPathSnapperStage
  {
    #region Public Fields

    /// <summary>
    /// Path property name that Filter reads; its value becomes Residuum.
    /// </summary>
    public static readonly string REGRESSION_TOLERANCE_VALUE = "RegressionToleranceValue";

    #endregion

    #region Private Fields

    // the sequenz of each positions in the given segmentfilter chain
    private static readonly string PositionIndexPropertyName = "PositionIndexInPath";

    #endregion

    #region Public Properties

    /// <summary>
    /// Tolerance for both reductions. It is 0.1 when the path is null or lacks the property.
    /// </summary>
    public double Residuum { get; private set; }

    #endregion

    #region Public Methods and Operators

    public void Filter(ISnapperPath path, ISnapperFocus snapperFocus)
    {
      double defaultTolerance = 0.1;
      this.Residuum = defaultTolerance;
      if (path != null)
      {
        this.Residuum = path.GetPropertyValueOrDefaultValue(REGRESSION_TOLERANCE_VALUE, defaultTolerance);
        foreach (var segment in path.FilteredSegments)
        {
          // Each segment is reduced on its own, so numbering restarts at 0 and no run spans two
          // segments.
          var segmentList = new List<ISnapperSegment> { segment };
          this.Regression(segmentList);
        }
      }

      if (snapperFocus?.FilteredFocusedSegment != null)
      {

        // A focused segment that is already in the path was reduced above and is skipped here.
        // With a null path it still runs, using the default tolerance.
        if (path == null || !path.FilteredSegments.Contains(snapperFocus.FilteredFocusedSegment))
        {
          var segmentList = new List<ISnapperSegment> { snapperFocus.FilteredFocusedSegment };
          this.Regression(segmentList);
        }
      }
    }

    /// <summary>
    /// Get a List position list over the given input position element list
    /// </summary>
    /// <param name="positionList">List of the positions</param>
    /// <returns>list of the absolut numbers of during the scane created positions</returns>
    public IList<IList<ISnapperPosition>> GetPositionElementList(IList<ISnapperPosition> positionList)
    {
      IList<IList<ISnapperPosition>> scanPositionList = new List<IList<ISnapperPosition>>();
      IList<ISnapperPosition> scanPositionSublist = new List<ISnapperPosition>();

      if (positionList == null)
      {
        return scanPositionList;
      }

      // Splits the list into runs of consecutive positions sharing a detected type, where a
      // missing type counts as Linear. Each later run begins with a clone of the previous run's
      // last position, retagged with the new type, so neighbouring runs share their joint.
      // Example: types L,L,C,C,C,L give [p0,p1], [p1*,p2,p3,p4], [p4*,p5]. trimFromEnd is zero
      // only at a run's first position. No run is ever empty.
      var z = 0;
      var trimFromEnd = 0;
      while (z < positionList.Count)
      {
        var type = positionList[z].GetPropertyValueOrDefaultValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Linear);
        while (z < positionList.Count && positionList[z].GetPropertyValueOrDefaultValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Linear) == type)
        {
          if (z > 0 && trimFromEnd == 0)
          {
            var tpos = positionList[z - 1].Clone();
            tpos.SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, type);
            scanPositionSublist.Add(tpos);
          }

          scanPositionSublist.Add(positionList[z]);
          z++;
          trimFromEnd++;
        }

        scanPositionList.Add(scanPositionSublist);
        trimFromEnd = 0;
        scanPositionSublist = new List<ISnapperPosition>();
      }

      return scanPositionList;
    }

    #endregion

    #region Methods

    private static void FindViaPosition(IList<ISnapperPosition> positionList, int startPositionIndex, int endPositionIndex, Vector3 startCircPosition, Vector3 endCircPosition, out int z, out Vector3 viaCircPosition)
    {

      viaCircPosition = new Vector3();
      // auf beiden Seiten suchen
      var bool1 = false;
      var bool2 = false;
      // Starts at the middle index and walks toward the side whose chord distance is larger. If
      // end is less than two past start, the loop never runs and the via vector stays newly
      // constructed; callers pass at least two.
      z = ((endPositionIndex - startPositionIndex) / 2) + startPositionIndex;

      while (z > startPositionIndex && z < endPositionIndex)
      {
        // calc middle position
        viaCircPosition = positionList[z].Position.GetP();

        // calc distance between start and via position
        var dist1 = Vector3.Subtract(startCircPosition, viaCircPosition).Length;

        // calc distance between via and end position
        var dist2 = Vector3.Subtract(viaCircPosition, endCircPosition).Length;

        // The via vector belongs to the last index evaluated, which after a one-step undo is the
        // neighbour of z.
        if (SearchForViaIndex(startPositionIndex, endPositionIndex, ref z, dist1, dist2, ref bool2, ref bool1))
        {
          return;
        }
      }
    }

    /// <summary>
    /// Steps forward while nearer the start and backward while nearer the end, each only if it has
    /// not yet moved the other way. When the comparison flips, the last step is undone and the
    /// search stops. It also stops on equal distances or when the next step would reach an end.
    /// Example: start 0, end 10, z 5 moves to 6; if 6 is nearer the end, z returns to 5.
    /// </summary>
    private static bool SearchForViaIndex(int startPositionIndex, int endPositionIndex, ref int z, double dist1, double dist2, ref bool search_b, ref bool search_f)
    {
      if (dist1 < dist2 && search_b == false)
      {
        if (z + 1 >= endPositionIndex)
        {
          return true;
        }

        z += 1;
        search_f = true;
      }
      else if (dist1 > dist2 && search_f == false)
      {

        if (z - 1 <= startPositionIndex)
        {
          return true;
        }

        z += -1;
        search_b = true;
      }
      else
      {
        if (search_f == true)
        {
          z += -1;
        }
        else if (search_b == true)
        {
          z++;
        }

        return true;
      }

      return false;
    }

    /// <summary>
    /// Runs when the current end broke the tolerance. It steps back to the last end that fitted and
    /// adds, as a clone, the via found for that end, if there are intermediate points. The start is
    /// added only for the run's first arc, since later starts were already added as the previous
    /// end. Setting end to Count stops the caller's k loop.
    /// </summary>
    private void AddPositionsToRegressedPositionList(IList<ISnapperPosition> positionList, ICollection<ISnapperPosition> regressedPositionList, ref int startPositionIndex, ref int endPositionIndex, ref int viaIndex, int lastViaIndex)
    {
      endPositionIndex = endPositionIndex - 1;
      if (startPositionIndex == 0)
      {
        var spoints = positionList[startPositionIndex];
        regressedPositionList.Add(spoints);
      }

      if ((endPositionIndex - startPositionIndex > 1) && (lastViaIndex > startPositionIndex))
      {
        viaIndex = lastViaIndex;
        var midPoints = positionList[viaIndex].Clone();
        regressedPositionList.Add(midPoints);
      }

      var epoints = positionList[endPositionIndex];
      regressedPositionList.Add(epoints);
      startPositionIndex = endPositionIndex;
      endPositionIndex = positionList.Count;
    }

    private void CheckCircSegmentCountAndCorrect(IList<ISnapperPosition> resultCalcPointList, IEnumerable<ISnapperPosition> sourceCalcPointList)
    {
      var nextPositionNumber = resultCalcPointList.Count;
      // Only an even, non-empty count is corrected; odd counts such as start, via, end are left
      // alone.
      if (nextPositionNumber == 0 || nextPositionNumber % 2 != 0)
      {
        return;
      }

      int maxSegmentLenght = 0, segmentEndIndex = 0, currentSegmentEnd = resultCalcPointList[0].GetPropertyValueOrDefaultValue(PositionIndexPropertyName, 0);
      // Finds the widest gap in position numbers between consecutive kept positions, excluding the
      // gap to the last one; with >= a later equal gap wins. Example: numbers 0,4,10,12 give gaps
      // 4 and 6, so index 2 (gap 4..10) is chosen.
      for (var i = 1; i < nextPositionNumber - 1; i++)
      {
        var segmentControlPositionNumber = resultCalcPointList[i].GetPropertyValueOrDefaultValue(PositionIndexPropertyName, 0);
        if (segmentControlPositionNumber - currentSegmentEnd >= maxSegmentLenght)
        {
          maxSegmentLenght = segmentControlPositionNumber - currentSegmentEnd;
          segmentEndIndex = i;
        }

        currentSegmentEnd = segmentControlPositionNumber;
      }

      // A gap of 1 leaves nothing to restore, and with two positions no gap was examined. In both
      // cases the last kept position is marked Linear.
      if (maxSegmentLenght == 1 || segmentEndIndex == 0)
      {
        resultCalcPointList[resultCalcPointList.Count - 1].SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Linear);
        return;
      }

      var startIndexPositionNumber = resultCalcPointList[segmentEndIndex - 1].GetPropertyValueOrDefaultValue(PositionIndexPropertyName, -1);
      // Continuing the example, 4 + 6/2 = 7, so source number 7 is inserted between 4 and 10,
      // giving five positions. If it is not found, the last position is marked Linear.
      var restorePositionNumber = startIndexPositionNumber + (maxSegmentLenght / 2);
      var restorePos = sourceCalcPointList.FirstOrDefault(x => x.GetPropertyValueOrDefaultValue(PositionIndexPropertyName, -1) == restorePositionNumber);
      if (restorePos != null && (startIndexPositionNumber != -1))
      {
        resultCalcPointList.Insert(segmentEndIndex, restorePos);
      }
      else
      {
        resultCalcPointList[resultCalcPointList.Count - 1].SetPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Linear);
      }
    }

    private void CheckMiddlePositionsBetweenStartAndEnd(IList<ISnapperPosition> positionList, double limitValue, ICollection<ISnapperPosition> regressedPositionList, ref int startPositionIndex, ref int endPositionIndex, ref int viaIndex)
    {
      double tmplen = 0;
      var tmplenlast = 0.0;

      var spos = positionList[startPositionIndex].Position.GetP();
      var epos = positionList[endPositionIndex].Position.GetP();
      // lastViaIndex keeps the via found for the previous, smaller end, which is used if this end
      // fails. Positions are only added when an arc closes; otherwise the caller grows end by one.
      var lastViaIndex = viaIndex;

      // find middle position
      FindViaPosition(positionList, startPositionIndex, endPositionIndex, spos, epos, out int viaIndexTmp, out Vector3 vpos);

      // new middle position is best
      viaIndex = viaIndexTmp;

      // Counts intermediate positions whose DistPosOnCirc distance exceeds the tolerance or is at
      // or below -1. A single one closes the arc at the previous end.
      var errorCounter = 0;
      int i;
      double dpos;
      var dcoord = 0.0;
      Vector3 v;
      var dist = 0.0;

      for (i = startPositionIndex + 1; i < endPositionIndex; i++)
      {
        v = positionList[i].Position.GetP();

        // calc chord angle
        dpos = LanviTix.ProcessLayer.Shared.Utilities.MathUtils.DistPosOnCirc(spos, vpos, epos, v, out dist);

        // sum angles
        tmplen = tmplen + (dpos - tmplenlast);

        // The differences telescope, so tmplen ends equal to the last intermediate dpos.
        tmplenlast = dpos;

        // check, if positions of throw out are in tolerance
        errorCounter = (dist <= -1) || (dist > limitValue) ? errorCounter + 1 : errorCounter;
      }

      // if not all positions between start and end point are in tolerance
      if (errorCounter != 0)
      {
        // add this start and end poitions and return
        this.AddPositionsToRegressedPositionList(positionList, regressedPositionList, ref startPositionIndex, ref endPositionIndex, ref viaIndex, lastViaIndex);
        return;
      }

      // wenn die Winkelsumme zzwischen alten middlposition undd start und endpos groesser als irgendwas ist
      if (tmplen >= 179)
      {
        // no angel cut possible than copy all points
        if (startPositionIndex == 0)
        {
          regressedPositionList.Add(positionList[startPositionIndex]);
        }

        regressedPositionList.Add(positionList[viaIndex]);
        regressedPositionList.Add(positionList[endPositionIndex]);
        // The arc closes at this end even though all points fit; end = Count stops the caller's
        // loop.
        startPositionIndex = endPositionIndex;
        endPositionIndex = positionList.Count;
        return;
      }

      // wenn erreichten endpos groesser als die anzahl der Punkte -1
      if (endPositionIndex >= positionList.Count - 1)
      {
        // The run's last position was reached with all points in tolerance. end stays as it is,
        // and the caller's k++ passes Count anyway.
        if (startPositionIndex == 0)
        {
          regressedPositionList.Add(positionList[startPositionIndex]);
        }

        // better perpendicular intersection point between start and end point
        regressedPositionList.Add(positionList[viaIndex].Clone());

        // add end point
        regressedPositionList.Add(positionList[endPositionIndex]);

        // restart with this endposition
        startPositionIndex = endPositionIndex;
      }
    }

    private void CopyVectorPart(IList<ISnapperPosition> sourcePositionList, ICollection<ISnapperPosition> destinationPositionList, bool copyMode)
    {

      // In copyMode (every run after the first), index 0 is skipped because it is the joint clone
      // added by GetPositionElementList; both reductions keep a run's first position first.
      // Positions already in the destination are not added again.
      for (var b = 0; b < sourcePositionList.Count; b++)
      {
        // copy points,  and disable copy of first point in case of different vectors
        if (copyMode)
        {
          if ((b > 0) && (!destinationPositionList.Contains(sourcePositionList[b])))
          {
            destinationPositionList.Add(sourcePositionList[b]);
          }
        }
        else if (!destinationPositionList.Contains(sourcePositionList[b]))
        {
          destinationPositionList.Add(sourcePositionList[b]);
        }
      }
    }

    private bool IsMiddlePositionInLimits(IList<ISnapperPosition> positionList, double divergence, int startIndex, int endIndex)
    {
      var start = positionList[startIndex].Position.GetP();
      var end = positionList[endIndex].Position.GetP();
      var direktion = Vector3.Subtract(start, end);

      // if vector between start and end position to small skip checking of intermediate positions
      if (direktion.Length < (LanviTix.ProcessLayer.Shared.Utilities.MathUtils.MinDistBetweenPoints / 2))
      {
        // A chord that is too short counts as out of limits, so RegressionLinear shrinks the span.
        // Adjacent ends are accepted before this check.
        return false;
      }

      direktion.Normalize();

      for (var i = startIndex + 1; i < endIndex; i++)
      {
        // Every intermediate point must be strictly closer than the divergence, as measured by
        // DistPointOfLine from start along the chord direction.
        if (LanviTix.ProcessLayer.Shared.Utilities.MathUtils.DistPointOfLine(positionList[i].Position.GetP(), start, direktion) >= divergence)
        {
          return false;
        }
      }

      return true;
    }

    private void Regression(IList<ISnapperSegment> segmentList)
    {
      IList<ISnapperPosition> fullPathList = new List<ISnapperPosition>();
      // Numbering runs across all segments in the list, starting at 0; Filter always passes a
      // single segment.
      var index = 0;
      foreach (var segment in segmentList)
      {
        foreach (var position in segment.Positions)
        {
          // the full position must be available, even if the cirular analytics is not correct for these state.
          // because of the circular analysation are/maybe twice position values are used
          position.SetPropertyValue(PositionIndexPropertyName, index++, true);
          fullPathList.Add(position);
        }
      }

      var commonPositionSublist = this.GetPositionElementList(fullPathList);
      var returnPositionList = new List<ISnapperPosition>();

      for (var z = 0; z < commonPositionSublist.Count; z++)
      {
        // The type is read from the run's first position, which for later runs is the retagged
        // joint clone.
        if (commonPositionSublist[z][0].GetPropertyValueOrDefaultValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Linear) == DetectedSegmentType.Linear)
        {
          this.RegressionLinear(commonPositionSublist[z], this.Residuum);
          this.CopyVectorPart(commonPositionSublist[z], returnPositionList, z > 0 );
        }
        else
        {
          this.RegressionCirc(commonPositionSublist[z], this.Residuum);
          this.CopyVectorPart(commonPositionSublist[z], returnPositionList, z > 0);
        }
      }

      // RemovePositionsFromSegmentList reads posList[0], so an empty result must stop here.
      if (returnPositionList.Count == 0)
      {
        return;
      }

      this.RemovePositionsFromSegmentList(segmentList, returnPositionList);
    }

    private void RegressionCirc(IList<ISnapperPosition> positionList, double divergence)
    {
      IList<ISnapperPosition> regressedPositionList = new List<ISnapperPosition>();

      var startIndex = 0;
      ISnapperPosition pos;
      var midIndex = startIndex + 1;
      var exitFlag = false;

      // Each k pass grows end from start+2 until CheckMiddlePositionsBetweenStartAndEnd closes an
      // arc and moves start to its end. Once at most two positions remain after start, they are
      // copied as they are.
      while ((startIndex < positionList.Count - 1) && (exitFlag == false))
      {
        if (startIndex >= positionList.Count - 3)
        {
          if ((positionList.Count - 1 - startIndex) == 0)
          {
            exitFlag = true;
          }

          if (startIndex == 0)
          {
            regressedPositionList.Add(positionList[startIndex]);
          }

          for (var i = startIndex + 1; i < positionList.Count && exitFlag == false; i++)
          {
            pos = positionList[i];
            regressedPositionList.Add(pos);
          }

          exitFlag = true;
        }
        else
        {
          for (var k = startIndex + 2; k < positionList.Count; k++)
          {
            this.CheckMiddlePositionsBetweenStartAndEnd(positionList, divergence, regressedPositionList, ref startIndex, ref k, ref midIndex);
          }
        }
      }

      // Runs before Clear, because the correction looks up restored positions in the full run.
      this.CheckCircSegmentCountAndCorrect(regressedPositionList, positionList);

      positionList.Clear();

      regressedPositionList.ForEach(x => positionList.Add(x));
    }

    private void RegressionLinear(IList<ISnapperPosition> positionList, double divergence)
    {
      IList<ISnapperPosition> regressedPositionList = new List<ISnapperPosition>();
      var startIndex = 0;

      this.RegressionLinear_ResetIndizesAndAddPosition(
        positionList,
        regressedPositionList,
        startIndex,
        out var endIndex,
        out var minIndex,
        out var maxIndex);

      // Binary search for the farthest end whose intermediate points stay within the divergence: a
      // fitting end raises minIndex and a failing one lowers maxIndex. When the midpoint stops
      // changing, that end is kept and becomes the next start. Example: five collinear points give
      // end 4 fits, midpoint 4 unchanged, result p0, p4.
      while (startIndex < endIndex)
      {
        // An adjacent end always fits, so each search makes progress.
        if (endIndex == startIndex + 1 || this.IsMiddlePositionInLimits(positionList, divergence, startIndex, endIndex))
        {
          minIndex = endIndex;
        }
        else
        {
          maxIndex = endIndex;
        }

        var preMidIndex = endIndex;
        endIndex = (minIndex + maxIndex) / 2;

        if (endIndex == preMidIndex)
        {
          startIndex = endIndex;
          this.RegressionLinear_ResetIndizesAndAddPosition(
              positionList,
              regressedPositionList,
              startIndex,
              out endIndex,
              out minIndex,
              out maxIndex);
        }
      }

      positionList.Clear();
      regressedPositionList.ForEach(x => positionList.Add(x));
    }

    private void RegressionLinear_ResetIndizesAndAddPosition(IList<ISnapperPosition> positionList, IList<ISnapperPosition> newPositionList, int startIndex, out int endIndex, out int minIndex, out int maxIndex)
    {
      // Each new start is added at once and the range reopens to the last position; this needs a
      // non-empty list.
      endIndex = positionList.Count - 1;
      minIndex = startIndex;
      maxIndex = endIndex;
      newPositionList.Add(positionList[startIndex]);
    }

    private void RemovePositionsFromSegmentList(IList<ISnapperSegment> segmentList, IList<ISnapperPosition> posList)
    {
      // Walks the segments' positions in order alongside posList, where currentPositionNumber is
      // the number of the next kept position. A position with a different number is removed; a
      // match, or a position without a number, stays and the pointer advances. Example: numbers
      // 0..5 with kept 0,2,5 lose 1, 3 and 4. Segments keep their own objects, compared only by
      // number.
      var indexWholePositionList = 0;
      var currentPositionNumber = posList[0].GetPropertyValueOrDefaultValue(PositionIndexPropertyName, -1);
      foreach (var segment in segmentList)
      {
        var i = 0;
        while (i < segment.Positions.Count)
        {
          if (segment.Positions[i].HasContainerPropertyValue(PositionIndexPropertyName, out var controlPositionNumber, -1) && controlPositionNumber != currentPositionNumber)
          {
            segment.Positions.RemoveAt(i);
          }
          else
          {
            i++;
            indexWholePositionList++;
            // Past the end of posList the last number stays, so later differing positions are
            // removed.
            currentPositionNumber = indexWholePositionList < posList.Count ? posList[indexWholePositionList].GetPropertyValueOrDefaultValue(PositionIndexPropertyName, -1) : currentPositionNumber;
          }
        }
      }
    }

    #endregion
  }
}
