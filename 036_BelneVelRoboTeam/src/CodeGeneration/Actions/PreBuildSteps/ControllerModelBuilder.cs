/*
 * Copies what code generation needs from a project device controller into a Controller model:
 * name, parsed firmware version, network membership and addresses, team membership, safety id and
 * cooperation mode. Both AddLocalControllerAction and AddTeamMembersAction use it, so local and
 * team controllers are filled the same way.
 */
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;
using BelneVel.RoboTeam.Interfaces;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.PreBuildSteps
{
    /// <summary>
    /// Fills a code generation controller from its project controller.
    /// </summary>
    internal static class ControllerModelBuilder
    {
        internal static void Fill(Controller controller, IDeviceController deviceController, IDomainObjectNameProvider nameProvider, IControllerFacade controllerFacade)
        {
            System.Version firmwareVersion;
            controller.DeviceController = deviceController;
            controller.DeviceDescription.Name = nameProvider.GetName(deviceController);
            // A firmware version string that System.Version cannot parse leaves FirmwareVersion
            // null.
            controller.FirmwareVersion = System.Version.TryParse(deviceController.FirmwareVersion, out firmwareVersion) ? firmwareVersion : null;
            controller.NetworkConfiguration.IsNetworkMember = controllerFacade.IsNetworkMember(deviceController);
            controller.NetworkConfiguration.IsTimeMaster = controllerFacade.IsTimeMaster(deviceController);
            // Addresses are fetched only for network members; other controllers keep the model's
            // existing values, which CoopKrcGenerationAction writes as an empty string when null.
            if (controller.NetworkConfiguration.IsNetworkMember)
            {
                controller.NetworkConfiguration.RealTimeAddress = controllerFacade.GetRealTimeIpAddress(deviceController);
                controller.NetworkConfiguration.NonRealTimeAddress = controllerFacade.GetNonRealTimeIpAddress(deviceController);
            }

            controller.TeamConfiguration.IsTeamMember = controllerFacade.IsTeamMember(deviceController);
            // Without a safety description, the safety id is 0.
            controller.SafetyConfiguration.SafetyId = deviceController.SafetyDescription != null ? deviceController.SafetyDescription.SafetyId : 0;
            controller.TeamConfiguration.CooperationMode = GetCooperationMode(deviceController);
        }

        /// <summary>
        /// A team member with safety relations to other team members runs in safety mode control; any other
        /// controller in the cooperation mode its team and network give it.
        /// </summary>
        private static RoboTeamCooperationMode GetCooperationMode(IDeviceController deviceController)
        {
            // A controller counts as having a safety relation when it has a master or at least one
            // slave; a null slave list means no slaves.
            var hasSafetyRelation = deviceController.SafetyMaster != null || (deviceController.SafetySlaves != null && deviceController.SafetySlaves.Any());
            // Safety relations outside a team do not force SafetyModeControl; such a controller
            // falls back to the team cooperation mode.
            if (deviceController.Team != null && hasSafetyRelation)
            {
                return RoboTeamCooperationMode.SafetyModeControl;
            }

            return deviceController.GetTeamCooperationMode();
        }
    }
}
