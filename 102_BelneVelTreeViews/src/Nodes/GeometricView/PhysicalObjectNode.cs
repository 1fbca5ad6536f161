/*
 * Builds the geometric-view tree node for a physical object. Its children are frame references
 * found by walking geometric states, one node per tool TCP, robot base and tool group nodes for
 * robots, and virtual calibration primitive nodes. The TCP and frame lists are taken once in the
 * constructor; the reference and primitive lists are fetched lazily through properties.
 * OnAssignedToTag hooks every one of these lists' ListChanged events to RefreshNode, and
 * OnUnassignedFromTag removes the same handlers. Dropping TCP or frame references on the node
 * reassigns them through UI commands, once per endnode when the object is a kinematic machine.
 */
using Syritia;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.TreeViews;
using BelneVel.WorkVisualCommonUI;
using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;
using BelneVel.WorkVisualCommonUI.UICommands.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace BelneVel.TreeViews.Nodes.GeometricView
{
    class PhysicalObjectNode : LandaliaTreeBaseNode
    {
        /// <summary>
        /// Takes the object's own TCP and frame lists. For a kinematic machine with a default
        /// endnode it also takes that endnode's TCP list. Otherwise geometricNodeTcps stays null,
        /// which ToolsTcp and the event wiring both check.
        /// </summary>
        internal PhysicalObjectNode(IGeometricState geometricState, NodeObject parentNode)
            : base(geometricState.PhysicalObject, parentNode)
        {
            this.geometricState = geometricState;
            geometricTcps = GeometricState.PhysicalObject.ToolsTcp;
            geometricFrames = GeometricState.PhysicalObject.GeometricFrames;

            var kpo = GeometricState.PhysicalObject as IKinematicMachine;
            // Allocated once here; ToolsTcp clears and refills this same instance on every read.
            toolsTcp = new List<IGeometricTcp>();

            if (kpo != null)
            {
                var node = kpo.GetDefaultEndnode();

                if (node != null)
                {
                    geometricNodeTcps = node.ToolsTcp;
                }
            }
        }

        public IDomainObjectList<IVirtualCalibrationPrimitive> CalibrationPrimitives
        {
            // Fetched on first read and cached, so later reads and the event unsubscription use
            // the same list instance.
            get { return calibrationPrimitives ?? (calibrationPrimitives = GeometricState.PhysicalObject.VirtualCalibrationPrimitives); }
        }

        public override string DisplayName
        {
            get
            {
                // Outside the development environment, and for objects that are not kinematic
                // machines, the plain base name is shown.
                if (this.Provider.DevelopmentEnvironment)
                {
                    var km = Object as IKinematicMachine;
                    if (km != null)
                    {
                        var defaultNode = km.GetDefaultEndnode().GetIdentifier();
                        // With endnodes A and B, where B is the default, the loop builds "A,
                        // B[Default], ". TrimEnd then strips the trailing comma and space, giving
                        // "Name (Endnodes: A, B[Default])".
                        var allNodes = from n in km.GetEndNodes() select n.GetIdentifier();
                        var nodes = new StringBuilder();
                        foreach (var name in allNodes)
                        {
                            nodes.Append(name);
                            if (name == defaultNode)
                                nodes.Append("[Default]");
                            nodes.Append(", ");
                        }

                        return string.Format("{0} (Endnodes: {1})", base.DisplayName, nodes.ToString().TrimEnd(' ', ','));
                    }
                }

                return base.DisplayName;
            }
            set
            {
                // The base name is only changed when validation passes; a rejected value leaves
                // the name as it was.
                if (KrlStringValidation.ValidateAndShowMessageBox(this.Object.GetType(), value, 1, 24))
                {
                    base.DisplayName = value;
                    return;
                }
            }
        }

        public IDomainObjectList<IFrameReference> FrameReferences
        {
            get { return frameReferences ?? (frameReferences = GeometricState.FrameReferences); }
        }

        public IDomainObjectList<ITcpReference> TcpReferences
        {
            get { return tcpReferences ?? (tcpReferences = GeometricState.TcpReferences); }
        }

        public IToolBaseManagement ToolBaseManagement
        {
            get
            {
                // A null result is not cached, so the service is requested again on the next read.
                return toolBaseManagement ?? (toolBaseManagement = Provider.GetService<IToolBaseManagement>(false));
            }
        }

        public override string ToolTipText
        {
            get { return string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", Resources.PhysicalObject, base.ToolTipText); }
        }

        /// <summary>
        /// Returns all tcps of the physical object. In case of the
        /// KinematicMachine, additionally the tcp's of the endnode are returned.
        /// </summary>
        public IList<IGeometricTcp> ToolsTcp
        {
            // Lists the object's own TCPs first, then the default endnode's. Callers get the
            // shared list back, so a list returned earlier changes when this getter is read again.
            get
            {
                toolsTcp.Clear();

                foreach (var tcpObj in geometricTcps)
                {
                    toolsTcp.Add(tcpObj);
                }

                if (geometricNodeTcps != null)
                {
                    foreach (var tcpNode in geometricNodeTcps)
                    {
                        toolsTcp.Add(tcpNode);
                    }
                }

                return toolsTcp;
            }
        }

        /// <summary>
        /// Returns a List of all geometricFrames of the underlying physical object.
        /// </summary>
        public IList<IGeometricFrame> GeometricFrames
        {
            // Unlike ToolsTcp, each read returns a new copy.
            get
            {
                var geometricFramesList = new List<IGeometricFrame>();

                foreach (var frame in geometricFrames)
                {
                    geometricFramesList.Add(frame);
                }

                return geometricFramesList;
            }
        }

        internal IGeometricState GeometricState
        {
            get { return geometricState; }
        }

        /// <summary>
        /// Decides whether a dropped TCP or frame reference may be linked here. TCP references are
        /// checked first; frame references are only looked at when there is no TCP reference.
        /// </summary>
        public override bool CanLink(IDataObject dataObject, int index)
        {
            var po = Object as IPhysicalObject;
            if (po == null)
            {
                return false;
            }

            var tcpClipboardData = Provider.GetClipboardData<ITcpReference>(dataObject).ToList();
            var tcpReference = tcpClipboardData.SingleOrDefault();

            if (tcpReference != null)
            {
                // Without a holding machine for this object, a TCP reference cannot be linked at
                // all.
                var holdingMachine = ToolBaseManagement.GetHoldingMachine(po);
                if (holdingMachine == null)
                {
                    return false;
                }

                // only changeable if a tcp of another machine is moved on a new machine
                var machine = ToolBaseManagement.GetOwner(tcpReference) as IKinematicMachine;
                // A TCP whose owner is not a kinematic machine may always be linked.
                if (machine == null)
                {
                    return true;
                }
                // Otherwise the holding machine and the TCP's owner machine must share the same
                // controller.
                return (holdingMachine.Controller == machine.Controller);
            }

            var frameClipboardData = Provider.GetClipboardData<IFrameReference>(dataObject).ToList();
            // Only the first frame reference is checked: true if its owner is a different object.
            // An empty list yields false through FirstOrDefault's default.
            return frameClipboardData.Select(frameReference => po != ToolBaseManagement.GetOwner(frameReference)).FirstOrDefault();
        }

        /// <summary>
        /// TCP and frame references in the same data object are both applied, TCPs first.
        /// </summary>
        public override void Link(IDataObject dataObject, int index)
        {
            var po = Object as IPhysicalObject;
            if (po == null)
            {
                return;
            }

            var tcpClipboardData = Provider.GetClipboardData<ITcpReference>(dataObject).ToList();

            if (tcpClipboardData.Any())
            {
                // The command is looked up once per drop and reused for every reference.
                var changeReferencedTcpCommand = Provider.GetService<IUICommandProvider>(false).GetCommand<IChangeReferencedTcpCommand>();
                foreach (var tcp in tcpClipboardData)
                {
                    var machine = po as IKinematicMachine;
                    if (machine != null)
                    {
                        // For a kinematic machine the same reference is assigned to each endnode
                        // in turn, not to the machine itself.
                        foreach (var node in machine.GetEndNodes())
                        {
                            changeReferencedTcpCommand.Execute(tcp, node);
                        }
                    }
                    else
                    {
                        changeReferencedTcpCommand.Execute(tcp, po);
                    }
                }
            }

            var frameClipboardData = Provider.GetClipboardData<IFrameReference>(dataObject).ToList();

            if(frameClipboardData.Any())
            {
                var changeReferencedGeometricFrameCommand = Provider.GetService<IUICommandProvider>(false).GetCommand<IChangeReferencedGeometricFrameCommand>();
                foreach (var f in frameClipboardData)
                {
                    var machine = po as IKinematicMachine;
                    if (machine != null)
                    {
                        foreach (var node in machine.GetEndNodes())
                        {
                            changeReferencedGeometricFrameCommand.Execute(f, node);
                        }
                    }
                    else
                    {
                        changeReferencedGeometricFrameCommand.Execute(f, po);
                    }
                }
            }
        }

        /// <summary>
        /// Reading the properties here triggers their lazy fetch. The set of lists subscribed must
        /// match OnUnassignedFromTag exactly, or handlers stay attached.
        /// </summary>
        protected override void OnAssignedToTag()
        {
            base.OnAssignedToTag();
            FrameReferences.ListChanged += OnChildListChanged;
            TcpReferences.ListChanged += OnChildListChanged;
            CalibrationPrimitives.ListChanged += OnChildListChanged;
            geometricTcps.ListChanged += OnChildListChanged;
            if (geometricNodeTcps != null)
            {
                geometricNodeTcps.ListChanged += OnChildListChanged;
            }
        }

        protected override void OnUnassignedFromTag()
        {
            base.OnUnassignedFromTag();
            FrameReferences.ListChanged -= OnChildListChanged;
            TcpReferences.ListChanged -= OnChildListChanged;
            CalibrationPrimitives.ListChanged -= OnChildListChanged;
            geometricTcps.ListChanged -= OnChildListChanged;
            if (geometricNodeTcps != null)
            {
                geometricNodeTcps.ListChanged -= OnChildListChanged;
            }
        }

        /// <summary>
        /// Rebuilds the children in a fixed order: frame references, then TCPs, then the robot
        /// group nodes, then calibration primitives.
        /// </summary>
        protected override void UpdateInnerList()
        {
            InnerList.Clear();

            GetKinematicMachineNodeChildren(GeometricState);

            // physical object child nodes
            foreach (var tcp in ToolsTcp)
            {
                 InnerList.Add(new TcpNode(tcp, this, ToolBaseManagement));
            }

            var ko = Object as IKinematicMachine;
            // Base and tool group nodes are added only for machines flagged as robots.
            if (ko != null && ko.IsRobot)
            {
                InnerList.Add(new RobotBasesNode(ko, this, ToolBaseManagement));
                InnerList.Add(new RobotToolsNode(ko, this, ToolBaseManagement));
            }

            // Reads the primitives straight from the physical object, not through the cached
            // CalibrationPrimitives property.
            foreach (var primitive in GeometricState.PhysicalObject.VirtualCalibrationPrimitives)
            {
                this.AddCalibrationPrimitiveNode(primitive);
            }
        }

        private void AddCalibrationPrimitiveNode(IDomainObject calibrationPrimitive)
        {
            this.InnerList.Add(new VirtualCalibrationPrimitiveNode(calibrationPrimitive, this));
        }

        /// <summary>
        /// References not visible to the user get no node.
        /// </summary>
        private void AddFrameReferenceNode(IFrameReference frameReference)
        {
            if (frameReference.IsVisibleToUser())
            {
                this.InnerList.Add(new FrameReferenceNode(frameReference, this, ToolBaseManagement));
            }
        }

        /// <summary>
        /// Adds the frame references of the given state that belong to this node's object. A frame
        /// on a kinematic node counts as belonging to that node's machine. Customer states whose
        /// object is a kinematic node are walked recursively, so references reached through
        /// endnodes also appear under this node.
        /// </summary>
        private void GetKinematicMachineNodeChildren(IGeometricState currentGeometricState)
        {
            foreach (var reference in currentGeometricState.FrameReferences)
            {
                var phyObj = reference.GeometricFrame?.PhysicalObject;
                if (phyObj == null)
                    continue;

                var node = phyObj as IKinematicNode;

                if (node != null)
                {
                    phyObj = node.KinematicMachine;
                }
                if (phyObj == Object)
                {
                    var frameObjects = reference.GetCustomers(typeof(IGeometricState));
                    // A reference with no geometric-state customers is added directly.
                    if (frameObjects.Count == 0)
                    {
                        this.AddFrameReferenceNode(reference);
                        continue;
                    }

                    // Ensures a reference is added at most once, however many non-kinematic
                    // customers differ from its own object.
                    var addNode = false;
                    foreach (var frameObject in frameObjects)
                    {
                        var gs = frameObject as IGeometricState;
                        if (gs == null)
                        {
                            BelneVel.CoreUtil.Logging.DebugLogger.WriteInfo("Debug", frameObject.Name + " was not an IGeometricState", 1);
                            continue;
                        }

                        if (gs.PhysicalObject is IKinematicNode)
                        {
                            this.GetKinematicMachineNodeChildren(gs);
                        }
                        else
                        {
                            // A customer on the same physical object as the reference does not
                            // cause it to be added.
                            if (gs.PhysicalObject != reference.PhysicalObject)
                            {
                                if (addNode)
                                    continue;
                                this.AddFrameReferenceNode(reference);
                                addNode = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Child node for a virtual calibration primitive; it only supplies a fixed image.
        /// </summary>
        private class VirtualCalibrationPrimitiveNode : LandaliaTreeBaseNode
        {
            public VirtualCalibrationPrimitiveNode(IDomainObject domainObject, NodeObject parentNode)
                : base(domainObject, parentNode)
            {
            }

            public override object Image { get { return Resources.TreeVirtualCalibrationPoint; } }
        }

        /// <summary>
        /// Any change in a watched list rebuilds this node's children.
        /// </summary>
        void OnChildListChanged(object sender, ListChangedEventArgs e)
        {
            RefreshNode();
        }

        IDomainObjectList<IVirtualCalibrationPrimitive> calibrationPrimitives;

        readonly IDomainObjectList<IGeometricTcp> geometricTcps;
        readonly IDomainObjectList<IGeometricFrame> geometricFrames;
        /// <summary>
        /// Null unless the object is a kinematic machine with a default endnode.
        /// </summary>
        readonly IDomainObjectList<IGeometricTcp> geometricNodeTcps;
        private readonly IGeometricState geometricState;
        readonly IList<IGeometricTcp> toolsTcp;

        IDomainObjectList<IFrameReference> frameReferences;
        IDomainObjectList<ITcpReference> tcpReferences;

        IToolBaseManagement toolBaseManagement;
    }
}
