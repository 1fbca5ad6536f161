// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Collections.Generic;

namespace Northwoods.GoXam.Layout
{
    public interface IDiagramLayout
    {
        Diagram Diagram { get; set; }

        void DoLayout(IEnumerable<Node> nodes, IEnumerable<Link> links);
    }
}
