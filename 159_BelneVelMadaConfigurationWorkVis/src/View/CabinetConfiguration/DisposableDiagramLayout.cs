/*
 * Provides a shared base for cabinet diagram layouts. DoLayout turns the nodes and links into
 * lists, resets the free-point queues, opens a log bracket, and then calls the base layout,
 * InitializeLayoutRun and DoLayoutOverride in that order on the same lists. Subclasses use the
 * helpers to find a node from its domain object through the node's view-model data, to test
 * overlap, to take the next free point at one of six diagram anchors, and to find the right-most
 * drive node in a row. The free points depend on the diagram's current size, so they are rebuilt
 * at the start of every run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration;
using Northwoods.GoXam;
using Northwoods.GoXam.Layout;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.MadaConfiguration.WorkVisual.View.CabinetConfiguration
{
    public abstract class DisposableDiagramLayout : DiagramLayout, IDisposable
    {
        /// <summary>
        /// Holds, for each anchor, every point handed out in the current run; the last entry is the
        /// base for the next point.
        /// </summary>
        private Dictionary<FreePositions, IList<Point>> freePoints = new Dictionary<FreePositions, IList<Point>>();
        /// <summary>
        /// Horizontal step in diagram units between points handed out at the same anchor.
        /// </summary>
        protected const int FreePointsDistance = 80;
        private IOutputWindow logger;

        protected IOutputWindow Logger
        {
            // The logger is created on first use and then reused.
            get { return logger ?? (logger = OutputWindow.GetInstance("BelneVel.CabinetConfigurationLayout")); }
        }

        /// <summary>
        /// Empties the MovedNodes and Slots collections on Device, skipping either one when it is
        /// null; the free points are not touched here.
        /// </summary>
        public void Dispose()
        {
            if (Device.MovedNodes != null)
            {
                Device.MovedNodes.Clear();
            }

            if (Device.Slots != null)
            {
                Device.Slots.Clear();
            }
        }

        public abstract void DoLayoutOverride(IList<Node> nodes, IList<Link> links);

        protected abstract void InitializeLayoutRun(List<Node> nodes, List<Link> links);

        public override void DoLayout(IEnumerable<Node> nodes, IEnumerable<Link> links)
        {
            // The sequences are turned into lists once, so all three layout steps get the same
            // node and link instances.
            List<Node> nodeList = nodes.ToList();
            List<Link> linkList = links.ToList();
            // This must run before any GetFreePoint call in the run, because it reads the
            // diagram's current size to place the anchors.
            ClearFreePoints();
            using (Logger.CreateBracket("Doing layout"))
            {
                // An exception from any of the three calls skips the steps after it and does not
                // leave this method.
                try
                {
                    //Necessary for CheckViewport in DiagramLayout.DoLayout
                    base.DoLayout(nodeList, linkList);
                    InitializeLayoutRun(nodeList, linkList);
                    DoLayoutOverride(nodeList, linkList);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Overlap is tested on Location together with ActualWidth and ActualHeight, so nodes that
        /// have not been measured yet count as empty boxes.
        /// </summary>
        protected bool AreIntersecting(Node firstNode, Node secondNode)
        {
            return AreIntersecting(firstNode.Location,
                firstNode.ActualWidth,
                firstNode.ActualHeight,
                secondNode.Location,
                secondNode.ActualWidth,
                secondNode.ActualHeight);
        }

        /// <summary>
        /// The type checks run in a fixed order: controller component, then drive, then kinematic
        /// machine. An object that matches more than one type is searched only as the first. Null
        /// or any other type returns null.
        /// </summary>
        protected Node FindNode(IEnumerable<Node> nodes, IDomainObject domainObject)
        {
            var controllerComponent = domainObject as IControllerComponent;
            if (controllerComponent != null)
            {
                return FindNode(nodes, controllerComponent);
            }

            var drive = domainObject as IDrive;
            if (drive != null)
            {
                return FindNode(nodes, drive);
            }

            var machine = domainObject as IKinematicMachine;
            if (machine != null)
            {
                return FindNode(nodes, machine);
            }

            return null;
        }

        /// <summary>
        /// Each call adds a point to the anchor's list, so calls at one anchor move step by step
        /// inward. For example, with a diagram 1000 wide, TopRight starts at (970, 0); the first
        /// call returns (890, 0) and the second returns (810, 0). The left anchors move right by 80
        /// in the same way.
        /// </summary>
        protected Point GetFreePoint(FreePositions position, double horizontalDistanceToLast = FreePointsDistance)
        {
            Point lastPointAtPosition = freePoints[position].LastOrDefault();
            Point nextPoint;
            switch (position)
            {
                case FreePositions.TopRight:
                    nextPoint = new Point(lastPointAtPosition.X - FreePointsDistance, lastPointAtPosition.Y);
                    freePoints[position].Add(nextPoint);
                    return nextPoint;
                case FreePositions.TopLeft:
                    nextPoint = new Point(lastPointAtPosition.X + FreePointsDistance, lastPointAtPosition.Y);
                    freePoints[position].Add(nextPoint);
                    return nextPoint;
                case FreePositions.MiddleLeft:
                    nextPoint = new Point(lastPointAtPosition.X + FreePointsDistance, lastPointAtPosition.Y);
                    freePoints[position].Add(nextPoint);
                    return nextPoint;
                case FreePositions.MiddleRight:
                    nextPoint = new Point(lastPointAtPosition.X - FreePointsDistance, lastPointAtPosition.Y);
                    freePoints[position].Add(nextPoint);
                    return nextPoint;
                case FreePositions.BottomRight:
                    nextPoint = new Point(lastPointAtPosition.X - FreePointsDistance, lastPointAtPosition.Y);
                    freePoints[position].Add(nextPoint);
                    return nextPoint;
                case FreePositions.BottomLeft:
                    nextPoint = new Point(lastPointAtPosition.X + FreePointsDistance, lastPointAtPosition.Y);
                    freePoints[position].Add(nextPoint);
                    return nextPoint;
                default:
                    // This point is not recorded in any list.
                    return new Point(0, 0);
            }
        }

        /// <summary>
        /// Each drive is mapped to its node and the node with the largest X wins. On a tie the
        /// earlier node stays. No drives gives null.
        /// </summary>
        protected Node GetRightMost(IList<Node> nodeList, IEnumerable<IDrive> drives)
        {
            Node rightMost = null;
            foreach (var drive in drives)
            {
                var node = FindNode(nodeList, drive);
                if (rightMost == null)
                {
                    rightMost = node;
                }
                else
                {
                    if (rightMost.Location.X < node.Location.X)
                    {
                        rightMost = node;
                    }
                }
            }
            return rightMost;
        }

        /// <summary>
        /// Returns the node with the largest Location.X. On a tie the first one found stays, and an
        /// empty sequence gives null.
        /// </summary>
        protected Node GetRightMost(IEnumerable<Node> nodes)
        {
            Node rightMost = null;
            foreach (var node in nodes)
            {
                if (rightMost == null)
                {
                    rightMost = node;
                }
                else
                {
                    if (rightMost.Location.X < node.Location.X)
                    {
                        rightMost = node;
                    }
                }
            }
            return rightMost;
        }

        /// <summary>
        /// Only controller components and kinematic machines are handled; any other object gives
        /// null.
        /// </summary>
        protected Node GetRightMostDrive(IList<Node> nodeList, IDomainObject domainObject)
        {
            var component = domainObject as IControllerComponent;
            if (component != null)
            {
                return GetRightMostDrive(nodeList, component);
            }
            var machine = domainObject as IKinematicMachine;
            if (machine != null)
            {
                return GetRightMostDrive(nodeList, machine);
            }
            return null;
        }

        protected Node GetRightMostDrive(IList<Node> nodeList, IKinematicMachine machine)
        {
            // The machine's first controller component reached over "ResolverMotorLink" is used;
            // if there is none, the null passes on and the result is null.
            var rdc1 = machine.GetConnectionOpposites<IControllerComponent, IInterfaceConnection>("ResolverMotorLink").FirstOrDefault();
            return GetRightMostDrive(nodeList, rdc1);
        }

        /// <summary>
        /// Lazily yields every drive node whose Y lies within 5 units of the given drive's node,
        /// and that node is included too. For example, with the reference at Y=100, a node at 104.9
        /// matches and a node at 105 does not.
        /// </summary>
        private IEnumerable<Node> AllHorizontalMatchingDrives(IList<Node> nodeList, IDrive drive)
        {
            if (drive == null)
            {
                yield break;
            }
            var driveNode = nodeList.Find(drive);
            var drives = nodeList.Find<IDrive>();
            foreach (var node in drives)
            {
                if (Math.Abs(node.Location.Y - driveNode.Location.Y) < 5)
                {
                    yield return node;
                }
            }
        }

        /// <summary>
        /// Strict comparisons mean rectangles that only touch do not intersect. For example, a box
        /// at (0,0) that is 10 wide and a box at (10,0) fail the test 10 &lt; 10.
        /// </summary>
        private bool AreIntersecting(Point firstPoint, double firstWidth, double firstHeight, Point secondPoint, double secondWidth, double secondHeight)
        {
            return firstPoint.X < secondPoint.X + secondWidth &&
                secondPoint.X < firstPoint.X + firstWidth &&
                firstPoint.Y < secondPoint.Y + secondHeight &&
                secondPoint.Y < firstPoint.Y + firstHeight; ;
        }

        private void ClearFreePoints()
        {
            // A new dictionary is made on each run, with one seed point per anchor. The right and
            // bottom anchors are inset 30 from the diagram edge, and the middle anchors sit at
            // half the diagram height.
            freePoints = new Dictionary<FreePositions, IList<Point>>();
            freePoints.Add(FreePositions.TopLeft, new List<Point> { new Point(0, 0) });
            freePoints.Add(FreePositions.TopRight, new List<Point> { new Point(Diagram.ActualWidth - 30, 0) });
            freePoints.Add(FreePositions.MiddleLeft, new List<Point> { new Point(0, Diagram.ActualHeight / 2) });
            freePoints.Add(FreePositions.MiddleRight, new List<Point> { new Point(Diagram.ActualWidth - 30, Diagram.ActualHeight / 2) });
            freePoints.Add(FreePositions.BottomLeft, new List<Point> { new Point(0, Diagram.ActualHeight - 30) });
            freePoints.Add(FreePositions.BottomRight, new List<Point> { new Point(Diagram.ActualWidth - 30, Diagram.ActualHeight - 30) });
        }

        private Node FindNode(IEnumerable<Node> nodes, IControllerComponent controllerComponent)
        {
            if (controllerComponent == null)
            {
                return null;
            }
            foreach (var node in nodes)
            {
                var controllerComponentNodeVM = node.Data as ControllerComponentNodeViewModel;
                if (controllerComponentNodeVM != null && controllerComponentNodeVM.Component.Equals(controllerComponent))
                {
                    return node;
                }
            }
            return null;
        }

        private Node FindNode(IEnumerable<Node> nodes, IDrive drive)
        {
            foreach (var node in nodes)
            {
                var driveNodeVM = node.Data as DriveNodeViewModel;
                if (driveNodeVM != null && driveNodeVM.Drive.Equals(drive))
                {
                    return node;
                }
            }
            return null;
        }

        private Node FindNode(IEnumerable<Node> nodes, IKinematicMachine machine)
        {
            if (machine == null)
            {
                return null;
            }
            foreach (var node in nodes)
            {
                var machineNodeVM = node.Data as ConveyorViewModel;
                if (machineNodeVM != null && machineNodeVM.DomainObject.Equals(machine))
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// The first drive found directly is used as the row reference, and the result is the
        /// right-most drive node on that row.
        /// </summary>
        private Node GetRightMostDrive(IList<Node> nodeList, IControllerComponent anyComponent)
        {
            if (anyComponent == null)
            {
                return null;
            }
            List<IDrive> directDrives;
            switch (anyComponent.ComponentType)
            {
                case "RDC":
                case "micro-RDC":
                    // RDC-type components use the drives that are sources of their
                    // "ActualPosition" connection.
                    directDrives = anyComponent.GetConnectionSources<IDrive, IInterfaceConnection>("ActualPosition").ToList();
                    break;
                case "PositionTracker":
                    // A PositionTracker goes one step further: it takes the first component that
                    // its "ActualPosition" connection feeds, then that component's source drives.
                    IControllerComponent rdc1 = anyComponent.GetConnectionSinks<IControllerComponent, IInterfaceConnection>("ActualPosition").FirstOrDefault();
                    if (rdc1 == null) { return null; }
                    directDrives = rdc1.GetConnectionSources<IDrive, IInterfaceConnection>("ActualPosition").ToList();
                    break;
                default:
                    // Any other component type throws here instead of returning null.
                    throw new NotImplementedException();
            }
            // With no drives, FirstOrDefault gives null, the row is empty, and the result is null.
            return GetRightMost(AllHorizontalMatchingDrives(nodeList, directDrives.FirstOrDefault()));
        }
    }
}
