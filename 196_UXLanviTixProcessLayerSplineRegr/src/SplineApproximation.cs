using System;
using System.Collections.Generic;
using System.Linq;

namespace UX.LanviTix.ProcessLayer.SplineRegression.Spline
{
    /// <summary>
    /// Greedy reduction: from each kept point, bisects for the farthest original point the spline
    /// can reach without any skipped point leaving the tolerance.
    /// </summary>
    public class SplineApproximation : ISplineApproximation
    {
        #region Schnittstellen-ReSharper

        /// <summary>
        /// Calculates the approximating list.
        /// </summary>
        /// <param name="reduced_list">The reduced list.</param>
        /// <param name="PointList">The point list.</param>
        /// <param name="LastPoint">The last point.</param>
        /// <param name="MaxError">The max error.</param>
        /// <returns>count of result list </returns>
        public int CalcApproximatingList(Point[] reduced_list, Point[] PointList, ref int LastPoint, double MaxError)
        {
            if ((PointList == null) || (reduced_list == null) || !PointList.Any(point => point != null) ||
                reduced_list.Length < PointList.Length)
            {
                // Throws when no point is non-null or the output array is shorter than the input.
                throw new ArgumentNullException("Argument is invalid");
            }

            // save original index before internal rearranging
            IList<Point> resultList = new List<Point>();

            for (int i = 0; i <= LastPoint; i++)
            {
                // Indexing uses LastPoint, so it must be below PointList.Length and all points up
                // to it must be non-null.
                PointList[i].OriginalNdx = i;
            }

            // Four or fewer points are copied unchanged.
            if (LastPoint >= 3)
            {
                ReducePointsInList(PointList, MaxError, resultList, LastPoint);
            }
            else
            {
                for (int i = 0; i <= LastPoint; i++)
                {
                    resultList.Add(PointList[i]);
                }
            }

            int countReduced = resultList.Count - 1;
            for (int i = 0; i <= countReduced; i++)
            {
                reduced_list[i] = resultList[i];
            }

            // Returns the index of the last filled entry, i.e. count minus one.
            return countReduced;
        }
        #endregion Schnittstellen-ReSharper

        #region privat

        /// <summary>
        /// Creates the test list.
        /// </summary>
        /// <param name="originalPoints">The original points.</param>
        /// <param name="reducedPoints">The reduced points.</param>
        /// <param name="lastPoint">The last point.</param>
        /// <param name="reducedPointsCount">The reduced points count.</param>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        private static List<Point> CreateTestList(Point[] originalPoints, IList<Point> reducedPoints,
            int lastPoint, int reducedPointsCount, int index)
        {
            List<Point> testList = new List<Point>();

            // Uses up to two kept points before the candidate and one original after it as spline
            // support.
            if (reducedPointsCount > 1)
            {
                testList.Add(reducedPoints[reducedPointsCount - 2]);
            }

            testList.Add(reducedPoints[reducedPointsCount - 1]);
            testList.Add(originalPoints[index]);

            if (index + 1 <= lastPoint)
            {
                testList.Add(originalPoints[index + 1]);
            }

            // With only two points the second is mirrored forward so the spline has enough points
            // to interpolate the end.
            if (testList.Count == 2) // extend spline list to avoid points at the end of the list (otherwise the spline is not interpolated exactly)
            {
                var final_point = new Point(testList[1].Vector + (testList[1].Vector - testList[0].Vector)) { OriginalNdx = testList[1].OriginalNdx };
                testList.Add(final_point);
            }
            return testList;
        }

        /// <summary>
        /// Evaluates the candidate.
        /// </summary>
        /// <param name="originalPoints">The original points.</param>
        /// <param name="testList">The test list.</param>
        /// <param name="maxError">The max error.</param>
        /// <returns></returns>
        private bool EvaluateCandidate(Point[] originalPoints, IList<Point> testList, double maxError)
        {
            Spline spline = new Spline(testList);

            // Only original points strictly between the first and last test points are checked.
            int startIndex = testList.First().OriginalNdx + 1; //Stelle ab der wir prüfen 

            int endIndex = testList.Last().OriginalNdx - 1; // stelle bis zu der wir prüfen
            double t = 0.0;
            double maxT = spline.MT[spline.MMaxPoint];
            int k = startIndex;

            // Step floor stops very small deviations from stalling the walk along the spline.
            double minStep = Math.Max(0.3 * maxError, Shared.Utilities.MathUtils.MinDistBetweenPoints);

            double minimalMaxDeviation = double.MaxValue;
            // Walks the spline parameter forward, never back, and accepts each original point once
            // one evaluated position lies within maxError.
            while (t <= maxT && k <= endIndex)
            {
                Point testValue = originalPoints[k];
                Point evaluatedPoint = spline.EvaluateAt(t);
                double dist = testValue.Distance(evaluatedPoint);

                /* 
                * abort computation if the minimum distance of 2 consecutive points is already bigger than 2*maximumDeviation.
                * This may not be enough to compute distance errors in all cases but is a strong heuristic
                */
                if (dist > 2 * minimalMaxDeviation)
                {
                    break;
                }
                if (dist <= maxError)
                {
                    k++; // Punkt akzeptiert wenn minimale Abweichung kleiner ist
                    minimalMaxDeviation = double.MaxValue;
                }
                else
                {
                    t += Math.Max(dist * 0.3, minStep);
                    minimalMaxDeviation = Math.Min(dist, minimalMaxDeviation);
                }
            }

            // Succeeds only if every checked point was accepted before t ran out.
            return k > endIndex;
        }

        private static int GetLastIndexOfOneSegmentType(Point[] points, int startIndex, int lastPoint)
        {
            if (startIndex >= lastPoint)
            {
                return startIndex;
            }
            // The run is defined by the shape of the point after startIndex; it extends while
            // shapes match.
            var currentSegment = points[startIndex + 1].PointShape;
            int i = startIndex;
            while (i + 1 <= lastPoint && points[i + 1].PointShape == currentSegment)
            {
                i++;
            }

            return i;
        }

        /// <summary>
        /// Reduces the points in list.
        /// </summary>
        /// <param name="originalPoints">The original points.</param>
        /// <param name="maxError">The max error.</param>
        /// <param name="reducedPoints">The reduced points.</param>
        /// <param name="lastPoint">The last point.</param>
        private void ReducePointsInList(Point[] originalPoints, double maxError, IList<Point> reducedPoints,
            int lastPoint)
        {
            reducedPoints.Add(originalPoints[0]);

            int startIndex = 0;
            int endIndex = 0;
            do
            {
                int oldEndIndex = startIndex;
                // A new run is looked up only after the previous range end has been reached.
                endIndex = oldEndIndex < endIndex ? endIndex : GetLastIndexOfOneSegmentType(originalPoints, oldEndIndex, lastPoint);

                startIndex = endIndex;

                startIndex = ReducePointsInSubRange(originalPoints, maxError, reducedPoints, lastPoint, oldEndIndex, startIndex);
            } while (startIndex < lastPoint);
        }

        private int ReducePointsInSubRange(Point[] originalPoints, double maxError, IList<Point> reducedPoints,
            int lastPoint, int startIndex, int endIndex)
        {
            int reducedPointsCount = reducedPoints.Count;

            // reference is the last point added to the reduced list
            int upperIndex = endIndex;
            // Bisection runs between the point after the last kept one and the end of the current
            // shape run.
            int lowerIndex = startIndex + 1;
            int validIndex = lowerIndex; // last known valid point
            int candidate = upperIndex;
            int lastCandidate = candidate;
            do
            {
                List<Point> testList = CreateTestList(originalPoints, reducedPoints, lastPoint, reducedPointsCount, candidate);
                // The immediate neighbour always passes, so every pass makes at least one step
                // forward.
                bool success = (startIndex + 1 == candidate) || (testList.Count >= 3 && this.EvaluateCandidate(originalPoints, testList, maxError));

                lastCandidate = candidate;


                // wenn keine liste gefunden worden, im ersten segment. Weiterschalten falls ungültige Liste
                // oder im folgesegment
                if (success)
                {
                    validIndex = Math.Max(candidate, validIndex); // ist Kandidat gültig, so wird dieser als Startindex für Bisektion genommen
                    lowerIndex = candidate;
                }
                else
                {
                    upperIndex = candidate;
                }

                // Stops when the midpoint repeats, leaving validIndex as the farthest candidate
                // that passed.
                candidate = (lowerIndex + upperIndex) / 2;
            } while (candidate != lastCandidate);


            reducedPoints.Add(originalPoints[validIndex]);

            return validIndex;
        }
        #endregion privat
    }
}
