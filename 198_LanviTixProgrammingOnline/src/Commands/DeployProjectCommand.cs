/*
 * Deploys the open project to a controller as a shared toolbar command in the Teach context. The
 * command is enabled only while a solution is open and the framework, atoms and online-device
 * services have resolved, and it re-checks that when a solution opens or closes and when the
 * active online connection changes. Execution first resolves a device controller, either from the
 * simulated component or from the active online connection. In the second case a busy dialog syncs
 * the scene to the project, asks the target for its device info with a short timeout and copies
 * that info onto the controller and its cell. The registered deploy command runs last.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows;
using Syritia.Components;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands.Parameters;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Online;
using BelneVel.OnlineServicesFacade;
using Landalia.Logging;
using LanviTix.AtomsUtils;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Online;
using LanviTix.Programming.Online.Properties;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Online.Commands
{
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class DeployProjectCommand : UploadDownloadCommandBase, IDisposable
    {
        private readonly IAtomsResolver atomsResolver;
        private readonly IAtomsServices atomsServices;
        private readonly Lazy<ICommandRegistry> commandRegistry;
        private readonly ISyritiaComponentFramework componentFramework;
        private readonly ICredentialProvider credentialProvider;
        private readonly IObjectStore objectStore;
        private readonly IOnlineDevices onlineDevices;
        private readonly IProgrammingEnvironment programmingEnvironment;
        private readonly ILogger logger = LoggerFactory.GetLogger<DeployProjectCommand>();
        private bool disposed;

        /// <summary>
        /// componentFramework may be null (AllowDefault), so every service taken from it may be
        /// null as well; CanExecuteCommand keeps the command disabled then, and the execution path
        /// uses atomsServices and onlineDevices without null checks.
        /// </summary>
        [ImportingConstructor]
        public DeployProjectCommand([Import(AllowDefault = true)] ISyritiaComponentFramework componentFramework,
            IMessageBoxService messageBoxService,
            IProgrammingEnvironment programmingEnvironment,
            ICredentialProvider credentialProvider,
            IAtomsResolver atomsResolver,
            Lazy<ICommandRegistry> commandRegistry) : base(componentFramework, programmingEnvironment,
            atomsResolver, messageBoxService, "KrcOnline.Deploy",
            OnlineCommands.DeployProjectCommandIdentifier,
            Resources.DeployProject, Resources.DeployProjectTooltip,
            Icons.IconNames.DeployProject,
            "BigButtonTool")
        {
            this.componentFramework = componentFramework;
            atomsServices = componentFramework?.GetService<IAtomsServices>();
            onlineDevices = componentFramework?.GetService<IOnlineDevices>();
            objectStore = componentFramework?.GetService<IObjectStore>();
            if (objectStore != null)
            {
                // Opening or closing a solution changes the IsOpen check in CanExecuteCommand, so
                // the enabled state is recomputed on both events.
                objectStore.Solution.SolutionOpened += (sender, args) => EvaluateCanExecute();
                objectStore.Solution.SolutionClosed += (sender, args) => EvaluateCanExecute();
            }

            this.programmingEnvironment = programmingEnvironment ??
                                          throw new ArgumentNullException(nameof(programmingEnvironment));
            this.credentialProvider = credentialProvider;
            this.atomsResolver = atomsResolver;
            this.commandRegistry = commandRegistry;

            // Removed again in Dispose(bool).
            this.programmingEnvironment.ActiveOnlineConnectionChanged += OnOnlineConnectionChanged;

            // Connects this class's enable check and execution to the delegates held by the base
            // command.
            canExecute = CanExecuteCommand;
            executeAction = ExecuteCommand;
            ToolTipVisibility = Visibility.Visible;
            ToolTipHeader = Resources.DeployProject;
            ToolTipContent = Resources.DeployProjectTooltip;
            ToolTipHeaderSeparatorVisibility = Visibility.Collapsed;
            ToolTipFooterSeparatorVisibility = Visibility.Collapsed;
            ContextFilter = "Teach";
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void CancelAction()
        {
        }

        /// <summary>
        /// Writes the cell's default name (when a cell exists) and the controller's display name
        /// into the target's device info, then passes it to the device watcher. atomsServices and
        /// onlineDevices must be non-null here, which CanExecuteCommand requires.
        /// </summary>
        public void RenameOnlineController(FullDeviceInfo fullDeviceInfo, IDeviceController deviceController)
        {
            if (atomsServices.TheCell != null) fullDeviceInfo.CellName = atomsServices.TheCell.DefaultName();
            fullDeviceInfo.Name = deviceController.DisplayName;
            onlineDevices.AllDeviceWatcher.SetDeviceInfo(fullDeviceInfo);
        }

        internal override bool CanExecuteCommand()
        {
            return objectStore != null
                   && objectStore.Solution.IsOpen
                   && DeploymentServicesAvailable();
        }

        /// <summary>
        /// The disposed flag makes the event removal happen at most once; the flag is set even when
        /// this is called with disposing false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing && programmingEnvironment != null)
                    programmingEnvironment.ActiveOnlineConnectionChanged -= OnOnlineConnectionChanged;
            }

            disposed = true;
        }

        /// <summary>
        /// Links the project's controller to the physical target by copying its Id and BaseAddress,
        /// and the cell Id onto the parent when that parent is an ICell; a null controller is only
        /// logged.
        /// </summary>
        private void AssignController(FullDeviceInfo fullDeviceInfo, IDeviceController deviceController)
        {
            if (deviceController == null)
            {
                logger.Warn("Unable to assign controller during project deployment.");
                return;
            }

            deviceController.Identifier = fullDeviceInfo.Id;
            deviceController.BaseAddress = fullDeviceInfo.BaseAddress;
            if (deviceController.Parent is ICell cell)
                cell.Identifier = fullDeviceInfo.CellId;
        }

        /// <summary>
        /// Passing a controller skips the online-connection lookup, so onlineAddress stays null and
        /// PrepareController does not run; only a null argument prepares against the active
        /// connection's IP address.
        /// </summary>
        private void Deploy(IDeviceController passedDeviceController)
        {
            string onlineAddress = null;
            var deviceController = passedDeviceController;
            if (passedDeviceController == null)
            {
                // Get active online connection and associated device controller.
                onlineAddress = programmingEnvironment.ActiveOnlineConnection?.IpAddress;
                deviceController = GetActiveOnlineConnectionDeviceController();
            }

            // Prepare project for deployment and ensure device info is set.
            using (var busyScope = new BusyScope(true, Resources.PrepareDeployProject,
                       Application, true, false))
            {
                // The task reports progress 10 and 30 around the scene sync, 50 to 90 inside
                // PrepareController, and 100 at the end.
                busyScope.ShowDialog(new Task(() =>
                {
                    busyScope.UpdateProgress(Resources.SynchronizeScene, 10);
                    // Runs the scene-to-project sync action if it is registered; if it is not
                    // found, this step is skipped without notice.
                    commandRegistry.Value.FindItem("SyncToProjectActionItem")?.Execute();
                    busyScope.UpdateProgress(Resources.SynchronizeScene, 30);
                    try
                    {
                        // Preparation needs both an address and a controller; an online service
                        // fault is logged and deployment still goes on below.
                        if (!string.IsNullOrEmpty(onlineAddress) && deviceController != null)
                            PrepareController(onlineAddress, deviceController, busyScope);
                    }
                    catch (OnlineServiceFaultException e)
                    {
                        logger.Warn($"Unable to prepare deploy for target {onlineAddress}: {e.Message}");
                    }

                    busyScope.UpdateProgress(Resources.PrepareDeployProject, 100);
                }));
            }

            // Runs after the busy scope has been disposed; when a controller is known, it is
            // passed as an extra argument so the deploy targets it.
            if (deviceController != null)
                CommandInfo.Execute(string.Empty, null, deviceController);
            else
                CommandInfo.Execute(string.Empty, null);
        }

        private bool DeploymentServicesAvailable()
        {
            return componentFramework != null
                   && atomsServices != null
                   && onlineDevices != null;
        }

        /// <summary>
        /// Only the simulated component is used; the silent, cancel and description arguments are
        /// ignored. A null resolved controller makes Deploy fall back to the active online
        /// connection.
        /// </summary>
        private void ExecuteCommand(ISimComponent simController,
            bool silent, bool throwExOnCancel, string sourceDescription,
            string targetDescription)
        {
            var controller = GetDeviceController(simController);
            Deploy(controller);
        }

        /// <summary>
        /// Returns null when there is no active connection, the connection has no component, no
        /// atoms resolver was imported, or the component does not resolve to a kinematic machine.
        /// </summary>
        private IDeviceController GetActiveOnlineConnectionDeviceController()
        {
            var component = programmingEnvironment.ActiveOnlineConnection?.Component;
            if (component == null)
                return null;
            var machine = atomsResolver?.GetDomainObject<IKinematicMachine>(component);
            return machine?.Controller;
        }

        /// <summary>
        /// Queries the target on a worker task and waits at most 500 ms. On timeout it returns
        /// false and leaves deviceInfo as the empty FullDeviceInfo it started with. If the service
        /// faulted it returns true with deviceInfo null, so callers must check both. The task is
        /// disposed once it finishes, even if it outlives the wait.
        /// </summary>
        private bool GetTargetDeviceInfo(string onlineAddress, out FullDeviceInfo deviceInfo)
        {
            var dInfo = new FullDeviceInfo();
            var task = Task.Run(() =>
            {
                var info = new DeviceInfo {BaseAddress = onlineAddress};
                using (var channelManager = new DeviceInfoFacade(info, credentialProvider))
                {
                    try
                    {
                        dInfo = channelManager.GetDeviceInfo();
                    }
                    catch (OnlineServiceFaultException)
                    {
                        dInfo = null;
                    }
                }
            });

            var completed = task.Wait(500);
            task.ContinueWith(tasks => task.Dispose());
            deviceInfo = dInfo;
            return completed;
        }

        private void OnOnlineConnectionChanged(object sender, EventArgs e)
        {
            EvaluateCanExecute();
        }

        /// <summary>
        /// When the query timed out or faulted, the rename and assignment are skipped, so an
        /// unreachable target only produces a warning.
        /// </summary>
        private void PrepareController(string onlineAddress, IDeviceController deviceController,
            BusyScope busyScope)
        {
            busyScope.UpdateProgress(Resources.PrepareDeployProject, 50);
            var gotTargetDeviceInfo = GetTargetDeviceInfo(onlineAddress,
                out var fullDeviceInfo);
            busyScope.UpdateProgress(Resources.PrepareDeployProject, 70);
            if (gotTargetDeviceInfo && fullDeviceInfo != null)
            {
                var controllerInfo = fullDeviceInfo;
                RenameOnlineController(controllerInfo, deviceController);
                busyScope.UpdateProgress(Resources.PrepareDeployProject, 80);
                AssignController(controllerInfo, deviceController);
                busyScope.UpdateProgress(Resources.PrepareDeployProject, 90);
            }
            else
            {
                logger.Warn($"Unable to get device info for target {onlineAddress}.");
            }
        }
    }
}
