using System.ComponentModel;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.TreeViews.Nodes.HardwareView;
using BelneVel.Atoms.KinematicMachine;



namespace BelneVel.TreeViews.EditCommands
{
	internal class AddRobotsNetworkCommand : EditBaseCommand
	{
		#region Construction, Destruction


		public AddRobotsNetworkCommand(ISite site, string originalCommandName)
			: base(site, originalCommandName)
		{
		}


		#endregion


		#region Overrides


		/// <summary>
		/// Shown only when exactly one object is selected and it is a cell; otherwise the command
		/// is hidden, not just disabled.
		/// </summary>
		public override CommandStates GetCommandState(object context, params object[] parameters)
		{
			// no robots network if selected object is not a cell (single selection)!
			if (!(UIFramework2.GetSingleSelectedObject() is ICell))
			{
				return CommandStates.Invisible;
			}

			return CommandStates.Enabled;
		}


		protected override void DoExecute(object context, params object[] parameters)
		{
			// expand HardwareRootNode
			(GetSelectedLandaliaTreeBaseNode() as HardwareRootNode)?.Expand();

			// get current cell (is used as parent for RobotsNetwork)
			var cell = UIFramework2.GetSingleSelectedObject() as ICell;

			// create robots network and expand parent node
			var addRobotsNetworkCommand = new BelneVel.AtomsServices.Commands.AddRobotsNetworkCommand(ObjectStore) { Cell = cell };
			// CreatedNetwork is read after Execute, so selection must follow execution.
			addRobotsNetworkCommand.Execute();

			// select new robots network
			UIFramework2.SelectedObject = new SelectionObject(addRobotsNetworkCommand.CreatedNetwork);
			// Label edit starts on the node that now holds the selection, letting the user name
			// the new network at once.
			StructureViewControl.BeginLabelEdit();
		}


		#endregion
	}
}
