/*
 * Contract for sampling a curve at a given resolution, over all points or an index range.
 */
using System.Collections.Generic;

namespace UX.LanviTix.ProcessLayer.SplineRegression.Spline
{
    public interface ISplineWrapper
    {
        IList<Point> GetInterpolatedSplinePoints(double resolution);

        IList<Point> GetInterpolatedSplinePoints(double resolution, int startIndex, int endIndex);
    }
}
