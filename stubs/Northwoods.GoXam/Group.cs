// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Collections.Generic;

namespace Northwoods.GoXam
{
    /// <summary>A node that holds other nodes and links as its members.</summary>
    public class Group : Node
    {
        public IEnumerable<Node> MemberNodes { get; } = new List<Node>();

        public IEnumerable<Link> MemberLinks { get; } = new List<Link>();

        /// <summary>Sizes the group anew around its members.</summary>
        public void Remeasure()
        {
            this.InvalidateMeasure();
        }
    }
}
