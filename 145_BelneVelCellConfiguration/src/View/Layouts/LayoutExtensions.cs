/*
 * Shared helpers for the layouts. They measure parts, read the view model behind a node, remove
 * nodes of one kind from a working list, key LayoutNode wrappers by Id, reset link routes and move
 * nodes with animation. The Pop methods change the list they receive and return what they removed,
 * so callers use them to split one list into categories step by step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CellConfiguration.ViewModel;
using Northwoods.GoXam;
using Northwoods.GoXam.Layout;

namespace BelneVel.CellConfiguration.View.Layouts
{
    internal static class LayoutExtensions
    {
        public static Rect ComputeBounds(this Diagram diagram, IEnumerable<Node> nodes)
        {
            if (diagram.Panel == null)
            {
                return Rect.Empty;
            }
            return diagram.Panel.ComputeBounds(nodes.OfType<Part>());
        }

        public static Rect ComputeBounds(this Part part)
        {
            return part.GetElementBounds(part.VisualElement);
        }

        /// <summary>
        /// Remove groups from list
        /// </summary>
        /// <param name="nodesList">List of nodes</param>
        /// <returns>List of groupNodes</returns>
        public static IList<Group> PopGroupNodes(this IList<Node> nodesList)
        {
            var groupNodesList = new List<Group>();
            // Walks backwards so RemoveAt never shifts an item not yet visited, which returns the
            // groups in reverse list order.
            for (int i = nodesList.Count - 1; i >= 0; i--)
            {
                var group = nodesList[i] as Group;

                if (group != null)
                {
                    groupNodesList.Add(group);
                    nodesList.RemoveAt(i);
                }
            }

            return groupNodesList;
        }

        /// <summary>
        /// Measures in steps: first ActualWidth and ActualHeight, then DesiredSize for any side
        /// still zero, then Bounds when both sides are zero. A part without a visual element
        /// measures 0 by 0.
        /// </summary>
        public static Size GetEffectiveSize(this Part part)
        {
            FrameworkElement visual = part.VisualElement;
            if (visual == null)
            {
                return new Size(0, 0);
            }
            double x = visual.ActualWidth;
            double y = visual.ActualHeight;
            if (x == 0 || y == 0)
            {
                Size desired = visual.DesiredSize;
                if (x == 0)
                {
                    x = desired.Width;
                }
                if (y == 0)
                {
                    y = desired.Height;
                }
                if (x == 0 && y == 0 && visual == part.VisualElement)
                {
                    // just give up; we must be in the middle of a style transition on an unloaded node
                    Rect bounds = part.Bounds;
                    x = bounds.Width;
                    y = bounds.Height;
                }
            }
            return new Size(x, y);
        }

        public static IDeviceController GetControllerFromNode(this Node node)
        {
            // Data must be a NodeViewModel, because the direct cast throws otherwise.
            return ((NodeViewModel)node.Data).DeviceController;
        }

        public static IKinematicMachine GetPhysicalObjectFromNode(this Node node)
        {
            var kmVm = node.Data as KinematicMachineNodeViewModel;
            return kmVm == null ? null : kmVm.KinematicMachine;
        }

        /// <summary>
        /// Checks the team, semaphore and smart pad view models first, then falls back to the
        /// controller's team, which needs Data to be a NodeViewModel; a node with no controller
        /// gives null.
        /// </summary>
        public static IRoboTeam GetTeamFromNode(this Node node)
        {
            var kmVm = node.Data as RoboTeamNodeViewModel;
            if (kmVm != null)
            {
                return kmVm.RoboTeam;
            }
            var smVm = node.Data as SemaphoreNodeViewModel;
            if (smVm != null)
            {
                return smVm.RoboTeam;
            }
            var spVm = node.Data as SmartPadNodeViewModel;
            if (spVm != null)
            {
                return spVm.RoboTeam;
            }
            IDeviceController dCon = GetControllerFromNode(node);
            return dCon == null ? null : dCon.Team;
        }

        public static string GetIdFromNode(this Node node)
        {
            return ((NodeViewModel)node.Data).Id;
        }


        /// <summary>
        /// True if group has child nodes or links
        /// </summary>
        public static bool HasChildren(this Group group)
        {
            return group.MemberLinks.Any() || group.MemberNodes.Any();
        }

        /// <summary>
        /// Remove nodes with given condition from list
        /// </summary>
        /// <typeparam name="T">Node</typeparam>
        /// <param name="nodes">List with nodes</param>
        /// <param name="condition">Check node</param>
        /// <returns>Removed nodes</returns>
        public static List<T> Pop<T>(this IList<T> nodes, Func<T, bool> condition) where T : Node
        {
            // Example: with [a, b, c] and a and c matching, the loop runs from the end, so the
            // result is [c, a] and the list keeps [b].
            var popNodes = new List<T>(nodes.Count);
            for (int i = nodes.Count - 1; i >= 0; i--)
            {
                T node = nodes[i];
                if (condition(node))
                {
                    popNodes.Add(node);
                    nodes.RemoveAt(i);
                }
            }
            return popNodes;
        }

        /// <summary>
        /// Remove nodes with given view model type from list
        /// </summary>
        /// <param name="nodes">List with nodes</param>
        /// <returns>Removed nodes</returns>
        public static List<Node> Pop<TModel>(this IList<Node> nodes) where TModel : NodeViewModel
        {
            // Uses the same backward walk as the predicate overload, matching on Data's runtime
            // type, so subclasses of TModel match too.
            var popNodes = new List<Node>(nodes.Count);
            for (int i = nodes.Count - 1; i >= 0; i--)
            {
                Node node = nodes[i];
                if (node.Data is TModel)
                {
                    popNodes.Add(node);
                    nodes.RemoveAt(i);
                }
            }
            return popNodes;
        }

        /// <summary>
        /// Remove first nodes with given view model type from list
        /// </summary>
        /// <param name="nodes">List with nodes</param>
        /// <returns>Removed node</returns>
        public static Node PopFirst<TModel>(this IList<Node> nodes) where TModel : NodeViewModel
        {
            // Walks forward and stops at the first match, leaving any later matches in the list;
            // returns null when nothing matches.
            for (int i = 0; i < nodes.Count; i++)
            {
                Node node = nodes[i];
                if (node.Data is TModel)
                {
                    nodes.RemoveAt(i);
                    return node;
                }
            }
            return null;
        }

        public static IDictionary<string, LayoutNode> ToLayoutNodes(this IList<Node> nodes)
        {
            // Dictionary.Add throws on a duplicate or null Id, so every node must have a distinct
            // Id.
            var dict = new Dictionary<string, LayoutNode>(nodes.Count);
            foreach (LayoutNode node in nodes.Select(n => new LayoutNode(n)))
            {
                dict.Add(node.Id, node);
            }
            return dict;
        }

        public static void RouteDefault(this Link link)
        {
            link.Route.Curve = LinkCurve.None;
            link.Route.FromSpot = Spot.Default;
            link.Route.ToSpot = Spot.Default;
            link.Route.Routing = LinkRouting.Normal;
            // RecomputePoints runs after the spots and routing are reset, so the new points use
            // them.
            link.Route.RecomputePoints();
            link.Route.FromEndSegmentLength = Double.NaN;
            link.Route.ToEndSegmentLength = Double.NaN;
        }

        public static void RemeasureAndRefresh(this Group group)
        {
            group.Remeasure();
        }

        public static void MoveNode(this Node node, Point newPosition)
        {
            // A node already at the target is left alone, so no animation starts; otherwise the
            // node must belong to a diagram.
            if (node.Position == newPosition)
            {
                return;
            }
            node.Diagram.LayoutManager.MoveAnimated(node, newPosition);
        }
    }
}
