/*
 * Makes a live online simulation wait until the controller reports the robot on its path.
 * OnInitialized reads $ON_PATH; when it is false, it starts the motion interpreter unless
 * $MOVE_BCO already shows a BCO run. It then reports progress and polls both variables every 500
 * ms until the run ends. A cancellation callback stops the motion interpreter if $MOVE_BCO is true
 * at that moment, and cancellation also ends the wait with an exception.
 */
using System;
using System.ComponentModel.Composition;
using JetBrains.Annotations;
using Landalia.Logging;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.Simulation;
using BelneVel.KrlController.Core;
using BelneVel.KrlController.Core.Memory;
using TelveVo.Create3D;
using LanviTix.Programming.Online.KrlController;
using LanviTix.Progress;
using System.Threading;
using System.Threading.Tasks;
using LanviTix.Programming.Online.Properties;

namespace LanviTix.Programming.Online.Simulation
{
    [Export(typeof(ISimulationControllerExtension))]
    internal sealed class BlockCoincidenceRunSimulationControllerExtension : ISimulationControllerExtension
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<BlockCoincidenceRunSimulationControllerExtension>();

        private static readonly VariableIdentifier MoveBcoVariable = new VariableIdentifier("$MOVE_BCO");
        private static readonly VariableIdentifier OnPathVariable = new VariableIdentifier("$ON_PATH");

        public double? Priority => 20.0;

        public bool IsApplyable([NotNull] ISimComponent component)
        {
            if (component == null) throw new ArgumentNullException(nameof(component));

            var executor = component.GetKrlExecutor();
            // Applies only to components running online in Live simulation mode. OnInitialized
            // checks the controller's own mode again.
            return executor.OnlineExecution && executor.OnlineSimulationMode == SimulationMode.Live;
        }

        public void OnCreated(ISimulationController controller)
        {
        }

        public void OnDisposed(ISimulationController controller)
        {
        }

        public void OnInitialized([NotNull] ISimulationController controller, IProgressReporter progressReporter, CancellationToken cancellationToken)
        {
            if (controller == null) throw new ArgumentNullException(nameof(controller));

            cancellationToken.ThrowIfCancellationRequested();

            if (controller.SimulationMode == SimulationMode.Live)
            {
                var krlController = controller.KrlController;

                // The callback reads $MOVE_BCO at cancellation time and stops the interpreter only
                // if a BCO run is active then. An unreadable variable counts as not running.
                cancellationToken.Register(() =>
                {
                    Logger.Debug("Cancelling BCO run.");
                    if (IsRunning(krlController.Variables) == true)
                        krlController.GetInterpreter(InterpreterType.MotionInterpreter).Stop();
                });

                // Only an explicit false starts the run. A missing $ON_PATH variable (null) skips
                // it entirely.
                if (IsOnPath(krlController.Variables) == false)
                {
                    Logger.Debug("BCO run is required");
                    // The interpreter is started unless $MOVE_BCO is true. A missing variable
                    // still leads to a start.
                    if (IsRunning(krlController.Variables) != true)
                        krlController.GetInterpreter(InterpreterType.MotionInterpreter).Start();
                    progressReporter.Report(Resources.WaitingForBcoRun);
                    WaitUntilOnPath(krlController.Variables, cancellationToken);
                }
            }
        }

        /// <summary>
        /// Returns null when the variable cannot be found. Each caller decides separately how to
        /// treat that null.
        /// </summary>
        private bool? IsOnPath(IVariables variables)
        {
            var onPathVariable = variables.GetVariable(OnPathVariable);
            if (onPathVariable == null) return null;
            return onPathVariable.GetValue<bool>();
        }

        private bool? IsRunning(IVariables variables)
        {
            var moveBcoVariable = variables.GetVariable(MoveBcoVariable);
            if (moveBcoVariable == null) return null;
            return moveBcoVariable.GetValue<bool>();
        }

        private void WaitUntilOnPath(IVariables variables, CancellationToken cancellationToken)
        {
            while (true)
            {
                // The log shows true for an unreadable $ON_PATH and false for an unreadable
                // $MOVE_BCO, which matches how the exit test treats them.
                Logger.Debug("IsOnPath? {0}, IsRunning? {1}", IsOnPath(variables) ?? true, IsRunning(variables) ?? false);

                cancellationToken.ThrowIfCancellationRequested();

                // Each pass waits 500 ms before checking, so even a robot that reaches the path at
                // once costs one delay.
                Task.Delay(500, cancellationToken).Wait(cancellationToken);

                // Exits when $ON_PATH is true or unreadable, or when $MOVE_BCO is no longer true.
                // Example: false and true keeps waiting, true and true exits, and false and false
                // also exits. A run that stops short of the path therefore ends the wait without
                // an error.
                if (IsOnPath(variables) != false || IsRunning(variables) != true)
                    break;
            }
        }
    }
}
