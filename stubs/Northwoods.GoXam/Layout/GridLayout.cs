// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Northwoods.GoXam.Layout
{
    /// <summary>Places the nodes in rows of cells, left to right, starting a new row after WrappingColumn cells.</summary>
    public class GridLayout : DiagramLayout
    {
        public Size CellSize { get; set; }

        public int WrappingColumn { get; set; }

        public override void DoLayout(IEnumerable<Node> nodes, IEnumerable<Link> links)
        {
            var columns = this.WrappingColumn > 0 ? this.WrappingColumn : int.MaxValue;
            var index = 0;
            foreach (var node in nodes.ToList())
            {
                var column = index % columns;
                var row = index / columns;
                node.Move(new Point(this.ArrangementOrigin.X + column * this.CellSize.Width, this.ArrangementOrigin.Y + row * this.CellSize.Height), false);
                index++;
            }
        }
    }
}
