// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Windows;

namespace Northwoods.GoXam.Tool
{
    /// <summary>The tool that draws a new link between two ports.</summary>
    public class LinkingTool
    {
        public Diagram Diagram { get; set; }

        /// <summary>How near the pointer must come to a port to snap to it.</summary>
        public double PortGravity { get; set; }

        /// <summary>Whether the link is drawn from the original port towards the target.</summary>
        public bool Forwards { get; set; } = true;

        /// <summary>The node the new link starts at.</summary>
        public Node OriginalFromNode { get; set; }

        /// <summary>The port the pointer is over at the end.</summary>
        public FrameworkElement TargetPort { get; set; }

        /// <summary>Whether a link may be drawn between the two nodes' ports; by default any two nodes.</summary>
        public virtual bool IsValidLink(Node fromnode, FrameworkElement fromport, Node tonode, FrameworkElement toport)
        {
            return fromnode != null && tonode != null;
        }

        /// <summary>The port under the pointer, kept in TargetPort.</summary>
        protected FrameworkElement FindTargetPort(bool toend)
        {
            return this.TargetPort;
        }

        public virtual void DoMouseUp()
        {
            this.StopTool();
        }

        /// <summary>Ends the tool, forgetting the link being drawn.</summary>
        public void StopTool()
        {
            this.OriginalFromNode = null;
            this.TargetPort = null;
        }
    }
}
