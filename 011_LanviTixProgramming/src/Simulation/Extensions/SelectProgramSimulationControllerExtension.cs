using System;
using System.ComponentModel.Composition;
using JetBrains.Annotations;
using LanviTix.Progress;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Simulation;
using BelneVel.KrlController.Core;
using TelveVo.Create3D;

namespace LanviTix.Programming.Simulation.Extensions
{
    /// <summary>
    ///  Simulation controller extension that selects a program at the simulation controller.
    /// </summary>
    [Export(typeof(ISimulationControllerExtension))]
    public class SelectProgramSimulationControllerExtension : ISimulationControllerExtension
    {
        private readonly IMessageService messageService;

        /// <summary>
        ///  Initializes a new instance of the <see cref="SelectProgramSimulationControllerExtension"/> class.
        /// </summary>
        /// <param name="messageService">The message service used to notify the user.</param>
        [ImportingConstructor]
        public SelectProgramSimulationControllerExtension([Import, NotNull] IMessageService messageService)
        {
            this.messageService = messageService ?? throw new ArgumentNullException(nameof(messageService));
        }

        /// <summary>
        ///  Gets the execution priority of the extension.
        /// </summary>
        /// <value>Lower values will be executed before higher values.</value>
        public double? Priority => 10;

        /// <summary>
        ///  Determines whether the extension can be applied to the given simulation component.
        /// </summary>
        /// <param name="component">The simulation component to test.</param>
        /// <returns>True if the extension is applyable; otherwise false.</returns>
        public bool IsApplyable([NotNull] ISimComponent component)
        {
            if (component == null)
            {
                throw new ArgumentNullException(nameof(component));
            }

            return component.GetKrlExecutor().IsOfflineSimulation();
        }

        /// <summary>
        ///  Executed after creating the <see cref="ISimulationController"/>.
        /// </summary>
        /// <param name="controller">The newly created simulation controller.</param>
        public void OnCreated(ISimulationController controller)
        {
            // Do nothing, hence not part of this extension.
        }

        /// <summary>
        ///  Executed before disposing the <see cref="ISimulationController"/>.
        /// </summary>
        /// <param name="controller">The simulation controller that is disposing.</param>
        public void OnDisposed(ISimulationController controller)
        {
            // Do nothing, hence not part of this extension.
        }

        /// <summary>
        ///  Executed while creating/initializing the <see cref="ISimulationController"/>.
        /// </summary>
        /// <param name="controller">The simulation controller that is initializing.</param>
        /// <param name="progressReporter">The progress reporter used to notify the user.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <exception cref="ArgumentNullException">The controller is null.</exception>
        /// <exception cref="OperationCanceledException">The <see cref="CancellationToken"/> has been set to cancelled.</exception>
        public void OnInitialized([NotNull] ISimulationController controller, IProgressReporter progressReporter, System.Threading.CancellationToken cancellationToken)
        {
            if (controller == null)
            {
                throw new ArgumentNullException(nameof(controller));
            }

            cancellationToken.ThrowIfCancellationRequested();
            var programManager = controller.Component.GetKrlExecutor().ProgramManager;
            var simulationConfiguration = programManager.SimulationConfiguration;
            // The configured module name is looked up through the program manager.
            var managedProgram = programManager.GetProgram(simulationConfiguration.ProgramModuleName);
            // When lookup fails and no name is configured, nothing is selected and no warning is
            // shown.
            if (managedProgram != null)
            {
                // Unlike the step-mode extension, progressReporter is used here without a null
                // check, so it must not be null.
                progressReporter.Report(string.Format(Programming.Properties.Resources.SelectingProgram, managedProgram.FullPath), 0.5);
                controller.KrlController.Select(InterpreterType.Robot, managedProgram.FullPath);
            }
            else if (!string.IsNullOrEmpty(simulationConfiguration.ProgramModuleName))
            {
                // A warning is shown only when a name is configured but no matching program is
                // found.
                this.messageService.AppendMessage(
                    string.Format(
                        Programming.Properties.Resources.ProgramNotFound, simulationConfiguration.ProgramModuleName,
                        controller.Component.Name),
                    MessageLevel.Warning);
            }

            // Success is reported at full progress even when no program was selected.
            progressReporter.Report(Programming.Properties.Resources.ProgramSuccessfullySelected, 1.0);
        }
    }
}
