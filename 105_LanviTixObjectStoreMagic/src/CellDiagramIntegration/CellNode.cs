/*
 * Represents a cell as a diagram node that offers commands to add a robot network or a robot team
 * through the injected team manager, and that acts as a drop target. Dropping controllers, or
 * device nodes over kinematic machines, onto it detaches their simulation components from any
 * robot team or robot network. CanDrop screens the whole batch before Drop acts on it.
 */
using System.Collections.Generic;
using System.Linq;
using LanviTix.CellDiagram.Implementation;
using LanviTix.CellDiagram.Implementation.DragDrop;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.ObjectStoreMagic.Properties;
using LanviTix.ProgrammingCore.RoboTeam;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using KinematicRelationExtensions = LanviTix.ProgrammingCore.Conversion.KinematicRelationExtensions;



namespace LanviTix.ObjectStoreMagic.CellDiagramIntegration
{
    public class CellNode : NodeBase, ICellNode,IDropTarget
    {
        private readonly IRoboTeamManager roboTeamManager;

        public CellNode(ICell theCell, IRoboTeamManager roboTeamManager)
        {
            this.roboTeamManager = roboTeamManager;
            TheCell = theCell;
        }

      

        /// <summary>
        /// The cell's own commands are listed ahead of the inherited ones.
        /// </summary>
        public override IEnumerable<IContextMenuCommand> Actions => CreateContextMenu().Concat(base.Actions);

     
        public override string SvgIconName => "CellDiagram/cell.svg";

        public override string Name => TheCell?.DisplayName;

        public override uint Order => 1000;

        public override object OriginalObject => TheCell;

        public override bool IsVisibleInCategoryView => false;


        public ICell TheCell { get; }

        public override bool Equals(object obj)
        {
            if (!(obj is CellNode node))
                return false;

            return node.TheCell.Equals(TheCell);
        }

        public override int GetHashCode()
        {
            return OriginalObject.GetHashCode();
        }

        /// <summary>
        /// Creates a fresh robot network and then a team inside it; does nothing when no team
        /// manager was supplied.
        /// </summary>
        private void AddRoboTeamToCell()
        {
            roboTeamManager?.AddRobotNetwork().CreateNewRoboTeam();
        }

        private void AddRobotNetworkToCell()
        {
            roboTeamManager?.AddRobotNetwork();
        }

        /// <summary>
        /// Both commands report themselves available only when a team manager exists, which matches
        /// the null-conditional calls in their actions.
        /// </summary>
        private IEnumerable<IContextMenuCommand> CreateContextMenu()
        {
            yield return new ContextMenuCommand(AddRobotNetworkToCell, "AddRobotNetworkToCellCommand" ,
                Resources.AddRobotNetwork, "Gallery\\Custom\\RoboTeam.svg", false, () => roboTeamManager != null);
            yield return new ContextMenuCommand(AddRoboTeamToCell, "AddRobotTeamToCellCommand" ,
                Resources.AddRobotTeam, "Gallery\\Custom\\RobotNetwork.svg", true, () => roboTeamManager != null);
        }


        /// <summary>
        /// All-or-nothing check: a single item with an unknown action, or whose node is neither a
        /// controller nor a device node over a kinematic machine, rejects the whole drop. An empty
        /// item list passes.
        /// </summary>
        public bool CanDrop(DragDropInfo dragDropInfo)
        {
            if (dragDropInfo == null || dragDropInfo.DropItems == null)
                return false;

           foreach (DropItem dropItem in dragDropInfo.DropItems)
			{
				if (dropItem.DropAction == DropAction.Unknown)
				{
					return false;
				}

				INode node = dropItem.Node;
				if (!(node is IControllerNode) && !(node is IActiveDeviceNode activeDeviceNode && activeDeviceNode.ActiveDevice is IKinematicMachine))
				{
					return false;
				}
			}			
			
			return true;
		}

		/// <summary>
		/// Expects non-null drop info and items, which CanDrop verifies; each item is handled on
		/// its own.
		/// </summary>
		public void Drop(DragDropInfo dragDropInfo)
		{
			foreach (DropItem dropItem in dragDropInfo.DropItems)
			{
				if (dropItem.Node is IControllerNode controllerNode)
				{
					// A controller stands for every kinematic machine it drives, so each machine's
					// component is detached in turn.
					controllerNode.DeviceController.GetKinematicMachines()
					 	.Select(x => Utils.GetSimComponent(x)).ForEach(RemoveFromNetworks);
				}
				
				if (dropItem.Node is IActiveDeviceNode activeDeviceNode && activeDeviceNode.ActiveDevice is IKinematicMachine)
				{
					// The cast chain yields null for a node not derived from NodeBase, which
					// RemoveFromNetworks tolerates.
					RemoveFromNetworks((activeDeviceNode as NodeBase)?.VisualObject as ISimComponent);
				}
			}
		}

        /// <summary>
        /// A null component skips both checks. The team is checked first and then the network, with
        /// a disconnect after each check that still finds a link.
        /// </summary>
        private static void RemoveFromNetworks(ISimComponent simComponent)
        {
            if (simComponent?.GetRoboTeam() != null)
            {
                simComponent.DisconnectNetwork();
            }

            if (simComponent?.GetRobotNetwork() != null)
            {
                simComponent.DisconnectNetwork();
            }
        }
    }
}
