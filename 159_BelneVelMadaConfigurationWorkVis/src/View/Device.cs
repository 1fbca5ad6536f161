using System;
using System.Collections.Generic;
using Northwoods.GoXam;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.Algorithms.Topology;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel;
using System.Linq;
using System.Windows;

namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    using Atoms = Syritia.ObjectStore.DomainObjects;

    /// <summary>
    /// A device.
    /// </summary>
    public class Device
    {
        /// <summary>
        /// Horizontal distance of two drives.
        /// </summary>
        public const int HorizontalDriveDistance = 100;
        /// <summary>
        /// Horizontal offset of drive nodes.
        /// </summary>
        public const int HorizontalDriveOffset = 61;
        /// <summary>
        /// Horizontal distance of two resolvers.
        /// </summary>
        public const int HorizontalResolverDistance = 100;
        /// <summary>
        /// Vertical distance between a drive and its opposing component (if it has one)
        /// </summary>
        public const int VerticalDistanceBetweenDriveAndOpposit = 176;
        /// <summary>
        /// The nodes.
        /// </summary>
        protected readonly IEnumerable<Node> nodes;

        static Device()
        {
            // One list is shared by all devices. Move appends to it and nothing in this class
            // clears it, so callers must reset it between layouts.
            MovedNodes = new List<Node>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Device"/> class.
        /// </summary>
        /// <param name="nodes">The nodes.</param>
        /// <param name="component">The component.</param>
        /// <param name="node">The node.</param>
        /// <param name="etherCatTopologyNode">The EtherCat topology node.</param>
        public Device(IEnumerable<Node> nodes, IControllerComponent component, Northwoods.GoXam.Node node, IEtherCatTopologyNode etherCatTopologyNode)
        {
            this.nodes = nodes;
            Component = component;
            Node = node;
            this.EtherCatTopologyNode = etherCatTopologyNode;
        }

        /// <summary>
        /// Gets the nodes which were moved.
        /// </summary>
        public static IList<Node> MovedNodes { get; set; }
        /// <summary>
        /// Gets the slot list.
        /// </summary>
        public static List<Slot> Slots { get; set; }

        /// <summary>
        /// Gets or sets the domain object.
        /// </summary>
        public IControllerComponent Component { get; set; }
        /// <summary>
        /// Gets or sets the EtherCat related node.
        /// </summary>
        public IEtherCatTopologyNode EtherCatTopologyNode { get; set; }
        /// <summary>
        /// Gets or sets the related node.
        /// </summary>
        public Node Node { get; set; }
        /// <summary>
        /// Gets a value indicating whether this instance was moved.
        /// </summary>
        public bool WasMoved { get; private set; }

        /// <summary>
        /// Removes all slots.
        /// </summary>
        public static void ClearSlots()
        {
            // A new list is assigned, so references taken earlier keep their old entries. Until
            // this runs, Slots is null.
            Slots = new List<Slot>();
        }

        /// <summary>
        /// Moves the specified point.
        /// </summary>
        /// <param name="point">The point.</param>
        public void Move(Point point)
        {
            // A device without a node is left in place and WasMoved stays false.
            if (Node != null)
            {
                Node.Move(point, true);
                WasMoved = true;
                // The same node is added again each time it is moved, so the list can hold
                // duplicates.
                MovedNodes.Add(Node);
            }
        }

        /// <summary>
        /// Finds the node.
        /// </summary>
        /// <param name="controllerComponent">The controller component.</param>
        /// <returns>The related node.</returns>
        protected Northwoods.GoXam.Node FindNode(IControllerComponent controllerComponent)
        {
            // Only nodes whose data is a ControllerComponentNodeViewModel are compared. The first
            // match is returned, or null when none matches.
            return nodes
                .Select(node => new
                {
                    Node = node,
                    ControllerComponent = (node.Data as ControllerComponentNodeViewModel)
                })
                .Where(x=>x.ControllerComponent != null)
                .Where(x => x.ControllerComponent.Component.Equals(controllerComponent))
                .Select(x => x.Node)
                .FirstOrDefault();
        }

        /// <summary>
        /// Gets the specified component.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>The component.</returns>
        protected IControllerComponent GetComponent(Northwoods.GoXam.Node node)
        {
            // Data of any other type gives null. The node itself must not be null.
            ControllerComponentNodeViewModel controllerComponentNodeViewModel = (node.Data as ControllerComponentNodeViewModel);

            if (controllerComponentNodeViewModel != null)
            {
                return controllerComponentNodeViewModel.Component;
            }

            return null;
        }

        /// <summary>
        /// Gets the specified components.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>The components.</returns>
        protected IControllerComponent GetComponent(IEtherCatTopologyNode node)
        {
            // A missing device, a missing description, or a parent that is not a controller
            // component all yield null.
            if (node.Device == null || node.Device.FieldBusDescription == null)
            {
                return null;
            }

            return node.Device.FieldBusDescription.Parent as IControllerComponent;
        }

        /// <summary>
        /// Gets the coupling group.
        /// </summary>
        /// <param name="domainObject">The domain object.</param>
        /// <returns>The coupling group.</returns>
        protected DriveOrGroup GetCouplingGroup(Atoms.IDomainObject domainObject)
        {
            // Kinematic nodes match only group nodes with CouplingDriveIndex 0, while drives below
            // match any group node containing them. The first node in enumeration order wins, and
            // null is returned when nothing matches.
            var kinematicNode = domainObject as IKinematicNode;
            if (kinematicNode != null)
            {
                foreach (var node in nodes)
                {
                    CouplingGroupNodeViewModel couplingGroupNodeViewModel = (node.Data as CouplingGroupNodeViewModel);
                    if (couplingGroupNodeViewModel != null && couplingGroupNodeViewModel.CouplingGroupData.CouplingDriveIndex == 0)
                    {
                        if (couplingGroupNodeViewModel.GroupNodes.Any(n => n.Node.Equals(kinematicNode)))
                        {
                            // A new wrapper is created on every call, so WasMoved is tracked per
                            // wrapper and not per node.
                            return new DriveOrGroup(this.nodes, node);
                        }
                    }
                }
            }

            var kinematicDrive = domainObject as IDrive;
            if (kinematicDrive != null)
            {
                foreach (var node in nodes)
                {
                    CouplingGroupNodeViewModel couplingGroupNodeViewModel = (node.Data as CouplingGroupNodeViewModel);
                    if (couplingGroupNodeViewModel != null)
                    {
                        if (couplingGroupNodeViewModel.GroupNodes.Any(n => n.Drive.Equals(kinematicDrive)))
                        {
                            return new DriveOrGroup(this.nodes, node);
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the drive or group.
        /// </summary>
        /// <param name="domainObject">The domain object.</param>
        /// <returns>The drive or group.</returns>
        protected DriveOrGroup GetDrive(Atoms.IDomainObject domainObject)
        {
            // Only drive objects are looked up; anything else yields null. Matching is by
            // DomainObject equality.
            var iDrive = domainObject as IDrive;
            if (iDrive != null)
            {
                foreach (var node in nodes)
                {
                    var driveNodeViewModel = (node.Data as DriveNodeViewModel);
                    if (driveNodeViewModel != null && driveNodeViewModel.DomainObject.Equals(iDrive))
                    {
                        return new DriveOrGroup(this.nodes, node);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Determines whether this instance is kpp.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <returns>A value indicating whether this instance is kpp. </returns>
        protected bool IsKpp(Northwoods.GoXam.Node device)
        {
            ControllerComponentNodeViewModel viewModel = device.Data as ControllerComponentNodeViewModel;
            if (viewModel == null || viewModel.Component == null)
                return false;
            
            // String.Contains is ordinal and case-sensitive, so any type containing the exact
            // letters "KPP" counts.
            if (viewModel.Component.ComponentType.Contains("KPP"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determines whether this instance is kSP.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>A value indicating whether this instance is ksp. </returns>
        protected bool IsKsp(Northwoods.GoXam.Node node)
        {
            ControllerComponentNodeViewModel viewModel = node.Data as ControllerComponentNodeViewModel;
            if (viewModel == null || viewModel.Component == null)
                return false;
            return this.IsKsp(viewModel.Component);
        }
        /// <summary>
        /// Check whether a specified component is a KSP.
        /// </summary>
        /// <param name="component">The specified component</param>
        /// <returns>A value indicating whether this instance is ksp. </returns>
        protected bool IsKsp(IControllerComponent component)
        {
            // Unlike the node overload, this one does no null checks, so component and its
            // ComponentType must be non-null.
            if (component.ComponentType.Contains("KSP"))
            {
                return true;
            }
            return false;
        }
    }
}
