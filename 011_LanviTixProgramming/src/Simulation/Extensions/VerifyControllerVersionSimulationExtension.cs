using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using JetBrains.Annotations;
using LanviTix.Utils.Utilities;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Simulation;
using LanviTix.ProgrammingCore.Statements;
using TelveVo.Create3D;

namespace LanviTix.Programming.Simulation.Extensions
{
    /// <summary>
    /// Extension for verifying that controller and RCS module versions match.
    /// </summary>
    [Export(typeof(ISimulationExtension))]
    public class VerifyControllerVersionSimulationExtension : ISimulationExtension
    {
        private readonly IMessageService messageService;

        /// <summary>
        /// Initializes a new instance of the <see cref="VerifyControllerVersionSimulationExtension"/> class.
        /// </summary>
        /// <param name="messageService">Thw message service used to notify the user.</param>
        /// <exception cref="ArgumentNullException">If the argument is NULL.</exception>
        [ImportingConstructor]
        public VerifyControllerVersionSimulationExtension(
            [Import] IMessageService messageService)
        {
            this.messageService = messageService ?? throw new ArgumentNullException(nameof(messageService));
        }

        /// <summary>
        /// Gets the full name of the extension that must be applied before this one.
        /// </summary>
        public string DependsOn => typeof(VerifyNoMixedModeForRoboTeamSimulationExtension).FullName;


        /// <summary>
        /// Determines whether the extension is applyable to the given enumerable.
        /// </summary>
        /// <param name="components">The enumerable with the simulation components.</param>
        /// <returns><c>True</c> if the extension can be applied; otherwise <c>false</c>.</returns>
        public bool IsApplyable(IEnumerable<ISimComponent> components)
        {
            return components.Any(component => component.GetKrlExecutor().IsOfflineSimulation());
        }

        /// <summary>
        /// Called after simulation controllers have been initialized.
        /// </summary>
        /// <param name="simulationControllers">Simulation controllers that have been initialized.</param>
        /// <param name="progressReporter">Used to report progress to user.</param>
        /// <param name="cancellationToken">Used to wait or cancel long running code execution.</param>
        public void OnSimulationInitialized(
            IEnumerable<ISimulationController> simulationControllers, Progress.IProgressReporter progressReporter,
            System.Threading.CancellationToken cancellationToken)
        {
            foreach (var controller in simulationControllers)
            {
                cancellationToken.ThrowIfCancellationRequested();
                // Components without a parseable firmware version property are skipped without any
                // warning.
                if (Version.TryParse(
                    controller.Component.GetPropertyValue("Controller::Firmware Version", string.Empty),
                    out var controllerVersion))
                {
                    // The cast gives null when the component has no RRS robot controller behavior.
                    var rrsRobotController =
                        controller.Component.GetBehavior(BehaviorType.RRSRobotController) as IRrsRobotController;
                    if (rrsRobotController == null)
                    {
                        continue;
                    }

                    var rcsModuleVersion = rrsRobotController.GetVersion();
                    // Only major and minor versions are compared, so 8.6.3 against 8.6.10 passes,
                    // while 8.6 against 8.7 gives a warning.
                    if (controllerVersion.Major != rcsModuleVersion.Major ||
                        controllerVersion.Minor != rcsModuleVersion.Minor)
                    {
                        var message = string.Format(
                            Programming.Properties.Resources.ControllerAndRcsModuleVersionMismatch,
                            controllerVersion,
                            rcsModuleVersion);
                        // The message is prefixed with the controller Id so that warnings from
                        // several controllers can be told apart.
                        this.messageService.AppendMessage(
                            $"{controller.Id}: {message}", MessageLevel.Warning, true);
                    }
                }
            }
        }
    }
}
