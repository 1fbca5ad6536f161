// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Collections.Generic;
using System.Linq;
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

        /// <summary>The port id an element of a node's template is known by.</summary>
        public static readonly DependencyProperty PortIdProperty = DependencyProperty.RegisterAttached("PortId", typeof(string), typeof(Node), new FrameworkPropertyMetadata(null));

        /// <summary>Whether the user may delete the node.</summary>
        public bool Deletable { get; set; } = true;

        public static string GetPortId(DependencyObject d)
        {
            return d == null ? null : (string)d.GetValue(PortIdProperty);
        }

        /// <summary>The links of the diagram that end or start at this node.</summary>
        public IEnumerable<Link> LinksConnected
        {
            get { return this.Diagram == null ? Enumerable.Empty<Link>() : this.Diagram.Links.Where(l => l.FromNode == this || l.ToNode == this).ToList(); }
        }

        public IEnumerable<Link> LinksOutOf { get { return this.LinksConnected.Where(l => l.FromNode == this).ToList(); } }

        private IEnumerable<Link> LinksInto { get { return this.LinksConnected.Where(l => l.ToNode == this).ToList(); } }

        public IEnumerable<Node> NodesOutOf { get { return this.LinksOutOf.Select(l => l.ToNode).Where(n => n != null).Distinct().ToList(); } }

        public IEnumerable<Node> NodesConnected { get { return this.LinksConnected.Select(l => l.FromNode == this ? l.ToNode : l.FromNode).Where(n => n != null && n != this).Distinct().ToList(); } }

        public IEnumerable<Node> NodesInto { get { return this.LinksInto.Select(l => l.FromNode).Where(n => n != null).Distinct().ToList(); } }

        /// <summary>The links that come into the port of this node with the given id.</summary>
        public IEnumerable<Link> FindLinksIntoPort(string portid)
        {
            return this.LinksInto.Where(l => l.ToPortId == portid).ToList();
        }

        public IEnumerable<Node> FindNodesIntoPort(string portid)
        {
            return this.FindLinksIntoPort(portid).Select(l => l.FromNode).Where(n => n != null).Distinct().ToList();
        }

        /// <summary>The nodes at the other end of the links at the port of this node with the given id.</summary>
        public IEnumerable<Node> FindNodesConnectedWithPort(string portid)
        {
            return this.LinksConnected
                .Where(l => (l.FromNode == this && l.FromPortId == portid) || (l.ToNode == this && l.ToPortId == portid))
                .Select(l => l.FromNode == this ? l.ToNode : l.FromNode).Where(n => n != null).Distinct().ToList();
        }

        /// <summary>Moves the node's top-left corner to the point (animated in the library; at once here).</summary>
        public void Move(Point newpos, bool animated)
        {
            this.Position = newpos;
        }

        /// <summary>The groups of the diagram holding this node as a member.</summary>
        public IEnumerable<Group> ContainingGroups
        {
            get
            {
                var diagram = this.Diagram;
                if (diagram == null)
                {
                    return Enumerable.Empty<Group>();
                }

                return diagram.Nodes.OfType<Group>().Where(g => g.MemberNodes.Contains(this)).ToList();
            }
        }
    }
}
