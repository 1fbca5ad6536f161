// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Windows;

namespace Northwoods.GoXam
{
    /// <summary>A diagram part shown for a node data item.</summary>
    public partial class Node : Part
    {
        /// <summary>The top-left corner of the node in model coordinates.</summary>
        public Point Position
        {
            get { return this.Bounds.Location; }
            set { this.Bounds = new Rect(value, this.Bounds.Size); }
        }

        /// <summary>The node's location.</summary>
        public Point Location { get; set; }
    }
}
