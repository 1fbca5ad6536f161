/*
 * Places the controller nodes on an arc with the inherited circular layout, then runs an inner
 * tree layout over all nodes that uses those controllers as its roots. Last, it resets every link
 * to default spots and normal routing. The two passes must run in this order so the tree pass gets
 * roots already placed by the circle pass.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.CellConfiguration.ViewModel;
using Northwoods.GoXam;
using Northwoods.GoXam.Layout;

namespace BelneVel.CellConfiguration.View.Layouts
{
    public class CircularCustomLayout : CircularLayout
    {
        public CircularCustomLayout()
        {
            Id = "All";
            Spacing = 120;
            StartAngle = 180;
            SweepAngle = 180;
            AspectRatio = 0.4;
            // Only these kinds of change are listed as triggers for running the layout again.
            Conditions = LayoutChange.CollectionReset | LayoutChange.NodeAdded | LayoutChange.NodeRemoved
                        | LayoutChange.NodeSizeChanged;

            _treeLayout = new TreeLayout()
            {
                Arrangement = TreeArrangement.FixedRoots,
                Angle = 90
            };
        }

        public override void DoLayout(IEnumerable<Node> nodes, IEnumerable<Link> links)
        {
            IList<Node> nodesList = nodes as IList<Node> ?? nodes.ToList();
            IList<Link> linksList = links as IList<Link> ?? links.ToList();
            IList<Node> roots = new List<Node>(nodesList.Count);
            foreach (Node node in nodesList)
            {
                if (node.Data is DeviceControllerNodeViewModel)
                {
                    roots.Add(node);
                }
            }
            // Only the roots go to the circular pass, so machines and other nodes are left to the
            // tree pass.
            base.DoLayout(roots, linksList);
            _treeLayout.Roots = roots;
            _treeLayout.DoLayout(nodesList, linksList);

            foreach (Link link in linksList)
            {
                link.Route.FromSpot = Spot.Default;
                link.Route.ToSpot = Spot.Default;
                link.Route.Routing = LinkRouting.Normal;
            }
        }

        private readonly TreeLayout _treeLayout;
    }
}
