/*
 * Runs the deploy command for the cell. OnExecute reads its parameters to decide which device
 * controllers to list and preselect, or switches to an activation-only flow for one project and
 * device. The deploy path first checks and prepares the open solution, then makes sure every
 * listed controller has a firmware version, and only then builds target view models and shows the
 * DeploymentWizard on its target assignment page. The activation path skips all those checks and
 * opens a newly constructed wizard directly on its activation page. Services are resolved once in
 * the constructor from the injected container, and all later steps share them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;

using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Deployment;
using BelneVel.AtomsServices.Interfaces.Deployment;
using BelneVel.AtomsServicesInterfaces;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Controls.MessageBox;
using BelneVel.Controls.Wizard;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage;
using BelneVel.Inspection.VersionIndependent.Contracts.Data.ViewModels;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation;
using BelneVel.Inspection.VersionIndependent.Contracts.Operation.Plan;
using BelneVel.Inspection.VersionIndependent.ManagementWizard.Commands.Run;
using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
using BelneVel.KrcOnline.Deployment;
using BelneVel.KrcOnline.Deployment.ActivationBlacklist;
using static BelneVel.KrcOnline.Deployment.ErrorMessages;
using BelneVel.KrcOnline.Deployment.ViewModel;
using BelneVel.KrcOnline.Deployment.WizardSteps;
using BelneVel.KrcOnline.OnlineSelection;
using BelneVel.Online;
using BelneVel.OnlineServicesFacade;

using Path = System.IO.Path;

namespace BelneVel.KrcOnline
{
    public class DeploymentCommand : Command
    {
        #region Fields

        /// <summary>
        /// Name of an optional command used to fill in a missing firmware version;
        /// EnsureFirmwareVersions runs it only when the command manager contains this name.
        /// </summary>
        private const string SetControllerFirmwareVersionCommandName = "BelneVel.SetControllerOptions";

        /// <summary>
        /// Reports messages meant for the user, such as a read-only solution or a cell without
        /// controllers.
        /// </summary>
        private readonly MessageLogger userLogger = new MessageLogger("Online", "BelneVel.KrcOnline.Common");
        private readonly ICodeGenerationInspectionPlanProvider codeGenerationInspectionPlanProvider;

        private readonly IProjectActivationBlacklistService projectActivationBlacklistService;

        /// <summary>
        /// Backing field for TraceLogger, which fills it on first read.
        /// </summary>
        private IOutputWindow traceLogger;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Besides filling its own properties, the constructor sets static members of
        /// ErrorMessages: the resource service and the UI culture of the constructing thread. This
        /// means that creating a command changes state that every user of that class shares.
        /// </summary>
        public DeploymentCommand(IExtendedContainer container)
        {
            Container = container;
            OriginalName = "KrcOnline.Deploy";
            ObjectStore = container.Resolve<IObjectStore>();
            WorkspaceManagement = container.Resolve<IWorkspaceManagement>();
            AtomsServices = container.Resolve<IAtomsServices>();
            OnlineDevices = container.Resolve<IOnlineDevices>();
            ComponentFramework = container.Resolve<ISyritiaComponentFramework>();
            ConfigurationService = container.Resolve<ISyritiaConfigurationService>();
            projectActivationBlacklistService = container.Resolve<IProjectActivationBlacklistService>();
            ErrorMessages.CommonResourceService = container.Resolve<ICommonResourceService2>();
            ErrorMessages.CurrentUiCulture = Thread.CurrentThread.CurrentUICulture;
            codeGenerationInspectionPlanProvider = container.Resolve<ICodeGenerationInspectionPlanProvider>();
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets the AtomsServices
        /// </summary>
        public IAtomsServices AtomsServices { get; private set; }

        public IExtendedContainer Container { get; set; }

        /// <summary>
        ///     Gets the object store
        /// </summary>
        public IObjectStore ObjectStore { get; private set; }

        /// <summary>
        ///     Gets the online device service
        /// </summary>
        public IOnlineDevices OnlineDevices { get; private set; }

        /// <summary>
        ///     Gets the logger for technical stuff
        /// </summary>
        public IOutputWindow TraceLogger
        {
            // The ?? with assignment gets the output window instance on the first read and reuses
            // it on every later read.
            get { return traceLogger ?? (traceLogger = OutputWindow.GetInstance("BelneVel.KrcOnline")); }
        }

        /// <summary>
        ///     Gets the UI-framework workspace management
        /// </summary>
        public IWorkspaceManagement WorkspaceManagement { get; private set; }

        private ISyritiaComponentFramework ComponentFramework { get; set; }
        private ISyritiaConfigurationService ConfigurationService { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Gets the current command state
        /// </summary>
        /// <param name="context">The command context</param>
        /// <param name="parameters">optional parameters</param>
        /// <returns>the current command state</returns>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // Three gates are checked in order: an open solution, the programming workspace being
            // active, and a cell with at least one controller. Failing any of them makes the
            // command unavailable.
            if (ObjectStore == null || ObjectStore.Solution == null || !ObjectStore.Solution.IsOpen)
                    return CommandStates.NotAvailable;

            if (WorkspaceManagement.ActiveWorkspace == null ||
                !WorkspaceManagement.ActiveWorkspace.SystemName.Equals("WorkspaceProgramming"))
                return CommandStates.NotAvailable;

            if (AtomsServices.TheCell == null || !AtomsServices.TheCell.DeviceControllers.Any())
                return CommandStates.NotAvailable;

            return CommandStates.Normal;
        }

        /// <summary>
        /// Clears the acceptance date, the initiated date and the pinned flag of the solution. It
        /// throws through GetSolutionMetaData if the solution is null or lacks
        /// ISolutionInfoService.
        /// </summary>
        private static void ResetMetaData(ISolution solution)
        {
            var metaData = GetSolutionMetaData(solution);
            // Save runs only when an acceptance date was actually set, so an already cleared date
            // causes no write.
            if (metaData != null && metaData.DateAccepted != null)
            {
                metaData.DateAccepted = null;
                metaData.Save();
            }

            SolutionMetadataManager.SetExtendedInfoField(solution, SolutionMetadataManager.PredefinedFields.DateInitiated, null, false);
            SolutionMetadataManager.SetSolutionIsPinned(solution, false);
        }

        /// <summary>
        /// Metadata can only be reached through ISolutionInfoService. A solution without that
        /// interface is rejected with ArgumentException instead of yielding null.
        /// </summary>
        internal static ISolutionInfo GetSolutionMetaData(ISolution solution)
        {
            if (solution == null)
            {
                throw new ArgumentNullException("solution");
            }
            if (!(solution is ISolutionInfoService))
            {
                throw new ArgumentException("solution doesn't implement ISolutionInfoService!");
            }

            return ((ISolutionInfoService)solution).GetMetadata();
        }

        /// <summary>
        ///     Is called when the command is executed by the user
        /// </summary>
        /// <param name="context">The command context</param>
        /// <param name="parameters">optional parameters</param>
        protected override void OnExecute(object context, params object[] parameters)
        {
            // The lifetime context is created over Container and disposed when OnExecute returns.
            // The registrations made on it below last for this call only.
            using (var lifetimeContext = Container.Resolve<ILifetimeContextFactory>().CreateContext(Container))
            {
                RegisterLifetimeContextControlledComponents(lifetimeContext);

                // Controllers marked out of date are dropped here, so they are never listed. With
                // no cell, the null-conditional chain gives null and the list starts empty.
                List<IDeviceController> deviceControllers = AtomsServices.TheCell?.DeviceControllers.
                    Where(d => !d.IsOutOfDate).ToList() ?? new List<IDeviceController>();

                List<IDeviceController> selectedControllers;
                // Without parameters, every listed controller is preselected. If the UI's single
                // selected object is a controller, only that one is preselected, and all
                // controllers are still listed.
                if (parameters == null || parameters.Length == 0)
                {
                    selectedControllers = new List<IDeviceController>(deviceControllers);

                    // If the UI framework service is missing or the selected object is not a
                    // controller, this yields null and the full preselection stays.
                    var selectedDevices = ObjectStore.GetService<IUIFramework2>()?.GetSingleSelectedObject() as IDeviceController;
                    if (selectedDevices != null)
                    {
                        selectedControllers.Clear();
                        selectedControllers.Add(selectedDevices);
                    }
                    DeployInternal(deviceControllers, selectedControllers);
                    return;
                }

                // When every parameter is a controller, exactly those are preselected. The listed
                // controllers are still the ones that are not out of date.
                if (parameters.All(o => o is IDeviceController))
                {
                    DeployInternal(deviceControllers, parameters.OfType<IDeviceController>().ToList());
                    return;
                }

                // A flags value with the ShiftPressed bit preselects all controllers and turns on
                // automatic advance. For example, any value whose AND with ShiftPressed is greater
                // than zero counts as pressed. Without the bit, all controllers are preselected
                // with no auto advance.
                if (parameters.Length == 1 && parameters[0] is DeploymentCommandParameters)
                {
                    var isShiftPressed = (((DeploymentCommandParameters)parameters[0]) & DeploymentCommandParameters.ShiftPressed) >
                            0;
                    if (isShiftPressed)
                    {
                        DeployInternal(deviceControllers, deviceControllers, true);
                        return;
                    }
                    DeployInternal(deviceControllers, deviceControllers);
                    return;
                }

                // Any other parameter shape is ignored silently. Only the pair of a ProjectInfo
                // followed by a FullDeviceInfo starts activation.
                if (parameters.Length != 2)
                    return;

                var projectInfo = parameters[0] as ProjectInfo;
                if (projectInfo == null)
                    return;

                if (!(parameters[1] is FullDeviceInfo))
                    return;

                // Activation Button execution
                var controllers = parameters.OfType<FullDeviceInfo>();
                // With exactly two parameters and the first being a ProjectInfo, OfType yields
                // only the FullDeviceInfo in the second slot, so activation covers one device.
                ActivateInternal(controllers, projectInfo);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Unlike DeployInternal, no solution check, firmware check or metadata reset runs before
        /// the activation dialog.
        /// </summary>
        private void ActivateInternal(IEnumerable<FullDeviceInfo> devices, ProjectInfo projectInfo)
        {
            ShowDeploymentDialogForActivation(devices, projectInfo);
        }

        /// <summary>
        /// Picks the view model for a provider target. A target type without ViewModelAttribute
        /// gets the default TargetInfoViewModel. Otherwise the container creates the attribute's
        /// ViewType, after the target has been registered as ITargetInfo in a temporary lifetime
        /// context, and a null instance throws InvalidOperationException.
        /// </summary>
        private ITargetViewModel CreateViewModel(ITargetInfo target)
        {
            // The attribute is looked up on the runtime type of the target object, and the lookup
            // gives null when the attribute is absent.
            var viewModel = (ViewModelAttribute)target.GetType().GetCustomAttribute(typeof(ViewModelAttribute));
            if (viewModel == null)
            {
                return new TargetInfoViewModel(target);
            }
            using (var lc = Container.Resolve<ILifetimeContextFactory>().CreateContext(Container))
            {
                lc.Register<ITargetInfo>(target);
                var htmlView = (ITargetViewModel)Container.Create(viewModel.ViewType);
                if (htmlView == null)
                {
                    throw new InvalidOperationException($"Could not create instance of type {viewModel.ViewType}");
                }
                return htmlView;
            }
        }

        /// <summary>
        /// Order matters: preparation, which may log and abort, runs before the firmware check, and
        /// the dialog opens only when both return true. A false from either ends the command here
        /// without any further message.
        /// </summary>
        private void DeployInternal(IEnumerable<IDeviceController> deviceControllers, IList<IDeviceController> selectedControllers, bool autoNextEnabled = false)
        {
            if (!TryPrepareDeployment())
                return;

            // The sequence is turned into a list once, so the firmware check and the dialog work
            // on the same controllers.
            var controllersToEnsure = deviceControllers.ToList();
            var ensured = EnsureFirmwareVersions(controllersToEnsure);
            if (!ensured)
                return;

            ShowDeploymentDialog(controllersToEnsure, selectedControllers, null, autoNextEnabled);
        }

        /// <summary>
        /// Returns false at the first controller whose firmware version is still empty after the
        /// optional set-options command has run for it; later controllers are not visited. An empty
        /// input returns true.
        /// </summary>
        private bool EnsureFirmwareVersions(IEnumerable<IDeviceController> controllersToEnsure)
        {
            var commandManager = Container.Resolve<ISyritiaCommandManager>();
            CommandInfo setFirmwareVersionCommand = null;
            if (commandManager != null && commandManager.Contains(SetControllerFirmwareVersionCommandName))
            {
                setFirmwareVersionCommand = commandManager.GetCommandInfo(SetControllerFirmwareVersionCommandName);
            }

            foreach (var controller in controllersToEnsure)
            {
                if (string.IsNullOrEmpty(controller.FirmwareVersion) && setFirmwareVersionCommand != null)
                {
                    // The command runs with a null context and the controller as its only
                    // parameter. The version is then read again on the next line.
                    setFirmwareVersionCommand.Command.Execute(null, controller);
                }
                if (string.IsNullOrEmpty(controller.FirmwareVersion))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Providers come from configuration. Each entry's Type goes to InterfaceLoader, and a
        /// missing or empty configuration gives an empty list, so no extra targets are added.
        /// </summary>
        private IList<IDeploymentTargetProvider> GetDeploymentTargetProviders()
        {
            IList<IDeploymentTargetProvider> providers;

            var providerConfigurations = ReadDeploymentTargetProviderConfiguration();
            if (providerConfigurations.Any())
            {
                providers = new InterfaceLoader(Container, ComponentFramework, TraceLogger).LoadTypes
                <IDeploymentTargetProvider>(providerConfigurations.Select(dp => dp.Type)).ToList();
            }
            else
            {
                providers = new List<IDeploymentTargetProvider>(0);
            }
            return providers;
        }

        /// <summary>
        /// Builds the wizard's target list in two parts: one DeviceControllerTargetViewModel per
        /// listed controller, followed by view models for each target that the configured providers
        /// supply.
        /// </summary>
        private List<ITargetViewModel> LoadTargetViewModels(IEnumerable<IDeviceController> deviceControllers, IList<IDeviceController> selectedControllers)
        {
            // Create ViewModels for each DeviceController
            var targets = new List<ITargetViewModel>();
            foreach (var deviceController in deviceControllers)
            {
                // Null leaves the enabled state to the view model; only controllers outside the
                // selection are forced to false. For example, with controllers A and B and only A
                // selected, B gets false and A gets null.
                bool? isEnabled = null;
                // Disable controller that should not be updated when updating only selected controllers
                if (!selectedControllers.Contains(deviceController))
                {
                    isEnabled = false;
                }
                var target = new DeviceControllerTargetViewModel(Container.Resolve<IOnlineSelection>(),
                    OnlineDevices.AllDeviceWatcher,
                    deviceController,
                    Container.Resolve<ISyritiaCommandManager>(),
                    isEnabled);

                targets.Add(target);
            }

            // Create ViewModels for each DeploymentTarget
            var deploymentContext = new DeploymentContext(selectedControllers);
            // Providers see only the selected controllers through this context, not the full list
            // of controllers.
            foreach (var provider in GetDeploymentTargetProviders())
            {
                var providerTargetInfos = provider.GetTargets(deploymentContext);
                foreach (var targetInfo in providerTargetInfos)
                {
                    var target = CreateViewModel(targetInfo);
                    if (target != null)
                    {
                        // Preselection comes from SelectTarget, so it can differ from the target's
                        // assigned state when the provider is also a selector.
                        target.IsSelectedForDeployment = SelectTarget(targetInfo, provider, selectedControllers);
                        targets.Add(target);
                    }
                }
            }
            return targets;
        }

        /// <summary>
        /// A provider that also implements IDeploymentTargetSelector decides preselection itself,
        /// using a fresh context built from the selected controllers. For any other provider, a
        /// target is preselected exactly when it is assigned.
        /// </summary>
        private bool SelectTarget(ITargetInfo target, IDeploymentTargetProvider targetProvider, IList<IDeviceController> selectedControllers)
        {
            var targetSelector = targetProvider as IDeploymentTargetSelector;
            if (targetSelector != null)
            {
                return targetSelector.IsTargetSelected(target, new DeploymentContext(selectedControllers));
            }
            else
            {
                return target.IsAssigned;
            }
        }

        /// <summary>
        /// Returns an empty array when the configuration entry is missing or is not a provider
        /// configuration array. This lets callers use Any without a null check.
        /// </summary>
        private DeploymentTargetProviderConfiguration[] ReadDeploymentTargetProviderConfiguration()
        {
            return (ConfigurationService.ReadConfiguration("BelneVel.KrcOnline.DeploymentTargetProviders") as DeploymentTargetProviderConfiguration[] ??  
                                    new DeploymentTargetProviderConfiguration[0]).ToArray();
        }

        /// <summary>
        /// Wires the inspection plan run page. RunInspectionPlanViewModel needs
        /// OpenResultFileCommand, which in turn needs the run view model. Wrapping that dependency
        /// in a Lazy delays resolving RunInspectionPlanViewModel until Value is first read, so
        /// resolving either one does not recurse into the other.
        /// </summary>
        private void RegisterLifetimeContextControlledComponents(ILifetimeContext lifetimeContext)
        {
            lifetimeContext.Register<Lazy<IInspectionPlanRunViewModel>>(container => new Lazy<IInspectionPlanRunViewModel>(container.
                Resolve<RunInspectionPlanViewModel>));
            lifetimeContext.Register<OpenResultFileCommand>(c => new OpenResultFileCommand(
                 runViewModelLazy: c.Resolve<Lazy<IInspectionPlanRunViewModel>>(),
                 fileSystemAccess: c.Resolve<IFileSystemAccess>(),
                 landaliaMessageBoxLauncher: c.Resolve<ILandaliaMessageBoxLauncher>(),
                 inspectionLogger: c.Resolve<IInspectionLogger>()));
            lifetimeContext.Register<RunInspectionPlanViewModel>(instanceContainer => new RunInspectionPlanViewModel(
                   wizard: instanceContainer.Resolve<DeploymentWizard>(),
                   openResultFileCommand: instanceContainer.Resolve<OpenResultFileCommand>(),
                   codeGenerationInspectionPlanProvider : instanceContainer.Resolve<ICodeGenerationInspectionPlanProvider>(),
                   inspectionPlanRunnerExecutor : instanceContainer.Resolve<IInspectionPlanRunnerExecutor>()));
        }

        /// <summary>
        /// Shows the actual deployment dialog.
        /// </summary>
        /// <param name="deviceControllers">Controller, that shall be updated.</param>
        /// <param name="selectedControllers">Controller, that should be selected in the deviceController target</param>
        /// <param name="startPageType">Optional starting page type of the wizard, defaults to TargetAssignmentViewModel.</param>
        /// <param name="autoNextEnabled">Parameter to enable the auto forwarding to the next wizard page which is triggered in the TargetAssignmentViewModel</param>
        private void ShowDeploymentDialog(IEnumerable<IDeviceController> deviceControllers, IList<IDeviceController> selectedControllers, Type startPageType = null, bool autoNextEnabled = false)
        {
            //clear the project root path before deployment info is available
            ProjectAccess.DeleteProjectRootPath();
            // The wizard is resolved from the container. AutoNextEnabled is set before BuildUp and
            // before the pages are attached.
            var wizard = Container.Resolve<DeploymentWizard>();

            wizard.AutoNextEnabled = autoNextEnabled;

            Container.BuildUp(wizard);

            // The assignment page is built from the target list, the online devices and the
            // wizard, and is stored on the wizard before it starts.
            var targets = LoadTargetViewModels(deviceControllers, selectedControllers);
            var targetAssignment = new TargetAssignmentViewModel(targets, OnlineDevices, wizard);
            wizard.AssignmentPage = targetAssignment;

            // With no startPageType the wizard opens on the assignment page; DeployInternal always
            // passes null here.
            wizard.StartWith(startPageType ?? typeof(TargetAssignmentViewModel));
            // The dialog opens at a fixed 900 by 600 size, the same as in the activation flow.
            TheApplication.ShowWpfDialog(new WizardDialog(wizard) { Width = 900, Height = 600 });
        }
        /// <summary>
        /// Shows the deployment dialog for activating inspection plans with the given deployment context
        /// </summary>
        /// <param name="devices">The target devices</param>
        /// <param name="project">The solution, are the inspection plans coming from</param>
        private void ShowDeploymentDialogForActivation(IEnumerable<FullDeviceInfo> devices, ProjectInfo project)
        {
            // Unlike the deploy flow, this wizard is constructed directly with three services
            // instead of being resolved from the container, and it gets no assignment page.
            var wizard = new DeploymentWizard(OnlineDevices, projectActivationBlacklistService, codeGenerationInspectionPlanProvider);
            wizard.CurrentProject = project;
            var activationViewModel = new ActivationViewModel(Container.Resolve<ICommonResourceService2>(),
                wizard, Container.Resolve<ICredentialProvider>());
            
            // The activation list starts empty; the devices are handed over instead as
            // DeployedTarget entries whose first argument is null.
            activationViewModel.ControllersToActivate = new ObservableCollection<SingleControllerActivationViewModel>();
            
            foreach (var device in devices)
            {
                wizard.DeployedTargets.Add(new DeployedTarget(null, device));
            }

            wizard.ActivationPage = activationViewModel;
            wizard.StartWith(typeof(ActivationViewModel));
            TheApplication.ShowWpfDialog(new WizardDialog(wizard) { Width = 900, Height = 600 });
        }

        /// <summary>
        ///     Check the context and the solution if it's ok to deploy
        /// </summary>
        /// <returns>True if the deployment is ok</returns>
        private bool TryPrepareDeployment()
        {
            ISolution solution = ObjectStore.Solution;
            if (solution == null || !solution.IsOpen)
                return false;

            // A read-only solution is reported to the user through a localized resource key, and
            // deployment stops.
            if (solution.IsReadOnly())
            {
                userLogger.AddError(ErrorMessages.GetResourceKey(ErrorCode.SolutionIsReadOnly));
                return false;
            }

            ICell cell = AtomsServices.TheCell;
            // Repeats the controller check from GetCommandState, but here the user is warned
            // instead of the command being hidden.
            if (cell == null || cell.DeviceControllers.Count == 0)
            {
                userLogger.AddWarning("KrcOnline.WarningNoController");
                return false;
            }

            if (OnlineDevices != null)
            {
                // Add addresses for all devices to the monitor service
                List<IDeviceController> controller =
                    cell.DeviceControllers.Where(device => !string.IsNullOrEmpty(device.BaseAddress)).ToList();
                // Only controllers with a base address are added to the monitor, and each one is
                // refreshed only when a matching online device is found.
                for (var i = 0; i < controller.Count; i++)
                {
                    IDeviceController device = controller[i];

                    // Add monitoring target for the old and all monitors
                    OnlineDevices.AllDeviceWatcher.AddMonitoringAddress(device.BaseAddress);

                    FullDeviceInfo targetDevice = OnlineDevices.GetTargetDevice(device);
                    if (targetDevice != null)
                        OnlineDevices.Refresh(targetDevice); // poll available information about the controller
                }
            }

            // Version preparation runs before the metadata reset, and both run only after all
            // checks above have passed, so a rejected deployment leaves the solution metadata
            // unchanged.
            SolutionMetadataManager.PrepareVersionForDeployment(solution);
            ResetMetaData(solution);
            return true;
        }

        #endregion
    }
}
