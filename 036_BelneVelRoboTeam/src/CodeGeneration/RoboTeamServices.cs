/*
 * Answers questions about a cell's robot networks and teams and about the safety relations of
 * device controllers, resolving a controller's network directly or through its team.
 * GetControllerIndexInNetwork builds on GetNetwork and GetControllersInNetwork, so a controller
 * without a network gets baseIndex.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.RoboTeam.Interfaces;

namespace BelneVel.RoboTeam.CodeGeneration
{
    /// <summary>
    /// Answers the questions about robots networks and RoboTeams of one cell.
    /// </summary>
    public class RoboTeamServices : IRoboTeamServices
    {
        private readonly ICell cell;

        public RoboTeamServices(ICell cell)
        {
            this.cell = cell;
        }

        public int GetControllerIndexInNetwork(IDeviceController controller, int baseIndex = 0)
        {
            var controllers = GetControllersInNetwork(GetNetwork(controller)).Distinct().ToList();
            var index = controllers.IndexOf(controller);
            // Example with network [A, B, C] and base 1: B gives 2, and a controller D not in the
            // list gives 1 + 3 = 4.
            return baseIndex + (index < 0 ? controllers.Count : index);
        }

        public IEnumerable<IDeviceController> GetControllersInNetwork(IRobotsNetwork network)
        {
            // A null network yields an empty sequence rather than an exception.
            return network == null ? new IDeviceController[0] : network.GetAllControllers().Distinct();
        }

        public IEnumerable<IDeviceController> GetControllersInTeam(IRoboTeam team)
        {
            return team == null ? new IDeviceController[0] : team.Controllers.ToList();
        }

        public IRobotsNetwork GetNetwork(IDeviceController controller)
        {
            if (controller.Network != null)
            {
                return controller.Network;
            }

            // The controller's own network wins over its team's; with neither, the result is null.
            return controller.Team != null ? controller.Team.Network : null;
        }

        public IEnumerable<IRobotsNetwork> GetNetworks()
        {
            return cell.RobotNetworks.ToList();
        }

        public IRoboTeam GetRoboTeam(IDeviceController controller)
        {
            if (controller.Team == null)
            {
                // A controller without a team causes a KeyNotFoundException carrying its display
                // name.
                throw new KeyNotFoundException(controller.DisplayName);
            }

            return controller.Team;
        }

        public bool IsSafetyMaster(IDeviceController controller)
        {
            // A master is any controller with at least one slave; a null slave list counts as no
            // slaves.
            return controller.SafetySlaves != null && controller.SafetySlaves.Count > 0;
        }

        public bool IsSafetySlave(IDeviceController controller)
        {
            return controller.SafetyMaster != null;
        }
    }
}
