// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Collections.Generic;
using System.Windows;

namespace Northwoods.GoXam
{
    /// <summary>The points a link is drawn through.</summary>
    public class Route
    {
        public IList<Point> Points { get; set; } = new List<Point>();

        public LinkCurve Curve { get; set; }

        public Spot FromSpot { get; set; }

        public Spot ToSpot { get; set; }

        public LinkRouting Routing { get; set; }

        public double FromEndSegmentLength { get; set; } = double.NaN;

        public double ToEndSegmentLength { get; set; } = double.NaN;

        /// <summary>Drops the computed points so they are computed again when the link is drawn.</summary>
        public void RecomputePoints()
        {
            this.Points.Clear();
        }
    }
}
