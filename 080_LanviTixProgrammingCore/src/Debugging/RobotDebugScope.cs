/*
 * Keeps the debugging state of one robot component in step with the simulation control. The
 * constructor builds one interpreter debug scope per InterpreterType value, subscribes to the
 * simulation state event and reads the current state at once. Each state change copies the state,
 * derives the active flag and fetches the robot's current krl controller. The scope re-raises that
 * controller's interpreter changes as its own event, and it moves its subscription whenever the
 * controller instance changes. Robot data and variable monitoring are created on first access, and
 * Dispose releases them along with the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using LanviTix.ProgrammingCore.Debugging.VariableMonitoring;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Programs;
using BelneVel.KrlController.Core;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Debugging
{
    /// <summary>
    /// Scope for debugging a krl controller of a robot
    /// </summary>
    internal class RobotDebugScope : IRobotDebugScope
    {
        private readonly ISimulationControl simulationControl;
        /// <summary>
        /// Indexed by the integer value of InterpreterType, so the enum values must run from zero
        /// without gaps for each value to map to its own slot.
        /// </summary>
        private readonly IInterpreterDebugScope[] managedDebugScopes;
        /// <summary>
        /// Built on first read of RobotData and thrown away when the current controller becomes a
        /// different instance, so the next read builds it for the new controller.
        /// </summary>
        private RobotDebugData robotData;
        private bool  disposed;
        private bool isSimulationActive;
        private SimulationState simulationState;
        private IKrlController currentKrlController;
        private VariableMonitoringService variableMonitoringService;

        /// <summary>
        /// Initializes a new instance of the <see cref="RobotDebugScope"/> class.
        /// </summary>
        /// <param name="component">Robot</param>
        /// <param name="simulationControl">The instance that controls the krl interpreters</param>
        public RobotDebugScope(ISimComponent component, ISimulationControl simulationControl)
        {
            if (component.GetKrlExecutor() == null) throw new ArgumentException("Component does not contain any krl executor.", nameof(component));
            RobotComponent = component ?? throw new ArgumentNullException(nameof(component));
            this.simulationControl = simulationControl ?? throw new ArgumentNullException(nameof(simulationControl));

            // Enum.GetValues yields every declared value, so the array gets exactly one slot per
            // interpreter type.
            var interpreterTypes = Enum.GetValues(typeof(InterpreterType));
            managedDebugScopes = new IInterpreterDebugScope[interpreterTypes.Length];

            foreach (var type in interpreterTypes.Cast<InterpreterType>())
            {
                managedDebugScopes[(int)type] = new InterpreterDebugScope(this, simulationControl, type);
            }

            // Subscribing before the first sync means no state change is missed; without the sync
            // the fields would keep their defaults until the first event.
            simulationControl.SimulationStateChanged += OnSimulationStateChanged;

            UpdateSimulationState();
        }

        /// <inheritdoc />
        public event EventHandler IsSimulationActiveChanged;

        /// <inheritdoc />
        public event EventHandler SimulationStateChanged;

        /// <inheritdoc />
        public event EventHandler CurrentKrlControllerChanged;

        /// <inheritdoc />
        public event EventHandler CurrentKrlInterpretersChanged;

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc />
        public ISimComponent RobotComponent { get; }

        /// <inheritdoc />
        public IReadOnlyList<IInterpreterDebugScope> InterpreterDebugScopes => managedDebugScopes;

        /// <inheritdoc />
        public IInterpreterDebugScope GetInterpreterDebugScope(InterpreterType interpreterType)
        {
            return managedDebugScopes[(int)interpreterType];
        }

        /// <inheritdoc />
        public InterpreterType GetInterpreterType(IManagedProgram program)
        {
            // Every program that is not a submit program maps to Main; only submit programs need a
            // lookup.
            if (program.ProgramType != ProgramType.Submit) return InterpreterType.Main;
            return GetInterpreterTypeForSubmitName(program);
        }

        /// <inheritdoc />
        public bool IsSimulationActive
        {
            get => isSimulationActive;
            private set
            {
                // Setters on this class raise their change event only when the value really
                // changes.
                if (isSimulationActive == value) return;

                isSimulationActive = value;
                IsSimulationActiveChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <inheritdoc />
        public SimulationState SimulationState
        {
            get => simulationState;
            set
            {
                if (simulationState == value) return;

                simulationState = value;
                SimulationStateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <inheritdoc />
        public IKrlController CurrentKrlController
        {
            get => currentKrlController;
            private set
            {
                // Reference equality is used, so a different controller instance is treated as a
                // change even if it compares equal.
                if (ReferenceEquals(currentKrlController, value)) return;

                // The handler is taken off the old controller and put on the new one, so only
                // interpreter changes of the current controller are forwarded.
                if (currentKrlController != null)
                {
                    currentKrlController.InterpretersChanged -= OnInterpretersChanged;
                }

                currentKrlController = value;

                if (currentKrlController != null)
                {
                    currentKrlController.InterpretersChanged += OnInterpretersChanged;
                }

                // Robot data that belongs to another controller is disposed; data for the same
                // controller is kept.
                if (robotData != null && !ReferenceEquals(robotData.Controller, currentKrlController))
                {
                    robotData?.Dispose();
                    robotData = null;
                }
                
                // Both events are raised because the interpreter list is read from the controller
                // and changes with it.
                CurrentKrlControllerChanged?.Invoke(this, EventArgs.Empty);
                CurrentKrlInterpretersChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <inheritdoc />
        public IReadOnlyCollection<IInterpreter> CurrentKrlInterpreters => CurrentKrlController?.Interpreters;

        /// <inheritdoc />
        public IVariableMonitoring VariableMonitoring => variableMonitoringService ?? (variableMonitoringService = new VariableMonitoringService(this));

        /// <inheritdoc />
        public IRobotDebugData RobotData => robotData ?? 
                                            (robotData = RobotComponent?.GetKrlExecutor()?.KrlController is var controller && controller != null ? new RobotDebugData(controller) : null);

        /// <inheritdoc />
        public void Save()
        {
            variableMonitoringService?.Save();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                // Only debug scopes that implement IDisposable are disposed.
                foreach (var debugScope in managedDebugScopes.OfType<IDisposable>())
                {
                    debugScope.Dispose();                    
                }
                
                simulationControl.SimulationStateChanged -= OnSimulationStateChanged;

                if (currentKrlController != null)
                {
                    currentKrlController.InterpretersChanged -= OnInterpretersChanged;
                }

                variableMonitoringService?.Dispose();

                robotData?.Dispose();
                robotData = null;
            }

            disposed = true;
        }

        private void OnInterpretersChanged(object sender, InterpetersChangedEventArgs e)
        {
            CurrentKrlInterpretersChanged?.Invoke(this, EventArgs.Empty);
        }

        private void UpdateSimulationState()
        {
            // SimulationState is assigned first because the active flag is derived from it: only
            // Idle counts as inactive.
            SimulationState = simulationControl.SimulationState;
            IsSimulationActive = SimulationState != SimulationState.Idle;
            CurrentKrlController = simulationControl.GetKrlController(RobotComponent);
        }

        private void OnSimulationStateChanged(object sender, SimulationStateChangedEventArgs e)
        {
            UpdateSimulationState();
        }

        private InterpreterType GetInterpreterTypeForSubmitName(IManagedProgram program)
        {
            var name = program.Name;
            var krlController = CurrentKrlController;

            // Without a running simulation or a controller there are no live interpreters, so the
            // submit mapping comes from configuration.
            if (!IsSimulationActive || krlController == null)
            {
                // If the simulation is not running we take the config of the simulation
                return GetSubmitInterpreterTypeFromConfiguration(program.Manager, name);
            }

            // Only the file name is used: a program named Sps.src gives Sps.sub, which matches the
            // first interpreter whose path ends in that text, ignoring case; no match gives None.
            var moduleName = Path.GetFileNameWithoutExtension(name) + ".sub";
            return krlController.Interpreters.FirstOrDefault(i =>
                i.Path.EndsWith(moduleName, StringComparison.InvariantCultureIgnoreCase))?.InterpreterType ?? InterpreterType.None;
        }

        private InterpreterType GetSubmitInterpreterTypeFromConfiguration(IProgramManager manager, string name)
        {
            // Here the comparison is exact and case-sensitive against the name without extension,
            // so Sps.src must match a configured SubmitModuleName of Sps; a null manager, a null
            // configuration or no match gives None.
            var moduleName = Path.GetFileNameWithoutExtension(name);
            var submitConfig = manager?.SimulationConfiguration?.StartSubmits.FirstOrDefault(s => moduleName.Equals(s.SubmitModuleName));
            return submitConfig?.InterpreterType ?? InterpreterType.None;
        }
    }
}
