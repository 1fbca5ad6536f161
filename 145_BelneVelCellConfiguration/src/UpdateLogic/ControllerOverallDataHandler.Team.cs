using BelneVel.Atoms.Device;

namespace BelneVel.CellConfiguration.UpdateLogic
{
    public partial class ControllerOverallDataHandler
    {
        /// <summary>
        /// Puts the controller back into the robots network it belonged to.
        /// </summary>
        private static void UpdateRobotsNetwork(IRobotsNetwork network, IRoboTeam team, IDeviceController controller)
        {
            if (network == null || network.Controllers.Contains(controller))
            {
                return;
            }

            network.Controllers.Add(controller);
        }

        /// <summary>
        /// Puts the controller back into its team at its former position; at the end when the
        /// position is unknown or no longer exists.
        /// </summary>
        private static void UpdateRoboTeam(IRoboTeam team, IDeviceController controller, int? teamIndex)
        {
            if (team == null || team.Controllers.Contains(controller))
            {
                return;
            }

            if (teamIndex.HasValue && teamIndex.Value >= 0 && teamIndex.Value <= team.Controllers.Count)
            {
                team.Controllers.Insert(teamIndex.Value, controller);
            }
            else
            {
                team.Controllers.Add(controller);
            }
        }
    }
}
