/*
 * Spreads apart the links of a GoXam diagram whose routes run parallel too close together. Both
 * AvoidLineZone overloads rebuild a LineRoute for each link from its current route. They then let
 * pairs of routes with parallel inner segments push each other apart by up to zoneMargin, for up
 * to MaxIteration passes. Finally they write the resulting points back into the links. The link
 * list is kept by reference, and SaveOptimizedLineRoutes pairs routes and links by position.
 */
using System.Collections.Generic;
using System.Linq;
using Northwoods.GoXam;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.Model
{
    public class LinkLayoutOptimizer
    {
        /// <summary>
        /// A pass counts as changed whenever some pair is collinear, even if nothing moved. Segment
        /// vectors never change, so such a pair stays collinear and all five passes run.
        /// </summary>
        private const int MaxIteration = 5;
        private readonly IList<Link> links;
        private readonly TopologyType topologyType;

        public LinkLayoutOptimizer(IList<Link> links, TopologyType topologyType)
        {
            this.links = links;
            this.topologyType = topologyType;
        }

        /// <summary>
        /// Defaults to Profinet, so segments are shifted in +Y.
        /// </summary>
        public LinkLayoutOptimizer(IList<Link> links) : this(links, TopologyType.Profinet)
        {
        }
        
        public void AvoidLineZone(int zoneMargin)
        {
            IList<LineRoute> lineRoutes = GetLineRoutes(links);
            for (int iteration = 0; iteration < MaxIteration; iteration++)
            {
                var routeChanged = false;
                // Visits each unordered pair of routes once, with the lower-index route calling
                // AvoidLineZone.
                for (var i = 0; i < lineRoutes.Count - 1; i++)
                {
                    var routeA = lineRoutes[i];
                    for (var j = i + 1; j < lineRoutes.Count; j++)
                    {
                        var routeB = lineRoutes[j];
                        if (routeA.IsCollinear(routeB))
                        {
                            routeA.AvoidLineZone(zoneMargin, routeB, topologyType);
                            routeChanged = true;
                        }
                    }
                }

                if (!routeChanged)
                {
                    break;
                }
            }
            SaveOptimizedLineRoutes(lineRoutes);
        }

        public void AvoidLineZone(Link link, int zoneMargin)
        {
            IList<LineRoute> lineRoutes = GetLineRoutes(links);
            var linkName = link.ToString();
            // Finds the route by the same ToString name that GetLineRoutes used. First throws if
            // no name matches and takes the earliest route when names repeat.
            var route = lineRoutes.First(x => x.Name == linkName);
            for (var iteration = 0; iteration < MaxIteration; iteration++)
            {
                var routeChanged = false;
                foreach (var otherRoute in lineRoutes)
                {
                    // Skips the route itself by reference comparison.
                    if (route != otherRoute)
                    {
                        if (route.IsCollinear(otherRoute))
                        {
                            route.AvoidLineZone(zoneMargin, otherRoute, topologyType);
                            routeChanged = true;
                        }
                    }
                }

                if (!routeChanged)
                {
                    break;
                }
            }
            SaveOptimizedLineRoutes(lineRoutes);
        }
        
        /// <summary>
        /// Generate a line route for each link.
        /// </summary>
        /// <param name="links">Lines/Links</param>
        /// <returns>IList LineRoute</returns>
        private static IList<LineRoute> GetLineRoutes(IList<Link> links)
        {
            
            var lineRoutes = new List<LineRoute>();
         
            foreach (var link in links)
            {
                var lineRoute = LineRoute.GetLineRoute(link.ToString(), link.Route);
                lineRoutes.Add(lineRoute);
            }

            return lineRoutes;
        }
       
        /// <summary>
        /// Replace the old points with the new optimized points.
        /// </summary>
        /// <param name="lineRoutes"></param>
        private  void SaveOptimizedLineRoutes(IList<LineRoute> lineRoutes)
        {
            // GetLineRoutes preserved the link order, so index i pairs each route with its link.
            // An empty point list leaves that link's route unchanged.
            for (var i = 0; i < lineRoutes.Count; i++)
            {
                var optimizedRoute = lineRoutes[i].ToPoints();
                if (optimizedRoute.Any())
                {
                    links[i].Route.Points = optimizedRoute;
                }
            }
        }
    }
}
