// Stand-in for the DynamicDataDisplay (D3) WPF chart library (not served): only the members this code calls.
namespace Microsoft.Research.DynamicDataDisplay.Filters
{
    using System.Collections.Generic;
    using System.Windows;

    /// <summary>Thins out the screen points of a line graph before it is drawn.</summary>
    public abstract class PointsFilterBase
    {
        public abstract List<Point> Filter(List<Point> points);
    }
}
