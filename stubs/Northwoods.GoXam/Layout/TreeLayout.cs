// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Collections.Generic;

namespace Northwoods.GoXam.Layout
{
    /// <summary>Places nodes as trees beneath their roots.</summary>
    public class TreeLayout : DiagramLayout
    {
        public double Angle { get; set; }

        public TreeArrangement Arrangement { get; set; }

        public IEnumerable<Node> Roots { get; set; }
    }
}
