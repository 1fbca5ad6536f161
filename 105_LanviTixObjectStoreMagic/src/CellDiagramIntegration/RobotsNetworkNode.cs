/*
 * Represents a robot network as a cell diagram node. The node subscribes to the network's Changed
 * event when built and unsubscribes on deletion and disposal. On first VisualObject access it
 * caches the network's simulation component and watches that component's Name and Category
 * properties until disposed. Drag and drop accepts controller nodes and kinematic machine device
 * nodes and connects their simulation components to the network. The context menu adds a command
 * that creates a new robot team. Equality and hashing go by the wrapped network, so two nodes for
 * one network count as the same.
 */
namespace LanviTix.ObjectStoreMagic.CellDiagramIntegration
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.AtomsServices.ExtensionMethods;

    using Landalia.Logging;
    using LanviTix.CellDiagram.Implementation;
    using LanviTix.CellDiagram.Implementation.DragDrop;
    using LanviTix.CellDiagram.Interfaces;
    using LanviTix.CellDiagram.Interfaces.Nodes;
    using LanviTix.ObjectStoreMagic.Properties;
    using LanviTix.ProgrammingCore.RoboTeam;

    using TelveVo.Create3D;

    /// <summary>
    /// Represents a robot network object in the cell diagram.
    /// </summary>
    public partial class RobotsNetworkNode : NodeBase, IRobotsNetworkNode
    {
        private ISimComponent simComponent;

        /// <summary>
        /// Initializes a new instance of the <see cref="RobotsNetworkNode"/> class.
        /// </summary>
        /// <param name="originalObject">The original object.</param>
        public RobotsNetworkNode(IRobotNetwork originalObject)
        {
            this.RobotNetwork = originalObject;
            this.RegisterRoboTeamEvents(true);
        }

        /// <inheritdoc />
        public bool CanDrop(DragDropInfo dragDropInfo)
        {
            // A missing info or item list rejects the drop; an empty item list is accepted, since
            // the loop below never runs.
            if (dragDropInfo == null || dragDropInfo.DropItems == null)
            {
                return false;
            }

            foreach (var dropItem in dragDropInfo.DropItems)
            {
                var dragNode = dropItem.Node;
                // One move action anywhere in the set rejects the whole drop.
                if (dropItem.DropAction == DropAction.Move)
                {
                    return false;
                }

                // Each item must be a controller node or a device node whose device is a kinematic
                // machine; any other node rejects all items.
                switch (dragNode)
                {
                    case IControllerNode _:
                        break;

                    case IActiveDeviceNode activeDeviceNode when activeDeviceNode.ActiveDevice is IKinematicMachine:
                        break;

                    default:
                        return false;
                }
            }

            return true;
        }

        /// <inheritdoc />
        public void Drop(DragDropInfo dragDropInfo)
        {
            // Unlike CanDrop, this makes no null check, so the info and its item list must be set.
            foreach (var dropItem in dragDropInfo.DropItems)
            {
                if (dropItem.Node is IControllerNode iControllerNode)
                {
                    // A controller contributes all its kinematic machines; machines without a
                    // simulation component are skipped.
                    var kinematicMachines = iControllerNode.DeviceController.GetKinematicMachines();
                    foreach (var simComp in kinematicMachines.Select(x => Utils.GetSimComponent(x)))
                    {
                        switch (simComp)
                        {
                            case null:
                                continue;
                            default:
                                simComp.ConnectRobotNetwork(this.RobotNetwork);
                                break;
                        }
                    }
                }

                if (dropItem.Node is IActiveDeviceNode activeDeviceNode && activeDeviceNode.ActiveDevice is IKinematicMachine)
                {
                    // A device node connects only when its visual object is a simulation
                    // component.
                    if (activeDeviceNode.VisualObject is ISimComponent simComponent)
                    {
                        simComponent.ConnectRobotNetwork(this.RobotNetwork);
                    }
                }
            }
        }

        /// <inheritdoc />
        public override string Category => Resources.RobotNetworkCategory;

        /// <inheritdoc />
        public override IVisualObject VisualObject
        {
            get
            {
                // Cached on first access; if the network has no component yet, the next access
                // tries again.
                if (this.simComponent == null)
                {
                    this.simComponent = this.RobotNetwork.Component;
                    if (this.simComponent != null)
                    {
                        // Subscribed once, together with the caching, so Dispose can detach
                        // exactly these two handlers.
                        this.simComponent.GetProperty("Name").PropertyChanged += this.SimComponent_OnPropertyContainerChanged;
                        this.simComponent.GetProperty("Category").PropertyChanged += this.SimComponent_OnPropertyContainerChanged;
                    }
                }

                return this.simComponent;
            }
        }

        /// <inheritdoc />
        public override void OnDeleting()
        {
            // Detached first, so this node stops handling network changes while its teams are
            // removed.
            this.RegisterRoboTeamEvents(false);
            foreach (var team in this.RobotNetwork.GetRoboTeams())
            {
                team.Remove();
            }

            base.OnDeleting();
        }

        /// <inheritdoc />
        public override bool IsVisibilityIconVisible => true;

        /// <inheritdoc />
        public override bool IsLockPadIconVisible => true;

        /// <inheritdoc />
        public override bool IsRemoveIconVisible => true;

        /// <inheritdoc />
        public override Bitmap PreviewBitmap => (this.VisualObject as ISimComponent)?.ComponentMetadata.PreviewBitmap;

        /// <inheritdoc />
        public override string Name
        {
            get
            {
                if (this.VisualObject != null && this.VisualObject.IsValid)
                {
                    // A valid visual object's name takes priority over the network's own name.
                    return this.VisualObject.Name;
                }

                // OriginalObject always returns RobotNetwork, so this check reaches the network's
                // component directly; a network with no component yet still returns its name.
                if (this.OriginalObject is IRobotNetwork originalObject && (originalObject.Component == null || originalObject.Component.IsValid))
                {
                    return originalObject.Name;
                }

                return string.Empty;
            }
        }

        /// <inheritdoc />
        public override uint Order => 2000;

        /// <inheritdoc />
        public override object OriginalObject => this.RobotNetwork;

        /// <inheritdoc />
        public override IList<ITag> Tags => new List<ITag> { Tag.PredefinedControllerTag };

        /// <inheritdoc />
        public IRobotNetwork RobotNetwork { get; }

        /// <inheritdoc />
        public override IEnumerable<IContextMenuCommand> Actions => this.CreateContextMenu().Concat(base.Actions);

        /// <inheritdoc />
        public override string SvgIconName => string.Format("Gallery\\Custom\\RobotNetwork.svg");

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Matches any robots network node, not only this class, that wraps an equal network.
            return obj is IRobotsNetworkNode robotsNetworkNode && robotsNetworkNode.RobotNetwork.Equals(this.RobotNetwork);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Consistent with Equals, which also compares only the network.
            return this.RobotNetwork.GetHashCode();
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return this.Name;
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Repeats the detach from OnDeleting; removing a handler that is no longer attached
            // has no effect.
            this.RegisterRoboTeamEvents(false);
            // The component handlers exist only if VisualObject was read and found a component.
            if (this.simComponent != null)
            {
                this.simComponent.GetProperty("Name").PropertyChanged -= this.SimComponent_OnPropertyContainerChanged;
                this.simComponent.GetProperty("Category").PropertyChanged -= this.SimComponent_OnPropertyContainerChanged;
            }

            base.Dispose(disposing);
        }

        private IEnumerable<IContextMenuCommand> CreateContextMenu()
        {
            // The single menu entry creates a new robot team in the network.
            yield return new ContextMenuCommand(() => { this.RobotNetwork.CreateNewRoboTeam(); }, "AddRobotTeamToNetworkCommand", Resources.AddRobotTeam, $"Gallery\\Custom\\RoboTeam.svg", true);
        }

        /// <summary>
        /// True attaches the network Changed handler and false detaches it; calling with true twice
        /// would attach it twice.
        /// </summary>
        private void RegisterRoboTeamEvents(bool register)
        {
            if (register)
            {
                this.RobotNetwork.Changed += this.OnRobotNetwork_OnChanged;
            }
            else
            {
                this.RobotNetwork.Changed -= this.OnRobotNetwork_OnChanged;
            }
        }
    }
}
