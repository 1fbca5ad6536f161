/*
 * Lays out a cell diagram as one horizontal row starting at ArrangementOrigin: first the
 * controllers in the cell's controller order, each forming a block with its machines, then any
 * remaining nodes. Machines hang below their controller as a tree built from each machine's parent
 * kinematic, and each block is shifted right so it does not reach left of its start point.
 * Semaphores are centered above all the controllers and a smart pad above the first one, and every
 * link is then rerouted with default settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.CellConfiguration.ViewModel;
using Northwoods.GoXam;
using Northwoods.GoXam.Layout;

namespace BelneVel.CellConfiguration.View.Layouts
{
    public class ControllerLayout : DiagramLayout
    {
        /// <summary>
        /// Horizontal gap between sibling machines, and the vertical gap below a parent for a
        /// machine that is not a robot.
        /// </summary>
        private const double ExternalKinematicControllerMargin = 40;
        private const double ControllerControllerMargin = 60;
        /// <summary>
        /// Vertical gap below a parent for a robot, so robots sit lower than other machines on the
        /// same level.
        /// </summary>
        private const double RobotControllerMargin = 120;
        /// <summary>
        /// Gap between the top of the controllers and the bottom of the tallest semaphore.
        /// </summary>
        private const double SemaphoreControllerMargin = 90;
        /// <summary>
        /// Gap between the top of the first controller and the bottom of the smart pad.
        /// </summary>
        private const double SmartPadControllerMargin = 30;
        private const double SemaphoreSemaphoreMargin = 60;

        private readonly CellConfigurationViewModel model;

        public ControllerLayout(CellConfigurationViewModel model)
        {
            this.model = model;
            Id = "All";
        }

        public override void DoLayout(IEnumerable<Node> nodes, IEnumerable<Link> links)
        {
            var nodesList = nodes.ToList();
            LayoutNodes(nodesList, ArrangementOrigin);
            foreach (Link link in links.ToList())
            {
                link.RouteDefault();
            }
        }

        /// <summary>
        /// Sort by current controller index (in activeDevices in cell)
        /// </summary>
        private static void SortByControllerIndex(List<Node> controllerNodes, ICell currentCell)
        {
            IDomainObjectList<IDeviceController> controllersList = currentCell.DeviceControllers;
            controllerNodes.Sort((n1, n2) =>
                {
                    // The direct cast requires every node in the list to carry a
                    // DeviceControllerNodeViewModel, which holds because LayoutNodes pops exactly
                    // those.
                    int index1 = controllersList.IndexOf(((DeviceControllerNodeViewModel) n1.Data).DeviceController);
                    int index2 = controllersList.IndexOf(((DeviceControllerNodeViewModel) n2.Data).DeviceController);

                    return index1.CompareTo(index2);
                });
        }

        private static void SortMachinesByMechType(List<Node> machineNodes,
            IDomainObjectList<IActiveDevice> activeDevices)
        {
            machineNodes.Sort((n1, n2) => CompareByMechType((NodeViewModel)n1.Data, (NodeViewModel)n2.Data, activeDevices));
        }

        /// <summary>
        /// Ranks a robot as -1, any other machine by its index in the controller's active devices,
        /// or 1000 if it is not in that list. Example: a robot against a device at index 2 gives -1
        /// against 2, so the robot sorts first.
        /// </summary>
        private static int CompareByMechType(NodeViewModel n1, NodeViewModel n2, IDomainObjectList<IActiveDevice> activeDevices)
        {
            int index1;
            // DomainObject must be null or an IKinematicMachine, because the direct cast accepts
            // nothing else.
            var kRoboter = (IKinematicMachine)n1.DomainObject;
            if (kRoboter != null && kRoboter.IsRobot)
            {
                index1 = -1;
            }
            else if (((IList)activeDevices).Contains(n1.DomainObject))
            {
                index1 = ((IList)activeDevices).IndexOf(n1.DomainObject);
            }
            else
            {
                index1 = 1000;
            }

            int index2;
            var kRoboter2 = (IKinematicMachine)n2.DomainObject;
            if (kRoboter2 != null && kRoboter2.IsRobot)
            {
                // The same value as the first branch, so two robots tie and are then ordered
                // by name.
                index2 = -1;
            }
            else if (((IList)activeDevices).Contains(n2.DomainObject))
            {
                index2 = ((IList)activeDevices).IndexOf(n2.DomainObject);
            }
            else
            {
                index2 = 1000;
            }

            // Equal indexes, in practice two robots or two devices that are both missing from the
            // list, fall back to an ordinal name comparison so the order is stable.
            if (index1 == index2)
            {
                return string.Compare(n1.Name, n2.Name, StringComparison.Ordinal);
            }
            return index1.CompareTo(index2);
        }

        /// <summary>
        /// Returns null unless the machine's parent kinematic is among this controller's machines,
        /// which makes the machine a direct child of the controller. The lookup works only when
        /// GetKey gives the same string that LayoutNode uses as Id.
        /// </summary>
        private static LayoutNode GetParentKinematicNode(LayoutNode node, IDictionary<string, LayoutNode> allNodes)
        {
            IKinematicMachine km = node.ParentKinematic;
            if (km == null)
            {
                return null;
            }
            LayoutNode result;
            if (allNodes.TryGetValue(NodeViewModel.GetKey(km), out result))
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Adds the node's parent chain recursively before the node itself, so each item goes under
        /// an item that already exists. A null node stands for the root controller, and nodes
        /// already in AllChilds are not added twice.
        /// </summary>
        private static TreeItem AddOrGetTreeItem(LayoutNode layoutNode, Tree tree, IDictionary<string, LayoutNode> allNodes)
        {
            if (layoutNode == null)
            {
                return tree.Root;
            }
            TreeItem item;
            if (tree.AllChilds.TryGetValue(layoutNode.Id, out item))
            {
                return item;
            }
            LayoutNode parentLayoutNode = GetParentKinematicNode(layoutNode, allNodes);
            TreeItem parentItem = AddOrGetTreeItem(parentLayoutNode, tree, allNodes);
            return tree.Add(layoutNode, parentItem);
        }

        /// <summary>
        /// Places one level of children below an item, then recurses into each child, so a child's
        /// own position is set before its children are placed.
        /// </summary>
        private static void CalculateChildPositions(TreeItem root)
        {
            if (root.Childs.Count == 0)
            {
                return;
            }

            // Children are centered on the parent's horizontal center, and their top is the
            // parent's bottom edge plus a margin chosen by IsRobot.
            double nodeCenter = root.Item.Position.X + root.Item.Size.Width / 2;
            double ySpacing = root.Item.Position.Y + root.Item.Size.Height;

            int lowerStart;
            int upperStart;
            // Even count: the two middle children sit 20 units left and right of the center.
            // Example: a parent at X 0 with width 100 has center 50, so two children 80 wide go to
            // X -50 and X 70.
            if (root.Childs.Count % 2 == 0)
            {
                int c = (int)Math.Floor(root.Childs.Count / 2m);
                int lowerChild = c - 1;
                LayoutNode child = root.Childs[lowerChild].Item;
                child.Position = new Point(nodeCenter - 20 - child.Size.Width, (child.IsRobot) ? ySpacing + RobotControllerMargin : ySpacing + ExternalKinematicControllerMargin);
                child = root.Childs[c].Item;
                child.Position = new Point(nodeCenter + 20, (child.IsRobot) ? ySpacing + RobotControllerMargin : ySpacing + ExternalKinematicControllerMargin);

                lowerStart = lowerChild - 1;
                upperStart = c + 1;
            }
            else
            {
                int c = (int)Math.Floor(root.Childs.Count / 2m);
                LayoutNode child = root.Childs[c].Item;
                child.Position = new Point(nodeCenter - child.Size.Width / 2, (child.IsRobot) ? ySpacing + RobotControllerMargin : ySpacing + ExternalKinematicControllerMargin);
                lowerStart = c - 1;
                upperStart = c + 1;
            }

            // Walks outward from the middle, keeping ExternalKinematicControllerMargin between
            // neighbours. With one child, lowerStart is -1 and upperStart is 1, so neither loop
            // runs.
            for (int i = lowerStart; i >= 0; i--)
            {
                LayoutNode child = root.Childs[i].Item;
                LayoutNode higherChild = root.Childs[i + 1].Item;
                child.Position = new Point(higherChild.Position.X - ExternalKinematicControllerMargin - child.Size.Width,
                    (child.IsRobot) ? ySpacing + RobotControllerMargin : ySpacing + ExternalKinematicControllerMargin);
            }
            for (int i = upperStart; i < root.Childs.Count; i++)
            {
                LayoutNode child = root.Childs[i].Item;
                LayoutNode lowerChild = root.Childs[i - 1].Item;
                child.Position = new Point(lowerChild.Position.X + lowerChild.Size.Width + ExternalKinematicControllerMargin,
                    (child.IsRobot) ? ySpacing + RobotControllerMargin : ySpacing + ExternalKinematicControllerMargin);
            }

            foreach (TreeItem child in root.Childs)
            {
                CalculateChildPositions(child);
            }

        }

        /// <summary>
        /// Lays the semaphores out in one row centered over the bounds, with their tops on one
        /// line. Max throws on an empty sequence, so the list must not be empty. Example: bounds at
        /// X 0, width 400, and two semaphores 50 wide give a row of 50 + 50 + 60 = 160 that starts
        /// at X 120.
        /// </summary>
        private static void LayoutSemaphoreNodes(IList<Node> semaphoreNodes, Rect controllerBounds)
        {
            IDictionary<string, LayoutNode> layoutNodes = semaphoreNodes.ToLayoutNodes();
            double max = layoutNodes.Values.Max(l => l.Size.Height);
            double y = controllerBounds.Y - SemaphoreControllerMargin - max;
            double sum = layoutNodes.Values.Sum(l => l.Size.Width) + SemaphoreSemaphoreMargin * (layoutNodes.Count - 1);
            double x = controllerBounds.X + controllerBounds.Width / 2 - sum / 2;

            var position = new Point(x, y);
            foreach (LayoutNode layoutNode in layoutNodes.Values)
            {
                layoutNode.Node.MoveNode(position);
                position = new Point(position.X + layoutNode.Size.Width + SemaphoreSemaphoreMargin, position.Y);
            }
        }

        /// <summary>
        /// Centers the smart pad horizontally over the bounds, with its bottom
        /// SmartPadControllerMargin above them.
        /// </summary>
        private static void LayoutSmartPadNode(Node smartPadNode, Rect firstControllerBounds)
        {
            var layoutNode = new LayoutNode(smartPadNode);
            double y = firstControllerBounds.Y - SmartPadControllerMargin - layoutNode.Size.Height;
            double x = firstControllerBounds.X + firstControllerBounds.Width / 2 - layoutNode.Size.Width / 2;
            layoutNode.Node.MoveNode(new Point(x, y));
        }

        /// <summary>
        /// Pops each category from a private copy in turn, so only nodes that no step claimed are
        /// left at the end. originPoint moves right after each block by the block's width plus
        /// ControllerControllerMargin.
        /// </summary>
        private void LayoutNodes(ICollection<Node> nodes, Point originPoint)
        {
            var tempNodes = new List<Node>(nodes.Count);
            tempNodes.AddRange(nodes);

            // Pop returns matches in reverse list order, so the sort below sets the final order.
            List<Node> controllerNodes = tempNodes.Pop<DeviceControllerNodeViewModel>();
            SortByControllerIndex(controllerNodes, model.CurrentCell);
            foreach (Node controllerNode in controllerNodes)
            {
                var cvm = (DeviceControllerNodeViewModel)controllerNode.Data;
                // Controllers were popped already, so only the remaining nodes can match, and
                // GetControllerFromNode casts each one's Data to NodeViewModel.
                List<Node> machineNodes = tempNodes.Pop(n => object.Equals(n.GetControllerFromNode(), cvm.DeviceController));

                if (machineNodes.Count == 0) //no robot on controller
                {
                    controllerNode.MoveNode(originPoint);
                    originPoint = new Point(originPoint.X + controllerNode.GetEffectiveSize().Width + ControllerControllerMargin, originPoint.Y);
                }
                else
                {
                    SortMachinesByMechType(machineNodes, cvm.DeviceController.ActiveDevices);
                    Rect newBounds = LayoutWithMachines(originPoint, controllerNode, machineNodes);
                    originPoint = new Point(originPoint.X + newBounds.Width + ControllerControllerMargin, originPoint.Y);
                }
            }

            List<Node> semaphoreNodes = tempNodes.Pop<SemaphoreNodeViewModel>();
            if (semaphoreNodes.Count > 0)
            {
                LayoutSemaphoreNodes(semaphoreNodes, Diagram.ComputeBounds(controllerNodes));
            }

            if (controllerNodes.Count > 0)
            {
                Node smartPadNode = tempNodes.PopFirst<SmartPadNodeViewModel>();
                if (smartPadNode != null)
                {
                    LayoutSmartPadNode(smartPadNode, Diagram.ComputeBounds(new[] { controllerNodes.First() }));
                }
            }

            // Leftover nodes, including any smart pads after the first, continue the row to the
            // right of the last block.
            foreach (Node node in tempNodes)
            {
                node.MoveNode(originPoint);
                originPoint = new Point(originPoint.X + node.GetEffectiveSize().Width + ControllerControllerMargin, originPoint.Y);
            }
        }

        /// <summary>
        /// Builds the controller's tree, places it with the root at originPoint, and shifts it so
        /// its leftmost node starts at originPoint.X. The list must hold at least one machine.
        /// </summary>
        private Rect LayoutWithMachines(Point originPoint, Node controllerNode, IList<Node> machineNodes)
        {
            if (machineNodes.Count == 0)
            {
                throw new ArgumentOutOfRangeException("machineNodes", "No machines given!");
            }

            var rootNode = new LayoutNode(controllerNode);
            IDictionary<string, LayoutNode> allNodes = machineNodes.ToLayoutNodes();

            var tree = new Tree(rootNode);

            foreach (LayoutNode machineNode in allNodes.Values)
            {
                AddOrGetTreeItem(machineNode, tree, allNodes);
            }

            //calc absolute position:

            tree.Root.Item.Position = originPoint;
            CalculateChildPositions(tree.Root);

            // Collects the most negative offset from originPoint.X. Example: a child at
            // originPoint.X - 50 gives -50, which becomes a shift of 50 for every item, root
            // included.
            double minLeft = 0;

            foreach (TreeItem item in tree.AllChilds.Values)
            {
                if (item.Item.Position.X < originPoint.X)
                {
                    minLeft = Math.Min(minLeft, item.Item.Position.X - originPoint.X);
                }
            }
            minLeft *= -1;

            foreach (TreeItem item in tree.AllChilds.Values)
            {
                item.Item.Position = new Point(item.Item.Position.X + minLeft, item.Item.Position.Y);
            }

            foreach (TreeItem item in tree.AllChilds.Values)
            {
                item.Item.Node.MoveNode(item.Item.Position);
            }

            // Appending the controller makes the returned bounds include it, and it changes the
            // list passed in.
            machineNodes.Add(controllerNode);

            return Diagram.ComputeBounds(machineNodes);
        }

        #region Controller Tree helper

        /// <summary>
        /// Indexes every item by node Id, root included; Add throws on a duplicate Id because it
        /// uses Dictionary.Add.
        /// </summary>
        private class Tree
        {
            private readonly TreeItem root;

            private readonly Dictionary<string, TreeItem> allChilds;

            public Tree(LayoutNode rootNode)
            {
                root = new TreeItem(rootNode);
                allChilds = new Dictionary<string, TreeItem>(10);
                allChilds.Add(root.Item.Id, root);
            }

            public TreeItem Root
            {
                get
                {
                    return root;
                }
            }

            public Dictionary<string, TreeItem> AllChilds
            {
                get
                {
                    return allChilds;
                }
            }

            public TreeItem Add(LayoutNode layoutNode, TreeItem parent)
            {
                var tItem = new TreeItem(layoutNode);
                parent.Add(tItem);
                allChilds.Add(layoutNode.Id, tItem);
                return tItem;
            }

            public override string ToString()
            {
                return string.Format("Root: {0}, AllChilds: {1}", root.Item.Node.Model.Name, allChilds.Count);
            }
        }

        /// <summary>
        /// Children are added alternately at the front and the back. Example: adding A, B, C, D in
        /// that order gives C, A, B, D, so the earliest added sit in the middle.
        /// </summary>
        private class TreeItem
        {
            private readonly LayoutNode item;

            private readonly List<TreeItem> childs;

            private bool addLeft;

            public TreeItem(LayoutNode item)
            {
                this.item = item;
                childs = new List<TreeItem>(2);
                addLeft = true;
            }

            public LayoutNode Item
            {
                get
                {
                    return item;
                }
            }

            public List<TreeItem> Childs
            {
                get
                {
                    return childs;
                }
            }

            public void Add(TreeItem treeItem)
            {
                if (addLeft)
                {
                    childs.Insert(0, treeItem);
                    addLeft = false;
                }
                else
                {
                    childs.Add(treeItem);
                    addLeft = true;
                }
            }

            public override string ToString()
            {
                return string.Format("Item: {0}, Position: {1}, Childs: {2}", item.Model.Name, item.Position, childs.Count);
            }
        }

        #endregion
    }
}
