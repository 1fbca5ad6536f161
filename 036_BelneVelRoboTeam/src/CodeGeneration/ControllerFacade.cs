/*
 * Answers network questions about a device controller. IP addresses come from the injected IP
 * handler, while team membership, network membership and time-master status are read from the
 * controller's Team and Network properties. A controller counts as a network member if it has
 * either a Network or a Team. Its time master is looked up on its own Network when it has one, and
 * otherwise on its team's network.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.RoboTeam.Interfaces;

namespace BelneVel.RoboTeam.CodeGeneration
{
    public class ControllerFacade : IControllerFacade
    {
        private readonly IRoboTeamIpHandler roboTeamIpHandler;

        public ControllerFacade(IRoboTeamIpHandler roboTeamIpHandler)
        {
            this.roboTeamIpHandler = roboTeamIpHandler;
        }

        public string GetNonRealTimeIpAddress(IDeviceController controller)
        {
            return this.roboTeamIpHandler.GetNonRealTimeIp(controller);
        }

        public string GetRealTimeIpAddress(IDeviceController controller)
        {
            return this.roboTeamIpHandler.GetRealTimeIp(controller);
        }

        public IEnumerable<IDeviceController> GetTeamMembers(IDeviceController controller)
        {
            // A controller without a team yields an empty sequence rather than null.
            if (controller.Team == null)
            {
                yield break;
            }

            foreach (var member in controller.Team.Controllers)
            {
                yield return member;
            }
        }

        public IEnumerable<IDeviceController> GetNetworkMembers([NotNull] IDeviceController controller)
        {
            // Because this is an iterator, the null check runs only when enumeration starts, not
            // when the method is called.
            if (controller == null)
            {
                throw new System.ArgumentNullException("controller");
            }

            if (controller.Network == null)
            {
                yield break;
            }

            foreach (var member in controller.Network.Controllers)
            {
                yield return member;
            }
        }

        public bool IsNetworkMember(IDeviceController controller)
        {
            // A team member counts as a network member even when its own Network is null.
            return (controller.Network != null) || IsTeamMember(controller);
        }

        public bool IsTeamMember(IDeviceController controller)
        {
            return controller.Team != null;
        }

        public bool IsTimeMaster(IDeviceController controller)
        {
            if (!IsNetworkMember(controller))
            {
                return false;
            }

            // Reaching the second branch means Network is null, so the controller must be a team
            // member, and the time master comes from the team's network.
            return (controller.Network != null) ? (controller.Network.TimeMaster == controller) : (controller.Team.Network.TimeMaster == controller);
        }
    }
}
