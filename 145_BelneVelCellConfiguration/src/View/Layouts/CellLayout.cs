/*
 * Positions the nodes of the cell diagram, either with one layout chosen by the view model's
 * layout name or, in auto mode, in bands. The auto pass places each robo team of every robot
 * network side by side, then the controller nodes after them, then all remaining nodes in a row
 * below. Each pass pops the matching nodes, and the links between them, out of shared working
 * lists, so each pass sees only what earlier passes left. Every sub-layout is a fresh instance
 * from GetDiagramLayout.
 */
using BelneVel.Atoms.Device;
using BelneVel.CellConfiguration.ViewModel;
using BelneVel.CoreUtil.Logging;
using Northwoods.GoXam;
using Northwoods.GoXam.Layout;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace BelneVel.CellConfiguration.View.Layouts
{
    public class CellLayout : DiagramLayout
    {
        private const double PADDING = 100;

        private readonly CellConfigurationViewModel model;
        private readonly IOutputWindow logger;

        public CellLayout(CellConfigurationViewModel model, IOutputWindow logger)
        {
            this.model = model;
            this.logger = logger;

            // Makes the layout run again for every kind of diagram change.
            this.Conditions = LayoutChange.All;
            this.Id = "All";
        }

        public override void DoLayout(IEnumerable<Node> nodes, IEnumerable<Link> links)
        {
            using (this.logger.CreateBracket("Execute cell layout"))
            {
                // With no layout name nothing is arranged, and this guard also keeps
                // GetDiagramLayout from being called with no name.
                if (string.IsNullOrEmpty(this.model.Layout))
                {
                    return;
                }

                this.logger.Debug("Layout='{0}', ArrangementOrigin='{1}'", this.model.Layout, this.ArrangementOrigin);

                if (this.model.IsUserLayout)
                {
                    this.DoUserLayout(nodes, links);
                }
                else
                {
                    this.DoAutoLayout(nodes, links);
                }
            }
        }

        #region Layouting

        private void DoUserLayout(IEnumerable<Node> nodes, IEnumerable<Link> links)
        {
            var targetLayout = this.GetDiagramLayout();
            targetLayout.Diagram = this.Diagram;
            targetLayout.ArrangementOrigin = this.ArrangementOrigin;
            targetLayout.DoLayout(nodes, links);
        }

        /// <summary>
        /// The base layout runs over all nodes first, then the group nodes are set aside. Each team
        /// band starts where the previous one ended plus PADDING, and the tallest band sets where
        /// the leftover row begins. For example, starting at (0,0), teams 200 and 300 wide are
        /// placed at x 0 and x 300 and the controllers at x 700. With band heights 150, 250 and
        /// 180, the rest starts at (0, 350), because its Y is not offset by the origin's Y.
        /// </summary>
        private void DoAutoLayout(IEnumerable<Node> nodes, IEnumerable<Link> links)
        {
            var origin = this.ArrangementOrigin;

            var nodesList = nodes.ToList();
            var linksList = links.ToList();

            base.DoLayout(nodesList, linksList);

            var groupNodes = LayoutExtensions.PopGroupNodes(nodesList);

            double height = 0;

            // Layout nodes belonging to roboTeams
            foreach (var network in this.model.CurrentCell.RobotNetworks)
            {
                foreach (var roboTeam in network.RoboTeams)
                {
                    var team = roboTeam;
                    var teamNodesAndLinks = PopNodesAndLinks<Node>(n => n.GetTeamFromNode() == team, nodesList, linksList);

                    // A team with no plain nodes is looked up among the group nodes instead, with
                    // an empty link list so that no links are taken.
                    if (teamNodesAndLinks.Nodes.Count == 0)
                    {
                        teamNodesAndLinks = PopNodesAndLinks<Group>(n => n.GetTeamFromNode() == team, groupNodes, new List<Link>());
                    }

                    var bounds = this.Layout(origin, teamNodesAndLinks.Nodes, teamNodesAndLinks.Links);
                    // An empty team leaves the origin unchanged, so no gap is added for it.
                    if (bounds.IsEmpty)
                    {
                        continue;
                    }

                    height = Math.Max(bounds.Height, height);

                    origin = new Point(origin.X + bounds.Width + PADDING, origin.Y);
                }
            }

            // Layout nodes belonging to controllers
            var nodesAndLinks = PopNodesAndLinks<Node>(n => n.GetControllerFromNode() != null, nodesList, linksList);
            var newBounds = this.Layout(origin, nodesAndLinks.Nodes, nodesAndLinks.Links);
            height = Math.Max(newBounds.Height, height);

            origin = new Point(this.ArrangementOrigin.X, height + PADDING);
            this.Layout(origin, nodesList, linksList);

            // Groups are re-measured last, after every member node has been placed.
            foreach (var group in groupNodes)
            {
                group.RemeasureAndRefresh();
            }
        }

        /// <summary>
        /// Maps the layout name, ignoring case, to a new layout instance; an unknown name throws
        /// IndexOutOfRangeException.
        /// </summary>
        private DiagramLayout GetDiagramLayout()
        {
            switch (this.model.Layout.ToUpperInvariant())
            {
                case "FIXED":
                    return new ControllerLayout(this.model);

                case "LAYERED":
                    return new LayeredCustomLayout();

                case "DISTRIBUTED":
                    return new DirectedCustomLayout();

                case "CIRCULAR":
                    return new CircularCustomLayout();

                case "USERLAYOUT":
                    return new UserLayout();
            }

            throw new IndexOutOfRangeException("Layout");
        }

        /// <summary>
        /// Returns Rect.Empty when there are no nodes; otherwise it runs a fresh sub-layout at the
        /// given origin and returns the bounds of the nodes it placed.
        /// </summary>
        private Rect Layout(Point originPoint, ICollection<Node> nodes, IEnumerable<Link> links)
        {
            if (nodes.Count == 0)
            {
                return Rect.Empty;
            }

            var targetLayout = this.GetDiagramLayout();
            targetLayout.Diagram = this.Diagram;
            targetLayout.ArrangementOrigin = originPoint;

            targetLayout.DoLayout(nodes, links);

            return this.Diagram.ComputeBounds(nodes);
        }

        /// <summary>
        /// Removes from nodesList each node that meets the condition, and from linksList each link
        /// whose two ends both have ids among the removed nodes, and returns both sets. The loops
        /// run backwards so RemoveAt never shifts an element not yet visited, which leaves the
        /// returned lists in reverse order.
        /// </summary>
        private static NodesLinksPair PopNodesAndLinks<T>(Func<T, bool> condition, IList<T> nodesList, IList<Link> linksList) where T : Node
        {
            var resultNodes = new List<Node>(nodesList.Count);
            var nodesIds = new HashSet<string>();
            for (var index = nodesList.Count - 1; index >= 0; index--)
            {
                var node = nodesList[index];
                if (condition(node))
                {
                    resultNodes.Add(node);
                    nodesIds.Add(node.GetIdFromNode());
                    nodesList.RemoveAt(index);
                    continue;
                }
            }

            var resultLinks = new List<Link>(linksList.Count);
            for (var index = linksList.Count - 1; index >= 0; index--)
            {
                var link = linksList[index];
                if (nodesIds.Contains(link.FromNode.GetIdFromNode()) && nodesIds.Contains(link.ToNode.GetIdFromNode()))
                {
                    resultLinks.Add(link);
                    linksList.RemoveAt(index);
                }
            }

            return new NodesLinksPair { Nodes = resultNodes, Links = resultLinks };
        }

        private class NodesLinksPair
        {
            public List<Node> Nodes { get; set; }

            public List<Link> Links { get; set; }
        }

        #endregion Layouting
    }
}
