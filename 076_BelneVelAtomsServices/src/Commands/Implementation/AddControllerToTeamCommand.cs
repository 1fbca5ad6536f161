/*
 * Adds a device controller to a robot team, optionally at a given position, after checking that it
 * isn't already a member, that it supports teams and that the controller limits allow it. The two
 * Execute overloads store their arguments in properties and run the base command, which calls
 * DoExecute. DoExecute takes the controller out of its current team, or out of its network if it
 * has no team, and clears two of its independent safety flags. It then adds the controller to the
 * new team and sets the safety id that was computed for it.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using Syritia.ObjectStore;

namespace BelneVel.AtomsServices.Commands.Implementation
{
    public class AddControllerToTeamCommand : RoboTeamCommandBase, IAddControllerToTeamCommand
    {
        public AddControllerToTeamCommand(IObjectStore objectStore)
            : base(objectStore)
        {
            // -1 means append. The two-argument Execute doesn't reset Index, so a value stored by
            // an earlier call on the same instance still applies.
            Index = -1;
        }

        public override string CommandName => "BelneVel.AddControllerToTeamCommand";

        public IRoboTeam RoboTeam { get; set; }


        public IDeviceController DeviceController { get; set; }

        public void Execute(IDeviceController deviceController, IRoboTeam team)
        {
            DeviceController = deviceController;
            RoboTeam = team;
            Execute();
        }

        public void Execute(IDeviceController deviceController, IRoboTeam team, int index)
        {
            Index = index;
            Execute(deviceController, team);
        }

        public int Index { get; set; }

        protected override void DoExecute()
        {
            if (RoboTeam == null)
            {
                throw new ArgumentNullException("roboTeam");
            }

            if (DeviceController == null)
            {
                throw new ArgumentNullException("deviceController");
            }

            // If the controller is already a member, or if IsRoboTeamSupported rejects it, the
            // command returns without changing anything and without throwing.
            if (RoboTeam.Controllers.Contains(DeviceController))
            {
                //already added
                return;
            }

            if (!IsRoboTeamSupported(DeviceController))
            {
                return;
            }

            // Check there are enough controllers to add
            ValidateControllersCount(RoboTeam);
            // Controllers from another network are counted against the team's network as well as
            // against the team.
            if (!Equals(RoboTeam.Network, DeviceController.Network))
            {
                ValidateControllersCount(RoboTeam.Network);
            }

            // The safety id is computed before the controller leaves its old team or network. It
            // is stored only after the controller is in RoboTeam.Controllers.
            int safetyId = RoboTeam.GetSafetyId(DeviceController);

            // Safety settings are only available on controllers, so set it manually in the controller
            DeviceController.SafetyDescription.IndependentEmergencyStop = false;
            DeviceController.SafetyDescription.IndependentOperatorSafety = false;

            // A controller that has a team is removed only from that team's list. A controller
            // without a team is removed from its network's list.
            if (DeviceController.Team != null)
            {
                DeviceController.Team.Controllers.Remove(DeviceController);
            }
            else if (DeviceController.Network != null)
            {
                DeviceController.Network.Controllers.Remove(DeviceController);
            }

            if (Index < 0)
            {
                RoboTeam.Controllers.Add(DeviceController);
            }
            else
            {
                RoboTeam.Controllers.Insert(Index, DeviceController);
            }

            DeviceController.SafetyDescription.SafetyId = safetyId;
        }
    }
}
