using System;
using System.Linq;
using UX.LanviTix.ProcessLayer.Shared.Enums;
using UX.LanviTix.ProcessLayer.SplineRegression.Spline;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 196's spline regression: a taught path of many points is reduced to the points a spline needs to
    /// stay within the tolerance of every original point.
    /// </summary>
    public class SplineRegressionTests
    {
        private static Point[] LineWithOutlier()
        {
            // Eleven points 10 mm apart on the X axis; the sixth is 5 mm off the line.
            return Enumerable.Range(0, 11).Select(i => new Point(10.0 * i, i == 5 ? 5.0 : 0.0, 0.0)).ToArray();
        }

        [Fact]
        public void PointsOnALineWithOneOutlierReduceToFewerPointsKeepingTheOutlier()
        {
            Point[] points = LineWithOutlier();
            var reduced = new Point[points.Length];
            int lastPoint = points.Length - 1;

            int lastReduced = new SplineApproximation().CalcApproximatingList(reduced, points, ref lastPoint, 0.5);

            Assert.True(lastReduced < lastPoint);
            int[] kept = reduced.Take(lastReduced + 1).Select(p => p.OriginalNdx).ToArray();
            Assert.Equal(0, kept.First());
            Assert.Equal(10, kept.Last());
            Assert.Contains(5, kept);
        }

        [Fact]
        public void ToleranceOfZeroKeepsEveryPoint()
        {
            Point[] points = LineWithOutlier();
            var reduced = new Point[points.Length];
            int lastPoint = points.Length - 1;

            int lastReduced = new SplineApproximation().CalcApproximatingList(reduced, points, ref lastPoint, 0.0);

            Assert.Equal(lastPoint, lastReduced);
            Assert.Equal(Enumerable.Range(0, 11), reduced.Select(p => p.OriginalNdx));
        }

        [Fact]
        public void ThreeCirclePointsMakeOneArcWithItsLength()
        {
            // A quarter circle of radius 10 around the origin: start, aux and target.
            var points = new[]
            {
                new Point(10.0, 0.0, 0.0),
                new Point(10.0 * Math.Sqrt(0.5), 10.0 * Math.Sqrt(0.5), 0.0) { PointShape = DetectedSegmentType.Circle },
                new Point(0.0, 10.0, 0.0) { PointShape = DetectedSegmentType.Circle },
            };

            var spline = new Spline(points);

            Assert.Equal(1, spline.MMaxPoint);
            Assert.Equal(Math.PI / 2 * 10.0, spline.MT[1], 6);
        }
    }
}
