/*
 * Lays out the EtherCAT topology diagram as a tree, starting from its first node. A layout
 * calculator asks GetChildren for each node's neighbours. GetChildren finds the connecting link
 * and its two ports, turns those ports into pin directions, and records the link in shownLinks,
 * which every CalculateLayout call resets. Positioning, line optimisation and the bounds update
 * run later on the dispatcher.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Threading;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.EtherCat.LayoutCalculator;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Device;
using Northwoods.GoXam;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel
{
    public class EtherCatDiagramCalculatorHelper
    {
        private readonly Diagram diagram;
        private readonly System.Action optimizeLines;
        /// <summary>
        /// Links already handed to the calculator, so no link is walked twice, such as back from a
        /// child to its parent.
        /// </summary>
        private List<Link> shownLinks;

        public EtherCatDiagramCalculatorHelper(Diagram diagram, System.Action optimizeLines)
        {
            this.diagram = diagram;
            this.optimizeLines = optimizeLines;
        }

        /// <summary>
        /// The node's Data must be null or an IDeviceViewModel, or the cast throws; a missing node,
        /// or data that is not a DTM view model, yields null.
        /// </summary>
        public static string GetSystemTag(Node diagramNode)
            => ((IDeviceViewModel<IDevicePortViewModel>)diagramNode?.Data as IDeviceDtmViewModel<IDevicePortViewModel>)?.DeviceDtm?.SystemTag;

        public void CalculateLayout()
        {
            var offset = 10;

            shownLinks = new List<Link>();

            var horizontalMargin = 80;
            var verticalMargin = 80;

            if (diagram.Nodes.Any() == false)
            {
                return;
            }

            // Every node is treated as 120 by 120 and spaced 80 apart both ways, starting at (10,
            // 10); the callback converts the calculator's drawing point to a WPF point.
            var layoutCalculator =
                new EtherCatLayoutCalculator<Node>(
                    new Point(10, offset),
                    horizontalMargin, verticalMargin,
                    x => new Size(120, 120),
                    GetChildren,
                    (node, p) =>
                    {
                        node.Position = new System.Windows.Point(p.X, p.Y);
                    });

            // This is queued on the current thread's dispatcher, so CalculateLayout returns before
            // nodes move; lines are optimised only after positions and layout are updated.
            Dispatcher.CurrentDispatcher.InvokeAsync(() =>
            {
                layoutCalculator.CalculatePositions(diagram.Nodes.FirstOrDefault());
                diagram.UpdateLayout();
                optimizeLines();

                // required to set diagram properly
                diagram.Panel.UpdateDiagramBounds();
            });
        }

        /// <summary>
        /// Finds the port on the node's device whose full name matches either end of the link;
        /// other data types give null, which makes GetChildren skip the link.
        /// </summary>
        private static IDevicePortViewModel GetPort(Node node, Link port)
        {
            if (node.Data is EtherCatCommunicationDeviceViewModel device)
            {
                return device.AvailablePorts
                    .FirstOrDefault(x => x.FullName == port.FromPortId || x.FullName == port.ToPortId);
            }

            if (node.Data is EtherCatConfiguredDeviceViewModel configuredDeviceViewModel)
            {
                return configuredDeviceViewModel.AvailablePorts
                    .FirstOrDefault(x => x.FullName == port.FromPortId || x.FullName == port.ToPortId);
            }

            return null;
        }

        /// <summary>
        /// This is lazy: a link is marked shown only when enumerated, and neighbours with no link,
        /// an already shown link or an unresolved port are skipped.
        /// </summary>
        private IEnumerable<IConnection<Node>> GetChildren(Node node)
        {
            foreach (var childNode in node.NodesConnected)
            {
                var link = GetLink(node, childNode);
                if (link == null)
                {
                    link = GetLink(childNode, node);
                }

                if (link == null ||
                    shownLinks.Contains(link))
                {
                    continue;
                }

                var portFrom = GetPort(node, link);
                var portTo = GetPort(childNode, link);

                if (portFrom == null || portTo == null)
                {
                    continue;
                }

                var direction1 = GetPinDirectionForPort(node, portFrom);
                var direction2 = GetPinDirectionForPort(childNode, portTo);

                shownLinks.Add(link);

                yield return new Connection<Node>(new Pin(direction1), new Pin(direction2), childNode);
            }
        }

        /// <summary>
        /// Matches by system tag and direction, so GetChildren tries both orders.
        /// </summary>
        private Link GetLink(Node node1, Node node2)
        {
            return diagram.Links.FirstOrDefault(x =>
                GetSystemTag(x.FromNode) == GetSystemTag(node1) &&
                GetSystemTag(x.ToNode) == GetSystemTag(node2));
        }

        private PinDirection GetPinDirectionForPort(Node node, IDevicePortViewModel port)
        {
            if (node.Data is EtherCatCommunicationDeviceViewModel device)
            {
                return device.GetPinDirectionForPort(port);
            }

            if (node.Data is EtherCatConfiguredDeviceViewModel configuredDeviceViewModel)
            {
                return configuredDeviceViewModel.GetPinDirectionForPort(port);
            }

            return PinDirection.Top;
        }
    }
}
