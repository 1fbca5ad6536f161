/*
 * Arranges diagram nodes with a GoXam layered-digraph layout at a direction of 90 degrees,
 * layering by longest path from sources. The layout reruns on the initial layout, when links are
 * added or removed, and when a node moves. After each run, every link's end spots and routing are
 * reset to the defaults.
 */
using System.Collections.Generic;
using System.Linq;
using Northwoods.GoXam;
using Northwoods.GoXam.Layout;

namespace BelneVel.CellConfiguration.View.Layouts
{
    public class LayeredCustomLayout : LayeredDigraphLayout
    {
        public LayeredCustomLayout()
        {
            Direction = 90.0;
            Conditions = LayoutChange.InitialLayout | LayoutChange.LinkAdded |
                         LayoutChange.LinkRemoved | LayoutChange.NodeLocationChanged;
            LayeringOption = LayeredDigraphLayering.LongestPathSource;
            Id = "All";
        }

        public override void DoLayout(IEnumerable<Node> nodes,
                                      IEnumerable<Link> links)
        {
            // The links are materialised once, so the same sequence goes to the base layout and is
            // then iterated again for the route reset.
            var linkList = links as IList<Link> ?? links.ToList();
            base.DoLayout(nodes, linkList);

            foreach (var link in linkList)
            {
                link.Route.FromSpot = Spot.Default;
                link.Route.ToSpot = Spot.Default;
                link.Route.Routing = LinkRouting.Normal;
            }
        }
    }
}
