// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Windows;

namespace Northwoods.GoXam.Tool
{
    /// <summary>The tool that moves an end of an existing link.</summary>
    public class RelinkingTool
    {
        public Diagram Diagram { get; set; }

        public Link OriginalLink { get; set; }

        public virtual bool IsValidLink(Node fromnode, FrameworkElement fromport, Node tonode, FrameworkElement toport)
        {
            return fromnode != null && tonode != null;
        }

        public virtual bool IsValidFrom(Node fromnode, FrameworkElement fromport)
        {
            return true;
        }

        public virtual bool IsValidTo(Node tonode, FrameworkElement toport)
        {
            return true;
        }
    }
}
