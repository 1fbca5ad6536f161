// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Windows;

namespace Northwoods.GoXam
{
    /// <summary>A diagram part shown for a node data item.</summary>
    public class Node : Part
    {
        /// <summary>The top-left corner of the node in model coordinates.</summary>
        public Point Position
        {
            get { return this.Bounds.Location; }
            set { this.Bounds = new Rect(value, this.Bounds.Size); }
        }

        /// <summary>The node's location.</summary>
        public Point Location { get; set; }

        /// <summary>The groups of the diagram holding this node as a member.</summary>
        public System.Collections.Generic.IEnumerable<Group> ContainingGroups
        {
            get
            {
                var diagram = this.Diagram;
                if (diagram == null)
                {
                    return System.Linq.Enumerable.Empty<Group>();
                }

                return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(System.Linq.Enumerable.OfType<Group>(diagram.Nodes), g => System.Linq.Enumerable.Contains(g.MemberNodes, this)));
            }
        }
    }
}
