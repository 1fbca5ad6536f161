using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.Windows.Input;
using LanviTix.MadaService.SceneOnlineDiff;
using LanviTix.ProgrammingCore;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.Programming.Ui;
using TelveVo.Create3D;
using Landalia.Logging;
using OnlineSceneDiffType = LanviTix.MadaService.SceneOnlineDiff.SceneOnlineDiffType;

namespace LanviTix.Programming.Editor.Ui.Models
{
    /// <summary>
    /// Implements the LANDALIA program editor context.
    /// </summary>
    public class LandaliaProgramEditorContext : ProgrammingContext, IProgramEditorContext
    {
        /// <summary>
        /// Invoked once, as the last step of Dispose, after the model state has been recalculated.
        /// </summary>
        private readonly Action<LandaliaProgramEditorContext> onDispose;
        private bool isProgramsViewVisible;

        /// <summary>
        /// Initializes a new instance of the <see cref="LandaliaProgramEditorContext"/> class.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <param name="environment">The environment.</param>
        /// <param name="sceneOnlineDiffDetector">The detector for differences between scene and controller.</param>
        /// <param name="krlTeachContext">The KRL teach context.</param>
        /// <param name="onDispose">The callback invoked when the instance is disposed.</param>
        public LandaliaProgramEditorContext(
            ISimComponent component,
            IProgramEditorEnvironment environment,
            ISceneOnlineDiffDetector sceneOnlineDiffDetector,
            IKrlTeachContext krlTeachContext,
            Action<LandaliaProgramEditorContext> onDispose)
            : base(component, environment.SelectionManager, krlTeachContext)
        {
            // A null callback is allowed because Dispose invokes it with a null-conditional call.
            this.onDispose = onDispose;
            Component = component;
            Environment = environment;

            // Create command container
            Commands = new ProgramEditorCommands(this);

            // Create program explorer interaction handler
            ProgramExplorerInteractionHandler = new ProgramExplorerInteractionHandler(this);

            // Create online context
            OnlineSceneDiff = new OnlineSceneDiffContext(sceneOnlineDiffDetector);
        }

        #region IProgramEditorContext Implementation

        /// <inheritdoc />
        public ISimComponent Component { get; }

        /// <inheritdoc />
        public IProgramEditorEnvironment Environment { get; }

        /// <inheritdoc />
        IProgramEditorCommands IProgramEditorContext.Commands => Commands;

        /// <inheritdoc />
        public ILandaliaProgramEditor Editor { get; internal set; }

        /// <inheritdoc />
        public bool IsDisposed => Disposed;

        #endregion

        #region ILandaliaProgramEditorContext Members

        /// <summary>
        /// Gets the commands relevant to program edit UI.
        /// </summary>
        public ProgramEditorCommands Commands { get; private set; }

        /// <summary>
        /// Gets the handler for explorer interaction.
        /// </summary>
        public IProgramExplorerInteractionHandler ProgramExplorerInteractionHandler { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the editor context is in a valid state.
        /// </summary>
        public bool IsValid { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the active program is not null.
        /// </summary>
        /// <value><c>true</c> if the active program is not null; otherwise, <c>false</c>.</value>
        public bool HasActiveProgram { get; private set; }

        /// <summary>
        /// Gets a value indicating whether something is in progress.
        /// </summary>
        /// <value><c>true</c> if something is in progress; otherwise, <c>false</c>.</value>
        public bool IsBusy { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the <see cref="LandaliaProgramEditorContext"/> is connected to a real controller
        /// in sync mode.
        /// </summary>
        public bool IsOnlineControllerSync { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the <see cref="LandaliaProgramEditorContext"/> is connected to a real controller
        /// in remote-view mode.
        /// </summary>
        public bool IsOnlineControllerRemoteView { get; private set; }

        /// <summary>
        /// Gets the app document TabHeader.
        /// </summary>
        /// <value>The app document TabHeader.</value>
        public string DisplayName { get; private set; }

        /// <summary>
        /// Gets the icon key for the program.
        /// </summary>
        public string ActiveProgramIcon { get; private set; }

        public string ActiveProgramToolTip { get; private set; }

        /// <summary>
        /// Determines whether the status bar is visible or not.
        /// </summary>
        public bool ShowStatusBar { get; private set; }

        /// <summary>
        /// Gets the Status icon.
        /// </summary>
        public string StatusIcon { get; private set; }

        /// <summary>
        /// Gets the status command.
        /// </summary>
        /// <value>
        /// The status command.
        /// </value>
        public ICommand StatusCommand { get; private set; }

        /// <summary>
        /// Gets the status message.
        /// </summary>
        public string StatusMessage { get; private set; }

        /// <summary>
        /// Gets the online connection state.
        /// </summary>
        public OnlineConnectionState OnlineConnectionState { get; private set; }

        /// <summary>
        /// Gets the online connection state converted to a program-load-online state.
        /// </summary>
        public OnlineState OnlineState { get; private set; }

        /// <summary>
        /// Sets a value indicating whether the program editor shows the program explorer view.
        /// </summary>
        public bool IsProgramsViewVisible
        {
            // Returns the cached value that InternalRefresh copies from ActiveSettings.
            get
            {
                return isProgramsViewVisible;
            }

            set
            {
                // Skip if already set
                if (value == isProgramsViewVisible)
                {
                    return;
                }

                // The value is written to the active settings. The cached field only follows on
                // the next refresh through SetIsProgramsViewVisible.
                if (ActiveSettings != null)
                {
                    ActiveSettings.IsProgramsViewVisible = value;
                }
            }
        }

        #region Scene Monitor

        /// <summary>
        /// Created once in the constructor and never replaced. It raises its own PropertyChanged
        /// events, separate from the changedProperties list.
        /// </summary>
        public OnlineSceneDiffContext OnlineSceneDiff { get; }

        #endregion

        /// <summary>
        /// Activates the context.
        /// </summary>
        public void Activate()
        {
            // Shortcuts are only registered while the context is active. Deactivate must undo
            // this, otherwise two editors would both hold them.
            Commands?.RegisterShortcuts();
        }

        /// <summary>
        /// Deactivates the context.
        /// </summary>
        public void Deactivate()
        {
            Commands?.UnregisterShortcuts();
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Skip if already disposed
            if (Disposed)
            {
                // The guard makes repeated Dispose calls harmless, so onDispose runs at most once
                // through this path.
                return;
            }

            // Call base dispose first
            base.Dispose(disposing);

            // Dispose commands
            Commands?.Dispose();
            // Commands and the handler are set to null after disposal, and the rest of this class
            // reaches Commands through null-conditional calls.
            Commands = null;

            (ProgramExplorerInteractionHandler as IDisposable)?.Dispose();
            ProgramExplorerInteractionHandler = null;

            // Recalculate model state
            Refresh();

            // Invoke on dispose callback
            onDispose?.Invoke(this);
        }

        #endregion

        /// <summary>
        /// Order matters. OnlineState and the remote-view and sync flags must be set before the
        /// busy state, status, display name, icon and tooltip, because those read them. Each setter
        /// adds a property name only when its value actually changes.
        /// </summary>
        protected override void InternalRefresh(ISimComponent robotComponent, List<string> changedProperties)
        {
            base.InternalRefresh(robotComponent, changedProperties);
            SetIsValid(ActiveKrlExecutor != null, changedProperties);
            SetHasActiveProgram(ActiveProgram != null, changedProperties);
            // Without an active connection, NotConnected is reported instead of null.
            SetOnlineConnectionState(ActiveOnlineConnection?.State ?? OnlineConnectionState.NotConnected, changedProperties);
            SetOnlineState(GetOnlineState(ActiveOnlineConnection), changedProperties);
            SetIsOnlineControllerRemoteView(GetIsOnlineControllerRemoteView(), changedProperties);
            SetIsOnlineControllerSync(GetIsOnlineControllerSync(), changedProperties);
            SetIsBusy(GetBusyState(), changedProperties);
            RefreshStatus(changedProperties);
            // Remote view shows the controller host in the title. Otherwise the title is the local
            // program name.
            SetDisplayName(IsOnlineControllerRemoteView ? GetRemoteViewDisplayName() : GetLocalDisplayName(), changedProperties);
            SetActiveProgramIcon(IsOnlineControllerRemoteView ? IconHelper.GetOnlineIcon(OnlineState, ActiveProgram) : IconHelper.GetProgramIcon(ActiveProgram), changedProperties);
            SetActiveProgramToolTip(IsOnlineControllerRemoteView ? GetRemoteViewActiveProgramToolTip() : GetActiveProgramToolTip(), changedProperties);
            SetIsProgramsViewVisible(ActiveSettings?.IsProgramsViewVisible ?? false, changedProperties);
            // The scene-diff context is refreshed last. It starts or cancels its own background
            // calculation based on the connection.
            OnlineSceneDiff?.Refresh(ActiveOnlineConnection);
        }

        #region Property setters

        /// <summary>
        /// All setters below follow one rule: an equal value is skipped, so changedProperties lists
        /// only real changes.
        /// </summary>
        private void SetDisplayName(string value, ICollection<string> changedProperties)
        {
            if (value == DisplayName)
            {
                return;
            }

            DisplayName = value;
            changedProperties.Add(nameof(DisplayName));
        }

        private void SetActiveProgramIcon(string value, ICollection<string> changedProperties)
        {
            if (value == ActiveProgramIcon)
            {
                return;
            }

            ActiveProgramIcon = value;
            changedProperties.Add(nameof(ActiveProgramIcon));
        }

        private void SetActiveProgramToolTip(string value, ICollection<string> changedProperties)
        {
            if (value == ActiveProgramToolTip)
            {
                return;
            }

            ActiveProgramToolTip = value;
            changedProperties.Add(nameof(ActiveProgramToolTip));
        }

        /// <summary>
        /// Writes the backing field directly. The public setter forwards to ActiveSettings, which
        /// is the source of this value.
        /// </summary>
        private void SetIsProgramsViewVisible(bool value, ICollection<string> changedProperties)
        {
            if (value == IsProgramsViewVisible)
            {
                return;
            }

            isProgramsViewVisible = value;
            changedProperties.Add(nameof(IsProgramsViewVisible));
        }

        private void SetIsValid(bool value, ICollection<string> changedProperties)
        {
            if (value == IsValid)
            {
                return;
            }

            IsValid = value;
            changedProperties.Add(nameof(IsValid));
        }

        private void SetHasActiveProgram(bool value, ICollection<string> changedProperties)
        {
            if (value == HasActiveProgram)
            {
                return;
            }

            HasActiveProgram = value;
            changedProperties.Add(nameof(HasActiveProgram));
        }

        private void SetIsBusy(bool value, ICollection<string> changedProperties)
        {
            if (value == IsBusy)
            {
                return;
            }

            IsBusy = value;
            changedProperties.Add(nameof(IsBusy));
        }

        private void SetIsOnlineControllerSync(bool value, ICollection<string> changedProperties)
        {
            if (value == IsOnlineControllerSync)
            {
                return;
            }

            IsOnlineControllerSync = value;
            changedProperties.Add(nameof(IsOnlineControllerSync));
        }

        private void SetIsOnlineControllerRemoteView(bool value, ICollection<string> changedProperties)
        {
            if (value == IsOnlineControllerRemoteView)
            {
                return;
            }

            IsOnlineControllerRemoteView = value;
            changedProperties.Add(nameof(IsOnlineControllerRemoteView));
        }

        private void SetShowStatusBar(bool value, ICollection<string> changedProperties)
        {
            if (value == ShowStatusBar)
            {
                return;
            }

            ShowStatusBar = value;
            changedProperties.Add(nameof(ShowStatusBar));
        }

        private void SetStatusIcon(string value, ICollection<string> changedProperties)
        {
            if (value == StatusIcon)
            {
                return;
            }

            StatusIcon = value;
            changedProperties.Add(nameof(StatusIcon));
        }

        /// <summary>
        /// Equals is used because the value is a reference. A new RelayCommand is built on every
        /// refresh while a resolve action exists, so this reports a change each time.
        /// </summary>
        private void SetStatusCommand(ICommand value, ICollection<string> changedProperties)
        {
            if (Equals(value, StatusCommand))
            {
                return;
            }

            StatusCommand = value;
            changedProperties.Add(nameof(StatusCommand));
        }

        private void SetStatusMessage(string value, ICollection<string> changedProperties)
        {
            if (value == StatusMessage)
            {
                return;
            }

            StatusMessage = value;
            changedProperties.Add(nameof(StatusMessage));
        }

        private void SetOnlineConnectionState(OnlineConnectionState value, ICollection<string> changedProperties)
        {
            if (value == OnlineConnectionState)
            {
                return;
            }

            OnlineConnectionState = value;
            changedProperties.Add(nameof(OnlineConnectionState));
        }

        /// <summary>
        /// Takes a List rather than ICollection, unlike the other setters. Callers pass the same
        /// list.
        /// </summary>
        private void SetOnlineState(OnlineState value, List<string> changedProperties)
        {
            if (value == OnlineState)
            {
                return;
            }

            OnlineState = value;
            changedProperties.Add(nameof(OnlineState));
        }

        #endregion
        #region Refresh helpers

        /// <summary>
        /// Icon, message and command are cleared to null when hidden, so stale values from an
        /// earlier connection are not shown.
        /// </summary>
        private void RefreshStatus(ICollection<string> changedProperties)
        {
            // Show the status bar only when connected to a real controller
            if (!IsOnlineControllerSync && !IsOnlineControllerRemoteView)
            {
                SetShowStatusBar(false, changedProperties);
                SetStatusIcon(null, changedProperties);
                SetStatusMessage(null, changedProperties);
                SetStatusCommand(null, changedProperties);
                return;
            }

            // Set the obligatory components of the control
            SetStatusIcon(IconHelper.GetOnlineIcon(OnlineState), changedProperties);
            // The message is captured in a local, so the command invokes the resolve action of the
            // message seen at this refresh, not a later one.
            var message = ActiveOnlineConnection?.Message;
            SetStatusMessage(message?.ShortDescription, changedProperties);

            // Set the action related components
            SetStatusCommand(
                message?.ResolveAction != null ? new RelayCommand(o => message.ResolveAction.Invoke()) : null,
                changedProperties);

            // Change the status bar visibility
            SetShowStatusBar(true, changedProperties);
        }

        /// <summary>
        /// A disposed context is never busy, so the UI does not stay blocked after close.
        /// </summary>
        private bool GetBusyState()
        {
            if (Disposed)
            {
                return false;
            }

            // If in local mode, we are busy when the program manager is still initializing
            if (!IsOnlineControllerRemoteView)
            {
                // In local mode, busy means the program manager is not ready. The connection state
                // is ignored.
                return !IsActiveProgramManagerReady;
            }

            // Determine busy state by online state
            switch (OnlineState)
            {
                case OnlineState.Loading:
                    return true;

                case OnlineState.Connected:
                    // A connected controller whose program manager is still loading counts as
                    // busy.
                    return !IsActiveProgramManagerReady;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Remote view requires three things: a connection, real-robot execution, and Realtime
        /// mode. It is exclusive with sync mode because the modes differ.
        /// </summary>
        private bool GetIsOnlineControllerRemoteView()
        {
            // We are only in a remote online view if there is an active online connection
            var onlineConnection = ActiveOnlineConnection;
            if (onlineConnection == null)
            {
                return false;
            }

            // We are only in a remote online view if robot connected with real controller
            var executionMode = ActiveExecutionMode;
            if (executionMode != MotionExecutionType.RealRobot)
            {
                return false;
            }

            // We are in a remote online view when only reading the state and not in sync mode
            var connectionMode = OnlineConnectionMode;
            return connectionMode == OnlineConnectionMode.Realtime;
        }

        /// <summary>
        /// Same preconditions as remote view, but with Synchronous mode.
        /// </summary>
        private bool GetIsOnlineControllerSync()
        {
            // We are only in sync mode if there is an active online connection
            var onlineConnection = ActiveOnlineConnection;
            if (onlineConnection == null)
            {
                return false;
            }

            // We are only in sync mode if robot connected with real controller
            var executionMode = ActiveExecutionMode;
            if (executionMode != MotionExecutionType.RealRobot)
            {
                return false;
            }

            // We are in sync mode when the connection mode is synchronous
            var connectionMode = OnlineConnectionMode;
            return connectionMode == OnlineConnectionMode.Synchronous;
        }

        // Returns the expression used as the program TabHeader in the editor TabControl
        private string GetLocalDisplayName()
        {
            IManagedProgram program = ActiveProgram;

            var activeSettings = ActiveSettings;
            // With no program or no settings, the tab header is empty.
            if (program == null || activeSettings == null)
            {
                return string.Empty;
            }

            // Programs directly under KRC:\R1\Program show a bare name. Others get their parent
            // folder prefixed, for example "Tools\Weld" for a program named Weld in folder Tools.
            // The comparison ignores case.
            var basePath = !"KRC:\\R1\\Program".Equals(program.Parent.FullPath, StringComparison.InvariantCultureIgnoreCase)
                ? program.Parent.Name + "\\"
                : string.Empty;

            // Outside the KRL view, only the program name is shown. In the data view, the .dat
            // file is shown, otherwise the .src file. When the file object is missing, the
            // extension is appended, for example "Weld.dat".
            if (!activeSettings.IsKrlViewActive)
            {
                return basePath + program.Name;
            }

            if (activeSettings.IsDataViewActive)
            {
                return basePath + (program.KrlDatFile?.Name ?? program.Name + ".dat");
            }

            return basePath + (program.KrlSourceFile?.Name ?? program.Name + ".src");
        }

        /// <summary>
        /// Until the controller is connected and a program is active, only the host is shown.
        /// </summary>
        private string GetRemoteViewDisplayName()
        {
            var host = ActiveOnlineConnection?.IpAddress;
            var program = ActiveProgram;
            return (program != null) && (OnlineState == OnlineState.Connected)
                ? GetOnlineProgramName(host, program)
                : host;
        }

        /// <summary>
        /// Same naming rules as GetLocalDisplayName, prefixed with the host and a backslash, for
        /// example host + "\Tools\Weld.src".
        /// </summary>
        private string GetOnlineProgramName(string host, IManagedProgram program)
        {
            var basePath = !"KRC:\\R1\\Program".Equals(program.Parent.FullPath, StringComparison.InvariantCultureIgnoreCase)
                ? program.Parent.Name + "\\"
                : string.Empty;

            var activeSettings = ActiveSettings;
            // Unlike the local variant, the base path is computed before this check, so
            // program.Parent is read even when settings are missing.
            if (activeSettings == null)
            {
                return string.Empty;
            }

            if (!activeSettings.IsKrlViewActive)
            {
                return host + "\\" + basePath + program.Name;
            }

            if (activeSettings.IsDataViewActive)
            {
                return host + "\\" + basePath + (program.KrlDatFile?.Name ?? program.Name + ".dat");
            }

            return host + "\\" + basePath + (program.KrlSourceFile?.Name ?? program.Name + ".src");
        }

        /// <summary>
        /// Builds up to two lines: the connection's long description, then host\path. Null is
        /// returned when both are empty, so no tooltip shows.
        /// </summary>
        private string GetRemoteViewActiveProgramToolTip()
        {
            var sb = new StringBuilder();

            // Extra information from connection message
            var message = ActiveOnlineConnection?.Message?.LongDescription;
            if (!string.IsNullOrEmpty(message))
            {
                sb.Append(message);
            }

            // Full program path on the controller
            var programPath = ActiveProgram?.FullPath;
            if (!string.IsNullOrEmpty(programPath))
            {
                // A line break is added only when a description precedes the path.
                if (sb.Length > 0)
                {
                    sb.AppendLine();
                }

                // A null IP address appends nothing, leaving the text starting with the separator.
                sb.Append(ActiveOnlineConnection?.IpAddress);
                sb.Append(@"\");
                sb.Append(programPath);
            }

            // Return the combined string
            var toolTip = sb.ToString();
            if (!string.IsNullOrEmpty(toolTip))
            {
                return toolTip;
            }

            // No further information available
            return null;
        }

        private string GetActiveProgramToolTip()
        {
            // Full program path
            var programPath = ActiveProgram?.FullPath;
            if (!string.IsNullOrEmpty(programPath))
            {
                // The path is prefixed with the active component's name. A null component leaves
                // only the separator and path.
                return ((INamed)ActiveComponent)?.Name + @"\" + programPath;
            }

            // No further information available
            return null;
        }

        /// <summary>
        /// Messages take priority over the connection state. An error message yields Error even
        /// while Connected, and a warning yields Wait.
        /// </summary>
        private OnlineState GetOnlineState(IOnlineConnectionHandler connectionHandler)
        {
            if (connectionHandler == null)
            {
                return OnlineState.NotConnected;
            }

            var message = connectionHandler.Message;
            if (message?.MessageType == OnlineConnectionMessageType.Error)
            {
                return OnlineState.Error;
            }

            if (message?.MessageType == OnlineConnectionMessageType.Warning)
            {
                return OnlineState.Wait;
            }

            if (connectionHandler.State == OnlineConnectionState.Connecting)
            {
                return OnlineState.Loading;
            }

            if (connectionHandler.State == OnlineConnectionState.Connected)
            {
                return OnlineState.Connected;
            }

            // Any other connection state, including disconnecting, counts as NotConnected.
            return OnlineState.NotConnected;
        }

        #endregion
    }

    /// <summary>
    /// Tracks whether the connected real controller differs from the scene. It owns at most one
    /// SceneMonitor at a time.
    /// </summary>
    public class OnlineSceneDiffContext : INotifyPropertyChanged
    {
        private readonly ISceneOnlineDiffDetector sceneOnlineDiffDetector;
        private bool hasSceneDifferences;
        private IOnlineConnectionHandler activeOnlineConnection;
        private bool showSceneDifferences;
        private SceneOnlineDiffResult onlineDiffState;
        private bool isConnected;

        private SceneMonitor sceneMonitor;

        public OnlineSceneDiffContext(ISceneOnlineDiffDetector sceneOnlineDiffDetector)
        {
            this.sceneOnlineDiffDetector = sceneOnlineDiffDetector;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IOnlineConnectionHandler ActiveOnlineConnection
        {
            get
            {
                return activeOnlineConnection;
            }

            private set
            {
                // Equality is by reference or by the handler's own Equals, so an equal handler
                // does not raise a change.
                if (Equals(value, activeOnlineConnection))
                {
                    return;
                }

                activeOnlineConnection = value;
                OnPropertyChanged(nameof(ActiveOnlineConnection));
            }
        }

        public bool IsConnected
        {
            get
            {
                return isConnected;
            }

            private set
            {
                if (value == isConnected)
                {
                    return;
                }

                isConnected = value;
                OnPropertyChanged(nameof(IsConnected));
            }
        }

        /// <summary>
        /// Indicates whether any or the online connected program is different from the scene.
        /// </summary>
        public bool HasSceneDifferences
        {
            get { return hasSceneDifferences; }

            private set
            {
                if (value == hasSceneDifferences)
                {
                    return;
                }

                hasSceneDifferences = value;
                OnPropertyChanged(nameof(HasSceneDifferences));
            }
        }

        /// <summary>
        /// Calculation result of the difference calculation of the online connected scene.
        /// </summary>
        public SceneOnlineDiffResult OnlineDiffState
        {
            get { return onlineDiffState; }

            private set
            {
                // Compared with the == operator on the result type.
                if (value == onlineDiffState)
                {
                    return;
                }

                onlineDiffState = value;
                OnPropertyChanged(nameof(OnlineDiffState));
            }
        }

        /// <summary>
        /// User setting whether to show online differences or not.
        /// </summary>
        public bool ShowSceneDifferences
        {
            get
            {
                return showSceneDifferences;
            }

            set
            {
                if (showSceneDifferences == value)
                {
                    return;
                }

                showSceneDifferences = value;
                OnPropertyChanged(nameof(ShowSceneDifferences));
            }
        }

        #region Member functions

        /// <summary>
        /// Refreshes the connection state and the scene differences.
        /// </summary>
        public void Refresh(IOnlineConnectionHandler onlineConnection)
        {
            // The connection is stored before the state check, so StartSceneDiffCalculation reads
            // the new handler.
            ActiveOnlineConnection = onlineConnection;
            var wasConnected = IsConnected;
            // A null handler counts as disconnected.
            IsConnected = onlineConnection != null && onlineConnection.State == OnlineConnectionState.Connected;
            if (IsConnected)
            {
                // Start calculation when connection is (re)established, otherwise only on demand
                if (wasConnected != IsConnected)
                {
                    // Runs only on the transition to connected. Later refreshes while connected do
                    // not restart the calculation.
                    StartSceneDiffCalculation();
                }
            }
            else
            {
                // If not connected, cancel calculation and clear differences
                CancelSceneDiffCalculation();
                // Results are reset whenever disconnected, so old differences never outlive the
                // connection.
                HasSceneDifferences = false;
                OnlineDiffState = SceneOnlineDiffResult.Empty;
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void CancelSceneDiffCalculation()
        {
            // The field is cleared before disposing, so a start that follows never sees the old
            // monitor.
            var monitor = sceneMonitor;
            sceneMonitor = null;
            if (monitor == null)
            {
                return;
            }

            // Do not use "await" to avoid deadlock issues here
            monitor.Dispose();
        }

        /// <summary>
        /// At most one monitor runs, because any previous one is cancelled first.
        /// </summary>
        private void StartSceneDiffCalculation()
        {
            // Cancel any existing calculation first
            CancelSceneDiffCalculation();

            // Validate required parameters
            var component = ActiveOnlineConnection?.Component;
            // The IP address is preferred, and the host name is used only when the IP is null.
            var address = ActiveOnlineConnection?.IpAddress ?? ActiveOnlineConnection?.HostName;
            if (component == null || string.IsNullOrEmpty(address))
            {
                // Without a component or an address no monitor is created, so the differences stay
                // as they were.
                return;
            }

            // We do not wait for the calculation to finish to avoid blocking the UI, instead we start a new task
            // and continue with the next steps asynchronously.
            var monitor = new SceneMonitor(component, address, sceneOnlineDiffDetector, ApplySceneDifference);
            // StartAsync returns immediately. The result arrives later through
            // ApplySceneDifference.
            monitor.StartAsync();
            sceneMonitor = monitor;
        }

        /// <summary>
        /// Called from a background task, so PropertyChanged for these properties is raised on that
        /// thread.
        /// </summary>
        private void ApplySceneDifference(SceneOnlineDiffResult diff)
        {
            OnlineDiffState = diff;
            // Any diff type other than NoChanges counts as a difference.
            HasSceneDifferences = OnlineDiffState.OverallDiffType != OnlineSceneDiffType.NoChanges;
        }

        #endregion

        /// <summary>
        /// Runs one difference calculation per start, then watches the detector for controller
        /// changes at its address. It owns its cancellation source.
        /// </summary>
        private sealed class SceneMonitor : IDisposable
        {
            private static readonly ILogger Logger = LoggerFactory.GetLogger(typeof(SceneMonitor));

            private readonly CancellationToken monitorCancellationToken;
            private readonly CancellationTokenSource cancellation;

            private bool disposed;
            private bool registered;

            public SceneMonitor(
                ISimComponent component,
                string address,
                ISceneOnlineDiffDetector onlineDiffDetector,
                Action<SceneOnlineDiffResult> applySceneDifference)
            {
                Component = component;
                Address = address;
                OnlineDiffDetector = onlineDiffDetector;
                ApplySceneDifference = applySceneDifference;
                cancellation = new CancellationTokenSource();
                // The token is copied at construction, so later runs can still read it after
                // cancellation.
                monitorCancellationToken = cancellation.Token;
                registered = false;
            }

            /// <inheritdoc />
            public void Dispose()
            {
                Dispose(true);
            }

            private ISimComponent Component { get; }

            private string Address { get; }

            private ISceneOnlineDiffDetector OnlineDiffDetector { get; }

            private Action<SceneOnlineDiffResult> ApplySceneDifference { get; }

            /// <summary>
            /// Every call starts a new run. A run already cancelled by Dispose ends with
            /// OperationCanceledException, which is ignored.
            /// </summary>
            public void StartAsync()
            {
                // Passing the token to Task.Run keeps the run from starting at all once cancelled.
                System.Threading.Tasks.Task.Run(async () =>
                {
                    try
                    {
                        await SceneDiffCalculationAsync(Component, Address, monitorCancellationToken);
                    }
                    catch (OperationCanceledException)
                    {
                        // Nothing to do, task was aborted before starting calculation
                    }
                    catch (Exception e)
                    {
                        // Log exception
                        Logger.Error("Error calculation online scene differences.", e);
                    }
                }, cancellation.Token);
            }

            private void Dispose(bool disposing)
            {
                if (disposed)
                {
                    return;
                }

                // The flag is set first, so a second call returns before touching the disposed
                // source.
                disposed = true;
                if (disposing)
                {
                    // Cancel any pending calculation first
                    cancellation.Cancel();
                    // Cancel runs before Dispose, so pending runs observe cancellation.
                    cancellation.Dispose();

                    // Clean up when registered
                    if (registered)
                    {
                        // Unsubscribe and address removal happen only if a run completed
                        // registration. This keeps add and remove paired.
                        OnlineDiffDetector.ControllerConfigurationChanged -= OnSceneOnlineDiffDetectorControllerConfigurationChanged;
                        OnlineDiffDetector.RemoveMonitoringAddress(Address);
                        registered = false;
                    }
                }
            }

            /// <summary>
            /// A configuration change triggers a full recalculation with the same token.
            /// </summary>
            private void OnSceneOnlineDiffDetectorControllerConfigurationChanged(object sender, ControllerChangedEventArgs e)
            {
                // Repeat calculation if monitoring address has been changed
                StartAsync();
            }

            /// <summary>
            /// The cancellation check after the await stops a cancelled monitor from registering or
            /// applying a result.
            /// </summary>
            private async System.Threading.Tasks.Task SceneDiffCalculationAsync(
                ISimComponent robot,
                string address,
                CancellationToken cancellationToken)
            {
                // Use async task for calculation
                var result = await OnlineDiffDetector.GetDifferencesAsync(
                    robot,
                    address,
                    cancellationToken);

                // Exit prematurely when canceled
                cancellationToken.ThrowIfCancellationRequested();

                // Subscribe to new address after calculation to avoid async calls coming in between
                // Registration is used for cleanup in this class and must be executed before returning
                if (!registered)
                {
                    OnlineDiffDetector.ControllerConfigurationChanged += OnSceneOnlineDiffDetectorControllerConfigurationChanged;
                    OnlineDiffDetector.AddMonitoringAddress(Address);
                    registered = true;
                }

                // Apply the calculated result to the online model state
                ApplySceneDifference(result);
            }
        }
    }
}
