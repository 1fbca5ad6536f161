using Syritia.Components;
using Syritia.UIFramework;
using Landalia.Logging;
using LanviTix.AtomsUtils;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Simulation;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.OnlineServicesFacade;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using static BelneVel.AtomsServices.AtomModelExtensions;
using CompType = TelveVo.Create3D.ISimComponent;
using SimulationStateChangedEventArgs = LanviTix.ProgrammingCore.SimulationStateChangedEventArgs;

namespace LanviTix.Programming.Online.Commands
{
    /// <summary>
    /// Represents base class for command for the KRL transfer between controller and project
    /// </summary>
    public class UploadDownloadCommandBase : ActionItem<CompType, bool, bool, string, string>
    {
        /// <summary>
        /// Logger
        /// </summary>
        private static readonly ILogger Logger = LoggerFactory.GetLogger<UploadDownloadCommandBase>();

        /// <summary>
        /// Atoms resolver
        /// </summary>
        protected readonly IAtomsResolver AtomsResolver;

        /// <summary>
        /// Component framework
        /// </summary>
        protected readonly IServiceProvider ComponentFramework;

        /// <summary>
        /// Command info
        /// </summary>
        protected CommandInfo CommandInfo;

        /// <summary>
        /// Message box service
        /// </summary>
        private readonly IMessageBoxService messageBoxService;

        /// <summary>
        /// Message service
        /// </summary>
        protected readonly IMessageService messageService;

        /// <summary>
        /// Online connection manager
        /// </summary>
        private readonly IOnlineConnectionManager onlineConnectionManager;

        /// <summary>
        /// Original command name
        /// </summary>
        private readonly string originalCommandName;

        /// <summary>
        /// Programming environment
        /// </summary>
        protected readonly IProgrammingEnvironment ProgrammingEnvironment;

        /// <summary>
        /// Online connection handler
        /// </summary>
        private IOnlineConnectionHandler onlineConnectionHandler;

        /// <summary>
        /// Initializes a new instance of the <see cref="UploadDownloadCommandBase"/> class.
        /// </summary>
        /// <param name="componentFramework">The component framework.</param>
        /// <param name="programmingEnvironment">The programming environment.</param>
        /// <param name="atomsResolver">The atoms resolver.</param>
        /// <param name="messageBoxService">The message box service</param>
        /// <param name="originalCommandName">Original command name to be executed when command executed</param>
        /// <param name="id">The command id to identify the ActionItem</param>
        /// <param name="displayName">The display name associated with an UI item</param>
        /// <param name="toolTip">The tool tip.</param>
        /// <param name="iconName">The icon name.</param>
        /// <param name="onlineConnectionManager">The online connection manager.</param>
        protected UploadDownloadCommandBase(IServiceProvider componentFramework, IProgrammingEnvironment programmingEnvironment, IAtomsResolver atomsResolver, IMessageBoxService messageBoxService, string originalCommandName, string id, string displayName, string toolTip, string iconName, IOnlineConnectionManager onlineConnectionManager)
           : this(componentFramework, programmingEnvironment, atomsResolver, messageBoxService, originalCommandName, id, displayName, toolTip, iconName, "ButtonTool")
        {
            // Set only after the chained constructor has run, so onlineConnectionManager is still
            // null while that constructor subscribes to events and builds the command info.
            this.onlineConnectionManager = onlineConnectionManager;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UploadDownloadCommandBase"/> class.
        /// </summary>
        /// <param name="componentFramework">The component framework.</param>
        /// <param name="programmingEnvironment">The programming environment.</param>
        /// <param name="atomsResolver">The atoms resolver.</param>
        /// <param name="messageBoxService">The message box service</param>
        /// <param name="originalCommandName">Original command name to be executed when command executed</param>
        /// <param name="id">The command id to identify the ActionItem</param>
        /// <param name="displayName">The display name associated with an UI item</param>
        /// <param name="toolTip">The tool tip.</param>
        /// <param name="iconName">The icon name.</param>
        /// <param name="controlType">Type of UI control, e.g. Button, MenuItem, RibbonToggleButton, the 'ControlType' meta data</param>
        protected UploadDownloadCommandBase(IServiceProvider componentFramework, IProgrammingEnvironment programmingEnvironment, IAtomsResolver atomsResolver, IMessageBoxService messageBoxService, string originalCommandName, string id, string displayName, string toolTip, string iconName, string controlType)
           : base(id, displayName, iconName, null, controlType, false, true)
        {
            // CanCallCommand and InitializeCommandInfo read this field; it may be null because the
            // exported subclasses import the framework with AllowDefault.
            ComponentFramework = componentFramework;

            ProgrammingEnvironment = programmingEnvironment;
            // These subscriptions are never removed here, so the environment keeps this command
            // alive for as long as the environment lives.
            ProgrammingEnvironment.ActiveOnlineConnectionChanged += OnOnlineConnectionChanged;
            // Upload commands stay disabled while a simulation is running or paused; this
            // re-evaluates the enabled state on every transition.
            programmingEnvironment.SimulationControl.SimulationStateChanged += OnSimulationStateChanged;

            AtomsResolver = atomsResolver;
            this.messageBoxService = messageBoxService;
            // Resolved from the container rather than injected, so the IoC container must already
            // be configured when MEF builds this command.
            messageService = Caliburn.Micro.IoC.Get<IMessageService>();
            this.originalCommandName = originalCommandName;
            // Must be assigned before EvaluateCanExecute runs, which happens whenever a
            // connection, simulation or selection event fires.
            canExecute = CanExecuteCommand;

            // Runs after the display name and tool tip assignments below would be overwritten? No:
            // those lines run afterwards and replace any resource text set here, so the tool tip
            // always shows the constructor arguments.
            InitializeCommandInfo();

            ToolTipHeader = displayName;
            ToolTipContent = toolTip;
        }

        /// <summary>Gets the online connection manager.</summary>
        /// <value>The online connection manager.</value>
        public IOnlineConnectionManager OnlineConnectionManager
        {
            get
            {
                return onlineConnectionManager;
            }
        }

        /// <summary>
        /// Actions to be executed prior to the command invocation
        /// </summary>
        public override void BeforeExecute()
        {
            // The message is published before synchronizing so execution-related commands are
            // disabled before files are written.
            base.BeforeExecute();

            try
            {
                // disable any execution related commands while up- and downloading
                EventMng.Publish(new ActionItemExecutingMessage(this));

                // Writes project state to the KRL files first, so the upload sends the current
                // edits rather than stale files; a failure is reported but does not stop the
                // caller.
                ProgrammingEnvironment.ActiveProgramManager?.SynchronizeToKrl(true);
            }
            catch (Exception e)
            {
                Logger.Error("Error synchronizing files to KRL", e);
                messageBoxService.Show("Cannot synchronize KRL files.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Gets the selected objects.
        /// </summary>
        /// <param name="selectionManager">The selection manager.</param>
        /// <returns></returns>
        internal static string[] GetSelectedObjects(ISelectionManager selectionManager)
        {
            var objects = new List<string>();

            var folders = selectionManager.GetSelection<IManagedDirectory>();
            // Folders appear before program files in the result, for example [dir, prog.src,
            // prog.dat].
            if (folders != null)
            {
                objects.AddRange(from x in folders select x.FullPath);
            }

            var programs = selectionManager.GetSelection<IManagedProgram>();
            // A program may contribute zero, one or two paths, depending on which of its source
            // and data files exist.
            foreach (var program in programs)
            {
                if (program.KrlSourceFile != null)
                {
                    objects.Add(program.KrlSourceFile.FullPath);
                }

                if (program.KrlDatFile != null)
                {
                    objects.Add(program.KrlDatFile.FullPath);
                }
            }

            return objects.ToArray();
        }

        /// <summary>
        /// Determines whether this command can be executed.
        /// </summary>
        /// <returns><c>true</c> if this command can be executed</returns>
        internal virtual bool CanExecuteCommand()
        {
            // No command info means the underlying transfer command could not be found, so the
            // command stays permanently disabled.
            if (CommandInfo == null)
            {
                return false;
            }

            if (ProgrammingEnvironment.SimulationControl.SimulationState != SimulationState.Stopped)
            {
                return false;
            }

            if (ProgrammingEnvironment.ActiveOnlineConnection == null)
            {
                return false;
            }

            // Requires both an explicit connect mode and a running handler; the handler is the one
            // tracked through OnOnlineConnectionChanged, so it is null until that event first
            // fires.
            return ProgrammingEnvironment.ActiveOnlineConnection.ConnectionMode == OnlineConnectionMode.Connect &&
                   onlineConnectionHandler?.State == OnlineConnectionState.Running;
        }

        /// <summary>
        /// Gets the programs.
        /// </summary>
        /// <returns></returns>
        internal string[] GetActiveProgram()
        {
            var items = new List<string>();

            var program = ProgrammingEnvironment.ActiveProgram;
            // Assumes an active program exists; only its source and data files are included.
            if (program.KrlSourceFile != null)
            {
                items.Add(program.KrlSourceFile.FullPath);
            }

            if (program.KrlDatFile != null)
            {
                items.Add(program.KrlDatFile.FullPath);
            }

            return items.ToArray();
        }

        /// <summary>
        /// Determines whether this command can be called given the selected object.
        /// </summary>
        /// <param name="selectedObjectHint">The selected object hint.</param>
        /// <returns><c>true</c> if this command can be called</returns>
        protected bool CanCallCommand(object selectedObjectHint)
        {
            var uiFramework = ComponentFramework?.GetServiceSafe<IUIFramework2>();
            // Seeds the selection only when nothing is selected, so an existing user selection is
            // never replaced.
            if (uiFramework != null && uiFramework.SelectedObject == null)
            {
                uiFramework.SelectedObject = new SelectionObject(selectedObjectHint);
            }

            if (ProgrammingEnvironment.ActiveOnlineConnection == null)
            {
                return false;
            }

            // The enabled state is queried in the "SolutionView" context of the underlying
            // command.
            return CommandInfo != null && CommandInfo.GetCommandState("SolutionView").HasFlag(CommandState.Enabled);
        }

        /// <summary>
        /// Gets the device controller.
        /// </summary>
        /// <param name="simController">The simulation component.</param>
        /// <returns>A <see cref="IDeviceController"/>.</returns>
        protected IDeviceController GetDeviceController(CompType simController)
        {
            IDeviceController deviceController = null;

            if (simController != null)
            {
                deviceController = AtomsResolver?.GetDomainObject<IKinematicMachine>(simController)?.Controller;
            }

            return deviceController;
        }

        /// <summary>
        /// Gets the online address associated with the given component.
        /// </summary>
        /// <param name="component">The simulation component.</param>
        /// <returns>The address of the connection that is associated with the given component</returns>
        protected string GetOnlineAddress(CompType component)
        {
            if (component == null)
            {
                // With no component, this falls back to the address of the active connection.
                return ProgrammingEnvironment?.ActiveOnlineConnection?.IpAddress;
            }

            var onlineConnectionHandler = onlineConnectionManager.GetConnectionHandler(component);

            return onlineConnectionHandler?.IpAddress;
        }

        /// <summary>
        /// Gets the simulation controller controlled by the krl interpreter.
        /// </summary>
        /// <returns>The <see cref="ISimulationController"/> controled by the krl interpreter.</returns>
        protected ISimulationController GetSimulationController()
        {
            var controllerFactories = Caliburn.Micro.IoC.GetAll<ISimulationControllerFactory>();

            // The first factory that returns a non-null controller wins, so factory order decides
            // ties.
            var controller = controllerFactories
                .Select(f => f.GetController(ProgrammingEnvironment.ActiveProgramManager.Component.GetKrlExecutor()))
                .Where(x => x != null)
                .FirstOrDefault();

            return controller;
        }

        /// <summary>
        /// Gets the source description for the up- and download
        /// </summary>
        /// <returns></returns>
        protected string GetSourceDescription()
        {
            var simController = GetSimulationController();

            return simController?.Component.Name;
        }

        /// <summary>
        /// Gets the target description for the up- and download
        /// </summary>
        /// <returns></returns>
        protected string GetTargetDescription()
        {
            var simController = GetSimulationController();

            var krlExecutor = simController?.Component?.GetKrlExecutor();

            // Host name only, used as the display text for the transfer target.
            return krlExecutor?.OnlineAddress.GetHostName();
        }

        /// <summary>
        /// Initializes the device controller used by atom services.
        /// </summary>
        protected IDeviceController InitializeDeviceController()
        {
            var activeComponent = ProgrammingEnvironment.ActiveProgramManager.Component;
            var deviceController = AtomsResolver?.GetDomainObject<IKinematicMachine>(activeComponent)?.Controller;
            if (deviceController == null) { return null; }

            // The address must be set on the controller before the device identity is queried.
            deviceController.BaseAddress = GetOnlineAddress(activeComponent);
            var deviceInfo = new BelneVel.Contracts.DeviceInfoService.DeviceInfo();
            deviceInfo.BaseAddress = deviceController.BaseAddress; // needs to be set first before executing getDeviceInfo()

            using (var deviceInfoFacade = new DeviceInfoFacade(deviceInfo))
            {
                try
                {
                    // On a service fault the identifier is left unchanged and the controller is
                    // still returned.
                    deviceController.Identifier = deviceInfoFacade.GetDeviceInfo().Id;
                }
                catch (OnlineServiceFaultException ex)
                {
                    Logger.Error(() => ex.ToString());
                }
            }

            return deviceController;
        }

        /// <summary>
        /// Gets the AF resource string for the given resource key.
        /// </summary>
        /// <param name="componentFramework">The component framework.</param>
        /// <param name="resourceKey">The resource key.</param>
        /// <returns>The AF resource entry with the given key.</returns>
        private static string GetAfResourceString(IServiceProvider componentFramework, string resourceKey)
        {
            // Falls back to the key itself when the resource service or the entry is missing; '&'
            // is stripped so access-key markers do not show in tool tips.
            var description = componentFramework?.GetServiceSafe<ICommonResourceService2>()?.GetString(resourceKey) ?? resourceKey;
            return description.Replace("&", string.Empty);
        }

        /// <summary>
        /// Initializes the command information.
        /// </summary>
        private void InitializeCommandInfo()
        {
            var commandManager = ComponentFramework?.GetServiceSafe<ISyritiaCommandManager>();
            CommandInfo = commandManager?.GetCommandInfo(originalCommandName);

            // The tool tip is hidden whenever the underlying command is unknown.
            ToolTipVisibility = (CommandInfo == null) ? Visibility.Collapsed : Visibility.Visible;

            if (CommandInfo == null)
            {
                return;
            }

            ToolTipHeader = GetAfResourceString(ComponentFramework, CommandInfo.DisplayName);
            ToolTipContent = GetAfResourceString(ComponentFramework, CommandInfo.ToolTipText);

            // disable the tooltip header separator
            ToolTipHeaderSeparatorVisibility = Visibility.Collapsed;
            ToolTipFooterSeparatorVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Enable the command based on the connection state
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OnConnectionStateChanged(object sender, EventArgs eventArgs)
        {
            EvaluateCanExecute();
        }

        /// <summary>
        /// Performs active connection state changes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnOnlineConnectionChanged(object sender, EventArgs e)
        {
            if (onlineConnectionHandler != null)
            {
                // Detach from the previous handler first so one command never listens to two
                // connections.
                onlineConnectionHandler.StateChanged -= OnConnectionStateChanged;
            }

            onlineConnectionHandler = ProgrammingEnvironment.ActiveOnlineConnection;
            if (onlineConnectionHandler != null)
            {
                onlineConnectionHandler.StateChanged += OnConnectionStateChanged;
            }

            EvaluateCanExecute();
            // Refresh is needed because the tool tip and label may depend on which connection is
            // active.
            Refresh();
        }

        /// <summary>
        /// Called when [simulation state changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Arguments for the event</param>
        private void OnSimulationStateChanged(object sender, SimulationStateChangedEventArgs e)
        {
            EvaluateCanExecute();
        }
    }
}
