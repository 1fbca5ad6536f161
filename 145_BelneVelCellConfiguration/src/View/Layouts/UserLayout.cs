/*
 * Keeps nodes at the locations stored by the user and lets the base layout arrange the other nodes
 * beside them. Nodes whose NodeViewModel has a UserLocation are selected with Pop and moved to
 * that point. The arrangement origin is shifted right past their combined bounds for a base pass
 * that runs without links. The origin is then restored, every link gets its default route, and
 * group nodes are remeasured.
 */
using System.Linq;
using System.Windows;
using Northwoods.GoXam;
using Northwoods.GoXam.Layout;
using Northwoods.GoXam.Model;
using BelneVel.CellConfiguration.ViewModel;

namespace BelneVel.CellConfiguration.View.Layouts
{
    public class UserLayout : DiagramLayout
    {
        public UserLayout()
        {
            Id = "All";
            Conditions = LayoutChange.InitialLayout | LayoutChange.LinkAdded |
                         LayoutChange.LinkRemoved | LayoutChange.NodeLocationChanged;
        }

        public override void DoLayout(System.Collections.Generic.IEnumerable<Node> nodes,
                                      System.Collections.Generic.IEnumerable<Link> links)
        {
            var nodeList = nodes.ToList();
            var linkList = links.ToList();

            var userNodesWithLocation =
                nodeList.Pop(n => n.Data is NodeViewModel && ((NodeViewModel)n.Data).UserLocation.HasValue);
            foreach(var node in userNodesWithLocation)
            {
                var data = (NodeViewModel)node.Data;
                if (data.UserLocation != null)
                    node.MoveNode(data.UserLocation.Value);
            }

            // The origin is saved so the shift applies to this pass only. For example, origin
            // (0,0) and pinned bounds 300 wide give (340,0) for the base layout.
            var originalOrigin = ArrangementOrigin;
            if(userNodesWithLocation.Count > 0)
            {
                var totalBounds = Diagram.ComputeBounds(userNodesWithLocation);
                ArrangementOrigin = new Point(ArrangementOrigin.X + totalBounds.Width + 40,
                                              ArrangementOrigin.Y);
            }

            // An empty link list is passed, so the base pass sees only nodes. Links are routed
            // afterwards with RouteDefault.
            base.DoLayout(nodeList, new System.Collections.Generic.List<Link>());
            ArrangementOrigin = originalOrigin;

            foreach(var link in linkList)
            {
                link.RouteDefault();
            }

            foreach(var group in nodeList.PopGroupNodes())
            {
                group.RemeasureAndRefresh();
            }
        }

    }
}
