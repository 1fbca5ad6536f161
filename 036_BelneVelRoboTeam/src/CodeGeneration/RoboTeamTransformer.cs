/*
 * Generates the RoboTeam configuration for one controller. It first rejects a team with a single
 * member. It then has an ActionFactory, built from the controller's firmware version, run the
 * pre-build steps, then the build steps, and finally the persist action, all against one shared
 * Controller model.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.CoreUtil.Logging;
using BelneVel.RoboTeam.CodeGeneration.Actions;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;

namespace BelneVel.RoboTeam.CodeGeneration
{
    public class RoboTeamTransformer : ITransformer<IDeviceController, IPlatformModel>
    {
        private readonly RoboTeamIpHandler roboTeamIpHandler;
        private readonly IServiceProvider serviceProvider;

        public RoboTeamTransformer(RoboTeamIpHandler roboTeamIpHandler, IServiceProvider serviceProvider)
        {
            this.roboTeamIpHandler = roboTeamIpHandler;
            this.serviceProvider = serviceProvider;
        }

        public void Process(IDeviceController item, IPlatformModel model)
        {
            // A team of exactly one controller is logged as an error and cancels generation; teams
            // with zero or several members pass.
            if (item.Team != null && item.Team.Controllers.Count == 1)
            {
                var log = new MessageLogger("General", "BelneVel.RoboTeam.Properties.Resources");
                log.AddError("InvalidRoboteamMemberCount");
                throw new CancelException();
            }

            var factory = new ActionFactory(item, model, roboTeamIpHandler, serviceProvider, new FileModelFactory(), item.GetVersion());

            var controller = new Controller();

            foreach (var action in factory.GetPreBuildSteps())
            {
                action.Execute(controller);
            }

            foreach (var action in factory.GetBuildSteps())
            {
                action.Execute(controller);
            }

            factory.GetPersistAction().Execute(controller);
        }

        internal static bool CodegenerationSupported(IDeviceController controller)
        {
            System.Version version;
            // Only controller types starting with "VKRC" are restricted: they need a parseable
            // firmware version of at least 8.6. So "8.5", or an unparsable "V8.6", gives false.
            return !controller.ControllerType.StartsWith("VKRC") || System.Version.TryParse(controller.FirmwareVersion, out version) && version >= new System.Version(8, 6);
        }
    }
}
