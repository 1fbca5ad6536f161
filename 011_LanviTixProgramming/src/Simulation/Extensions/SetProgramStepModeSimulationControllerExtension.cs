using System;
using System.ComponentModel.Composition;
using JetBrains.Annotations;
using LanviTix.Progress;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Simulation;
using BelneVel.KrlController.Core;
using TelveVo.Create3D;

namespace LanviTix.Programming.Simulation.Extensions
{
    /// <summary>
    ///  Simulation controller extension that sets the step mode as configured in the simulation configuration.
    /// </summary>
    [Export(typeof(ISimulationControllerExtension))]
    public class SetProgramStepModeSimulationControllerExtension : ISimulationControllerExtension
    {
        /// <summary>
        ///  Gets the execution priority of the extension.
        /// </summary>
        /// <value>Lower values will be executed before higher values.</value>
        public double? Priority => 20;

        /// <summary>
        ///  Determines whether the extension can be applied to the given simulation component.
        /// </summary>
        /// <param name="component">The simulation component to test.</param>
        /// <returns>True if the extension is applyable; otherwise false.</returns>
        public bool IsApplyable(ISimComponent component)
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
            var interpreter = controller.KrlController.GetInterpreter(InterpreterType.Robot);
            var stepMode = controller.Component.GetKrlExecutor().ProgramManager.SimulationConfiguration.ProgramStepMode;
            // When no robot interpreter is present, the step mode is left as it is and no progress
            // is reported.
            if (interpreter != null)
            {
                interpreter.StepMode = stepMode;
                progressReporter?.Report(
                    string.Format(Programming.Properties.Resources.SetStepModeForSimulation, stepMode),
                    1.0);
            }
        }
    }
}
