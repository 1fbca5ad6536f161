using System;
using System.Collections.Generic;
using UX.LanviTix.ProcessLayer.Shared.Enums;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.SplineRegression.Spline
{
    /// <summary>
    /// Splits the path at repeated positions and builds one spline per piece, mapping original
    /// indices onto each spline's knot indices.
    /// </summary>
    public class SplineWrapper : ISplineWrapper
    {
        #region Konstruktoren

        /// <summary>
        /// Initializes a new instance of the <see cref="SplineWrapper" /> class.
        /// </summary>
        /// <param name="points">The points.</param>
        public SplineWrapper(IList<Point> points)
        {
            if (points == null)
            {
                throw new ArgumentNullException("points");
            }

            pointsCount = points.Count;
            Point previousPoint = null;

            List<Point> currentSegmentPoints = new List<Point>();
            int minPoint = 0;

            for (int i = 0; i < points.Count; ++i)
            {
                Point currentPoint = points[i];

                // A repeated position closes the current piece; the repeated point starts the next
                // one.
                if (ArePointsEqual(currentPoint, previousPoint, DuplicatePositionsTolerance))
                {
                    CreateSplineSegments(currentSegmentPoints, minPoint);

                    minPoint = i;
                    currentSegmentPoints = new List<Point>();
                }

                currentSegmentPoints.Add(currentPoint);
                previousPoint = currentPoint;
            }

            if (currentSegmentPoints.Count > 0) // für den letzten Punkt...
            {
                CreateSplineSegments(currentSegmentPoints, minPoint);
            }

        }
        #endregion Konstruktoren

        #region Eigenschaften-ReSharper

        /// <summary>
        /// Gets the interpolated spline points.
        /// </summary>
        /// <param name="resolution">The resolution.</param>
        /// <returns></returns>
        public IList<Point> GetInterpolatedSplinePoints(double resolution)
        {
            // Covers every original index from 0 to the last.
            return GetInterpolatedSplinePoints(resolution, 0, pointsCount - 1);
        }

        public IList<Point> GetInterpolatedSplinePoints(double resolution, int startIndex, int endIndex)
        {
            var splinePoints = new List<Point>();
            int min;
            int max = 0;

            for (int i = 0; i < splines.Count && max <= endIndex; i++)
            {
                min = splineMinPoints[i];
                max = splineMaxPoints[i];

                // Skips pieces that end before the requested range.
                if (max < startIndex)
                {
                    continue;
                }

                int offset = splineOffsets[i];

                // Converts the original index to a knot index in that spline, shifted by the
                // points padded in front.
                int minSplineIndex = Math.Max(startIndex, min) - min + offset;
                int maxSplineIndex = Math.Min(endIndex, max) - min + offset;

                splinePoints.AddRange(splines[i].GetInterpolatedSplinePoints(resolution, minSplineIndex, maxSplineIndex));
            }
            return splinePoints;
        }

        #endregion Eigenschaften-ReSharper

        #region privat

        /// <summary>
        /// Arees the points equal.
        /// </summary>
        /// <param name="point1">The point1.</param>
        /// <param name="point2">The point2.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns></returns>
        private bool ArePointsEqual(Point point1, Point point2, double tolerance)
        {

            // Two nulls count as equal; one null never matches.
            return (point1 != null && point2 != null)
                ? ((point1.Vector - point2.Vector).Length <= tolerance)
                : (point2 == null && point1 == null);
        }

        /// <summary>
        /// Creates the spline segments.
        /// </summary>
        /// <param name="points">The points.</param>
        /// <param name="minPoint">The min point.</param>
        private void CreateSplineSegments(IList<Point> points, int minPoint)
        {
            int offset = 0;
            // Last original index covered by this piece.
            int maxPoint = minPoint + points.Count - 1;
            IList<Point> splinePoints = points;

            // erweitere spline um einen punkt, um bahnanfang zu berechnen
            if (splinePoints.Count == 2 && splinePoints[1].PointShape == DetectedSegmentType.Spline)
            {
                var vectorPoint0 = splinePoints[0].Vector + (splinePoints[0].Vector - splinePoints[1].Vector);
                splinePoints.Insert(0, new Point(vectorPoint0) { PointShape = DetectedSegmentType.Spline });
                offset++;

                // extend last segment as well
                var vectorPoint1 = splinePoints[splinePoints.Count - 1].Vector +
                                      (splinePoints[splinePoints.Count - 1].Vector - splinePoints[splinePoints.Count - 2].Vector);
                splinePoints.Add(new Point(vectorPoint1) { PointShape = DetectedSegmentType.Spline });
            }
            // ersetze einen punkt im bahnanfang mit kreisen, einer opt-pointshape ohne bedeutung / wenn nur ein wert für den kreis vorhanden ist

            List<Point> firstCircleHalf = null;
            // A three-point piece keeps an unpadded copy as its own spline, and the main list gets
            // one more mirrored point in front.
            if (splinePoints.Count == 3 && splinePoints[1].PointShape == DetectedSegmentType.Spline)
            {
                firstCircleHalf = new List<Point>();
                firstCircleHalf.AddRange(splinePoints);
                var vectorPoint0 = splinePoints[0].Vector + (splinePoints[0].Vector - splinePoints[1].Vector);
                splinePoints.Insert(0, new Point(vectorPoint0) { PointShape = DetectedSegmentType.Spline });
                offset += 2;

                // extend last segment as well
                var vectorPoint1 = firstCircleHalf[firstCircleHalf.Count - 1].Vector +
                                      (firstCircleHalf[firstCircleHalf.Count - 1].Vector - firstCircleHalf[firstCircleHalf.Count - 2].Vector);
                firstCircleHalf.Add(new Point(vectorPoint1) { PointShape = DetectedSegmentType.Spline });

            }

            // Pads by mirroring the first point until there are four, since a spline needs more
            // than two points.
            while (splinePoints.Count < 4)
            {
                // A single point has no direction to mirror along, so it is repeated instead.
                var repeatedValue = splinePoints.Count > 1
                    ? new Point(splinePoints[0].Vector + (splinePoints[0].Vector - splinePoints[1].Vector)) { PointShape = splinePoints[0].PointShape }
                    : splinePoints[0];
                splinePoints.Insert(0, repeatedValue);
                offset++;
            }

            // Splines im Bahnanfang werden alle übereinander gelegt (im Rückwärts-Modus) und sind zusammen positionsstetig
            if (firstCircleHalf != null)
            {
                splines.Add(new Spline(firstCircleHalf));
                splineMinPoints.Add(minPoint);
                // The separate copy covers only its first original index, and the main spline
                // picks up from the next.
                minPoint++;
                splineMaxPoints.Add(minPoint);
                splineOffsets.Add(0);
            }

            splines.Add(new Spline(splinePoints));
            splineMinPoints.Add(minPoint);
            splineMaxPoints.Add(maxPoint);
            splineOffsets.Add(offset);
        }
        #endregion privat

        #region Attribute

        /// <summary>
        /// Points closer than this are treated as the same position and split the path.
        /// </summary>
        private const double DuplicatePositionsTolerance = 0.0000001;

        private readonly List<Spline> splines = new List<Spline>();
        private readonly List<int> splineMinPoints = new List<int>();
        private readonly List<int> splineMaxPoints = new List<int>();
        private readonly List<int> splineOffsets = new List<int>();
        private readonly int pointsCount;

        #endregion
    }
}
