using System.Collections.Generic;
using System.Windows;
using Microsoft.Research.DynamicDataDisplay.Filters;

namespace BelneVel.WorkVisual.Trace.Analysis.View
{
    /// <summary>
    /// Thins out the screen points of a curve to at most one point per pixel column, keeping the
    /// first and the last point, so long recordings draw quickly.
    /// </summary>
    public class OsziTabViewFilter : PointsFilterBase
    {
        public override List<Point> Filter(List<Point> points)
        {
            if (points == null || points.Count < 3)
            {
                return points;
            }

            var result = new List<Point> { points[0] };
            for (var i = 1; i < points.Count - 1; i++)
            {
                if (points[i].X - result[result.Count - 1].X >= 1)
                {
                    result.Add(points[i]);
                }
            }

            result.Add(points[points.Count - 1]);
            return result;
        }
    }
}
