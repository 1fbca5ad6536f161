/*
 * Moves a device controller into a robots network. Execute stores the controller and network in
 * public properties, and DoExecute hands them to InternalExecute. InternalExecute checks both
 * arguments and returns early if the network already holds the controller. Otherwise it detaches
 * the controller from its former network and team, validates the target's controller count, and
 * marks the safety description as independent with a network-derived safety id. It then adds the
 * controller.
 */
using Syritia.ObjectStore;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;

using BelneVel.AtomsServices.ExtensionMethods;
using JetBrains.Annotations;

namespace BelneVel.AtomsServices.Commands.Implementation
{
    /// <summary>
    ///   Command to add a controller to a RoboTeam
    /// </summary>
    public class AddControllerToRobotsNetworkCommand : RoboTeamCommandBase, IAddControllerToRobotsNetworkCommand
    {
        public AddControllerToRobotsNetworkCommand(IObjectStore objectStore) : base(objectStore)
        {
        }

        public override string CommandName
        {
            get { return "BelneVel.AddControllerToRobotsNetworkCommand"; }
        }

        #region IAddControllerToRobotsNetworkCommand Members

        public IDeviceController DeviceController { get; set; }
        public IRobotsNetwork RobotsNetwork { get; set; }

        /// <summary>
        /// The arguments go into the properties because DoExecute takes no parameters and reads
        /// them back from there.
        /// </summary>
        public void Execute(IDeviceController deviceController, IRobotsNetwork robotsNetwork)
        {
            DeviceController = deviceController;
            RobotsNetwork = robotsNetwork;

            Execute();
        }

        #endregion

        internal void InternalExecute([NotNull] IDeviceController deviceController, [NotNull] IRobotsNetwork robotsNetwork)
        {
            if (deviceController == null)
            {
                throw new System.ArgumentNullException("deviceController");
            }

            if (robotsNetwork == null)
            {
                throw new System.ArgumentNullException("robotsNetwork");
            }

            // A controller already in this network is left untouched, including its safety
            // description.
            if (robotsNetwork.Controllers.Contains(deviceController))
            {
                return;
            }

            // Removing it from its former network and team first means that after the Add below it
            // is no longer listed in those collections.
            if (deviceController.Network != null)
            {
                deviceController.Network.Controllers.Remove(deviceController);
            }

            if (deviceController.Team != null)
            {
                deviceController.Team.Controllers.Remove(deviceController);
            }

            // This check runs after the early return, so the network it sees does not yet contain
            // this controller.
            ValidateControllersCount(robotsNetwork);

            deviceController.SafetyDescription.IndependentEmergencyStop = true;
            deviceController.SafetyDescription.IndependentOperatorSafety = true;
            deviceController.SafetyDescription.SafetyId = robotsNetwork.GetSafetyId(DeviceController);

            robotsNetwork.Controllers.Add(deviceController);
        }

        protected override void DoExecute()
        {
            InternalExecute(DeviceController, RobotsNetwork);
        }
    }
}
