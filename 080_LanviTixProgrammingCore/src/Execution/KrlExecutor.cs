/*
 * Wraps the component's standard robot executor and flips its enabled flag, so that turning this
 * behavior on turns the standard one off. Program lists, the active program and the signal maps
 * are passed through to that executor, and the stepping and program-pointer members throw.
 * Initialize runs once through the base OnFinalize. It creates the default properties and
 * subscribes to the original executor's program events, its IsEnabled property and this behavior's
 * two online properties, then re-raises them as this executor's own events. Invalidate detaches
 * the property handlers and disposes the helpers. SetInterpreter injects the controller, and
 * SetCurrentStatement and SetProgramFinished report statement progress and the end of a program.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Caliburn.Micro;
using LanviTix.ProgrammingCore.Debugging;
using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Properties;
using LanviTix.ProgrammingCore.Statements;
using BelneVel.KrlController.Core;
using BelneVel.KrlController.Core.Signals;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Execution
{
    /// <summary>
    /// Custom executor that sits on top of the standard executor and override its behavior with KRL parts of the
    /// simulation.
    /// <para />
    /// This executor is hiding the original standard executor as long as it is enabled. If disabled, the standard executor
    /// is enabled and thus taking over the control again.
    /// <para />
    /// Execution of KRL programs starts by running the start statements in the KRC file followed by the main program.
    /// </summary>
    /// <remarks>There should only be one instance of this executor per simulation component.</remarks>
    public partial class KrlExecutor : KrlExecutorBase, IKrlRobotExecutor, IKrlRobotExecutorInitializer
    {
        /// <summary>
        /// Backing field for ActiveProgramManager; ActiveProgramManagerChanged is raised only when
        /// a different reference is assigned.
        /// </summary>
        private IProgramManager activeProgramManager;
        /// <summary>
        /// The original executor's IsEnabled property, stored so Invalidate can detach the handler
        /// from the same instance it was attached to.
        /// </summary>
        private IProperty isEnabledProperty;
        private IKrlController krlController;
        /// <summary>
        /// Created in Initialize with this executor and disposed in Invalidate.
        /// </summary>
        private KrlExecutorManagerActivator managerActivator;
        private IProperty onlineConnectionModeProperty;
        private IProperty onlineExecutionProperty;
        /// <summary>
        /// Filled lazily by RobotDebugScope and stays null until a debug manager returns a scope.
        /// </summary>
        private IRobotDebugScope robotDebugScope;

        /// <inheritdoc />
        public event EventHandler<EventArgs> ActiveProgramChanged;

        /// <inheritdoc />
        public event EventHandler ActiveProgramManagerChanged;

        /// <inheritdoc />
        public event EventHandler<KrlControllerChangedEventArgs> ControllerChanged;

        /// <inheritdoc />
        public event EventHandler<EventArgs> CurrentStatementChanged;

        /// <inheritdoc />
        public event EventHandler IsEnabledChanged;

        /// <inheritdoc />
        public event EventHandler OnlineConnectionChanged;

        /// <inheritdoc />
        public event EventHandler<ProgramAddedEventArgs> ProgramAdded;

        /// <inheritdoc />
        public event EventHandler<EventArgs> ProgramFinished;

        /// <inheritdoc />
        public event EventHandler<ProgramRemovingEventArgs> ProgramRemoving;

        /// <inheritdoc />
        public event EventHandler<StatementExecutedEventArgs> StatementExecuted;

        /// <inheritdoc />
        public event EventHandler<StatementExecutingEventArgs> StatementExecuting;

        /// <inheritdoc />
        public ISimComponent RobotComponent => CurrentComponent;

        /// <inheritdoc />
        public IStatement CurrentStatement { get; private set; }

        /// <inheritdoc />
        public IStatementScope CurrentScope => CurrentStatement?.ParentScope;

        #region Unsupported Create3D features
        /// <summary>
        /// This method is not supported for KRL robots!
        /// </summary>
        public IProgram CreateProgram()
        {
            // These program-management members forward to the original executor;
            // GetOriginalExecutor(true) throws InvalidOperationException when the component is not
            // a valid wrapper or has no robot executor behavior.
            return GetOriginalExecutor(true).CreateProgram();
        }

        /// <summary>
        /// This method is not supported for KRL robots!
        /// </summary>
        public IProgram CreateProgram(string name)
        {
            return GetOriginalExecutor(true).CreateProgram(name);
        }

        /// <summary>
        /// This method is not supported for KRL robots!
        /// </summary>
        public void DeleteProgram(IProgram program)
        {
            GetOriginalExecutor(true).DeleteProgram(program);
        }

        /// <summary>
        /// This method is not supported for KRL robots!
        /// </summary>
        public void ClearPrograms()
        {
            GetOriginalExecutor(true).ClearPrograms();
        }

        /// <summary>
        /// This method is not supported for KRL robots!
        /// </summary>
        public void Continue()
        {
            // Each stepping, reset and program-pointer member throws NotSupportedException
            // unconditionally, so generic callers must not invoke them on this behavior.
            throw new NotSupportedException("Not supported with KRL execution.");
        }

        /// <summary>
        /// This method is not supported for KRL robots!
        /// </summary>
        public void Continue(double time)
        {
            throw new NotSupportedException("Not supported with KRL execution.");
        }

        /// <summary>
        /// This method is not supported for KRL robots!
        /// </summary>
        public bool ExecuteStep(bool immediate)
        {
            throw new NotSupportedException("Not supported with KRL execution.");
        }

        /// <summary>
        /// This method is not supported for KRL robots!
        /// </summary>
        public void Reset()
        {
            throw new NotSupportedException("Not supported with KRL execution.");
        }

        /// <summary>
        /// This method is not supported for KRL robots!
        /// </summary>
        public void SetProgramPointer(int statementIndex, IStatementScope scope)
        {
            throw new NotSupportedException("Not supported with KRL execution.");
        }

        /// <summary>
        /// This method is not supported for KRL robots!
        /// </summary>
        public void JumpToScope(IStatementScope scope)
        {
            throw new NotSupportedException("Not supported with KRL execution.");
        }

        /// <summary>
        /// This method is not supported for KRL robots!
        /// </summary>
        public void NotifyStatementExecutedEx(IStatement statement)
        {
            throw new NotSupportedException("Not supported with KRL execution.");
        }
        #endregion

        #region CustomExecutor
        /// <inheritdoc />
        public IProgram Program => GetOriginalExecutor(false)?.Program;

        /// <inheritdoc />
        public IEnumerable<IProgram> Programs => GetOriginalExecutor(false)?.Programs;

        /// <inheritdoc />
        public IProgram ActiveProgram
        {
            // Reads use the non-throwing lookup and yield null when the original executor is
            // missing; writes use the throwing lookup.
            get => GetOriginalExecutor(false)?.ActiveProgram;
            set => GetOriginalExecutor(true).ActiveProgram = value;
        }

        /// <inheritdoc />
        public bool IsLooping
        {
            // Stored only on this behavior and not forwarded to the original executor.
            get;
            set;
        }

        /// <inheritdoc />
        ISignalMap IExecutor.DigitalInputSignals { get => GetOriginalExecutor(false)?.DigitalInputSignals; set => GetOriginalExecutor(true).DigitalInputSignals = value; }

        /// <inheritdoc />
        ISignalMap IExecutor.DigitalOutputSignals { get => GetOriginalExecutor(false)?.DigitalOutputSignals; set => GetOriginalExecutor(true).DigitalOutputSignals = value; }

        /// <inheritdoc />
        public IProcessHandler StatementHandler { get; set; }

        /// <inheritdoc />
        public bool IsIdle => true;

        #endregion

        #region ICreateExecutor
        /// <inheritdoc />
        public IRobotExecutor OriginalExecutor => GetOriginalExecutor(false);

        /// <summary>
        /// This executor counts as enabled exactly when the original is disabled. If the original
        /// is disabled this returns true; if the original is missing, the null-coalesce gives true
        /// and this returns false. Setting true writes false to the original.
        /// </summary>
        public bool IsEnabled
        {
            get => !(GetOriginalExecutor(false)?.IsEnabled ?? true);
            set => GetOriginalExecutor(true).IsEnabled = !value;
        }
        #endregion
        #region ILandaliaRobotExecutor
        /// <inheritdoc />
        public MotionKind ActiveMotionKind
        {
            // Enum values are held as string list properties created by EnsureProperty, and Spline
            // is passed as the default value.
            get => this.GetEnumPropertyValue(nameof(ActiveMotionKind), MotionKind.Spline);
            set => this.SetEnumPropertyValue(nameof(ActiveMotionKind), value);
        }

        public bool OnlineExecution
        {
            get => this.GetPropertyValue(nameof(OnlineExecution), false);
            set => this.SetPropertyValue(nameof(OnlineExecution), value);
        }

        public string OnlineAddress
        {
            // Coalesces a null property value to an empty string, so callers never see null.
            get => this.GetPropertyValue(nameof(OnlineAddress), string.Empty) ?? string.Empty;
            set => this.SetPropertyValue(nameof(OnlineAddress), value);
        }

        public SimulationMode OnlineSimulationMode
        {
            // EnsureProperties creates no OnlineSimulationMode property, so this reads the
            // property only if it already exists and otherwise passes Debug as the default.
            get => this.GetEnumPropertyValue(nameof(OnlineSimulationMode), SimulationMode.Debug);
            set => this.SetEnumPropertyValue(nameof(OnlineSimulationMode), value);
        }

        public OnlineConnectionMode OnlineConnectionMode
        {
            // The ViewOnly default here only matters when the property is absent; EnsureProperties
            // creates it with Synchronizing.
            get => this.GetEnumPropertyValue(nameof(OnlineConnectionMode), OnlineConnectionMode.ViewOnly);
            set => this.SetEnumPropertyValue(nameof(OnlineConnectionMode), value);
        }

        public bool EnableSafeMonitoring
        {
            // Created hidden in EnsureProperties (isVisible false), unlike the other ensured
            // properties.
            get => this.GetPropertyValue(nameof(EnableSafeMonitoring), defaultValue: false);
            set => this.SetPropertyValue(nameof(EnableSafeMonitoring), value);
        }

        public IProgramManager ActiveProgramManager
        {
            get => activeProgramManager;
            internal set
            {
                // Compares by reference, so assigning the same manager again raises no event.
                if (activeProgramManager == value)
                {
                    return;
                }

                activeProgramManager = value;
                ActiveProgramManagerChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Unlike ActiveProgramManager, these two setters raise no change event.
        /// </summary>
        public IProgramManager ProgramManager { get; internal set; }

        public IProgramManager OnlineProgramManager { get; internal set; }

        public IKrlController KrlController
        {
            get => krlController;
            private set
            {
                // Assigning the same controller again is ignored, so ControllerChanged fires only
                // on a real change.
                if (krlController == value)
                {
                    return;
                }

                // The old value is captured before overwriting, so the event arguments carry both
                // the previous and the new controller.
                IKrlController oldValue = krlController;
                krlController = value;
                ControllerChanged?.Invoke(this, new KrlControllerChangedEventArgs(oldValue, krlController));
            }
        }

        public IInterpreter Interpreter { get; private set; }

        public IRobotDebugScope RobotDebugScope
        {
            get
            {
                // Resolved only after initialization. A null result is not cached as final, so the
                // lookup is retried on the next access.
                if (IsInitialized && robotDebugScope == null)
                {
                    robotDebugScope = IoC.Get<IDebugManager>()?.GetRobotDebugScope(CurrentComponent);
                }

                return robotDebugScope;
            }
        }

        public bool TrySetDigitalInputSignals(ISignalMap signals)
        {
            // Goes through the explicit interface setter. Any exception, including the
            // InvalidOperationException for a missing original executor, is logged and turned into
            // false.
            try
            {
                ((IExecutor)this).DigitalInputSignals = signals;
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error("Error when attempting to set input signals.", ex);
                return false;
            }
        }

        public bool TrySetDigitalOutputSignals(ISignalMap signals)
        {
            try
            {
                ((IExecutor)this).DigitalOutputSignals = signals;
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error("Error when attempting to set output signals.", ex);
                return false;
            }
        }

        public IKrlRobotExecutorSettings Settings { get; private set; }

        public ISimulationConfiguration Configuration { get; private set; }

        public IOnlineConnectionHandler OnlineConnection { get; private set; }

        public void SetOnlineConnection(IOnlineConnectionHandler onlineConnection)
        {
            // Only stores the handler and raises no event.
            OnlineConnection = onlineConnection;
        }

        public void SetInterpreter(IKrlController controller, IInterpreter interpreter)
        {
            // The controller is assigned first, so ControllerChanged handlers still see the
            // previous Interpreter value.
            KrlController = controller;
            Interpreter = interpreter;
        }

        public void SetProgramFinished()
        {
            // Subscribers are notified before any submit interpreter is stopped.
            ProgramFinished?.Invoke(this, EventArgs.Empty);

            // With the default ProgramEndMode (StopSubmits), every running submit interpreter is
            // stopped. With another mode they keep running.
            if (this.GetEnumPropertyValue("ProgramEndMode", ProgramEndMode.StopSubmits) == ProgramEndMode.StopSubmits)
            {
                StopSubmits();
            }

            // Execution stops only when no submit interpreter reports Running, so under a
            // non-stopping end mode a running submit keeps execution alive.
            if (!HasActiveSubmits())
            {
                StopExecution();
            }
        }

        public void SetCurrentStatement(IStatement statement)
        {
            // Setting the same statement again raises no events.
            if (CurrentStatement == statement)
            {
                return;
            }

            // Events fire in a fixed order: Executed for the previous statement, then
            // CurrentStatementChanged, then Executing for the new one. Passing null ends the
            // current statement without starting another.
            if (CurrentStatement != null)
            {
                StatementExecuted?.Invoke(this, new StatementExecutedEventArgs(this, true, CurrentStatement));
            }

            CurrentStatement = statement;
            CurrentStatementChanged?.Invoke(this, EventArgs.Empty);

            if (CurrentStatement != null)
            {
                StatementExecuting?.Invoke(this, new StatementExecutingEventArgs(this, true, CurrentStatement));
            }
        }

        /// <summary>
        /// Creates an instance of the KRL executor in the specified component.
        /// </summary>
        /// <param name="simComponent">The simulation component.</param>
        public static void Create(ISimComponent simComponent)
        {
            // Adds the behavior to the root node and disables the first robot executor found
            // there. First throws if none exists.
            simComponent.RootNode.CreateBehavior<KrlExecutor>("KrlExecutor");

            var existingExecutor =
                simComponent.RootNode.Behaviors.OfType<IRobotExecutor>().First();
            existingExecutor.IsEnabled = false;

            // Both signal maps of that executor get their StartIndex property set to 1.
            existingExecutor.DigitalInputSignals.GetProperty("StartIndex").Value = 1;
            existingExecutor.DigitalOutputSignals.GetProperty("StartIndex").Value = 1;
        }
        #endregion ILandaliaRobotExecutor
        /// <summary>
        /// Called from the base OnFinalize after CurrentComponent and CurrentNode are set.
        /// </summary>
        protected override void Initialize()
        {
            // Must run before the GetProperty calls below, which expect these properties to exist.
            EnsureProperties();
            RemoveObsoleteProperties();

            // Save the property we are observing so we can unsubscribe in Invalidate(). This is due to BatchMode where
            // behaviors are serialized before Invalidate() is called.
            onlineExecutionProperty = GetProperty(nameof(OnlineExecution));
            onlineExecutionProperty.PropertyChanged += OnOnlineExecutionPropertyChanged;
            onlineConnectionModeProperty = GetProperty(nameof(OnlineConnectionMode));
            onlineConnectionModeProperty.PropertyChanged += OnOnlineConnectionModePropertyChanged;

            // Throws if the original executor is missing. The base logs and rethrows, and the
            // behavior stays uninitialized.
            IRobotExecutor originalExecutor = GetOriginalExecutor(true);
            originalExecutor.ProgramAdded += OnOriginalExecutorProgramAdded;
            originalExecutor.ProgramRemoving += OnOriginalExecutorProgramRemoving;
            originalExecutor.ActiveProgramChanged += OnOriginalExecutorActiveProgramChanged;

            // Get the IsEnabled property of the original executor. Needed to know if we are turned on or off.
            isEnabledProperty = originalExecutor.GetProperty("IsEnabled");
            isEnabledProperty.PropertyChanged += OnIsEnabledChanged;

            // Both receive this executor. Invalidate disposes them when they implement
            // IDisposable.
            Configuration = new SimulationConfiguration(this);
            Settings = new KrlExecutorSettings(this);

            managerActivator = new KrlExecutorManagerActivator(this);
        }

        protected override void Invalidate()
        {
            // Detaches from the stored property instances rather than looking them up again.
            isEnabledProperty.PropertyChanged -= OnIsEnabledChanged;
            onlineExecutionProperty.PropertyChanged -= OnOnlineExecutionPropertyChanged;
            onlineConnectionModeProperty.PropertyChanged -= OnOnlineConnectionModePropertyChanged;

            (Configuration as IDisposable)?.Dispose();
            (Settings as IDisposable)?.Dispose();

            managerActivator?.Dispose();
        }

        private void EnsureProperties()
        {
            this.EnsureProperty(nameof(OnlineExecution), false, true);
            this.EnsureProperty(nameof(OnlineAddress), string.Empty, true);
            this.EnsureProperty(nameof(OnlineConnectionMode), OnlineConnectionMode.Synchronizing, true);
            this.EnsureProperty("ProgramModuleName", "Main", true);
            this.EnsureProperty("ProgramStepMode", StepMode.Null, true);
            this.EnsureProperty("MotionExecutionLog", false, true);
            this.EnsureProperty("TraceDataRecording", true, true);
            this.EnsureProperty("Submit1ModuleName", "sps", true);
            this.EnsureProperty(nameof(ActiveMotionKind), MotionKind.Spline, true);
            this.EnsureProperty("ProgramEndMode", ProgramEndMode.StopSubmits, true);
            this.EnsureProperty(nameof(EnableSafeMonitoring), false, false);
            this.EnsureProperty("ProgramData", string.Empty, true);
        }

        /// <summary>
        /// Gets the original robot executor behavior.
        /// </summary>
        /// <param name="throwException"><c>True</c> to throw an exception if robot executor is missing.</param>
        private IRobotExecutor GetOriginalExecutor(bool throwException)
        {
            // The component is used only when it is a wrapper whose IsValid is true; otherwise the
            // lookup is treated as missing.
            ISimComponent simComponent = CurrentComponent is IWrapper { IsValid: true } ? CurrentComponent : null;
            if (simComponent?.GetBehavior(BehaviorType.RobotExecutor) is IRobotExecutor originalExecutor)
            {
                return originalExecutor;
            }

            if (!throwException)
            {
                return null;
            }

            throw new InvalidOperationException($"Invalid operation. Executor behavior is missing.");
        }

        private bool HasActiveSubmits()
        {
            // Returns false when no controller has been set.
            return KrlController != null && KrlController.GetSubmitInterpreters().Any(s => s.State == InterpreterState.Running);
        }

        /// <summary>
        /// Event raised when [is enabled] value is changed.
        /// </summary>
        private void OnIsEnabledChanged(object sender, PropertyChangedEventArgs e)
        {
            // Not interested in events when invalid
            if (!IsValid)
            {
                return;
            }

            IsEnabledChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnOnlineConnectionModePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Not interested in events when invalid
            if (!IsValid)
            {
                return;
            }

            OnlineConnectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnOnlineExecutionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Not interested in events when invalid
            if (!IsValid)
            {
                return;
            }

            // Changes to OnlineExecution and to OnlineConnectionMode both surface as the same
            // OnlineConnectionChanged event.
            OnlineConnectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnOriginalExecutorActiveProgramChanged(object sender, EventArgs e)
        {
            // Re-raised with this executor as the sender.
            ActiveProgramChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnOriginalExecutorProgramAdded(object sender, ProgramAddedEventArgs e)
        {
            // New arguments wrap the same program, so subscribers receive this executor as the
            // sender instead of the original executor.
            ProgramAdded?.Invoke(this, new ProgramAddedEventArgs(e.Program));
        }

        private void OnOriginalExecutorProgramRemoving(object sender, ProgramRemovingEventArgs e)
        {
            ProgramRemoving?.Invoke(this, new ProgramRemovingEventArgs(e.Program));
        }

        private void RemoveObsoleteProperties()
        {
            // Removes the property from the component itself, not from this behavior.
            CurrentComponent.RemoveProperty("KRC_VrcManagerName");
        }

        private void StopSubmits()
        {
            // The running submits are copied to a list first, so stopping interpreters cannot
            // alter the sequence being enumerated.
            foreach (IInterpreter interpreter in KrlController.GetSubmitInterpreters(InterpreterState.Running).ToList())
            {
                interpreter.Stop();
            }
        }
    }
}
