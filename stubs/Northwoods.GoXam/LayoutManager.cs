// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Windows;

namespace Northwoods.GoXam
{
    /// <summary>Runs the diagram's layout.</summary>
    public class LayoutManager
    {
        private readonly Diagram diagram;

        public LayoutManager(Diagram diagram)
        {
            this.diagram = diagram;
        }

        public bool Animated { get; set; }

        public int AnimationTime { get; set; }

        public void LayoutDiagram()
        {
            this.diagram.Layout?.DoLayout(this.diagram.Nodes, this.diagram.Links);
        }

        public void LayoutDiagram(LayoutInitial initial, bool immediate)
        {
            this.LayoutDiagram();
        }

        /// <summary>Moves the node to the position; no animation here.</summary>
        public void MoveAnimated(Node node, Point position)
        {
            node.Position = position;
        }
    }
}
