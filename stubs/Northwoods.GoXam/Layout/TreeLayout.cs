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

        public TreeAlignment Alignment { get; set; }

        /// <summary>Whether the layout sets the spot of the parent's port.</summary>
        public bool SetsPortSpot { get; set; } = true;

        /// <summary>Whether the layout sets the spot of the children's ports.</summary>
        public bool SetsChildPortSpot { get; set; } = true;
    }
}
