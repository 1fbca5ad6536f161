/*
 * Thins a snapper path's positions down to the points a spline approximation keeps within a
 * tolerance, then deletes the rest from the segments in place. Filter picks the tolerance and the
 * segment lists. FilterSegmentList flattens their positions into Point arrays, tagging each point
 * with its detected shape and flagging the last point before each change between circular and
 * linear or group shape. After SplineApproximation picks the kept points,
 * VerifyAndCorrectCircSegments makes each run of circular points even in length.
 * RemovePositionInSegment then walks the segments with a shared cursor, removing positions until
 * each kept point is matched. Failures are counted and published when Filter ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.Logging;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Enums;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using UX.LanviTix.ProcessLayer.SplineRegression.Spline;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using Point = UX.LanviTix.ProcessLayer.SplineRegression.Spline.Point;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers
{
    public class SplineRegression : IPathFilter, IPathSnapperStage
    {
        #region Fields
        private static readonly ILogger Logger = LoggerFactory.GetLogger<SplineRegression>();

        private readonly MessageHelper messageHelper;

        #endregion

        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="SplineRegression"/> class.
        /// </summary>
        public SplineRegression()
        {
            messageHelper = new MessageHelper(Resources.SplineRegressionInvalidCall, Logger);
        }

        #endregion

        /// <summary>
        /// Virtual, so a derived class can supply its own approximation; FilterSegmentList takes
        /// the kept points from it.
        /// </summary>
        public virtual ISplineApproximation SplineApproximation { get; } = new SplineApproximation();

        public void Filter(ISnapperPath path, ISnapperFocus snapperFocus)
        {
            var focus = snapperFocus?.FilteredFocusedSegment;
            // Used when the path is null or has no REGRESSION_TOLERANCE_VALUE property, and then
            // also for the focused segment.
            const double defaultTolerance = 0.1;

            var maxError = defaultTolerance;
            if (path is not null)
            {
                maxError = path.GetPropertyValueOrDefaultValue(MovementRegression.REGRESSION_TOLERANCE_VALUE,
                    defaultTolerance);

                if (GetPositionCount(path.FilteredSegments) >= 2)
                {
                    FilterSegmentList(path.FilteredSegments, maxError);
                }
            }

            // The focused segment is filtered on its own only when the path pass did not already
            // include it, so no segment is thinned twice.
            if (focus is not null && (path is null || !path.FilteredSegments.Contains(focus)) &&
                focus.Positions.Count >= 2)
            {
                FilterSegmentList([focus], maxError);
            }

            messageHelper.PublishOnConsole();
        }

        private void AddPointToSourceList(ISnapperPosition filteredPosition, ref DetectedSegmentType lastType,
            Point[] sourceCalcPointList, ref int last_index_of_calc_points)
        {
            var actualSegmentType =
                filteredPosition.GetPropertyValueOrDefaultValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE,
                    DetectedSegmentType.Linear);

            // On a change between Linear or Group and Circular, in either direction, the point
            // before the change is flagged so the approximation keeps it. A change between Group
            // and Linear does not count.
            if ((((lastType == DetectedSegmentType.Linear) ||
                  (lastType == DetectedSegmentType.Group)) &&
                 (actualSegmentType == DetectedSegmentType.Circular)) ||
                ((lastType == DetectedSegmentType.Circular) &&
                 ((actualSegmentType == DetectedSegmentType.Linear) ||
                  (actualSegmentType == DetectedSegmentType.Group))))
            {
                //Mark previous point to keep it
                if (last_index_of_calc_points > 0)
                {
                    sourceCalcPointList[last_index_of_calc_points - 1].IsChecked = true;
                }
            }

            var newPoint = new Point(filteredPosition)
            {
                IsChecked = false,
                PointShape = actualSegmentType
            };

            // The caller sized the array to the total position count plus one, so this write stays
            // in range.
            sourceCalcPointList[last_index_of_calc_points++] = newPoint;
            lastType = actualSegmentType;
        }

        private int CheckCircSegmentCountAndCorrect(IList<Point> resultCalcPointList, Point[] sourceCalcPointList,
            int circSegmentCount, ref int i)
        {
            // An odd run of circular points is made even. If the run's last two kept points were
            // not neighbours in the source, the source point halfway between them is inserted:
            // OriginalNdx 10 and 14 adds source[12]. Otherwise the second-to-last point is
            // dropped: 10 and 11 removes the one at 10. i moves with the shift, so the caller's
            // loop resumes on the same point, and the return value is the change in count.
            if (circSegmentCount != 0 && circSegmentCount % 2 != 0)
            {
                var nextPointOrdinal = resultCalcPointList[i - 1].OriginalNdx;
                var checkPointOrdinal = resultCalcPointList[i - 2].OriginalNdx;

                if (nextPointOrdinal - 1 != checkPointOrdinal)
                {
                    resultCalcPointList.Insert(i - 1,
                        sourceCalcPointList[(nextPointOrdinal + checkPointOrdinal) / 2]);
                    i++;
                    return 1;
                }

                resultCalcPointList.RemoveAt(i - 2);
                i--;
                return -1;
            }

            return 0;
        }

        private void FilterSegmentList(IList<ISnapperSegment> segmentList, double maxError)
        {
            var totalPositionCount = 0;
            foreach (var t in segmentList)
            {
                totalPositionCount += t.Positions.Count;
            }

            var maxSourceCalcPointCount = totalPositionCount;
            // The spare slot leaves a null tail in the result array, and that null ends the scan
            // in VerifyAndCorrectCircSegments.
            var sourceCalcPointList = new Point[maxSourceCalcPointCount + 1];
            var resultCalcPointList = new Point[maxSourceCalcPointCount + 1];
            var last_index_of_calc_points = 0;
            var lastType = DetectedSegmentType.Linear;

            foreach (var t in segmentList)
            {
                foreach (ISnapperPosition t1 in t.Positions)
                {
                    AddPointToSourceList(t1, ref lastType, sourceCalcPointList, ref last_index_of_calc_points);
                }
            }

            if (last_index_of_calc_points == 0)
            {
                return;
            }

            // From here the variable holds the index of the last point, not the count: five
            // positions give 4.
            last_index_of_calc_points--;

            try
            {
                // The return value is used as the last filled index of resultCalcPointList, hence
                // the <= bound below.
                var result_index_of_points =
                    SplineApproximation.CalcApproximatingList(resultCalcPointList, sourceCalcPointList,
                        ref last_index_of_calc_points, maxError);
                IList<Point> calcPointList = resultCalcPointList.ToList();
                result_index_of_points += VerifyAndCorrectCircSegments(calcPointList, sourceCalcPointList);
                var segmentIndex = 0;
                var positionIndex = 0;
                // Kept points come in path order, so one cursor made of segmentIndex and
                // positionIndex moves forward through the segments across these calls.
                for (var index = 0; index <= result_index_of_points; index++)
                {
                    RemovePositionInSegment(segmentList, ref segmentIndex, calcPointList[index], ref positionIndex);
                }
            }
            catch (SystemException)
            {
                // A SystemException is counted instead of thrown, and positions removed before it
                // stay removed.
                messageHelper.AddInstance();
            }
        }

        private int GetPositionCount(IList<ISnapperSegment> segmentList)
        {
            var maxSourceCalcPointCount = 0;
            foreach (var segment in segmentList)
            {
                maxSourceCalcPointCount += segment.Positions.Count;
            }

            return maxSourceCalcPointCount;
        }

        private void RemovePositionInSegment(IList<ISnapperSegment> segmentList, ref int startSegmentIndex,
            Point? resultPoint, ref int startPositionIndex)
        {
            // ArgumentNullException is a SystemException, so FilterSegmentList catches this.
            if (resultPoint == null)
            {
                throw new ArgumentNullException(nameof(resultPoint));
            }

            var found = false;
            // Deletes each position from the cursor onward whose P differs from the kept point
            // beyond EqualsThreshold. It stops just past the first match and moves to position 0
            // of the next segment when a segment runs out. With no match, everything from the
            // cursor onward is removed.
            while (startSegmentIndex < segmentList.Count && !found)
            {
                var segment = segmentList[startSegmentIndex];
                while (!found && startPositionIndex < segment.Positions.Count)
                {
                    if (!segment.Positions[startPositionIndex].Position.GetP().EqualsThreshold(resultPoint.Vector))
                    {
                        segment.Positions.RemoveAt(startPositionIndex);
                    }
                    else
                    {
                        found = true;
                        startPositionIndex++;
                    }
                }

                if (!found)
                {
                    startSegmentIndex++;
                    startPositionIndex = 0;
                }
            }
        }

        /// <summary>
        /// Counts consecutive Circular points up to the first null. Each non-circular point closes
        /// the run before it, and the run at the end is closed after the loop. Returns the net
        /// number of points added or removed.
        /// </summary>
        private int VerifyAndCorrectCircSegments(IList<Point> resultCalcPointList, Point[] sourceCalcPointList)
        {
            var circSegmentCount = 0;
            var i = 0;
            var correction = 0;
            for (; i < resultCalcPointList.Count && resultCalcPointList[i] != null; i++)
            {
                if (resultCalcPointList[i].PointShape == DetectedSegmentType.Circular)
                {
                    circSegmentCount++;
                }
                else
                {
                    correction += CheckCircSegmentCountAndCorrect(resultCalcPointList, sourceCalcPointList,
                        circSegmentCount, ref i);
                    circSegmentCount = 0;
                }
            }

            correction += CheckCircSegmentCountAndCorrect(resultCalcPointList, sourceCalcPointList, circSegmentCount,
                ref i);
            return correction;
        }
    }
}
