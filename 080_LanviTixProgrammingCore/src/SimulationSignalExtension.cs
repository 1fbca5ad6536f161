/*
 * Keeps a KRL controller's signals in step with two simulation signal maps. Once the controller is
 * initialized, it subscribes to controller signal changes, simulation input changes and simulation
 * state changes. Controller outputs are pushed into the output map while the simulation is
 * running, and simulation inputs are written into the controller's input signals. Indices are
 * shifted between the controller's 1-based numbering and each map's StartIndex, output port writes
 * run on the given dispatcher's thread, and values written to ports that report no value are
 * remembered locally. OnControllerInitialized must run before any handler fires, because it sets
 * the controller signals field; OnControllerDisposing removes the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using TelveVo.Create3D;
using BelneVel.KrlController;
using BelneVel.KrlController.Core;
using BelneVel.KrlController.Core.Signals;
using BelneVel.KrlInterpreter;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// This class implements a krl signal extension to synchronize the signals of the interpreter and the signals of the telvevo.
    /// </summary>
    public class SimulationSignalExtension : IKrlControllerExtension
    {
        /// <summary>
        /// A null simInputs, simOutputs or dispatcher throws ArgumentNullException; the controller
        /// signals are not known yet and are bound later in OnControllerInitialized.
        /// </summary>
        public SimulationSignalExtension(ISignalMap simInputs, ISignalMap simOutputs, ISimulationControl simulationControl, Dispatcher dispatcher)
        {
            this.simInputs = simInputs ?? throw new ArgumentNullException(nameof(simInputs));
            this.simOutputs = simOutputs ?? throw new ArgumentNullException(nameof(simOutputs));
            this.dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));

            unconnectedOutputSignals = new Dictionary<int, bool>(50);
            this.simulationControl = simulationControl;
        }

        /// <summary>
        /// Writes a signal to the simulation.
        /// </summary>
        public void WriteSignalToSim(Signal differentSignal)
        {
            // Only output signals travel from controller to simulation; inputs flow the other way
            // through OnSimulationInputChanged.
            if (differentSignal.Type != SignalType.Out)
            {
                return;
            }

            var signalIndex = differentSignal.Index;

            // Convert KRC index to simulation index
            var index = GetSimOutputIndexFromKrcIndex(signalIndex);
            var value = (bool)differentSignal.Value;

            try
            {
                // Example: StartIndex 0 and PortCount 16 give ports 0 to 15, so KRC output 17 maps
                // to port 16 and the write is dropped.
                if (index >= simOutputs.StartIndex + simOutputs.PortCount)
                {
                    return;
                }

                // Unchanged values are skipped; the comparison uses the remembered value for ports
                // that report none, so repeated writes to such ports are also skipped.
                if (value == GetSimOutputPortValue(index))
                {
                    return;
                }

                // On the dispatcher thread the port is written at once; otherwise the write is
                // queued with Send priority and may run after this method returns, outside the
                // surrounding catch.
                if (dispatcher.CheckAccess())
                {
                    SetSimOutputPortValue(index, value);
                }
                else
                {
                    dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() =>
                    {
                        SetSimOutputPortValue(index, value);
                    }));
                }
            }
            catch (ArgumentException)
            {
            }
        }

        /// <summary>
        /// Example: StartIndex 0 maps port 0 to KRC input 1; StartIndex 2 maps port 0 to -1, which
        /// the caller ignores.
        /// </summary>
        private int GetKrcIndexFromSimInputIndex(int port)
        {
            return (port + 1) - simInputs.StartIndex;
        }

        /// <summary>
        /// Example: StartIndex 0 maps KRC output 1 to port 0; StartIndex 10 maps KRC output 3 to
        /// port 12.
        /// </summary>
        private int GetSimOutputIndexFromKrcIndex(int krcIndex)
        {
            return (krcIndex - 1) + simOutputs.StartIndex;
        }

        /// <summary>
        /// Falls back first to the remembered value, then to false when the port has neither.
        /// </summary>
        private bool GetSimOutputPortValue(int index)
        {
            var portValue = simOutputs.GetPortValue(index);
            if (portValue != null)
            {
                return portValue;
            }

            if (unconnectedOutputSignals.TryGetValue(index, out var value))
            {
                return value;
            }

            return false;
        }

        private void OnControllerSignalChanged(object sender, SignalChangedEventArgs args)
        {
            // Do not write signals to sim while loading simulation state
            if (simulationControl.SimulationState != SimulationState.Running)
            {
                return;
            }

            // Rebuilt as a Signal so live changes and the resync in OnStateChanged share one write
            // path; non-output types are filtered there.
            var signal = new Signal(args.Index, args.Type, args.NewValue);
            WriteSignalToSim(signal);
        }

        private void OnSimulationInputChanged(object sender, SignalMapSignalValueChangedEventArgs args)
        {
            // Ports that map below KRC index 1 lie before the map's StartIndex and have no
            // controller input.
            if (GetKrcIndexFromSimInputIndex(args.Port) < 1)
                return;

            controllerSignals.SetValue(SignalType.In, GetKrcIndexFromSimInputIndex(args.Port), args.SignalValue);
        }

        private void OnStateChanged(object sender, SimulationStateChangedEventArgs e)
        {
            // Only the Stopped to Running transition replays every controller output, so outputs
            // changed while not running, which OnControllerSignalChanged dropped, reach the
            // simulation; other transitions do nothing.
            if (e.NewSimulationState == SimulationState.Running && e.OldSimulationState == SimulationState.Stopped)
            {
                var krcOutputSignals = controllerSignals.GetValues(SignalType.Out);
                if(krcOutputSignals == null)
                {
                    return;
                }

                foreach (var signal in krcOutputSignals)
                {
                    WriteSignalToSim(signal);
                }
            }
        }

        private void SetSimOutputPortValue(int index, bool portValue)
        {
            // The value is recorded before writing when the port reports none, so
            // GetSimOutputPortValue can compare against it later.
            if (simOutputs.GetPortValue(index) == null)
            {
                unconnectedOutputSignals[index] = portValue;
            }

            simOutputs.SetPortValue(index, portValue);
        }

        #region IKrlControllerExtension

        public void OnControllerCreated(IKrlController controller, IKrlControllerCreationContext creationContext)
        {
        }

        public void OnControllerInitialized(IKrlController controller)
        {
            // The controller's signals exist only once it is initialized, which is why the
            // subscriptions are made here rather than in the constructor; a null Signals throws.
            controllerSignals = controller.Signals ?? throw new ArgumentNullException(nameof(controllerSignals));

            controllerSignals.Changed += OnControllerSignalChanged;
            simInputs.SignalValueChanged += OnSimulationInputChanged;
            simulationControl.SimulationStateChanged += OnStateChanged;
        }

        /// <summary>
        /// Removes the same three handlers added in OnControllerInitialized.
        /// </summary>
        public void OnControllerDisposing(IKrlController controller)
        {
            controllerSignals.Changed -= OnControllerSignalChanged;
            simulationControl.SimulationStateChanged -= OnStateChanged;
            simInputs.SignalValueChanged -= OnSimulationInputChanged;
        }

        public void OnInterpreterCreated(IKrlController controller, IInterpreter interpreter, IKrlInterpreter krlInterpreter)
        {
        }

        public void OnInterpreterDisposing(IKrlController controller, IInterpreter interpreter, IKrlInterpreter krlInterpreter)
        {
        }

        #endregion IKrlControllerExtension

        /// <summary>
        /// Null until OnControllerInitialized runs.
        /// </summary>
        private ISignals controllerSignals;
        private readonly Dispatcher dispatcher;
        private readonly ISignalMap simInputs;
        private readonly ISignalMap simOutputs;

        // Use to remember off-sim-signals state
        private readonly IDictionary<int, bool> unconnectedOutputSignals;
        private readonly ISimulationControl simulationControl;
    }
}
