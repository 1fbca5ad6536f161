/*
 * Removes a robots network. It empties each team of its controllers, removes that team, and
 * removes the network last.
 */
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands.Implementation;

namespace BelneVel.AtomsServices.Commands
{
	public class RemoveRobotsNetworkCommand : CommandBase, IRemoveRobotsNetworkCommand
	{
		public RemoveRobotsNetworkCommand(IObjectStore objectStore)
			: base(objectStore)
		{
		}

		public override string CommandName
		{
			get
			{
				return "BelneVel.RemoveRobotsNetworkCommand";
			}
		}

		public IRobotsNetwork RobotsNetwork { get; set; }

		protected override void DoExecute()
		{
			// RobotsNetwork must be set before the command runs, since DoExecute reads it without
			// a null check.
			foreach (var team in RobotsNetwork.RoboTeams)
			{
				RemoveControllersFromTeam(team);

				team.Remove();
			}

			RobotsNetwork.Remove();
		}

		private void RemoveControllersFromTeam(IRoboTeam roboTeamToEmpty)
		{
			// The loop always takes Controllers[0], so it ends only if each
			// RemoveControllerFromTeamCommand run shrinks the team's controller list.
			while (roboTeamToEmpty.Controllers.Count > 0)
			{
				var command = new RemoveControllerFromTeamCommand(ObjectStore)
				{
					DeviceController = roboTeamToEmpty.Controllers[0]
				};

				command.Execute();
			}
		}
	}
}
