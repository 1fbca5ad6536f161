// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Collections.Generic;
using System.Windows;

namespace Northwoods.GoXam
{
    /// <summary>The points a link is drawn through.</summary>
    public class Route
    {
        public IList<Point> Points { get; set; } = new List<Point>();
    }
}
