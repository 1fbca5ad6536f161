using System.ComponentModel;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.TreeViews.Nodes.HardwareView;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;



namespace BelneVel.TreeViews.EditCommands
{
	internal class AddRoboTeamCommand : EditBaseCommand
	{
		#region Construction, Destruction


		public AddRoboTeamCommand(ISite site, string originalCommandName)
			: base(site, originalCommandName)
		{
		}


		#endregion


		#region Overrides


		public override CommandStates GetCommandState(object context, params object[] parameters)
		{
			// Anlage Anlage eines RoboTeam nur im Kontext eines RobotsNetwork oder einer Zelle moeglich!
			object o = UIFramework2.GetSingleSelectedObject();
			// Hidden unless the single selected object is a cell or a robots network.
			if (!(o is ICell) && !(o is IRobotsNetwork))
				return CommandStates.Invisible;

			return CommandStates.Enabled;
		}


		protected override void DoExecute(object context, params object[] parameters)
		{
			// Expandiere HardwareRootNode, damit evtl. neuer RobotsNetwork unterhalb sichtbar ist
            if (GetSelectedLandaliaTreeBaseNode() is HardwareRootNode rootNode)
            {
                rootNode.Expand();
            }

			// Ermittle selektiertes RobotsNetwork, falls eines selektiert ist!
			IRobotsNetwork robotsNetwork = UIFramework2.GetSingleSelectedObject() as IRobotsNetwork;

			// Anlage RoboTeam im selektierten RobotsNetwork oder im aktiven RobotsNetwork (falls
			// kein RobotsNetwork selektiert ist) der Zelle.
            BelneVel.AtomsServices.Commands.AddRoboTeamCommand addTeamCommand = new BelneVel.AtomsServices.Commands.AddRoboTeamCommand(ObjectStore)
            {
                Cell = this.AtomsServices.TheCell,
                Network = robotsNetwork
            };

			// With a null Network the service command creates a network and places the team in it;
			// Network then refers to that new network.
			addTeamCommand.Execute();

			// Selektiere im Hardware-View das neue RoboTeam
			UIFramework2.SelectedObject = new SelectionObject(robotsNetwork == null ? addTeamCommand.Network : addTeamCommand.CreatedTeam);

			// Falls dem Command kein RobotsNetwork uebergeben wurde, wird eines angelegt, in 
			// das das RoboTeam implizit mit einsortiert wird. Damit ist das RoboTeam in
			// diesem Fall unterhalb des RobotsNetworks eingebettet und müsste nochmal selektiert 
			// werden, damit LabelEdit im RobotsNetwork gestartet werden kann.
			if (robotsNetwork == null)
			{
				// Ermittle den evtl. selektierten RobotsNetworkNode und gebe diesem den Focus.
                if (GetSelectedLandaliaTreeBaseNode() is RobotsNetworkNode robotsNetworkNode)
                {
                    // Expanding makes the team node visible so selecting it and starting label
                    // edit reach the team rather than the network.
                    robotsNetworkNode.Expand();
                    UIFramework2.SelectedObject = new SelectionObject(addTeamCommand.CreatedTeam);
                }
			}

			// Startet das Bearbeiten im Label des Knotens, welcher den Fokus besitzt!
			StructureViewControl.BeginLabelEdit();
		}


		#endregion
	}
}
