/*
 * Positions the nodes of a cabinet supply diagram at fixed coordinates, one category at a time,
 * and then rebuilds the link routes. InitializeLayoutRun clears the shared Device.MovedNodes
 * record and resets the RDC slot heights. DoLayoutOverride then places the supply chains (KPP rows
 * with their chained KSPs, or standalone KSPs when no KPP exists), any drives not yet recorded as
 * moved, RDCs into slots, the CIB, external resolvers, conveyors and position trackers. Finally it
 * places either fieldbus DTM devices or position and force sensors, depending on a visibility
 * flag. The order matters because later steps read the positions and bounds left by earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration;
using Northwoods.GoXam;

namespace BelneVel.MadaConfiguration.WorkVisual.View.CabinetConfiguration
{
    public class SupplierViewLayout : DisposableDiagramLayout
    {
        private const int verticalSpacingPositionTrackerToRdc = 50;
        /// <summary>
        /// Used as both the horizontal and vertical spacing between devices in the DTM sub-layout.
        /// </summary>
        private const int dtmLayoutSpacing = 17;
        /// <summary>
        /// Passed to the DTM sub-layout as its bus spacing; MoveDtms also adds it once to the
        /// origin so the devices start below everything else.
        /// </summary>
        private const int verticalLayoutSpacing = 50;
        private const int offsetXDriveLocationToAxesPort = 21;

        /// <summary>
        /// Three vertical places for RDCs, filled in order by MoveRdcs; the Node references are
        /// cleared at the start of every run, so a slot is held only within one run.
        /// </summary>
        private readonly List<Slot> rdcPositioningSlots;
        private readonly ICabinetItemVisibilities cabinetItemVisibilities;

        /// <summary>
        /// Controller component types compared by exact, case-sensitive match that are laid out
        /// together with the fieldbus nodes when fieldbus connections are shown.
        /// </summary>
        private readonly string[] componentsForDtmLayout = new[]
        {
            "EMD", "GenericDtm", "SDC", "SDC2", "SR-IO-Modul", "EL5021", "EK1100"
        };

        public SupplierViewLayout(ICabinetItemVisibilities visibilities)
        {
            // The first two heights are overwritten by ComputeRdcSlots on every run; the third
            // stays at 660.
            rdcPositioningSlots = new List<Slot>
            {
                new Slot { Y = 240 },
                new Slot { Y = 460 },
                new Slot { Y = 660 }
            };

            cabinetItemVisibilities = visibilities;
        }

        /// <summary>
        /// Each step relies on earlier ones: conveyors need drive locations, external resolvers and
        /// trackers need RDC positions, SDCs need the lowest RDC bottom, and the DTM origin needs
        /// everything else already placed.
        /// </summary>
        public override void DoLayoutOverride(IList<Node> nodes, IList<Link> links)
        {
            // MoveKpps returns true as soon as it has found any KPP; in that case KSPs are placed
            // only as part of their KPP chain, so the standalone KSP placement is skipped.
            if (!MoveKpps(nodes))
            {
                MoveKsp300(nodes);
                MoveKsp600(nodes);
            }
            // Picks up drives and coupling groups that the supply chain steps did not record in
            // Device.MovedNodes.
            MoveUnmovedDrives(nodes);
            MoveRdcs(nodes);
            MoveCib(nodes);
            MoveExternalResolvers(nodes);
            MoveConveyors(nodes);
            MovePositionTrackers(nodes);
            // With fieldbus connections shown, all DTM-type devices get a grid below the diagram;
            // otherwise only position sensors and force sensors are placed, relative to their
            // connected nodes.
            if (cabinetItemVisibilities.FieldbusConnections)
            {
                MoveDtms(nodes);
            }
            else
            {
                MovePositionSinkDtms(nodes);
                MoveSdcs(nodes);
            }

            // Runs after every move so that link routes follow the final node positions.
            Diagram.PartManager.RebuildLinkElements();
        }

        /// <summary>
        /// Places each KSP-300 variant in node order at x = 500 + i * 250, y = -50, so the third
        /// one lands at (1000, -50); its drives are then moved relative to it.
        /// </summary>
        private void MoveKsp300(IList<Node> nodes)
        {
            Ksp[] ksp300Layouts = GetKsp300(nodes).ToArray();
            for (int i = 0; i < ksp300Layouts.Length; i++)
            {
                Ksp ksp300Layout = ksp300Layouts[i];
                if (ksp300Layout == null)
                {
                    continue;
                }

                ksp300Layout.Move(new Point(500 + i * 250, -50));
                ksp300Layout.MoveYourDrives();
            }
        }

        /// <summary>
        /// Uses the same formula with its own index starting at zero, so the i-th KSP-600 receives
        /// the same point as the i-th KSP-300.
        /// </summary>
        private void MoveKsp600(IList<Node> nodes)
        {
            Ksp[] ksp600Layouts = GetKsp600(nodes).ToArray();
            for (int i = 0; i < ksp600Layouts.Length; i++)
            {
                Ksp ksp600Layout = ksp600Layouts[i];
                if (ksp600Layout == null)
                {
                    continue;
                }

                ksp600Layout.Move(new Point(500 + i * 250, -50));
                ksp600Layout.MoveYourDrives();
            }
        }

        /// <summary>
        /// Maps exact type strings to wrapper classes: "KSP-300" and "KSP-300-6" both give the
        /// six-slot wrapper. The sequence is lazy, and MoveKsp300 materializes it with ToArray
        /// before indexing.
        /// </summary>
        private static IEnumerable<Ksp> GetKsp300(IList<Node> nodes)
        {
            foreach (var node in nodes)
            {
                var model = node.Data as ControllerComponentNodeViewModel;
                if (model == null)
                {
                    continue;
                }

                if (model.Component.ComponentType == "KSP-300" || model.Component.ComponentType == "KSP-300-6")
                {
                    yield return new Ksp300x6(nodes, model.Component, node);
                }

                if (model.Component.ComponentType == "KSP-300-4")
                {
                    yield return new Ksp300x4(nodes, model.Component, node);
                }

                if (model.Component.ComponentType == "KSP-300-2")
                {
                    yield return new Ksp300x2(nodes, model.Component, node);
                }
            }
        }

        /// <summary>
        /// Uses case-sensitive prefix matching, so any suffix after "KSP-600-6", "-7" or "-3" still
        /// matches. The three prefixes exclude each other, so each node yields at most one wrapper.
        /// </summary>
        private static IEnumerable<Ksp> GetKsp600(IList<Node> nodes)
        {
            foreach (var node in nodes)
            {
                var model = node.Data as ControllerComponentNodeViewModel;
                if (model == null)
                {
                    continue;
                }

                if (model.Component.ComponentType.StartsWith("KSP-600-6"))
                {
                    yield return new Ksp600(nodes, model.Component, node);
                }

                if (model.Component.ComponentType.StartsWith("KSP-600-7"))
                {
                    yield return new Ksp600x7(nodes, model.Component, node);
                }

                if (model.Component.ComponentType.StartsWith("KSP-600-3"))
                {
                    yield return new Ksp600x3(nodes, model.Component, node);
                }
            }
        }

        /// <summary>
        /// Resets the per-run state: the record of moved nodes and the RDC slot heights, which
        /// depend on how many RDCs exist.
        /// </summary>
        protected override void InitializeLayoutRun(List<Node> nodes, List<Link> links)
        {
            Device.MovedNodes.Clear();
            ComputeRdcSlots(nodes);
        }

        /// <summary>
        /// Returns every drive and coupling group node; the check against Device.MovedNodes is done
        /// by the caller.
        /// </summary>
        private static IEnumerable<Node> GetUnmovedDrives(IEnumerable<Node> nodes)
        {
            return nodes.Where(
                n =>
                n.Data is DriveNodeViewModel ||
                n.Data is CouplingGroupNodeViewModel);
        }

        /// <summary>
        /// Moves the node so that its center lands at (reference x, y). The reference x is the
        /// center of centeredRefNode for Center and its Position.X for any other value. Example:
        /// node at (10,20), size 40x20, center (30,30); reference at (100,0), width 60, gives
        /// center x 130; with y = 200 the offset is (100,170) and the node moves to (110,190). Note
        /// that y sets the center, not the top.
        /// </summary>
        private static void MoveHorizontallyCentered(
            Node nodeToMove,
            double y,
            Node centeredRefNode,
            ArrangementReference referenceSide = ArrangementReference.Center)
        {
            var nodeToMoveCenter = nodeToMove.Position +
                new Vector(nodeToMove.Bounds.Width / 2, nodeToMove.Bounds.Height / 2);

            var centerNodeCenter = centeredRefNode.Position;
            if (referenceSide == ArrangementReference.Center)
            {
                centerNodeCenter += new Vector(centeredRefNode.Bounds.Width / 2, centeredRefNode.Bounds.Height / 2);
            }

            Vector offset = new Point(centerNodeCenter.X, y) - nodeToMoveCenter;
            nodeToMove.Move(nodeToMove.Position + offset);
        }

        /// <summary>
        /// Callers check this before GetLowestRdcY, because LINQ Max throws on an empty sequence.
        /// </summary>
        private static bool AnyRdcInLayout(IList<Node> nodes)
        {
            return nodes.Find<IControllerComponent>(u => u.IsRdcOrMicroRdc()).Any();
        }

        /// <summary>
        /// Returns the greatest Bounds.Bottom among RDC nodes, which is the lowest edge on screen
        /// because y grows downward.
        /// </summary>
        private static double GetLowestRdcY(IEnumerable<Node> nodes)
        {
            return nodes
                .Find<IControllerComponent>(u => u.IsRdcOrMicroRdc())
                .Max(rdc => rdc.Bounds.Bottom);
        }

        /// <summary>
        /// Each force sensor is centered, vertically and horizontally, on the left edge of its
        /// first outgoing node, at y 350, or 105 below the lowest RDC when one exists. For example,
        /// a lowest RDC bottom of 560 gives 665. Sensors without an outgoing node keep their
        /// position.
        /// </summary>
        private void MoveSdcs(IList<Node> nodes)
        {
            var sdcNodes = nodes.Where(IsSdc);
            var defaultY = new Vector(
                0,
                350);
            foreach (var sdc in sdcNodes)
            {
                var connectedNode = sdc.NodesOutOf.ToList();
                if (connectedNode.Any())
                {
                    var firstConnectedNode = connectedNode.First();
                    if (AnyRdcInLayout(nodes))
                    {
                        defaultY.Y = GetLowestRdcY(nodes) + 105;
                    }

                    MoveHorizontallyCentered(sdc, defaultY.Y, firstConnectedNode, ArrangementReference.LeftSide);
                }
            }
        }

        /// <summary>
        /// Each position sensor is centered horizontally under the first PositionTracker node
        /// linked into it, with its center 150 below the tracker's Position.Y: a tracker at y 400
        /// puts the sensor center at 550. Sensors without such a tracker are not moved.
        /// </summary>
        private void MovePositionSinkDtms(IEnumerable<Node> nodes)
        {
            var sensorNodes = nodes.Where(IsGenericPositionSensorComponent);
            var defaultY = new Vector(
                0,
                150);
            foreach (var sensorNode in sensorNodes)
            {
                var connectedNode = sensorNode.NodesInto.Find<IControllerComponent>(
                    u => u.ComponentType == "PositionTracker").ToList();
                if (connectedNode.Any())
                {
                    var firstConnectedNode = connectedNode.First();
                    MoveHorizontallyCentered(sensorNode, firstConnectedNode.Position.Y + defaultY.Y, firstConnectedNode);
                }
            }
        }

        private bool IsGenericPositionSensorComponent(Node node)
        {
            var componentViewModel = node.Data as GenericControllerComponentNodeViewModel;

            return componentViewModel != null && componentViewModel.IsPositionSensor;
        }

        private bool IsSdc(Node node)
        {
            var componentViewModel = node.Data as GenericControllerComponentNodeViewModel;

            return componentViewModel != null && componentViewModel.IsForceSensor;
        }

        /// <summary>
        /// Collects the fieldbus nodes first, then appends controller components whose view model
        /// type is in componentsForDtmLayout.
        /// </summary>
        private List<Node> GetDtmsForLayout(IList<Node> nodes)
        {
            var dtmnodes = nodes.Find<IFieldBusNode>().ToList();
            foreach (var modelNode in nodes.Find<IControllerComponent>().ToList())
            {
                var viewModel = modelNode.Data as ControllerComponentNodeViewModel;
                if (viewModel != null && componentsForDtmLayout.Contains(viewModel.ComponentType))
                {
                    dtmnodes.Add(modelNode);
                }
            }

            return dtmnodes;
        }

        private void ClearSlots()
        {
            rdcPositioningSlots.ForEach(
                s =>
                {
                    s.Node = null;
                });
        }

        /// <summary>
        /// With zero or one RDC, the first two slots sit at 260 and 480; with two or more they move
        /// up to 240 and 460. The third slot is not changed.
        /// </summary>
        private void ComputeRdcSlots(IEnumerable<Node> nodes)
        {
            ClearSlots();
            var rdcs = GetRdcs(nodes).ToList();
            if (rdcs.Count() <= 1)
            {
                rdcPositioningSlots[0].Y = 260;
                rdcPositioningSlots[1].Y = 480;
            }
            else
            {
                rdcPositioningSlots[0].Y = 240;
                rdcPositioningSlots[1].Y = 460;
            }
        }

        /// <summary>
        /// Returns the first CIB or CIBsr in node order, so only one such node is ever positioned.
        /// </summary>
        private Node GetCib(IEnumerable<Node> nodes)
        {
            foreach (var node in nodes)
            {
                var model = node.Data as ControllerComponentNodeViewModel;
                if (model != null)
                {
                    if (model.ComponentType == "CIB" || model.ComponentType == "CIBsr")
                    {
                        return node;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Only the outgoing links of the DTM nodes are handed to the sub-layout.
        /// </summary>
        private IEnumerable<Link> GetDtmLinks(IEnumerable<Node> dtmNodes)
        {
            var links = new List<Link>();
            foreach (var dtmNode in dtmNodes)
            {
                links.AddRange(dtmNode.LinksOutOf);
            }
            return links;
        }

        /// <summary>
        /// Matches "KPP" case-insensitively on the view model type, whereas GetKppsBySupplyChain
        /// matches case-sensitively on Component.ComponentType, so the two can disagree for
        /// lowercase type names.
        /// </summary>
        private IEnumerable<Node> GetKpps(IEnumerable<Node> nodes)
        {
            return nodes.Where(n =>
            {
                var componentViewModel = n.Data as ControllerComponentNodeViewModel;
                return componentViewModel != null && componentViewModel.ComponentType.StartsWith("KPP", StringComparison.InvariantCultureIgnoreCase);
            });
        }

        private IEnumerable<Kpp> GetKppsBySupplyChain(IList<Node> nodes)
        {
            foreach (var node in nodes)
            {
                var model = node.Data as ControllerComponentNodeViewModel;
                if (model != null && model.Component.ComponentType.StartsWith("KPP"))
                {
                    yield return new Kpp(nodes, model.Component, node);
                }
            }
        }

        /// <summary>
        /// The origin is x = 0 and y = the greatest Bounds.Bottom among nodes outside the DTM set,
        /// and never below 0. For example, other nodes ending at 300 and 720 give (0, 720);
        /// MoveDtms then adds the bus spacing to reach (0, 770).
        /// </summary>
        private Point GetLayoutOriginForDtmDevices(IEnumerable<Node> nodesToLayout, IEnumerable<Node> allNodes)
        {
            double flaresOriginY = 0;
            foreach (var n in allNodes.Except(nodesToLayout))
            {
                if (n.Bounds.Bottom > flaresOriginY)
                {
                    flaresOriginY = n.Bounds.Bottom;
                }
            }

            return new Point(0, flaresOriginY);
        }

        private IEnumerable<Node> GetRdcs(IEnumerable<Node> nodes)
        {
            return nodes.Where(n =>
            {
                var componentViewModel = n.Data as ControllerComponentNodeViewModel;
                return
                    componentViewModel != null &&
                    componentViewModel.Component.IsRdcOrMicroRdc();
            });
        }

        /// <summary>
        /// Keeps the KPP with the greatest Location.Y, and the first one on ties. With KPP rows
        /// placed at y 10 and 340 by MoveKpps, the one at 340 is returned.
        /// </summary>
        private Node GetTopMostKpp(IEnumerable<Node> nodesList)
        {
            var kppNodes = GetKpps(nodesList);
            Node topMostKppNode = null;
            foreach (var kpp in kppNodes)
            {
                if (topMostKppNode == null)
                {
                    topMostKppNode = kpp;
                }
                else
                {
                    if (topMostKppNode.Location.Y < kpp.Location.Y)
                    {
                        topMostKppNode = kpp;
                    }
                }
            }

            return topMostKppNode;
        }

        /// <summary>
        /// Returns a horizontal shift for the KPP column: 30 when the first RDC's ActualPosition
        /// connection on channel 0 comes from a drive that has a ResolverMotorLink, otherwise 0.
        /// The cast assumes that the RDC node's data is a ControllerComponentNodeViewModel.
        /// </summary>
        private int IsFirstRdcChannelConnetedToPositionTracker(IEnumerable<Node> nodes)
        {
            var rdcNode = nodes.Find<IControllerComponent>(c => c.IsRdcOrMicroRdc()).FirstOrDefault();
            if (rdcNode == null)
            {
                return 0;
            }

            var interfaceConnection =
                ((ControllerComponentNodeViewModel)rdcNode.Data).Component.GetConnections<IInterfaceConnection>("ActualPosition").FirstOrDefault(c => c.SinkChannelIndex == 0);

            if (interfaceConnection == null)
            {
                return 0;
            }

            var drive = interfaceConnection.Source as IDrive;
            if (drive?.GetConnections<IInterfaceConnection>("ResolverMotorLink").FirstOrDefault() != null)
            {
                return 30;
            }

            return 0;
        }

        /// <summary>
        /// With any KPP present, the CIB sits 250 to the right of the KPP chosen by GetTopMostKpp,
        /// at the same y; otherwise it takes a free point at the top right.
        /// </summary>
        private void MoveCib(IList<Node> nodes)
        {
            var cibNode = GetCib(nodes);
            if (cibNode == null)
            {
                return;
            }

            var topMostKpp = GetTopMostKpp(nodes);
            if (topMostKpp != null)
            {
                cibNode.Move(topMostKpp.Location.X + 250, topMostKpp.Location.Y);
                return;
            }

            Point cibPoint = GetFreePoint(FreePositions.TopRight, 80);
            cibNode.Move(cibPoint);
        }

        /// <summary>
        /// Each conveyor is placed beside the drive that GetRightMostDrive picks among the
        /// servo-linked drives, shifted right by 38.5 + index * 80. With a drive at x 500, the
        /// first conveyor goes to 618.5 and the second to 698.5. The index also advances for
        /// conveyors that take the fallback point.
        /// </summary>
        private void MoveConveyors(IEnumerable<Node> nodes)
        {
            IList<Node> nodesList = nodes as IList<Node> ?? nodes.ToList();
            var conveyorNodes = nodesList.Find<IKinematicMachine>().ToList();

            int conveyorIndex = 1;
            var driveNodesWithServo = GetDrivesWithConnectedServo(nodesList);
            foreach (var conveyorNode in conveyorNodes)
            {
                // The cast assumes that every kinematic machine node carries a ConveyorViewModel.
                var conveyor = (ConveyorViewModel)conveyorNode.Data;
                var bestDrive = GetRightMostDrive(driveNodesWithServo, conveyor.DomainObject);
                if (bestDrive != null)
                {
                    var leftOfDrive = new Point(bestDrive.Location.X + 38.5 + conveyorIndex * 80d, bestDrive.Location.Y);
                    conveyorNode.Move(leftOfDrive, true);
                }
                else
                {
                    var farRightOfDiagram = GetFreePoint(FreePositions.MiddleRight, 80);
                    // Fallback: the middle-right free point, raised by 200.
                    conveyorNode.Move(farRightOfDiagram.X, farRightOfDiagram.Y - 200);
                }

                conveyorIndex++;
            }
        }

        /// <summary>
        /// Drives whose ServoLink connection has at least one controller component as its source.
        /// </summary>
        private IList<Node> GetDrivesWithConnectedServo(IEnumerable<Node> nodes)
        {
            return nodes.Find<IDrive>(d => d.GetConnectionSources<IControllerComponent, IInterfaceConnection>("ServoLink").Any()).ToList();
        }

        /// <summary>
        /// Lays out DTM devices with a separate GenericDtmLayout that shares this diagram, starting
        /// one bus spacing below all other nodes.
        /// </summary>
        private void MoveDtms(IList<Node> nodes)
        {
            var dtms = GetDtmsForLayout(nodes);
            var layout = new GenericDtmLayout();
            layout.HorizontalDtmSpacing = dtmLayoutSpacing;
            layout.VerticalDtmSpacing = dtmLayoutSpacing;
            layout.VerticalBusSpacing = verticalLayoutSpacing;
            layout.Diagram = Diagram;
            var layoutOrigin = this.GetLayoutOriginForDtmDevices(dtms, nodes);
            layoutOrigin += new Vector(0, layout.VerticalBusSpacing);
            layout.DoLayout(layoutOrigin, dtms, this.GetDtmLinks(dtms).ToList());
        }

        /// <summary>
        /// Each external resolver goes 46 left of its ResolverMotorLink drive and 50 below the
        /// bottom of its ActualPosition sink, or of the last RDC when that sink has no node.
        /// Because position trackers are moved only after this step, a tracker's bounds here are
        /// those it had before MovePositionTrackers.
        /// </summary>
        private void MoveExternalResolvers(IList<Node> nodeList)
        {
            double y = Diagram.ActualHeight - 160;
            double x = Diagram.ActualWidth - 110;

            var externalResolverNodes = nodeList.Where(n =>
            {
                var conf = n.Data as ControllerComponentNodeViewModel;
                return conf != null && conf.ComponentType == "ExternalResolver";
            });

            foreach (var externalResolverNode in externalResolverNodes)
            {
                var externalResolverComponentNodeViewModel =
                    (ControllerComponentNodeViewModel)externalResolverNode.Data;
                var driveConnection =
                    externalResolverComponentNodeViewModel.Component.GetConnectionSources
                        <IDrive, IInterfaceConnection>("ResolverMotorLink").FirstOrDefault();
                var connectedDriveNode = FindNode(nodeList, driveConnection);
                var actualPositionSink =
                    externalResolverComponentNodeViewModel.Component.GetConnectionSinks
                        <IControllerComponent, IInterfaceConnection>("ActualPosition").FirstOrDefault();
                var positionTrackerNode = FindNode(nodeList, actualPositionSink);
                if (positionTrackerNode == null)
                {
                    positionTrackerNode = GetRdcs(nodeList).LastOrDefault();
                }

                if (positionTrackerNode != null && connectedDriveNode != null)
                {
                    externalResolverNode.Move(
                        new Point(
                            connectedDriveNode.Location.X - 46,
                            positionTrackerNode.Bounds.Bottom + 50), true);
                }
                else
                {
                    // Fallback positions form a row leftward from the bottom right, 100 apart:
                    // with a diagram of 1200x800 they are (1090,640), then (990,640).
                    externalResolverNode.Move(
                        new Point(x, y), true);
                    x -= 100;
                }
            }
        }

        /// <summary>
        /// Each KPP starts a row at y 10, 340, 670 and so on, at x 800 (or 830 with the resolver
        /// shift). Its chained KSP goes 300 to the left and a second chained KSP another 300
        /// further. Example: the second KPP with shift 30 gives KPP (830,340), KSP (530,340) and
        /// KSP2 (230,340).
        /// </summary>
        private bool MoveKpps(IList<Node> nodes)
        {
            int y = 10;
            var kppMovables = GetKppsBySupplyChain(nodes).ToList();
            foreach (var movable in kppMovables)
            {
                if (movable != null)
                {
                    int sourceX = 800 + IsFirstRdcChannelConnetedToPositionTracker(nodes);
                    Point kppLocation = new Point(sourceX, y);
                    movable.Move(kppLocation);
                    movable.MoveYourDrives();

                    Point kspLocation = new Point(kppLocation.X - 300, y);
                    var ksp = movable.ConnectedKsp;
                    if (ksp != null)
                    {
                        ksp.Move(kspLocation);
                        ksp.MoveYourDrives();

                        Point ksp2Location = new Point(kspLocation.X - 300, y);
                        var ksp2 = ksp.ConnectedKsp;
                        if (ksp2 != null)
                        {
                            ksp2.Move(ksp2Location);
                            ksp2.MoveYourDrives();
                        }
                    }

                    y += 330;
                }
            }

            // True when at least one KPP wrapper was created, which tells DoLayoutOverride to skip
            // standalone KSP placement.
            return kppMovables.Any();
        }

        /// <summary>
        /// Places trackers in steps of 9.5 per RDC channel, starting 11 above the RDC's Location.Y:
        /// channel 0 gives -11 and channel 4 gives +27.
        /// </summary>
        private void MovePositionTrackerOnRdc(Node positionTrackerNode, double horizontalValue, Node rdcNode, int channelIndex)
        {
            double verticalOffset = channelIndex * 9.5 - 11;
            positionTrackerNode.Move(new Point(horizontalValue, rdcNode.Location.Y + verticalOffset), true);
        }

        /// <summary>
        /// A tracker whose ActualPosition sink is known is placed beside the node found from its
        /// ResolverMotorLink source. A kinematic machine source is tried first and uses the
        /// machine's x; a drive source is tried next and uses the drive's x minus 21. Every other
        /// case falls back to a leftward row starting at (width - 110, height - 100), 100 apart,
        /// and the x counter is shared by all fallbacks in one call.
        /// </summary>
        private void MovePositionTrackers(IList<Node> nodes)
        {
            double y = Diagram.ActualHeight - 100;
            double x = Diagram.ActualWidth - 110;

            var positionTrackerNodes = nodes.Where(n =>
            {
                var componentViewModel = n.Data as ControllerComponentNodeViewModel;
                return componentViewModel != null && componentViewModel.ComponentType == "PositionTracker";
            });

            foreach (var positionTrackerNode in positionTrackerNodes)
            {
                var positionTrackerControllerComponentNodeViewModel = (ControllerComponentNodeViewModel)positionTrackerNode.Data;
                var actualPositionConnection =
                    positionTrackerControllerComponentNodeViewModel.Component.GetConnections
                        <IInterfaceConnection>("ActualPosition").FirstOrDefault();
                var rdcNode = actualPositionConnection?.Sink as IControllerComponent;
                if (rdcNode != null)
                {
                    var connectedRdcNode = FindNode(nodes, rdcNode);
                    var driveConnection =
                        positionTrackerControllerComponentNodeViewModel.Component.GetConnectionSources
                            <IKinematicMachine, IInterfaceConnection>("ResolverMotorLink").FirstOrDefault();
                    var connectedDriveNode = FindNode(nodes, driveConnection);

                    if (connectedDriveNode != null)
                    {
                        this.MovePositionTrackerOnRdc(positionTrackerNode, connectedDriveNode.Location.X, connectedRdcNode, actualPositionConnection.SinkChannelIndex);
                    }
                    else
                    {
                        var driveConnectionToSource = positionTrackerControllerComponentNodeViewModel.Component.GetConnectionSources
                                <IDrive, IInterfaceConnection>("ResolverMotorLink").FirstOrDefault();
                        var connectedDriveToSourceNode = FindNode(nodes, driveConnectionToSource);
                        if (connectedDriveToSourceNode != null)
                        {
                            // The ActualPosition sink is not an RDC, so the tracker goes 50 below
                            // the lowest RDC; without any RDC it goes to the fallback row.
                            if (!rdcNode.IsRdcOrMicroRdc())
                            {
                                if (AnyRdcInLayout(nodes))
                                {
                                    var lowestRdcY = GetLowestRdcY(nodes);
                                    this.MovePositionTracker(
                                        positionTrackerNode, connectedDriveToSourceNode.Location.X - 21,
                                        lowestRdcY + 50);
                                }
                                else
                                {
                                    positionTrackerNode.Move(
                                        new Point(x, y), true);
                                    x -= 100;
                                }
                            }
                            else
                            {
                                // The sink is an RDC, so the tracker is aligned to its channel row
                                // on that RDC.
                                this.MovePositionTrackerOnRdc(positionTrackerNode, connectedDriveToSourceNode.Location.X - 21, connectedRdcNode, actualPositionConnection.SinkChannelIndex);
                            }
                        }
                        else
                        {
                            positionTrackerNode.Move(
                                new Point(x, y), true);
                            x -= 100;
                        }
                    }
                }
                else
                {
                    positionTrackerNode.Move(
                        new Point(x, y), true);
                    x -= 100;
                }
            }
        }

        private void MovePositionTracker(Node positionTrackerNode, double x, double y)
        {
            positionTrackerNode.Move(new Point(x, y), true);
        }

        /// <summary>
        /// Each RDC takes the first free slot at x 0; RDCs beyond the three slots keep their
        /// current position.
        /// </summary>
        private void MoveRdcs(IEnumerable<Node> nodes)
        {
            var rdcs = GetRdcs(nodes);
            foreach (var rdc in rdcs)
            {
                var freeSlot = this.rdcPositioningSlots.FirstOrDefault(x => x.IsFree);
                if (freeSlot != null)
                {
                    freeSlot.Node = rdc;
                    rdc.Move(new Point(0, freeSlot.Y), true);
                }
            }
        }

        /// <summary>
        /// Every drive or coupling group not recorded in Device.MovedNodes is sent to a
        /// bottom-right free point, which is requested again for each drive.
        /// </summary>
        private void MoveUnmovedDrives(IEnumerable<Node> nodes)
        {
            var nodeList = nodes.ToList();

            var drives = GetUnmovedDrives(nodeList);
            foreach (var drive in drives)
            {
                if (!Device.MovedNodes.Contains(drive))
                {
                    var movablePoint = this.GetFreePoint(FreePositions.BottomRight, 100);
                    drive.Move(movablePoint);
                }
            }
        }
    }
}
