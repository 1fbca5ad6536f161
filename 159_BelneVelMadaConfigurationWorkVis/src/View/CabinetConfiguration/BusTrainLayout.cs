using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Northwoods.GoXam;
using Northwoods.GoXam.Layout;

namespace BelneVel.MadaConfiguration.WorkVisual.View.CabinetConfiguration
{
    /// <summary>
    /// Defines a bus train layout.
    /// </summary>
    /// <remarks>
    /// A bus train consists of bus nodes. A <see cref="BusTrain"/> is a dispatched
    /// bus train and needs to be layouted.
    /// </remarks>
    public class BusTrainLayout
    {
        public BusTrainLayout(BusTrain busTrain, IEnumerable<Link> links)
        {
            Bus = busTrain;
            Links = links;
        }

        /// <summary>
        /// Gets or sets the bounds.
        /// </summary>
        public Rect Bounds { get; set; }

        /// <summary>
        /// Gets or sets the bus.
        /// </summary>
        public BusTrain Bus { get; set; }

        /// <summary>
        /// Gets or sets the horizontal spacing between each node.
        /// </summary>
        public double HorizontalSpacing { get; set; }

        /// <summary>
        /// Gets or sets the links.
        /// </summary>
        public IEnumerable<Link> Links { get; set; }

        /// <summary>
        /// Gets or sets the vertical spacing between each node.
        /// </summary>
        public double VerticalSpacing { get; set; }

        /// <summary>
        /// Gets the <see cref="Side"/> of the specified viewmodel.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="portName">Name of the port.</param>
        /// <returns>
        /// Returns the <see cref="Side"/> of the port (or <see cref="Side.Unknown"/> if not specified).
        /// </returns>
        public static Side GetSideOfPort(IDtmViewModel viewModel, string portName)
        {
            if (viewModel.TopPort != null && viewModel.TopPort.Equals(portName))
            {
                return Side.Top;
            }
            if (viewModel.RightPort != null && viewModel.RightPort.Equals(portName))
            {
                return Side.Right;
            }
            if (viewModel.BottomPort != null && viewModel.BottomPort.Equals(portName))
            {
                return Side.Bottom;
            }
            if (viewModel.LeftPort != null && viewModel.LeftPort.Equals(portName))
            {
                return Side.Left;
            }
            return Side.Unknown;
        }

        /// <summary>
        /// Does the layout.
        /// </summary>
        /// <param name="layout">The layout.</param>
        /// <param name="layoutOrigin">The layout origin.</param>
        public void DoLayout(IDiagramLayout layout, Point layoutOrigin, Node rootNode)
        {
            var newOrigin = new Point(layoutOrigin.X, layoutOrigin.Y);
            // Placement is recursive from the root along outgoing links; nodes outside this bus
            // train stop the recursion.
            PlaceElements(newOrigin, rootNode);

            var parts = ConvertToParts(Bus.Nodes);

            //Sets the bounds, which has been changed by the node movements.
            Bounds = layout.Diagram.Panel.ComputeBounds(parts);
        }

        private static IEnumerable<Part> ConvertToParts(IEnumerable<Node> busTrain)
        {
            return busTrain.ToList().ConvertAll(node => (Part)node);
        }

        private void PlaceElements(Point layoutOrigin, Node currentNode)
        {
            if (!Bus.Nodes.Contains(currentNode))
            {
                return;
            }
            layoutOrigin = PlaceNode(layoutOrigin, currentNode);

            // Each child is offset from the parent's new location, so a chain moves step by step
            // in the direction of its ports.
            foreach (Node node in currentNode.NodesOutOf)
            {
                PlaceElements(layoutOrigin, node);
            }
        }

        private Point PlaceNode(Point layoutOrigin, Node currentNode)
        {
            //Defines where to set the unknown node.
            Point location = layoutOrigin;

            Link portAConnection = currentNode.FindLinksIntoPort("PortA").FirstOrDefault();
            // Only the link and node on "PortA" set the offset; a node fed through another port
            // keeps the origin.
            Node knownNode = currentNode.FindNodesIntoPort("PortA").FirstOrDefault();

            //If the node is the root node or has no known link or knownnode, than the location should not be changed.
            if (Equals(currentNode, Bus.RootNode) || portAConnection == null || knownNode == null)
            {
                currentNode.Location = location;
                return layoutOrigin;
            }

            //Defines the size of the known node.
            var diffVector = new Vector(knownNode.Bounds.Width, knownNode.Bounds.Height);

            var viewModel = knownNode.Data as IDtmViewModel;
            Side side = Side.Unknown;
            if (viewModel != null)
            {
                // The side is taken from the port on the known node where the link starts.
                side = GetSideOfPort(viewModel, portAConnection.FromPortId);
            }

            //Calculates the space which needs to be added on top of the known node size.
            double horizontalSpacing = diffVector.X + HorizontalSpacing;
            double verticalSpacing = diffVector.Y + VerticalSpacing;

            //Defines the next location as offset of the known node location.
            switch (side)
            {
                case Side.Left:
                    location = location - new Vector(horizontalSpacing, 0);
                    break;
                case Side.Right:
                    location = location + new Vector(horizontalSpacing, 0);
                    break;
                case Side.Top:
                    location = location - new Vector(0, verticalSpacing);
                    break;
                // Bottom and Unknown both place the node below.
                default:
                    location = location + new Vector(0, verticalSpacing);
                    break;
            }

            //Sets the next location of the current node.
            currentNode.Location = location;

            return location;
        }
    }
}
