/*
 * Arranges diagram nodes as bus trains stacked from top to bottom. DoLayout splits the nodes into
 * trains through BusTrain, sorts them from fewest to most nodes, and lets a BusTrainLayout place
 * each one at the current point with the DTM spacings before moving that point down. One
 * TreeLayout, set to start alignment and to leave port spots alone, is passed to every train and
 * finally run with no nodes and only the links.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Northwoods.GoXam;
using Northwoods.GoXam.Layout;
using Northwoods.GoXam.Model;

namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    using Atoms.Device;
    using CabinetConfiguration;

    public class GenericDtmLayout : DiagramLayout
    {
        public double HorizontalDtmSpacing { get; set; }

        public double VerticalBusSpacing { get; set; }

        public double VerticalDtmSpacing { get; set; }

        public void DoLayout(Point startPoint, IEnumerable<Node> nodes, List<Link> links)
        {
            Point currentLocation = startPoint;

            TreeLayout layout = new TreeLayout();
            SetLayout(layout);
            layout.Diagram = this.Diagram;

            var busTrains = GetBusTrains(nodes.ToList());

            SortBusTrains(busTrains);

            foreach (BusTrain bussTrain in busTrains)
            {
                BusTrainLayout busTrainlayout = new BusTrainLayout(bussTrain, links);
                busTrainlayout.HorizontalSpacing = this.HorizontalDtmSpacing;
                busTrainlayout.VerticalSpacing = this.VerticalDtmSpacing;
                busTrainlayout.DoLayout(layout, currentLocation, bussTrain.RootNode);

                // The next train starts below this one: from (0, 0), with a first train 120 high
                // and VerticalBusSpacing 40, the second begins at (0, 160).
                currentLocation += new Vector(0, busTrainlayout.Bounds.Height + this.VerticalBusSpacing);
            }

            layout.DoLayout(new List<Node>(), links);
        }

        private static List<BusTrain> GetBusTrains(List<Node> nodes)
        {
            List<Node> rootNodes = BusTrain.GetRootNodes(nodes);

            List<BusTrain> retVal = new List<BusTrain>();

            foreach (Node rootNode in rootNodes)
            {
                BusTrain bussTrain = new BusTrain();
                // The whole node list serves as nodesToFollow, so a train never reaches nodes
                // outside this layout.
                bussTrain.GetBusTrainFromRootNode(rootNode, nodes);
                retVal.Add(bussTrain);
            }

            return retVal;
        }

        private static void SetLayout(TreeLayout layout)
        {
            layout.Alignment = TreeAlignment.Start;
            layout.SetsChildPortSpot = false;
            layout.SetsPortSpot = false;
        }

        private static void SortBusTrains(List<BusTrain> busTrains)
        {
            busTrains.Sort(delegate(BusTrain u, BusTrain v)
            {
                // Ascending by node count; List.Sort is not stable, so trains of equal size may
                // come out in either order.
                return u.Nodes.Count() - v.Nodes.Count();
            });
        }
    }
}
