// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Windows;

namespace Northwoods.GoXam.Tool
{
    /// <summary>The tool that draws a new link between two ports.</summary>
    public class LinkingTool
    {
        /// <summary>Whether a link may be drawn between the two nodes' ports; by default any two nodes.</summary>
        public virtual bool IsValidLink(Node fromnode, FrameworkElement fromport, Node tonode, FrameworkElement toport)
        {
            return fromnode != null && tonode != null;
        }
    }
}
