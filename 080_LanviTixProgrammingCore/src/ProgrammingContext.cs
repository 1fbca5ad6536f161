using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.Progress;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Contains the current programming state which is kept up to date by observing the simulation context.
    /// </summary>
    public class ProgrammingContext : IProgrammingContext
    {
        /// <summary>
        /// Indicates whether this instance or any subordinate context is disposed.
        /// </summary>
        protected bool Disposed;

        /// <summary>
        /// Used only to subscribe to and unsubscribe from SelectionChanged; any selection change
        /// triggers a full refresh.
        /// </summary>
        private readonly ISelectionManager selectionManager;
        /// <summary>
        /// Maps each tracked property name to the method that raises its dedicated event, so
        /// OnChanged can raise the specific event after the generic PropertyChanged.
        /// </summary>
        private readonly Dictionary<string, Action> propertyEventMapping;
        /// <summary>
        /// Created here rather than injected because it takes this context as its argument; it is
        /// refreshed at the end of every InternalRefresh.
        /// </summary>
        private readonly StatementTeachContext statementTeachContext;

        /// <summary>
        /// Creates a new programming context instance.
        /// </summary>
        /// <param name="robotComponent">The current active robot component or null</param>
        /// <param name="selectionManager">The current active selection manager</param>
        /// <param name="krlTeachContext">The krl teach context</param>
        public ProgrammingContext(ISimComponent robotComponent, ISelectionManager selectionManager, IKrlTeachContext krlTeachContext)
        {
            // Must be assigned before Refresh runs below, since Dispose later unsubscribes through
            // this field.
            this.selectionManager = selectionManager;
            // Keys must match the names the Set methods add to the change list. A name that is
            // missing here still raises PropertyChanged but not its dedicated event.
            propertyEventMapping = new Dictionary<string, Action>
                                   {
                                       {nameof(ActiveComponent), OnActiveComponentChanged},
                                       {nameof(ActiveExecutor), OnActiveExecutorChanged},
                                       {nameof(ActiveKrlExecutor), OnActiveKrlExecutorChanged},
                                       {nameof(ActiveConfiguration), OnActiveConfigurationChanged},
                                       {nameof(ActiveSettings), OnActiveSettingsChanged},
                                       {nameof(ActiveProgramManager), OnActiveProgramManagerChanged},
                                       {nameof(IsActiveProgramManagerReady), OnIsActiveProgramManagerReadyChanged},
                                       {nameof(ActiveOnlineConnection), OnActiveOnlineConnectionChanged},
                                       {nameof(ActiveProgram), OnActiveProgramChanged},
                                       {nameof(ActiveExecutionMode), OnActiveExecutionModeChanged},
                                       {nameof(OnlineConnectionMode), OnOnlineConnectionModeChanged},
                                       {nameof(IsKrlViewActive), OnIsKrlViewActiveChanged},
                                       {nameof(IsDataViewActive), OnIsDataViewActiveChanged},
                                   };

            // Assigned before statementTeachContext is created, so that context can reach
            // KrlTeachContext through this instance during construction.
            KrlTeachContext = krlTeachContext;
            // Must exist before Refresh below, because InternalRefresh calls
            // statementTeachContext.Refresh unconditionally.
            statementTeachContext = new StatementTeachContext(this);

            // Subscribed before the first refresh so a selection change arriving afterwards is not
            // missed. The initial state comes from robotComponent, not from the selection manager.
            selectionManager.SelectionChanged += OnSelectionChanged;
            // Initial refresh. All properties start at their defaults (null, false, Integrated),
            // so any non-default value is reported as a change to subscribers already attached.
            Refresh(robotComponent);
        }

        /// <summary>
        /// Invoked when something changed.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Raised when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised when the <see cref="P:LanviTix.ProgrammingCore.ProgrammingContext.ActiveComponent" /> property value changes.
        /// </summary>
        public event EventHandler ActiveComponentChanged;

        /// <summary>
        /// Raised when the <see cref="P:LanviTix.ProgrammingCore.ProgrammingContext.ActiveExecutor" /> property value changes.
        /// </summary>
        public event EventHandler ActiveExecutorChanged;

        /// <summary>
        /// Raised when the <see cref="P:ActiveKrlExecutor" /> property value changes.
        /// </summary>
        public event EventHandler ActiveKrlExecutorChanged;

        /// <summary>
        /// Raised when the <see cref="P:LanviTix.ProgrammingCore.ProgrammingContext.ActiveConfiguration" /> property value changes.
        /// </summary>
        public event EventHandler ActiveConfigurationChanged;

        /// <summary>
        /// Raised when the <see cref="P:ActiveSettings" /> property value changes.
        /// </summary>
        public event EventHandler ActiveSettingsChanged;

        /// <summary>
        /// Raised when the <see cref="P:ActiveProgramManager" /> property value changes.
        /// </summary>
        public event EventHandler ActiveProgramManagerChanged;

        /// <summary>
        /// Raised when the <see cref="P:IsActiveProgramManagerReady" /> property value changes.
        /// </summary>
        public event EventHandler IsActiveProgramManagerReadyChanged;

        /// <summary>
        /// Raised when the <see cref="P:LanviTix.ProgrammingCore.ProgrammingContext.ActiveOnlineConnection" /> property value changes.
        /// </summary>
        public event EventHandler ActiveOnlineConnectionChanged;

        /// <summary>
        /// Raised when the <see cref="P:LanviTix.ProgrammingCore.ProgrammingContext.ActiveProgram" /> property value changes.
        /// </summary>
        public event EventHandler ActiveProgramChanged;

        /// <summary>
        /// Raised when a property of the <see cref="P:LanviTix.ProgrammingCore.ProgrammingContext.ActiveProgram" /> property value changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs> ActiveProgramPropertyChanged;

        /// <summary>
        /// Raised when the <see cref="P:LanviTix.ProgrammingCore.ProgrammingContext.ActiveExecutionMode" /> property value changes.
        /// </summary>
        public event EventHandler ActiveExecutionModeChanged;

        /// <summary>
        /// Raised when the <see cref="P:OnlineConnectionMode" /> property value changes.
        /// </summary>
        public event EventHandler OnlineConnectionModeChanged;

        /// <summary>
        /// Raised when the <see cref="P:IsKrlViewActive" /> property value changes.
        /// </summary>
        public event EventHandler IsKrlViewActiveChanged;

        /// <summary>
        /// Raised when the <see cref="P:IsDataViewActive" /> property value changes.
        /// </summary>
        public event EventHandler IsDataViewActiveChanged;

        /// <summary>
        /// Raised when the <see cref="P:ActiveProgramManager.ProgramSynchronizationState" /> property value changes.
        /// </summary>
        public event EventHandler<ManagedProgramSynchronizationStateChangedEventArgs> ProgramSynchronizationStateChanged;

        /// <summary>
        /// Raised when a property of the <see cref="P:LanviTix.ProgrammingCore.ProgrammingContext.ActiveConfiguration" /> property value changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs> ActiveConfigurationPropertyChanged;

        /// <summary>
        /// Raised when a property of the <see cref="P:LanviTix.ProgrammingCore.ProgrammingContext.ActiveSettings" /> property value changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs> ActiveSettingsPropertyChanged;

        /// <inheritdoc/>
        public void Dispose()
        {
            // disposing is always true from this path. The GC.SuppressFinalize call is a no-op
            // unless a derived type adds a finalizer.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns the <see cref="T:TelveVo.Create3D.ISimComponent" /> that is the currently active one for programming or null.
        /// </summary>
        /// <remarks>The currently active component is the last selected one.</remarks>
        public ISimComponent ActiveComponent { get; private set; }

        /// <summary>
        /// Returns the active executor or null.
        /// </summary>
        public IExecutor ActiveExecutor { get; private set; }

        /// <summary>
        /// Returns the active executor used to program and to execute a robot or null if and only if <see cref="P:ActiveComponent" /> is null.
        /// </summary>
        public IKrlRobotExecutor ActiveKrlExecutor { get; private set; }

        /// <summary>
        /// Returns the active configuration.
        /// </summary>
        public ISimulationConfiguration ActiveConfiguration { get; private set; }

        /// <summary>
        /// Returns the settings of the active executor.
        /// </summary>
        public IKrlRobotExecutorSettings ActiveSettings { get; private set; }

        /// <summary>
        /// Returns the program manager which handles the programs of the active robot.
        /// </summary>
        public IProgramManager ActiveProgramManager { get; private set; }

        /// <summary>
        /// Indicates whether the active program manager is ready.
        /// </summary>
        public bool IsActiveProgramManagerReady { get; private set; }

        /// <summary>
        /// Returns the active online connection handler or null.
        /// </summary>
        /// <remarks>
        /// The active online connection handler is not null if and only if the motion execution mode of the robot is set to <see cref="F:MotionExecutionType.Online" />,
        /// that is, if <see cref="!:ProgrammingContext.ActiveExecutionMode" /> returns online.
        /// </remarks>
        public IOnlineConnectionHandler ActiveOnlineConnection { get; private set; }

        /// <summary>
        /// Returns the active program or null.
        /// </summary>
        public IManagedProgram ActiveProgram { get; private set; }

        /// <summary>
        /// Returns the current motion execution mode of the active robot component or <see cref="F:LanviTix.ProgrammingCore.MotionExecutionType.Integrated" />
        /// if no robot component is active or the active robot has no executor.
        /// </summary>
        public MotionExecutionType ActiveExecutionMode { get; private set; }

        /// <summary>
        /// Returns the current online connection mode of the active robot component or <see cref="F:LanviTix.ProgrammingCore.OnlineConnectionMode.Synchronizing" />
        /// if no robot component is active or the active robot has no executor.
        /// </summary>
        public OnlineConnectionMode OnlineConnectionMode { get; private set; }

        /// <summary>
        /// True only when ActiveSettings is non-null and reports its KRL view as active.
        /// </summary>
        public bool IsKrlViewActive { get; private set; }

        /// <summary>
        /// True only when ActiveSettings is non-null and reports its data view as active.
        /// </summary>
        public bool IsDataViewActive { get; private set; }

        /// <summary>
        /// Exposed through the interface type so callers cannot reach the concrete context.
        /// </summary>
        public IStatementTeachContext StatementTeachContext => statementTeachContext;

        /// <summary>
        /// Set once in the constructor. Dispose disposes it if it implements IDisposable, so this
        /// context owns it.
        /// </summary>
        public IKrlTeachContext KrlTeachContext { get; }

        /// <summary>
        /// Updates the current programming state, raising events for all changed properties.
        /// </summary>
        /// <param name="robotComponent">The robot component</param>
        /// <remarks>Typically, no manual refresh is needed as the programming context observes the relevant property changes of the simulation context.
        /// If <paramref name="robotComponent"/> is null, refreshes the context for actually active component.</remarks>
        public void Refresh(ISimComponent robotComponent)
        {
            // After disposal no state is recomputed and no events are raised. This also makes
            // later handler callbacks from detached sources harmless.
            if (Disposed)
                return;

            // Initial capacity 10 is a sizing hint only; up to 13 property names can be added in
            // one pass.
            var changedProperties = new List<string>(10);
            // Collects all changes first, then raises events. Subscribers therefore always see a
            // fully updated context instead of one half-way through a refresh.
            InternalRefresh(robotComponent, changedProperties);
            // Nothing is raised, including Changed, when every value is equal to its previous one.
            // Repeated refreshes with the same state are silent.
            if (changedProperties.Count == 0)
                return;

            // Passing null to Refresh clears ActiveComponent, which cascades every dependent value
            // to null, false or its default mode.
            OnChanged(changedProperties);
        }

        /// <summary>
        /// Forces to refresh the programming context for the Sim context.
        /// </summary>
        /// <remarks>
        /// Typically, no manual refresh is needed as the programming context observes the relevant property changes of the simulation context.
        /// </remarks>
        public void Refresh()
        {
            // An invalidated component is treated as no selection, so the refresh clears the
            // context instead of reading from a dead object.
            var robotComponent = ActiveComponent?.IsValid == true ? ActiveComponent : null;
            Refresh(robotComponent);
        }

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged" /> and <see cref="E:Changed" /> events.
        /// </summary>
        /// <param name="changedProperties">The collecetion of changed properties</param>
        protected virtual void OnChanged(List<string> changedProperties)
        {
            // Events are raised in the order the Set methods ran in InternalRefresh: component
            // first, view flags last.
            foreach (var changedProperty in changedProperties)
            {
                // A new event-args instance is created for each name. WPF bindings on this object
                // react per property.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(changedProperty));

                // Names without a mapping still raise PropertyChanged. All names added by the Set
                // methods currently have a mapping.
                if (propertyEventMapping.TryGetValue(changedProperty, out var handler))
                    handler();
            }

            // Raised once per refresh, after every individual event, regardless of how many
            // properties changed.
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Does the refresh of the programming context.
        /// </summary>
        /// <param name="robotComponent">The current active robot component or null</param>
        /// <param name="changedProperties">Receives a list of changed properties</param>
        /// <remarks>If <paramref name="robotComponent"/> is null, refreshes the context for actually active component.</remarks>
        protected virtual void InternalRefresh(ISimComponent robotComponent, List<string> changedProperties)
        {
            // Order matters: each later step reads properties set by the earlier ones, such as
            // ActiveKrlExecutor, ActiveProgramManager and ActiveSettings. Reordering would leave
            // values one refresh behind.
            SetActiveComponent(robotComponent, changedProperties);
            // Takes the first IExecutor behavior of the component. This is null when no component
            // is active or it has no such behavior.
            SetActiveExecutor(ActiveComponent?.Behaviors.OfType<IExecutor>().FirstOrDefault(), changedProperties);
            SetActiveKrlExecutor(robotComponent?.GetKrlExecutor(), changedProperties);
            SetActiveConfiguration(ActiveKrlExecutor?.Configuration, changedProperties);
            SetActiveSettings(ActiveKrlExecutor?.Settings, changedProperties);
            SetActiveProgramManager(ActiveKrlExecutor?.ActiveProgramManager, changedProperties);
            // A null program manager counts as not ready.
            SetIsActiveProgramManagerReady(ActiveProgramManager?.IsReady == true, changedProperties);
            // This is non-null only when the configuration's motion execution is Online. In any
            // other mode the connection is detached and its events are unsubscribed.
            SetActiveOnlineConnection(GetActiveOnlineConnection(ActiveKrlExecutor), changedProperties);
            SetActiveProgram(ActiveProgramManager?.ActiveProgram, changedProperties);
            // Runs after ActiveKrlExecutor is set, because both mode getters read it.
            SetActiveExecutionMode(GetActiveExecutionMode(), changedProperties);
            SetOnlineConnectionMode(GetOnlineConnectionMode(), changedProperties);
            SetIsKrlViewActive(ActiveSettings?.IsKrlViewActive == true, changedProperties);
            SetIsIsDataViewActive(ActiveSettings?.IsDataViewActive == true, changedProperties);

            // Runs on every refresh, including ones that changed nothing, so the teach context can
            // re-read this context's current state.
            statementTeachContext.Refresh();
        }

        /// <summary>
        /// Releases resources.
        /// </summary>
        /// <param name="disposing"><b>true</b> to release the managed and unmanaged resources, <b>false</b> only to release the unmanaged resources</param>
        protected virtual void Dispose(bool disposing)
        {
            // A second Dispose does nothing, so the selection handler is not removed twice and the
            // teach context is not disposed twice.
            if (Disposed)
                return;

            // Unsubscribed first so no selection event can start a refresh while teardown is in
            // progress.
            selectionManager.SelectionChanged -= OnSelectionChanged;
            // Clears every tracked object and detaches all event handlers from the component,
            // executor, configuration, settings, program manager, connection and program.
            // Subscribers receive the final change events. This must happen before Disposed is
            // set, because Refresh returns early once Disposed is true.
            Refresh(null);

            (KrlTeachContext as IDisposable)?.Dispose();

            // Set last so the clearing refresh above could still run.
            Disposed = true;
        }

        /// <summary>
        /// Invoked when the <see cref="P:LanviTix.ProgrammingCore.ProgrammingContext.ActiveComponent" /> value changes.
        /// </summary>
        protected virtual void OnActiveComponentChanged()
        {
            ActiveComponentChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Invoked when the <see cref="P:LanviTix.ProgrammingCore.ProgrammingContext.ActiveExecutor" /> value changes.
        /// </summary>
        protected virtual void OnActiveExecutorChanged()
        {
            ActiveExecutorChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Invoked when the <see cref="P:ActiveKrlExecutor" /> value changes.
        /// </summary>
        protected virtual void OnActiveKrlExecutorChanged()
        {
            ActiveKrlExecutorChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Invoked when the <see cref="P:LanviTix.ProgrammingCore.ProgrammingContext.ActiveConfiguration" /> value changes.
        /// </summary>
        protected virtual void OnActiveConfigurationChanged()
        {
            ActiveConfigurationChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Invoked when the <see cref="P:ActiveSettings" /> value changes.
        /// </summary>
        protected virtual void OnActiveSettingsChanged()
        {
            ActiveSettingsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Invoked when the <see cref="P:ActiveProgramManager" /> value changes.
        /// </summary>
        protected virtual void OnActiveProgramManagerChanged()
        {
            ActiveProgramManagerChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Invoked when the <see cref="P:IsActiveProgramManagerReady" /> value changes.
        /// </summary>
        protected virtual void OnIsActiveProgramManagerReadyChanged()
        {
            IsActiveProgramManagerReadyChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Invoked when the <see cref="P:LanviTix.ProgrammingCore.ProgrammingContext.ActiveOnlineConnection" /> value changes.
        /// </summary>
        protected virtual void OnActiveOnlineConnectionChanged()
        {
            ActiveOnlineConnectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Invoked when the <see cref="P:LanviTix.ProgrammingCore.ProgrammingContext.ActiveProgram" /> value changes.
        /// </summary>
        protected virtual void OnActiveProgramChanged()
        {
            ActiveProgramChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Invoked when the <see cref="P:LanviTix.ProgrammingCore.ProgrammingContext.ActiveExecutionMode" /> value changes.
        /// </summary>
        protected virtual void OnActiveExecutionModeChanged()
        {
            ActiveExecutionModeChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Invoked when the <see cref="P:OnlineConnectionMode" /> value changes.
        /// </summary>
        private void OnOnlineConnectionModeChanged()
        {
            OnlineConnectionModeChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Invoked when the <see cref="P:IsDataViewActive" /> value changes.
        /// </summary>
        protected virtual void OnIsDataViewActiveChanged()
        {
            IsDataViewActiveChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Invoked when the <see cref="P:IsKrlViewActive" /> value changes.
        /// </summary>
        protected virtual void OnIsKrlViewActiveChanged()
        {
            IsKrlViewActiveChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Invoked when a property of the <see cref="P:ActiveSettings" /> value changes.
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">Event data</param>
        protected virtual void OnSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A settings change can flip IsKrlViewActive or IsDataViewActive. The context is
            // refreshed before forwarding, so handlers of the forwarded event see the updated
            // flags.
            Refresh();
            ActiveSettingsPropertyChanged?.Invoke(this, new PropertyChangedEventArgs(e.PropertyName));
        }

        /// <summary>
        /// Invoked when a property of the "ActiveProgram" value changes.
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">Event data</param>
        protected virtual void OnProgramPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forwards only. No refresh runs, because no tracked context value is derived from
            // program properties.
            ActiveProgramPropertyChanged?.Invoke(this, new PropertyChangedEventArgs(e.PropertyName));
        }

        /// <summary>
        /// Invoked when a property of the <see cref="P:ActiveConfiguration" /> value changes.
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">Event data</param>
        protected virtual void OnConfigurationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Refresh first, so a change such as the motion execution mode is already reflected in
            // ActiveExecutionMode and ActiveOnlineConnection when the forwarded event arrives.
            Refresh();
            ActiveConfigurationPropertyChanged?.Invoke(this, new PropertyChangedEventArgs(e.PropertyName));
        }

        /// <summary>
        /// Returns null when there is no executor, no configuration, or a motion execution mode
        /// other than Online.
        /// </summary>
        private static IOnlineConnectionHandler GetActiveOnlineConnection(IKrlRobotExecutor krlExecutor)
        {
            // A null executor or configuration compares as not Online and yields null.
            return krlExecutor?.Configuration?.MotionExecution != MotionExecutionType.Online ? null : krlExecutor?.OnlineConnection;
        }

        /// <summary>
        /// Refresh() keeps the current component if it is still valid, so this only prunes an
        /// invalid component. The newly selected component is not read here.
        /// </summary>
        private void OnSelectionChanged(object sender, EventArgs eventArgs)
        {
            Refresh();
        }

        private MotionExecutionType GetActiveExecutionMode()
        {
            // With no active component the mode falls back to Integrated, even if a stale executor
            // were somehow present.
            if (ActiveComponent == null)
                return MotionExecutionType.Integrated;

            // Falls back to Integrated when the component has no KRL executor.
            return ActiveKrlExecutor?.Configuration.MotionExecution ?? MotionExecutionType.Integrated;
        }

        private OnlineConnectionMode GetOnlineConnectionMode()
        {
            // With no active component the mode falls back to Synchronizing.
            if (ActiveComponent == null)
                return OnlineConnectionMode.Synchronizing;

            // Falls back to Synchronizing when the component has no KRL executor.
            return ActiveKrlExecutor?.Configuration.OnlineConnectionMode ?? OnlineConnectionMode.Synchronizing;
        }

        private void SetActiveComponent(ISimComponent value, ICollection<string> changedProperties)
        {
            // Uses Equals, so the same component passed again causes no resubscription and no
            // change entry.
            if (Equals(value, ActiveComponent))
                return;

            // Handlers are removed from the old component before the field is replaced, so
            // invalidation or behavior events from a previously selected component never trigger
            // refreshes.
            if (ActiveComponent != null)
            {
                ActiveComponent.ObjectInvalidated -= OnComponentInvalidated;
                ActiveComponent.BehaviorAdded -= OnComponentBehaviorAdded;
            }

            ActiveComponent = value;

            if (ActiveComponent != null)
            {
                // Invalidation of the component triggers a refresh, which then drops it because
                // IsValid is false.
                ActiveComponent.ObjectInvalidated += OnComponentInvalidated;
                // A KRL executor added later (see OnComponentBehaviorAdded) is picked up without a
                // new selection.
                ActiveComponent.BehaviorAdded += OnComponentBehaviorAdded;
            }

            changedProperties.Add(nameof(ActiveComponent));
        }

        private void SetActiveExecutor(IExecutor value, ICollection<string> changedProperties)
        {
            if (Equals(value, ActiveExecutor))
                return;

            ActiveExecutor = value;
            changedProperties.Add(nameof(ActiveExecutor));
        }

        private void SetActiveKrlExecutor(IKrlRobotExecutor value, ICollection<string> changedProperties)
        {
            if (Equals(value, ActiveKrlExecutor))
                return;

            if (ActiveKrlExecutor != null)
            {
                // Uses the executor's own Configuration object, which ActiveConfiguration
                // separately subscribes to with a different handler. Each subscription is removed
                // in its own setter.
                ActiveKrlExecutor.Configuration.PropertyChanged -= OnExecutorConfigurationPropertyChanged;
                ActiveKrlExecutor.ActiveProgramManagerChanged -= OnExecutorActiveProgramManagerChanged;
            }

            ActiveKrlExecutor = value;

            if (ActiveKrlExecutor != null)
            {
                // This subscription only triggers a refresh for MotionExecution changes. Other
                // configuration changes reach subscribers through OnConfigurationPropertyChanged.
                ActiveKrlExecutor.Configuration.PropertyChanged += OnExecutorConfigurationPropertyChanged;
                ActiveKrlExecutor.ActiveProgramManagerChanged += OnExecutorActiveProgramManagerChanged;
            }

            changedProperties.Add(nameof(ActiveKrlExecutor));
        }

        private void SetActiveConfiguration(ISimulationConfiguration value, ICollection<string> changedProperties)
        {
            if (Equals(value, ActiveConfiguration))
                return;

            // Detached before replacing, so the old configuration cannot trigger refreshes or
            // forwarded events.
            if (ActiveConfiguration != null)
                ActiveConfiguration.PropertyChanged -= OnConfigurationPropertyChanged;

            ActiveConfiguration = value;

            if (ActiveConfiguration != null)
                ActiveConfiguration.PropertyChanged += OnConfigurationPropertyChanged;

            changedProperties.Add(nameof(ActiveConfiguration));
        }

        private void SetActiveSettings(IKrlRobotExecutorSettings value, ICollection<string> changedProperties)
        {
            if (Equals(value, ActiveSettings))
                return;

            // Detached before replacing, so view flag changes on old settings are no longer
            // forwarded.
            if (ActiveSettings != null)
                ActiveSettings.PropertyChanged -= OnSettingsPropertyChanged;

            ActiveSettings = value;

            if (ActiveSettings != null)
                ActiveSettings.PropertyChanged += OnSettingsPropertyChanged;

            changedProperties.Add(nameof(ActiveSettings));
        }

        private void SetActiveProgramManager(IProgramManager value, ICollection<string> changedProperties)
        {
            if (Equals(value, ActiveProgramManager))
                return;

            // All three program manager events are removed together, matching the three added
            // below.
            if (ActiveProgramManager != null)
            {
                ActiveProgramManager.ActiveProgramChanged -= OnProgramManagerActiveProgramChanged;
                ActiveProgramManager.ProgramSynchronizationStateChanged -= OnProgramSynchronizationStateChanged;
                ActiveProgramManager.IsReadyChanged -= OnProgramManagerIsReadyChanged;
            }

            ActiveProgramManager = value;

            if (ActiveProgramManager != null)
            {
                ActiveProgramManager.ActiveProgramChanged += OnProgramManagerActiveProgramChanged;
                ActiveProgramManager.ProgramSynchronizationStateChanged += OnProgramSynchronizationStateChanged;
                // Readiness changes trigger a refresh, so IsActiveProgramManagerReady follows the
                // manager without polling.
                ActiveProgramManager.IsReadyChanged += OnProgramManagerIsReadyChanged;
            }

            changedProperties.Add(nameof(ActiveProgramManager));
        }

        private void SetIsActiveProgramManagerReady(bool value, ICollection<string> changedProperties)
        {
            // Equals on booleans boxes both values but compares by value.
            if (Equals(value, IsActiveProgramManagerReady))
                return;

            IsActiveProgramManagerReady = value;
            changedProperties.Add(nameof(IsActiveProgramManagerReady));
        }

        private void SetActiveOnlineConnection(IOnlineConnectionHandler value, ICollection<string> changedProperties)
        {
            if (Equals(value, ActiveOnlineConnection))
                return;

            // State and message changes of the previous connection are detached here, so only the
            // current connection drives refreshes.
            if (ActiveOnlineConnection != null)
            {
                ActiveOnlineConnection.StateChanged -= OnActiveOnlineConnectionStateChanged;
                ActiveOnlineConnection.MessageChanged -= OnActiveOnlineConnectionMessageChanged;
            }

            ActiveOnlineConnection = value;

            if (ActiveOnlineConnection != null)
            {
                // Both state and message changes only trigger a refresh. No tracked value is read
                // from the connection itself, so these refreshes report changes only if something
                // else moved.
                ActiveOnlineConnection.StateChanged += OnActiveOnlineConnectionStateChanged;
                ActiveOnlineConnection.MessageChanged += OnActiveOnlineConnectionMessageChanged;
            }

            changedProperties.Add(nameof(ActiveOnlineConnection));
        }

        private void SetActiveProgram(IManagedProgram value, ICollection<string> changedProperties)
        {
            if (Equals(value, ActiveProgram))
                return;

            // Detached so property changes of a program that is no longer active are not forwarded
            // as ActiveProgramPropertyChanged.
            if (ActiveProgram != null)
                ActiveProgram.PropertyChanged -= OnProgramPropertyChanged;

            ActiveProgram = value;

            if (ActiveProgram != null)
                ActiveProgram.PropertyChanged += OnProgramPropertyChanged;

            changedProperties.Add(nameof(ActiveProgram));
        }

        private void SetActiveExecutionMode(MotionExecutionType value, ICollection<string> changedProperties)
        {
            if (Equals(value, ActiveExecutionMode))
                return;

            ActiveExecutionMode = value;
            changedProperties.Add(nameof(ActiveExecutionMode));
        }

        private void SetOnlineConnectionMode(OnlineConnectionMode value, ICollection<string> changedProperties)
        {
            if (Equals(value, OnlineConnectionMode))
                return;

            OnlineConnectionMode = value;
            changedProperties.Add(nameof(OnlineConnectionMode));
        }

        private void SetIsKrlViewActive(bool value, ICollection<string> changedProperties)
        {
            if (Equals(value, IsKrlViewActive))
                return;

            IsKrlViewActive = value;
            changedProperties.Add(nameof(IsKrlViewActive));
        }

        private void SetIsIsDataViewActive(bool value, List<string> changedProperties)
        {
            if (Equals(value, IsDataViewActive))
                return;

            IsDataViewActive = value;
            changedProperties.Add(nameof(IsDataViewActive));
        }

        private void OnComponentBehaviorAdded(object sender, BehaviorAddedEventArgs e)
        {
            // Only a newly added KRL executor matters. Other behaviors do not trigger a refresh.
            if (e.Behavior is IKrlRobotExecutor)
                Refresh();
        }

        private void OnComponentInvalidated(object sender, EventArgs e)
        {
            Refresh();
        }

        private void OnExecutorConfigurationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the MotionExecution property triggers a refresh here, since it alone decides
            // whether the online connection is attached.
            if (e.PropertyName == nameof(ISimulationConfiguration.MotionExecution))
                Refresh();
        }

        /// <summary>
        /// The executor can switch program managers without any selection change, so the manager
        /// and its active program are re-read.
        /// </summary>
        private void OnExecutorActiveProgramManagerChanged(object sender, EventArgs e)
        {
            Refresh();
        }

        private void OnProgramManagerActiveProgramChanged(object sender, ActiveManagedProgramChangedEventArgs e)
        {
            Refresh();
        }

        private void OnProgramManagerIsReadyChanged(object sender, EventArgs e)
        {
            Refresh();
        }

        private void OnProgramSynchronizationStateChanged(object sender, ManagedProgramSynchronizationStateChangedEventArgs e)
        {
            // Forwarded directly with the original args and without a refresh, since
            // synchronization state is not a tracked property of this context.
            ProgramSynchronizationStateChanged?.Invoke(this, e);
        }

        private void OnActiveOnlineConnectionStateChanged(object sender, OnlineConnectionStateChangedEventArgs e)
        {
            Refresh();
        }

        private void OnActiveOnlineConnectionMessageChanged(object sender, OnlineConnectionMessageChangedEventArgs e)
        {
            Refresh();
        }
    }
}
