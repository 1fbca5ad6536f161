/*
 * Shows or hides the smart pad on robot controllers according to team settings. In a team with a
 * shared pendant, only the first member's controller shows it and the other members' controllers
 * hide it; robots outside such a team keep it shown. Whenever a robot network is added or removed,
 * or a watched network changes, visibility is recomputed for every robot's controller in the world
 * and one render is requested. Networks announced before Initialize subscribed are not watched for
 * changes.
 */
namespace LanviTix.RoboTeam
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using TelveVo.Create3D;
    using TelveVo.UX.Shared;
    using LanviTix.AtomsUtils;
    using LanviTix.ProgrammingCore.Conversion;
    using LanviTix.ProgrammingCore.RoboTeam;
    using BelneVel.Atoms.Device;
    using BelneVel.Atoms.KinematicMachine;

    [Export(typeof(IPlugin))]
    public class SharedPendantVisualization : IPlugin
    {
        private readonly IApplication application;
        private readonly IRoboTeamManager roboTeamManager;
        private readonly IAtomsResolver atomsResolver;
        private readonly IRenderService renderService;

        [ImportingConstructor]
        public SharedPendantVisualization(
            IApplication application,
            IRoboTeamManager roboTeamManager,
            IAtomsResolver atomsResolver,
            IRenderService renderService)
        {
            this.application = application;
            this.roboTeamManager = roboTeamManager;
            this.atomsResolver = atomsResolver;
            this.renderService = renderService;
        }

        public void Initialize()
        {
            this.roboTeamManager.RobotNetworkAdded += OnRobotNetworkAdded;
            this.roboTeamManager.RobotNetworkRemoved += OnRobotNetworkRemoved;
        }

        public void Exit()
        {
            this.roboTeamManager.RobotNetworkAdded -= OnRobotNetworkAdded;
            this.roboTeamManager.RobotNetworkRemoved -= OnRobotNetworkRemoved;
        }

        /// <summary>
        /// A null robot, or a robot without a shared-pendant team, shows the pad. Otherwise only
        /// the robot at index 0 of the member list shows it; a robot not found gets -1 and hides
        /// it.
        /// </summary>
        private static bool IsSmartPadVisible(ISimComponent robot)
        {
            var robotTeam = robot?.GetRoboTeam();
            if (robotTeam == null || !robotTeam.SharedPendant)
            {
                return true;
            }

            return robotTeam.GetMembers().ToList().IndexOf(robot) == 0;
        }

        /// <summary>
        /// Subscribes to the new network before refreshing so its later changes also trigger a
        /// refresh; removal unsubscribes the same handler.
        /// </summary>
        private void OnRobotNetworkAdded(object sender, RobotNetworkEventArgs e)
        {
            e.RobotNetwork.Changed += OnRobotNetworkChanged;

            RefreshSharedPendantVisualization();
        }

        private void OnRobotNetworkRemoved(object sender, RobotNetworkEventArgs e)
        {
            e.RobotNetwork.Changed -= OnRobotNetworkChanged;

            RefreshSharedPendantVisualization();
        }

        private void OnRobotNetworkChanged(object sender, RobotNetworkChangedEventArgs e)
        {
            RefreshSharedPendantVisualization();
        }

        /// <summary>
        /// Recomputes all robots rather than only those of the changed network, so robots in other
        /// teams are updated as well; rendering is requested once after all updates.
        /// </summary>
        private void RefreshSharedPendantVisualization()
        {
            foreach (var (controller, robot) in GetAllControllers())
            {
                SetSmartPadVisibility(controller, IsSmartPadVisible(robot));
            }

            renderService.RequestRender();
        }

        /// <summary>
        /// Prefers the controller's Accessories::Smartpad property. Without it, the method toggles
        /// the SmartPad-2 feature's visibility inside a change batch, and only when the feature is
        /// valid and its visibility differs. A null controller is skipped.
        /// </summary>
        private void SetSmartPadVisibility(ISimComponent controller, bool isSmartPadVisible)
        {
            if (controller == null)
            {
                return;
            }

            if (PropertyHelper.TryGetProperty(controller, "Accessories::Smartpad", out var smartPad))
            {
                smartPad.Value = isSmartPadVisible;
            }
            else
            {
                var smartPadFeature = controller.FindFeature("SmartPad-2");
                if (smartPadFeature != null && smartPadFeature.IsValid && smartPadFeature.IsVisible != isSmartPadVisible)
                {
                    smartPadFeature.BeginChangeBatch();
                    smartPadFeature.IsVisible = isSmartPadVisible;
                    smartPadFeature.EndChangeBatch();
                }
            }
        }

        /// <summary>
        /// Gets all controllers in the simulation working together with a robot.
        /// </summary>
        private IEnumerable<(ISimComponent Controller, ISimComponent Robot)> GetAllControllers()
        {
            // Yields lazily, one pair per valid world component that is a robot and has a device
            // controller; a robot without one is skipped.
            foreach (var comp in this.application.World.Components.Where(c => c.IsValid))
            {
                var kinematicMachine = this.atomsResolver.GetDomainObject<IKinematicMachine>(comp);
                if (kinematicMachine != null && kinematicMachine.IsRobot)
                {
                    var deviceController = this.atomsResolver.GetDomainObject<IDeviceController>(comp);
                    if (deviceController != null)
                    {
                        var simDeviceController = this.atomsResolver.GetSimComponent(deviceController);

                        yield return (simDeviceController, comp);
                    }
                }
            }
        }
    }
}
