/*
 * Warns when a base frame of type Linked is attached to another robot's kinematic while the two
 * robot controllers are not in one team, and switches the shared team's pendant on when they are.
 * Two events trigger checks. A change of a base frame's Node property, reported by the tool/base
 * observer, checks that one frame. A component added to or removed from a robot network checks
 * every base of every controller in that team. Checks run only between Initialize and Exit, and
 * each warning goes to the message service at warning level.
 */
namespace LanviTix.RoboTeam
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using TelveVo.Create3D;
    using TelveVo.UX.Shared;
    using LanviTix.ProgrammingCore;
    using LanviTix.ProgrammingCore.Conversion;
    using LanviTix.ProgrammingCore.RoboTeam;

    [Export(typeof(IPlugin))]
    public class LinkedBaseCheck : IPlugin
    {
        private readonly IRoboTeamManager roboTeamManager;
        private readonly IToolBaseObserver toolBaseObserver;
        private readonly IMessageService messageService;

        [ImportingConstructor]
        public LinkedBaseCheck(
            IRoboTeamManager roboTeamManager,
            IToolBaseObserver toolBaseObserver,
            IMessageService messageService)
        {
            this.roboTeamManager = roboTeamManager ?? throw new ArgumentNullException(nameof(roboTeamManager));
            this.toolBaseObserver = toolBaseObserver ?? throw new ArgumentNullException(nameof(toolBaseObserver));
            this.messageService = messageService ?? throw new ArgumentNullException(nameof(messageService));
        }

        public void Initialize()
        {
            toolBaseObserver.Changed += OnToolBaseChanged;
            this.roboTeamManager.RobotNetworkChanged += OnRobotNetworkChanged;
        }

        public void Exit()
        {
            toolBaseObserver.Changed -= OnToolBaseChanged;
            this.roboTeamManager.RobotNetworkChanged -= OnRobotNetworkChanged;
        }

        /// <summary>
        /// Leaves warning null for a frame that is not a Linked base or is not attached to a robot
        /// kinematic. Otherwise it compares the team of the frame's owning controller with the team
        /// of the controller at the root of the linked component. If neither is in a team, the
        /// result is the without-team message; if only one is in a team, or they are in two
        /// different teams, it is the different-team message. When both share a team whose
        /// SharedPendant is off, this method sets it to true as a side effect and returns a message
        /// naming the team. A later call for that team then returns null.
        /// </summary>
        private static void CheckBase(IRobotFrame baseFrame, out string warning)
        {
            warning = null;
            if (baseFrame.GetBaseType() != BaseType.Linked)
            {
                return;
            }

            var myRobotController = baseFrame.GetOwnerRobotController();

            if (!baseFrame.IsAttachedToKssKinematic(out var linkedComponent))
            {
                return;
            }

            var otherRobotController = linkedComponent.GetRootRobotController();

            var team = myRobotController.Node.Component.GetRoboTeam();
            var otherTeam = otherRobotController.Node.Component.GetRoboTeam();

            if (team == null && otherTeam == null)
            {
                warning = string.Format(
                    Properties.Resources.LinkedBaseWithoutTeam,
                    baseFrame.Name,
                    myRobotController.Node.Component.Name,
                    otherRobotController.Node.Component.Name);
                return;
            }

            if (team != otherTeam)
            {
                warning = string.Format(
                    Properties.Resources.LinkedBaseWithDifferentTeam,
                    baseFrame.Name,
                    myRobotController.Node.Component.Name,
                    otherRobotController.Node.Component.Name);
                return;
            }

            if (!team.SharedPendant)
            {
                team.SharedPendant = true;

                warning = string.Format(
                    Properties.Resources.LinkedBaseSharedPendantActivated,
                    team.Name);
                return;
            }

            warning = null;
        }

        private void OnRobotNetworkChanged(object sender, RobotNetworkChangedEventArgs e)
        {
            if (e.ChangeType != RobotNetworkChangeType.SimComponentAdded
                && e.ChangeType != RobotNetworkChangeType.SimComponentRemoved)
            {
                return;
            }

            // Members whose robot or controller is null are dropped, so such a member contributes
            // no bases.
            var roboteamControllers = e.RoboTeam.GetMembers()
                .Select(r => r.GetRobot()?.RobotController)
                .Where(r => r != null)
                .ToList();

            // The member named by the event is added when GetMembers does not already list its
            // controller, so its bases are checked too; Contains keeps it from being checked
            // twice.
            var componentController = e.Member?.GetRobot()?.RobotController;
            if (componentController != null && !roboteamControllers.Contains(componentController))
            {
                roboteamControllers.Add(componentController);
            }

            this.CheckLinkedBases(roboteamControllers);
        }

        private void OnToolBaseChanged(object sender, RobotFrameChangedEventArgs e)
        {
            // Only a completed change of the Node property (compared ignoring case) on a base
            // frame triggers a check; additions, removals and other properties are ignored.
            if (e.ChangeType != RobotFrameChangeType.PropertyChanged
                || e.PropertyChangeType != PropertyChangeType.Changed
                || !"Node".Equals(e.Property?.Name, StringComparison.InvariantCultureIgnoreCase)
                || !e.RobotFrame.IsBase())
            {
                return;
            }

            this.CheckLinkedBase(e.RobotFrame);
        }

        private void CheckLinkedBases(IEnumerable<IRobotController> robotControllers)
        {
            // Collects distinct texts before writing, so an identical message is written once per
            // event; null or blank results are skipped.
            var warnings = new List<string>(2);

            foreach (var robotController in robotControllers)
            {
                foreach (var baseFrame in robotController.Bases)
                {
                    CheckBase(baseFrame, out var warning);

                    if (!string.IsNullOrWhiteSpace(warning) && !warnings.Contains(warning))
                    {
                        warnings.Add(warning);
                    }
                }
            }

            foreach (var warning in warnings)
            {
                this.WriteWarning(warning);
            }
        }

        private void CheckLinkedBase(IRobotFrame robotFrame)
        {
            CheckBase(robotFrame, out var warning);

            if (!string.IsNullOrWhiteSpace(warning))
            {
                this.WriteWarning(warning);
            }
        }

        private void WriteWarning(string msg)
        {
            this.messageService.AppendMessage(msg, MessageLevel.Warning);
        }
    }
}
