/*
 * Runs the inherited force-directed layout over all nodes and resets every link to default spots
 * and normal routing both before and after that pass.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.CellConfiguration.ViewModel;
using Northwoods.GoXam;
using Northwoods.GoXam.Layout;

namespace BelneVel.CellConfiguration.View.Layouts
{
    public class DirectedCustomLayout : ForceDirectedLayout
    {
        public DirectedCustomLayout()
        {
            Id = "All";
        }

        public override void DoLayout(IEnumerable<Node> nodes, IEnumerable<Link> links)
        {
            // The links are materialized once so that all three passes see the same links even if
            // the source is lazy.
            IEnumerable<Link> linkList = links as IList<Link> ?? links.ToList();
            foreach (Link link in linkList)
            {
                link.Route.FromSpot = Spot.Default;
                link.Route.ToSpot = Spot.Default;
                link.Route.Routing = LinkRouting.Normal;
            }
            base.DoLayout(nodes, linkList);
            foreach (Link link in linkList)
            {
                link.Route.FromSpot = Spot.Default;
                link.Route.ToSpot = Spot.Default;
                link.Route.Routing = LinkRouting.Normal;
            }
        }
    }
}
