/*
 * Dissolves a robot team: every controller is taken out of the team, the team is removed, and its
 * network is removed too once it has no teams left.
 */
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;

namespace BelneVel.AtomsServices.Commands.Implementation
{
    public class RemoveRoboTeamCommand : CommandBase, IRemoveRoboTeamCommand
    {
        public RemoveRoboTeamCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        public override string CommandName => "BelneVel.RemoveRoboTeamCommand";

        public IRoboTeam RoboTeam { get; set; }

        protected override void DoExecute()
        {
            // Always removes the controller at index 0, so each RemoveControllerFromTeamCommand
            // run must shrink Controllers for the loop to end.
            while (RoboTeam.Controllers.Count > 0)
            {
                var controllerCmd = new RemoveControllerFromTeamCommand(ObjectStore)
                {
                    DeviceController = RoboTeam.Controllers[0]
                };

                controllerCmd.Execute();
            }

            // The network is read while the team still exists, before RoboTeam.Remove.
            IRobotsNetwork network = RoboTeam.Network;

            RoboTeam.Remove();

            if (network.RoboTeams.Count == 0)
            {
                network.Remove();
            }
        }
    }
}
