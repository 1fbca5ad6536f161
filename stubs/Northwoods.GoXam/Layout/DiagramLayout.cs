// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Collections.Generic;
using System.Windows;

namespace Northwoods.GoXam.Layout
{
    /// <summary>Positions the nodes of a diagram; the base keeps them where they are.</summary>
    public class DiagramLayout : IDiagramLayout
    {
        public string Id { get; set; }

        public Diagram Diagram { get; set; }

        /// <summary>The changes after which the layout runs again.</summary>
        public LayoutChange Conditions { get; set; }

        /// <summary>Where the laid out nodes start.</summary>
        public Point ArrangementOrigin { get; set; }

        public virtual void DoLayout(IEnumerable<Node> nodes, IEnumerable<Link> links)
        {
        }
    }
}
