/*
 * Imports tool, base and machine data from a controller's $config.dat and $custom.dat into the
 * cell model, either from the files held in the solution or from a live controller, and supplies
 * the tool and base transformers for code generation. Initialize builds a container and waits for
 * startup. OnStartupCompleted hooks the solution events when the app settings allow it. Each
 * opened solution first gets a snapshot of every controller's original tools, bases and machines,
 * then a non-forced import per controller. Three commands and the message-window jump reach the
 * same import and editor paths. Services are resolved lazily and cached, and some caches are reset
 * when the solution closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using Syritia.Archive;
using Syritia.Components;
using Syritia.Documents;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.Activation;
using BelneVel.AtomsServices.Interfaces.CellServices;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.AtomsServices.Interfaces.DeviceControllerServices;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CodeGeneration;
using BelneVel.CodeGeneration.PlugIn;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Configuration;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Misc;
using BelneVel.Krl.CodeGeneration;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.Online;
using BelneVel.OnlineServicesFacade;
using BelneVel.ToolBaseManagement.BackToModel;
using BelneVel.ToolBaseManagement.Configuration;
using BelneVel.ToolBaseManagement.ExternalOffsetDriver;
using BelneVel.ToolBaseManagement.FileHandling;
using BelneVel.ToolBaseManagement.FileHandling.ConfigDat;
using BelneVel.ToolBaseManagement.FileHandling.CustomDat;
using BelneVel.ToolBaseManagement.FileHandling.IntermediateModel;
using BelneVel.ToolBaseManagement.Properties;
using BelneVel.ToolBaseManagement.View;
using BelneVel.ToolBaseManagement.ViewModel;
using BelneVel.WorkVisualCommonUI.OnlineAccess;
using BelneVel.WorkVisualCommonUI.Progress;
using Container = BelneVel.CoreUtil.DependencyInjection.Container;
using IContainer = BelneVel.CoreUtil.DependencyInjection.IContainer;
using Version = System.Version;

namespace BelneVel.ToolBaseManagement
{
    /// <summary>
    /// Acts as component, editor factory, service provider, jump target and code-generation plug-in
    /// source at once. The editor-factory members are no-ops, so editors are opened through
    /// OpenView instead.
    /// </summary>
    public class ToolBaseManagementComponent : SyritiaComponent, IEditorFactory2, IServiceProvider, IJumpResolver, IPlugInSource
    {
        public ToolBaseManagementComponent()
        {
        }

        /// <summary>
        /// Formats numbers culture-independently with a dot and no grouping, e.g. 1234.5 becomes
        /// "1234.5" even under a culture that would write "1.234,5".
        /// </summary>
        public static readonly NumberFormatInfo ConverterNumberFormatInfo = new NumberFormatInfo
        {
            NumberDecimalSeparator = ".",
            NumberGroupSeparator = string.Empty
        };

        /// <summary>
        /// Version range handed to versionRangeParser.IsInRange. Controllers whose firmware falls
        /// inside it are imported by downloading the whole project; all others go through the
        /// remote data access classes.
        /// </summary>
        private const string WorkingDataAccessFacadeVersion = ";8.3.7]";

        /// <summary>
        /// Snapshot of each controller's tools, bases and machines as read from $config.dat. It is
        /// refilled on solution open, refreshed per controller on activation, and registered in
        /// DependencyInjectionConainer so objects created there can resolve this same instance.
        /// </summary>
        private readonly OriginalToolBaseData originalToolBaseData = new OriginalToolBaseData();

        private readonly VersionRangeParser versionRangeParser = new VersionRangeParser();

        /// <summary>
        /// Cell services whose events are subscribed on solution open; kept so the same instance
        /// can be unsubscribed on solution close.
        /// </summary>
        private ICellServices cellServices;

        /// <summary>
        /// Built on first read of Commands, so the delegates are created only once.
        /// </summary>
        private Command[] commands;

        /// <summary>
        /// Container created in Initialize on top of the component framework. It is separate from
        /// DependencyInjectionConainer, which is built on this component itself.
        /// </summary>
        private Container container;

        private ICooperationManager cooperationManager;

        private IOutputWindow logger;

        private IMadaServicesFactory madaServicesFactory;

        private IObjectStore objectStore;

        private IToolBaseManagement toolBaseManagement;

        private IUIFramework2 uiFramework;

        private IWorkspaceManagement workspaceManagement;

        private IActivationInfoService activationService;

        private ICredentialProvider credentialsProvider;

        /// <summary>
        /// Read or created in OnStartupCompleted. The ToolBaseManagement getter passes this field
        /// to the service it creates, so it uses whatever value the field holds on first access.
        /// </summary>
        private ToolBaseManagementConfiguration configuration;

        private IContainer dependencyInjectionConainer;

        private IExternalFileProvider externalFileProvider;

        private IFileModelWrapperProvider fileModelWrapperProvider;

        /// <summary>
        /// Editor factory entry that creates nothing; the tool base editor is opened by
        /// OpenToolBaseManagementEditor instead.
        /// </summary>
        public IEditorFrame2 CreateEditor(string documentType, IDocument2 document)
        {
            return null;
        }

        public IEditorFrame2 CreateEditor(string documentType)
        {
            return null;
        }

        public void EndInit(IEditorFrame2 editorFrame)
        {
            return;
        }

        public void UpdateDocument(IEditorFrame2 editorFrame)
        {
            return;
        }

        /// <summary>
        ///     Gets the service for the given type <paramref name="serviceType" />.
        /// </summary>
        /// <returns>
        ///     A service implementing the given service or <see langword="null" />.
        /// </returns>
        public object GetService(Type serviceType)
        {
            // Answers IToolBaseManagement with the lazily built service from this component. Every
            // other type falls through to the framework lookup.
            if (serviceType == typeof(IToolBaseManagement))
            {
                return ToolBaseManagement;
            }

            return base.GetService(serviceType);
        }

        /// <summary>
        ///     Gets the atoms services for the set cell.
        /// </summary>
        public IAtomsServices AtomsServices
        {
            get
            {
                // Resolved from the container on every read rather than cached.
                return container.Resolve<IAtomsServices>();
            }
        }

        /// <summary>
        ///     Commands which are attached to this component.
        /// </summary>
        public override IEnumerable Commands
        {
            get
            {
                // Commands are built lazily, and the same array is returned on every later read.
                if (commands == null)
                {
                    InitializeCommands();
                }

                return commands;
            }
        }

        public ICooperationManager CooperationManager
        {
            get
            {
                // Lookups that use "as" leave the field null when the service is missing, so the
                // lookup is tried again on the next read. The setter lets the cached value be
                // replaced directly.
                return cooperationManager ?? (cooperationManager = GetService(typeof(ICooperationManager)) as ICooperationManager);
            }

            set
            {
                cooperationManager = value;
            }
        }

        public IExternalFileProvider ExternalFileProvider
        {
            get
            {
                // A hard cast here, so a service of the wrong type throws InvalidCastException
                // instead of yielding null.
                return externalFileProvider ?? (externalFileProvider = (IExternalFileProvider)GetService(typeof(IExternalFileProvider)));
            }
        }

        public IFileModelWrapperProvider FileModelWrapperProvider
        {
            get
            {
                return fileModelWrapperProvider ?? (fileModelWrapperProvider = (IFileModelWrapperProvider)GetService(typeof(IFileModelWrapperProvider)));
            }
        }

        public IOutputWindow Logger
        {
            get
            {
                // Output window category shared by every log line of this component.
                return logger ?? (logger = OutputWindow.GetInstance("BelneVel.ToolBaseManagement"));
            }
        }

        public IMadaServicesFactory MadaServicesFactory
        {
            get
            {
                return madaServicesFactory ?? (madaServicesFactory = (IMadaServicesFactory)GetService(typeof(IMadaServicesFactory)));
            }
        }

        /// <summary>
        ///     Gets or sets the objectstore to use.
        /// </summary>
        public IObjectStore ObjectStore
        {
            get
            {
                return objectStore ?? (objectStore = GetService(typeof(IObjectStore)) as IObjectStore);
            }

            set
            {
                objectStore = value;
            }
        }

        /// <summary>
        ///     Gets the IToolBaseManagement to use.
        /// </summary>
        public IToolBaseManagement ToolBaseManagement
        {
            get
            {
                // Built once per solution from the current object store, MADA factory, cooperation
                // manager and configuration, with the two-argument import overload as callback.
                // OnSolutionClosed clears the field so the next solution gets a fresh instance.
                return toolBaseManagement ?? (toolBaseManagement = new ToolBaseManagementService.ToolBaseManagementService(ObjectStore, MadaServicesFactory, CooperationManager, ToolBaseBackToModelForController, configuration));
            }
        }

        /// <summary>
        ///     Gets the workspace management.
        /// </summary>
        public IWorkspaceManagement WorkspaceManagement
        {
            get
            {
                return workspaceManagement ?? (workspaceManagement = GetService(typeof(IWorkspaceManagement)) as IWorkspaceManagement);
            }
        }

        public ICredentialProvider CredentialsProvider
        {
            get
            {
                return credentialsProvider ?? (credentialsProvider = GetService(typeof(ICredentialProvider)) as ICredentialProvider);
            }
        }

        protected IUIFramework2 UiFramework
        {
            get
            {
                return uiFramework ?? (uiFramework = GetService(typeof(IUIFramework2)) as IUIFramework2);
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            // ICellServices is registered as a factory, so each resolve asks AtomsServices for the
            // current cell. The StartupCompleted handler does the rest of the setup, because the
            // services it needs are looked up only then.
            container = new Container(ComponentFramework);
            container.Register<ToolBaseManagementViewModel, ToolBaseManagementViewModel>();
            container.Register<ICellServices>(c => AtomsServices.GetCellServices(AtomsServices.TheCell));
            ComponentFramework.StartupCompleted += OnStartupCompleted;
        }

        private static BelneVel.Contracts.ProjectInfo GetProjectInfo(FullDeviceInfo deviceInfo)
        {
            BelneVel.Contracts.ProjectInfo activeProjectInfo;
            // The facade is disposed as soon as the active project has been read; only the project
            // info leaves this method.
            using (var dif = new DeviceInfoFacade(deviceInfo))
            {
                activeProjectInfo = dif.GetProjects().ActiveProject;
            }

            return activeProjectInfo;
        }

        private static bool IsForced(object[] args)
        {
            // Treats the import as forced unless a second argument exists and is something other
            // than true. For example, [ctrl] gives true, [ctrl, true] gives true, and [ctrl,
            // false] or [ctrl, "x"] gives false.
            return args.Length < 2 || (args[1] is bool && (bool)args[1]);
        }

        /// <summary>
        /// Enables local import only for a controller that is found through the args or a selected
        /// $config.dat, that is not out of date, and that owns a $config.dat external file.
        /// </summary>
        private CommandStates CanDoBackToModel(object context, params object[] args)
        {
            var ctrl = SelectedController(true, args);
            if (ctrl == null || ctrl.IsOutOfDate)
            {
                return CommandStates.Disabled;
            }

            if (!ContainsConfigDat(ctrl))
            {
                return CommandStates.Disabled;
            }

            return CommandStates.Enabled;
        }

        /// <summary>
        /// Remote import also needs a firmware version, because
        /// ToolBaseBackToModelForRemoteController uses it to choose the transfer path.
        /// </summary>
        private CommandStates CanDoRemoteBackToModel()
        {
            var ctrl = SelectedController(false);
            if (ctrl == null || string.IsNullOrEmpty(ctrl.FirmwareVersion) || ctrl.IsOutOfDate)
            {
                return CommandStates.Disabled;
            }

            return CommandStates.Enabled;
        }

        private void CellServicesOnPhysicalObjectsChanged(object sender, PhysicalObjectsChangedEventArgs<IPhysicalObject> e)
        {
            // Reacts only to edits of existing objects that happen inside an open transaction;
            // additions, removals and changes made outside a transaction are ignored.
            if (e.ListChangedType != ListChangedType.ItemChanged
                || ObjectStore.CurrentTransactionDomain.CurrentTransaction == null)
            {
                return;
            }

            // Names of all kinematic machines in the cell, taken once and passed to every name
            // lookup below.
            var kinematicMachineNames = AtomsServices.TheCell.PhysicalObjects.OfType<IKinematicMachine>().Select(m => m.DefaultName()).ToList();

            foreach (var kinematicMachine in e.CurrentValues.OfType<IKinematicMachine>())
            {
                foreach (var geometricTcp in kinematicMachine.GetDefaultEndnode().ToolsTcp)
                {
                    foreach (var tcpReference in geometricTcp.GetCustomers(typeof(ITcpReference)).OfType<ITcpReference>())
                    {
                        // References flagged IsUserdefined keep whatever name the user gave them.
                        if (tcpReference.PropertiesRoot.ContainsMetaData("IsUserdefined")
                            && tcpReference.PropertiesRoot.GetMetaDataValue<bool>("IsUserdefined"))
                        {
                            continue;
                        }

                        // Only TCP references pointing at a reference pin are renamed. The
                        // expected name comes from ReferenceNameFinder using the TCP name, the
                        // machine's display name and the cell's machine names, with 24 as the last
                        // argument.
                        if (tcpReference.Tcp != null && tcpReference.Tcp.IsRefPin())
                        {
                            var expected = BelneVel.AtomsServices.UniqueNameBuilder.ReferenceNameFinder.GetReferenceName(
                                geometricTcp.DefaultName(),
                                kinematicMachine.DisplayName,
                                kinematicMachineNames,
                                24);

                            // Writes only when the name differs, so unchanged references are not
                            // touched inside the transaction.
                            if (tcpReference.DefaultName() != expected)
                            {
                                tcpReference.SetDefaultName(expected);
                            }
                        }
                    }
                }

                foreach (var geometryFrame in kinematicMachine.GetDefaultEndnode().GeometricFrames)
                {
                    foreach (var frameReference in geometryFrame.GetCustomers(typeof(IFrameReference)).OfType<IFrameReference>())
                    {
                        if (frameReference.PropertiesRoot.ContainsMetaData("IsUserdefined")
                              && frameReference.PropertiesRoot.GetMetaDataValue<bool>("IsUserdefined"))
                        {
                            continue;
                        }

                        // Frame references to the flange base are left alone; all others get the
                        // name built from the frame and machine default names.
                        if (frameReference.GeometricFrame != null && !frameReference.GeometricFrame.IsFlangeBase())
                        {
                            var expected = BelneVel.AtomsServices.UniqueNameBuilder.ReferenceNameFinder.GetReferenceName(
                                geometryFrame.DefaultName(),
                                kinematicMachine.DefaultName(),
                                kinematicMachineNames,
                                24);

                            if (frameReference.DefaultName() != expected)
                            {
                                frameReference.SetDefaultName(expected);
                            }
                        }
                    }
                }
            }
        }

        private bool ContainsConfigDat(IDeviceController controller)
        {
            // Presence check against the controller's external files; the same path is used for
            // reading, for snapshots and for command enabling.
            return ExternalFileProvider.FileExists(controller, @"KRC:\R1\System\$config.dat");
        }

        private bool ContainsCustomDat(IDeviceController controller)
        {
            return ExternalFileProvider.FileExists(controller, @"KRC:\STEU\Mada\$custom.dat");
        }

        /// Downloads the active project and returns its $config.dat and $custom.dat files.
        private ProgressResult Donwload(IProgressReporter progressReporter, IDeviceController controller)
        {
            ProgressResult result = new ProgressResult();
            try
            {
                var deviceInfo = GetDeviceInfo(controller);
                if (deviceInfo == null)
                {
                    throw new ToolBaseManagementException("TargetNotAvailable", controller.DefaultName());
                }

                var activeProjectInfo = GetProjectInfo(deviceInfo);
                if (activeProjectInfo == null)
                {
                    throw new ToolBaseManagementException("NoActiveProject", controller.DefaultName());
                }

                // Progress goes to 20 before the download; download progress is forwarded through
                // a child reporter built with 20 and 80; extraction is reported at 90.
                progressReporter.Progress(20, Resources.ControllerIsSavingProject);

                ChildProgressReporter downloadProgress = new ChildProgressReporter(progressReporter, 20, 80);
                DownloadManager downloadManager = new DownloadManager(Logger);

                downloadManager.ProgressChanged += (sender, args) =>
                    downloadProgress.Progress(
                        args.ProgressPercentage,
                        Resources.DownloadingProject);

                var file = downloadManager.DownloadProject(deviceInfo, activeProjectInfo, CredentialsProvider);
                progressReporter.Progress(90, Resources.ExtractingConfigDat);

                result.Result = ExtractDatFilesFromProject(file);
            }
            catch (Exception ex)
            {
                result.Error = ex;
            }

            return result;
        }

        /// <summary>
        ///     Extracts the $config.dat and $custom.dat files from the project file to local files.
        /// </summary>
        private System.Tuple<FileInfo, FileInfo> ExtractDatFilesFromProject(FileInfo downloadProject)
        {
            // Opens the downloaded project through a ProjectHandling instance, copies both dat
            // files out of its local controller, then closes and deletes that project. Only the
            // two temp files remain, and the caller deletes them after import.
            ProjectHandling projectHandling = new ProjectHandling(GetService(typeof(IObjectStoreManager)) as IObjectStoreManager, Logger) { Logger = Logger };
            IDeviceController localController = projectHandling.GetLocalDeviceController(downloadProject);
            var configDat = ExtractFileFromProject(projectHandling, localController, @"KRC:\R1\System\$config.dat", "$config.toolBaseBackToModel.dat");
            var customDat = ExtractFileFromProject(projectHandling, localController, @"KRC:\STEU\Mada\$custom.dat", "$custom.toolBaseBackToModel.dat");
            projectHandling.Close();
            projectHandling.Delete();
            return new System.Tuple<FileInfo, FileInfo>(configDat, customDat);
        }

        /// <summary>
        ///     Copies one external file of the local controller to a temporary file.
        /// </summary>
        private static FileInfo ExtractFileFromProject(ProjectHandling projectHandling, IDeviceController localController, string filePath, string targetFileName)
        {
            // Finds the external file whose manifest path matches filePath, ignoring case. The
            // copy goes to a fixed name in the temp folder, so each run overwrites the previous
            // copy.
            IArchiveFile archiveFile = ExternalFilesUtilities.GetArchiveFile(localController.ExternalFiles.FirstOrDefault(e => e.Manifest.ActionParameter.Equals(filePath, StringComparison.InvariantCultureIgnoreCase)), projectHandling.ObjectStore);
            var targetFile = new FileInfo(Path.Combine(Path.GetTempPath(), targetFileName));
            archiveFile.Copy(targetFile, false, true);
            return targetFile;
        }

        private void FrameOnClosed(object sender, EventArgs e)
        {
            // Detaches this handler and disposes the editor's control when the control is
            // IDisposable, so a closed view does not stay subscribed.
            var editor = sender as IEditorFrame2;
            if (editor != null)
            {
                editor.Closed -= FrameOnClosed;
                var disposable = editor.Control as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        private ConfigDatImplementation GetConfigDatFromController(IDeviceController selectedController)
        {
            // always create a new file model
            FileModelProvider fmp = FileModelProvider.GetInstance(AtomsServices, selectedController.GetService<IObjectStore>());
            // Clear drops the cached model for this path before GetFileModel, so the model
            // reflects the file as it is now.
            fmp.Clear(selectedController, @"KRC:\R1\System\$config.dat");

            // The wrapper is passed on with an "as" cast; unlike the custom.dat variant, a failed
            // cast is not checked here.
            return new ConfigDatImplementation(fmp.GetFileModel<KrlModuleModelWrapper>(selectedController, @"KRC:\R1\System\$config.dat", false) as IKrlDatModel);
        }

        private CustomDatImplementation GetCustomDatFromController(IDeviceController selectedController)
        {
            // always create a new file model
            FileModelProvider fmp = FileModelProvider.GetInstance(AtomsServices, selectedController.GetService<IObjectStore>());
            fmp.Clear(selectedController, @"KRC:\STEU\Mada\$custom.dat");

            // Returns null when the wrapper is not an IKrlDatModel, which the import treats the
            // same as a missing $custom.dat.
            IKrlDatModel krlDatModel = fmp.GetFileModel<KrlModuleModelWrapper>(selectedController, @"KRC:\STEU\Mada\$custom.dat", false) as IKrlDatModel;
            if (krlDatModel != null)
            {
                return new CustomDatImplementation(krlDatModel);
            }

            return null;
        }

        private FullDeviceInfo GetDeviceInfo(IDeviceController controller)
        {
            return ((IOnlineDevices)GetService(typeof(IOnlineDevices))).GetTargetDevice(controller);
        }

        private CommandStates GetOpenToolBaseManagementCommandState(object context, object[] parameters)
        {
            // The editor is offered only in the programming workspace with an open solution.
            if (WorkspaceManagement.ActiveWorkspace == null || !WorkspaceManagement.ActiveWorkspace.SystemName.Equals("WorkspaceProgramming"))
            {
                return CommandStates.Disabled;
            }

            if (!ObjectStore.Solution.IsOpen)
            {
                return CommandStates.Disabled;
            }

            // Counts controllers with a known firmware below 8.3 and enables the command if at
            // least one controller is not in that group. For example, firmwares "8.2", "8.2" and
            // "8.5" give 3 against 2, so the command is Enabled; "8.2" alone gives 1 against 1, so
            // it is Disabled. An empty firmware never counts as old, and "8.3.1" is not below
            // Version(8, 3).
            var controllerCount = AtomsServices.TheCell.DeviceControllers.Count();
            var oldControllerCount = 0;
            foreach (var controller in AtomsServices.TheCell.DeviceControllers)
            {
                if (!string.IsNullOrEmpty(controller.FirmwareVersion) && new Version(controller.FirmwareVersion) < new Version(8, 3))
                {
                    oldControllerCount++;
                }
            }

            if (controllerCount != oldControllerCount)
            {
                return CommandStates.Enabled;
            }

            return CommandStates.Disabled;
        }

        private void InitializeCommands()
        {
            // The command identifiers are the names used by the command manager; JumpTo runs the
            // first one by its identifier.
            commands = new Command[]
                       {
                           new GlobalSyritiaCommand("BelneVel.OpenToolBaseManagementCommand", OpenToolBaseManagementEditor, GetOpenToolBaseManagementCommandState),
                           new GlobalSyritiaCommand("ToolBaseManagement.BackToModel", RunToolBaseImportForSelectedController, CanDoBackToModel),
                           new GlobalSyritiaCommand("ToolBaseManagement.RemoteBackToModel", RunToolBaseImportForOnlineController, CanDoRemoteBackToModel)
                       };
        }

        private bool IsTheOnlyRobot(IKinematicMachine kinematicMachine)
        {
            /*
            The only robot is the only kinematic machine of its controller.
            */
            if (!(kinematicMachine.IsRobot && kinematicMachine.Controller != null))
            {
                return false;
            }

            if (kinematicMachine.Controller.ActiveDevices.OfType<IKinematicMachine>().Count() != 1)
            {
                return false;
            }

            return true;
        }

        private bool NoToolsOrBases(IDeviceController deviceController)
        {
            // Returns true only when all four reference queries of the service come back empty,
            // i.e. the controller has no tool, base or workpiece references of any kind in the
            // model.
            var nonToolsReference = ToolBaseManagement.GetAllNonExternalTcpReferences(deviceController);
            if (nonToolsReference.Count > 0)
            {
                return false;
            }

            var nonExternalTools = ToolBaseManagement.GetAllExternalTcpReferences(deviceController);
            if (nonExternalTools.Count > 0)
            {
                return false;
            }

            var nonWorkpieceReferences = ToolBaseManagement.GetAllNonWorkpieceReferences(deviceController);
            if (nonWorkpieceReferences.Count > 0)
            {
                return false;
            }

            var workpieceReferences = ToolBaseManagement.GetAllWorkpieceReferences(deviceController);
            if (workpieceReferences.Count > 0)
            {
                return false;
            }

            return true;
        }

        private void OnActiveDevicesChanged(object sender, ControllerChildsChangedEventArgs<IActiveDevice> e)
        {
            // On an added device the new machine is read at NewIndex of CurrentValues; on a
            // deleted device the removed one is read at NewIndex of OldValues.
            if (e.ListChangedType == ListChangedType.ItemAdded)
            {
                try
                {
                    var newDevice = e.CurrentValues[e.NewIndex] as IKinematicMachine;
                    // Auto-import runs only when the new device is a robot and is now the sole
                    // kinematic machine of its controller.
                    if (newDevice == null || !newDevice.IsRobot || !IsTheOnlyRobot(newDevice))
                    {
                        return;
                    }

                    // Skipped while the UI context flag UpdatingOnlineControllers is true, so
                    // importing does not run during an online controller update.
                    var context = UiFramework.GetContext("UpdatingOnlineControllers");
                    if (context.Value is bool && (bool)context.Value)
                    {
                        return;
                    }

                    // Forced import, so the model takes over the controller's tools and bases for
                    // the freshly added robot.
                    ToolBaseBackToModelForController(newDevice.Controller, true);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.ToString());
                    DebugLogger.WriteError(ex);
                }
            }

            if (e.ListChangedType == ListChangedType.ItemDeleted)
            {
                try
                {
                    // After a robot is deleted, a forced import runs only if exactly one robot
                    // remains and the controller has no tool or base references left, so existing
                    // model data is not overwritten.
                    var deletedDevice = e.OldValues[e.NewIndex] as IKinematicMachine;
                    if (deletedDevice == null || !deletedDevice.IsRobot)
                    {
                        return;
                    }

                    if (e.DeviceController.ActiveDevices.OfType<IKinematicMachine>().Where(d => d.IsRobot).ToList().Count != 1)
                    {
                        return;
                    }

                    if (NoToolsOrBases(e.DeviceController))
                    {
                        ToolBaseBackToModelForController(e.DeviceController, true);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.ToString());
                    DebugLogger.WriteError(ex);
                }
            }
        }

        private void OnSolutionClosed(object sender, EventArgs e)
        {
            // cellServices is null when no solution was opened with the handlers hooked up, so the
            // guard keeps a close without a prior open harmless.
            if (cellServices != null)
            {
                cellServices.PhysicalObjectsChanged -= CellServicesOnPhysicalObjectsChanged;
                cellServices.CellActiveDevicesChanged -= OnActiveDevicesChanged;
            }

            // For the next Solution Open
            toolBaseManagement = null;
            // Clearing these caches makes the next solution rebuild the service and factory from
            // its own object store.
            madaServicesFactory = null;
            cellServices = null;
        }

        private void OnSolutionOpened(object sender, EventArgs eventArgs)
        {
            // Hooks the cell events, snapshots the untouched tool and base data, and only then
            // runs the non-forced import, so the snapshot is taken before any import of this
            // session.
            cellServices = AtomsServices.GetCellServices(AtomsServices.TheCell);
            cellServices.PhysicalObjectsChanged += CellServicesOnPhysicalObjectsChanged;
            cellServices.CellActiveDevicesChanged += OnActiveDevicesChanged;

            PersistToolBaseData();

            RunToolBaseImportForCell(false);
        }

        private void PersistToolBaseData()
        {
            try
            {
                // Clears the whole snapshot before refilling it, so controllers of a previous
                // solution do not stay in it.
                originalToolBaseData.Clear();

                // Iterates over a copy of the controller list. One try wraps the loop, so an
                // exception stops the snapshot for the remaining controllers and goes only to the
                // debug log.
                foreach (var controller in AtomsServices.TheCell.DeviceControllers.ToList())
                {
                    PersistToolBaseData(controller);
                }
            }
            catch (Exception ex)
            { 
                DebugLogger.WriteError(ex);
            }
        }

        private void OnStartupCompleted(object sender, EventArgs e)
        {
            // Registered before the flag check, so the snapshot instance is available even when
            // import is disabled.
            DependencyInjectionConainer.Register<OriginalToolBaseData>(originalToolBaseData).WithLifetime(Lifetime.Container);

            // Nothing else is hooked up if SuppressToolBaseImport is set or UseToolCodegeneration
            // is not set; in that case the solution events never trigger snapshots or imports.
            if (AppSettings.Flag("SuppressToolBaseImport") || !AppSettings.Flag("UseToolCodegeneration"))
            {
                return;
            }

            // ---------------------------------------------------------------------
            // Register for changes
            // ---------------------------------------------------------------------

            ObjectStore.Solution.SolutionOpened += OnSolutionOpened;
            ObjectStore.Solution.SolutionClosed += OnSolutionClosed;
            this.ObjectStore.Solution.SolutionSaving += this.OnSolutionSaving;

            if (ActivationService != null)
            {
                ActivationService.Activated += OnActivatedOnController;
            }

            // A missing or wrongly typed configuration is replaced by a new one and written back
            // under the same key, so later startups read it back.
            configuration = ConfigurationService.ReadConfiguration("BelneVel.ToolBaseManagement") as ToolBaseManagementConfiguration;
            if (configuration == null)
            {
                configuration = new ToolBaseManagementConfiguration(ConfigurationService);
                ConfigurationService.WriteConfiguration("BelneVel.ToolBaseManagement", configuration);
            }
        }

        private void OnSolutionSaving(object sender, SolutionCancelEventArgs e)
        {
            // Before saving, each controller drops its external offset driver connections that
            // lack a sink or a source. The list is collected first so that the removal does not
            // change Connections while it is being enumerated.
            foreach (var controller in AtomsServices.TheCell.DeviceControllers)
            {
                List<IExternalOffsetDriverConnection> missingDriver = new List<IExternalOffsetDriverConnection>();
                foreach (var connection in controller.Connections.OfType<IExternalOffsetDriverConnection>())
                {
                    if (connection.Sink == null || connection.Source == null)
                    {
                        missingDriver.Add(connection);
                    } 
                }

                // Each controller gets its own transaction, which is ended even when nothing was
                // removed.
                using (OsTrans osTrans = new OsTrans(controller))
                {
                    while (missingDriver.Count > 0)
                    {
                        missingDriver[0].Remove();
                        missingDriver.RemoveAt(0);
                    }

                    osTrans.EndUpdate(); 
                }
            }
        }

        // if activation changes, store the original tool and base data of the controller again
        private void OnActivatedOnController(object sender, ActivationEventArgs e)
        {
            try
            {
                // Removes the stale entry first, so a controller whose $config.dat has vanished
                // ends up without any snapshot data.
                if (e.Controller == null)
                {
                    return;
                }

                originalToolBaseData.Remove(e.Controller);
                PersistToolBaseData(e.Controller);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
            }
        }

        public IActivationInfoService ActivationService
        {
            get
            {
                return activationService ?? (activationService = GetService(typeof(IActivationInfoService)) as IActivationInfoService);
            }
        }

        // ---------------------------------------------------------------------
        private void OpenToolBaseManagementEditor(object context, object[] parameters)
        {
            // The view is created through the container so its view model is resolved from the
            // registration made in Initialize.
            var control = container.Create<ToolBaseManagementView>();
            OpenView(control, "ToolBaseManagementView", "toolbasemanagement");
        }

        private void OpenView(FrameworkElement control, string title, string iconName)
        {
            if (control == null)
            {
                return;
            }

            // Only one editor per control type: a matching open editor is activated instead of
            // opening a second one.
            var existingEditor = UiFramework.Editors.FirstOrDefault(x => x.Control != null && x.Control.GetType() == control.GetType());
            if (existingEditor != null)
            {
                existingEditor.Activate();
                return;
            }

            try
            {
                var frame = UiFramework.OpenEditorWindow(title, control);
                // The title is used both as the window name and as the resource key for the
                // caption.
                frame.Caption = Resources.ResourceManager.GetString(title);
                if (iconName != null)
                {
                    frame.IconName = iconName;
                }

                frame.EndInit();
                // The close handler is attached after EndInit and disposes the control when the
                // editor closes.
                frame.Closed += FrameOnClosed;
            }
            catch (Exception e)
            {
                DebugLogger.WriteError(e);
            }
        }

        private void PersistToolBaseData(IDeviceController controller)
        {
            // Controllers without $config.dat get no snapshot entry at all.
            if (!ContainsConfigDat(controller))
            {
                return;
            }

            var configDatImplementation = GetConfigDatFromController(controller);

            // Tool and base indices are 1-based and include the reported size. For example, a size
            // of 16 reads indices 1 to 16, and only frames that are not empty are stored under
            // their index.
            for (var index = 1; index <= configDatImplementation.GetToolsSize(); index++)
            {
                var frame = configDatImplementation.GetToolData(index);
                if (!frame.IsEmpty)
                {
                    originalToolBaseData[controller].Tools[index] = new ToolBaseObject(index, configDatImplementation.GetToolName(index), frame);
                }
            }

            for (var index = 1; index <= configDatImplementation.GetBasesSize(); index++)
            {
                var frame = configDatImplementation.GetBaseData(index);
                if (!frame.IsEmpty)
                {
                    originalToolBaseData[controller].Bases[index] = new ToolBaseObject(index, configDatImplementation.GetBaseName(index), frame);
                }
            }

            {
                // Machines are kept only when defined: not null, with a root frame that is not
                // empty and a mechanism type other than NONE.
                var maxMachines = configDatImplementation.GetMaxMachines();
                for (int i = 1; i <= maxMachines; i++)
                {
                    Machine machine = configDatImplementation.GetMachineDef(i);
                    if (machine != null && !machine.Root.IsEmpty && machine.MechType != MechType.NONE)
                    {
                        originalToolBaseData[controller].Machines[i] = new ToolBaseObject(i, machine.Name, machine.Root); 
                    }
                }
            }
        }

        /// <summary>
        ///     Runs the tool base import.
        /// </summary>
        private void RunToolBaseImportForCell(bool forceUpdate)
        {
            using (Logger.CreateBracket("Importing tools and bases"))
            {
                // A single object store transaction covers all controllers. Per-controller
                // failures are caught inside the callee, so one bad controller does not stop the
                // others.
                using (OsTrans trans = new OsTrans(ObjectStore, "ToolBaseImport"))
                {
                    foreach (var controller in AtomsServices.TheCell.DeviceControllers)
                    {
                        ToolBaseBackToModelForController(controller, forceUpdate);
                    }

                    trans.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Run the ToolBaseImport for the online controller.
        /// </summary>
        private void RunToolBaseImportForOnlineController()
        {
            var ctrl = SelectedController(false);

            if (ctrl != null)
            {
                ToolBaseBackToModelForRemoteController(ctrl);
            }
        }

        /// <summary>
        ///     Runs the tool base import for selected controller.
        /// </summary>
        private void RunToolBaseImportForSelectedController(object context, params object[] args)
        {
            // The args can name the controller directly; otherwise only a selected $config.dat
            // file counts.
            var ctrl = SelectedController(true, args);

            if (ctrl == null)
            {
                return;
            }

            ToolBaseBackToModelForController(ctrl, IsForced(args));
        }

        private IDeviceController SelectedController(bool checkForConfigDatFile, params object[] args)
        {
            // Precedence: the first IDeviceController in args wins, then the UI selection.
            if (args != null)
            {
                var activeDevice = args.OfType<IDeviceController>().FirstOrDefault();
                if (activeDevice != null)
                {
                    return activeDevice;
                }
            }

            var selectedObject = UiFramework.SelectedObject as ISelectedObject;
            if (selectedObject != null)
            {
                // In local mode only a selected $config.dat external file counts, and its parent
                // is returned; any other selection yields null.
                if (checkForConfigDatFile)
                {
                    var extFile = selectedObject.SelectedObject as IExternalFile;
                    if (extFile != null && extFile.Manifest.ActionParameter.Equals(@"KRC:\R1\System\$config.dat", StringComparison.InvariantCultureIgnoreCase))
                    {
                        return extFile.Parent as IDeviceController;
                    }
                }
                else
                {
                    // In remote mode a selected kinematic machine maps to its controller;
                    // otherwise the selection itself is returned if it is a controller, or null.
                    var selectedKm = selectedObject.SelectedObject as IKinematicMachine;
                    if (selectedKm != null)
                    {
                        return selectedKm.Controller;
                    }
                    
                    return selectedObject.SelectedObject as IDeviceController;
                }
            }

            return null;
        }

        private void ToolBaseBackToModelForController(IDeviceController controller, bool forceUpdate)
        {
            // Passing null for both files makes the callee read them from the controller's
            // external files.
            ToolBaseBackToModelForController(controller, null, null, forceUpdate);
        }

        private void ToolBaseBackToModelForController(IDeviceController controller, IConfigDat configDat, ICustomDat customDat, bool forceUpdate)
        {
            // Checks run in order: out-of-date controllers, then flags and firmware. An empty
            // firmware skips the version check entirely.
            if (controller.IsOutOfDate)
            {
                Logger.Warning("Skipped BackToModel for controller {0} because it is OutOfDate.", controller.DisplayName);
                return;
            }

            if (!string.IsNullOrEmpty(controller.FirmwareVersion))
            {
                Version firmwareVersion = new Version(controller.FirmwareVersion);
                // For example, firmware "8.2.5" is skipped when UseToolCodegeneration is set; any
                // firmware is skipped when SuppressToolBaseImport is set.
                if (AppSettings.Flag("SuppressToolBaseImport") || (AppSettings.Flag("UseToolCodegeneration") && firmwareVersion < new Version(8, 3)))
                {
                    Logger.Info("Skipped tool base import because controller has a version smaller then 8.3");
                    return;
                }
            }

            using (Logger.CreateBracket($"BackToModel for {controller}"))
            {
                try
                {
                    // Without a supplied $config.dat the import needs the controller's file and is
                    // abandoned if it is missing, whereas a missing $custom.dat only logs and
                    // continues with null.
                    if (configDat == null)
                    {
                        if (!ContainsConfigDat(controller))
                        {
                            Logger.Info("Skipped tool base import because no $config.dat was found");
                            return;
                        }

                        configDat = GetConfigDatFromController(controller);
                    }

                    if (customDat == null)
                    {
                        if (!ContainsCustomDat(controller))
                        {
                            Logger.Info("Skipped LDC import because no $custom.dat was found");
                        }
                        else
                        {
                            customDat = GetCustomDatFromController(controller);
                        }
                    }

                    // Each run gets a new BackToModelLogic from the component's own container,
                    // together with the controller, both files and the force flag.
                    DependencyInjectionConainer.Create<BackToModelLogic>().Run(controller, configDat, customDat, forceUpdate);

                    // The user-facing success message is written only for forced imports, not for
                    // the automatic non-forced import on solution open.
                    if (forceUpdate)
                    {
                        MessageLogger.Write("General", TraceEventType.Information, "ToolsAndBasesImportedController", "BelneVel.ToolBaseManagement.Properties.Resources", controller.DisplayName);
                    }
                }
                catch (LocalizableException ex)
                {
                    Logger.Error(ex.Message);
                    MessageLogger.Write("General", ex);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.ToString());
                    MessageLogger.WriteError("General", "UnknonwErrorInBackToModel", "BelneVel.ToolBaseManagement.Properties.Resources");
                }
            }
        }

        /// <summary>
        /// Runs the ToolBase import for a remote controller.
        /// </summary>
        private void ToolBaseBackToModelForRemoteController(IDeviceController controller)
        {
            if (controller == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(controller.FirmwareVersion))
            {
                Logger.Warning("Skipped BackToModel for controller {0} because it does not have a valid firmware version", controller.DisplayName);
                return;
            }

            if (controller.IsOutOfDate)
            {
                Logger.Warning("Skipped BackToModel for controller {0} because it is OutOfDate.", controller.DisplayName);
                return;
            }

            try
            {
                // Firmware inside WorkingDataAccessFacadeVersion is imported via a full project
                // download; any other firmware uses the remote dat readers.
                if (versionRangeParser.IsInRange(controller.FirmwareVersion, WorkingDataAccessFacadeVersion))
                {
                    ToolBaseUpdateWithProjectUpload(controller);
                }
                else
                {
                    ToolBaseUpdateWithDataAccessService(controller);
                }
            }
            catch (LocalizableException ex)
            {
                Logger.Error(ex.Message);
                MessageLogger.Write("General", ex);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                MessageLogger.WriteError("General", "UnknonwErrorInBackToModel", "BelneVel.ToolBaseManagement.Properties.Resources");
            }
        }

        /// <summary>
        /// Runs the default import using the data access service.
        /// </summary>
        private void ToolBaseUpdateWithDataAccessService(IDeviceController controller)
        {
            using (Logger.CreateBracket($"RemoteBackToModel by DataAccessFacade for {controller}"))
            {
                // A controller without a reachable target device aborts with a
                // ToolBaseManagementException, which the caller catches and reports.
                FullDeviceInfo deviceInfo = container.Resolve<IOnlineDevices>().GetTargetDevice(controller);
                if (deviceInfo == null)
                {
                    throw new ToolBaseManagementException("ToolBaseImportFailedControllerNotFoundOrNotSelected");
                }

                RemoteConfigDat configDat = new RemoteConfigDat(deviceInfo, CredentialsProvider);
                RemoteCustomDat customDat = new RemoteCustomDat(deviceInfo, CredentialsProvider);

                // The remote readers fetch data straight from the device, and the import is always
                // forced.
                DependencyInjectionConainer.Create<BackToModelLogic>().Run(controller, configDat, customDat, true);
            }
        }

        /// <summary>
        /// Runs the import by downloading the active project from the controller.
        /// </summary>
        private void ToolBaseUpdateWithProjectUpload(IDeviceController controller)
        {
            // The download runs inside a cancellable modal progress dialog; its result holds the
            // two temp file infos or the captured error.
            Func<IProgressReporter, ProgressResult> func = (IProgressReporter pr) => Donwload(pr, controller);

            ProgressDialogSettings settings = new ProgressDialogSettings
            {
                ShowCancelButton = true
            };

            ModalProgressReporter pd = new ModalProgressReporter(Resources.RemoteBackToModel, settings);
            ProgressResult result = pd.Execute(func);

            if (!result.Cancelled && result.Error == null)
            {
                var fileInfo = result.Result as System.Tuple<FileInfo, FileInfo>;
                if (fileInfo != null)
                {
                    // Both extracted files must exist; a missing one raises FileNotFoundException,
                    // which the remote caller reports as an unknown error.
                    if (!fileInfo.Item1.Exists)
                    {
                        throw new FileNotFoundException("$config.dat");
                    }

                    if (!fileInfo.Item2.Exists)
                    {
                        throw new FileNotFoundException("$custom.dat");
                    }

                    // The temp files are loaded into standalone models and passed to the shared
                    // import, which is forced and also repeats the out-of-date and firmware
                    // checks.
                    var configDat = new KrlModuleModelWrapper();
                    configDat.LoadModelFromDisk(fileInfo.Item1.FullName);
                    ConfigDatImplementation configDatImplementation = new ConfigDatImplementation(configDat);

                    var customDat = new KrlModuleModelWrapper();
                    customDat.LoadModelFromDisk(fileInfo.Item2.FullName);
                    CustomDatImplementation customDatImplementation = new CustomDatImplementation(customDat);

                    ToolBaseBackToModelForController(controller, configDatImplementation, customDatImplementation, true);

                    // The temp files are deleted after the import; a failed delete goes only to
                    // the debug log, so the import still counts as done.
                    try
                    {
                        fileInfo.Item1.Delete();
                        fileInfo.Item2.Delete();
                    }
                    catch (Exception ex)
                    {
                        DebugLogger.WriteError(ex);
                    }
                }
            }
            else
            {
                // Cancellation takes precedence over an error; a failed result without either
                // still ends in a generic exception.
                if (result.Cancelled)
                {
                    throw new ToolBaseManagementException("ToolBaseImportWasCanceled");
                }

                if (result.Error != null)
                {
                    throw result.Error;
                }

                throw new Exception("Unknown error");
            }
        }

        /// <summary>
        ///     Activates existing editor instances with same editor type, or opens a new editor.
        /// </summary>
        /// <param name="destination">Uri from message or jump window.</param>
        /// <param name="tag">Optional tag, may be null.</param>
        public void JumpTo(Uri destination, object tag)
        {
            // Only message-window jumps with a supported key open the editor, by running the open
            // command through the command manager.
            if (destination as MessageWindowJumpUri != null && CanJump(destination))
            {
                var toolBaseManagementComponent = GetService(typeof(ISyritiaCommandManager)) as ISyritiaCommandManager;
                toolBaseManagementComponent?.Execute("BelneVel.OpenToolBaseManagementCommand", null, null);
            }
        }

        /// <summary>
        ///     The "can jump" method.
        /// </summary>
        /// <param name="destination">The destination.</param>
        /// <returns>True, if we can jump.</returns>
        public bool CanJump(Uri destination)
        {
            var mwDestination = destination as MessageWindowJumpUri;
            // Accepts only the UnassignedBaseIndex and UnassignedToolIndex message keys, compared
            // without regard to case.
            return mwDestination != null
                   && (string.Equals(mwDestination.MessageKey, "UnassignedBaseIndex", StringComparison.InvariantCultureIgnoreCase)
                       || string.Equals(mwDestination.MessageKey, "UnassignedToolIndex", StringComparison.InvariantCultureIgnoreCase));
        }

        public IPlatformModel Model { get; private set; }

        public IList<IPostProcessor<IPlatformModel>> PostProcessors
        {
            get
            {
                // A new empty list on every read, so callers get no post-processors.
                return new List<IPostProcessor<IPlatformModel>>(0);
            }
        }

        public ITransformationProfile Profile { get; set; }

        private IContainer DependencyInjectionConainer
        {
            get
            {
                // Built on first use from this component, so it is separate from the Initialize
                // container and holds the originalToolBaseData registration.
                return dependencyInjectionConainer ?? (dependencyInjectionConainer = new Container(this));
            }
        }

        public IList<ITransformer<T, IPlatformModel>> GetTransformer<T>()
        {
            var transformers = new List<ITransformer<T, IPlatformModel>>(1);
            // Controller types get three transformers, in the order tool/base, load data and
            // external offset; every other T gets an empty list. The cast through object lets each
            // concrete transformer be returned under the generic interface, and it throws if the
            // transformer does not implement that interface for T.
            if (typeof(IDeviceController).IsAssignableFrom(typeof(T)))
            {
                var tbt = DependencyInjectionConainer.Create<ToolBaseTransformer>();
                transformers.Add((ITransformer<T, IPlatformModel>)(object)tbt);

                var ldt = DependencyInjectionConainer.Create<LoadDataDeterminationTransformer>();
                transformers.Add((ITransformer<T, IPlatformModel>)(object)ldt);

                var eot = DependencyInjectionConainer.Create<ExternalOffsetTransformer>();
                transformers.Add((ITransformer<T, IPlatformModel>)(object)eot);
            }

            return transformers;
        }
    }
}
