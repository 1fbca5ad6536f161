/*
 * Generates robot machine data for the controllers in the current layout and stores the result in
 * each controller's RobotDataFolder and MadaDataInfo properties. Initialize must run first: it
 * finds projector.exe, builds the projector service, the machines catalog and the robot list,
 * resolves the UI services, and subscribes to world and layout events. Execute and Generate both
 * go through Generation. Generation refreshes the shared rcsComponents list and the safe
 * monitoring flags, then either asks the project integration to generate code (the WoV path) or
 * has the projector export zip archives that are unpacked into random folders under the temp root.
 * The class also compares a robot's scene model with an online controller, and watches
 * MACHINE_DEF[] on controller addresses so it can raise ControllerConfigurationChanged. Temp
 * subfolders are deleted when a layout closes.
 */
namespace LanviTix.MadaService
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Dynamic;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;

    using Syritia.Components;
    using Syritia.ObjectStore;
    using Syritia.UIFramework;

    using Caliburn.Micro;

    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.Contracts;
    using BelneVel.Contracts.DataAccess;
    using BelneVel.Contracts.DeviceInfoService;
    using BelneVel.MadaConfiguration.FileImportExport;
    using BelneVel.OnlineServicesFacade;

    using Landalia.MachineConfig.Catalogs.Machines;
    using Landalia.MachineConfig.Model;
    using Landalia.Projector.Model;
    using Landalia.Projector.Service;
    using Landalia.Projector.Service.Caching;
    using Landalia.Projector.Service.Execution;
    using LanviTix.AtomsUtils;
    using LanviTix.MadaService.SceneOnlineDiff;
    using LanviTix.ObjectStoreMagic.Contracts;
    using LanviTix.ProgrammingCore;
    using LanviTix.ProgrammingCore.Execution;
    using LanviTix.ProgrammingCore.Statements;
    using LanviTix.Progress;
    using LanviTix.SafetyConfiguration.Contracts.Interfaces;
    using LanviTix.SafetyConfiguration.Contracts.SafeMonitoring;
    using LanviTix.Utils.Utilities;

    using log4net;

    using TelveVo.Create3D;
    using TelveVo.UX.Shared;

    using Controller = Landalia.Projector.Model.Controller;
    using ILog = log4net.ILog;
    using LogManager = log4net.LogManager;
    using SupplyVoltage = Landalia.Projector.Model.SupplyVoltage;

    /// <summary>
    /// Implementation of the MadaService.
    /// </summary>
    [Export(typeof(IPlugin))]
    [Export(typeof(IActionItem))]
    [Export(typeof(IMadaServiceManager))]
    [Export(typeof(ISceneOnlineDiffDetector))]
    public partial class MadaServiceManager : ActionItem, IPlugin, IMadaServiceManager, ISceneOnlineDiffDetector, IDisposable
    {
        /// <summary>
        /// One log4net logger per class, named after the declaring type found through reflection.
        /// </summary>
        private static readonly ILog Logger =   LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The product name.
        /// </summary>
        private static string productName;

        /// <summary>
        /// A background worker to do generation in the background.
        /// </summary>
        private BackgroundWorker backgroundWorker;

        /// <summary>
        /// A scope for indicating a busy state of the application.
        /// </summary>
        private BusyScope busyScope;

        /// <summary>
        /// A mechanism to retrieve credentials from a logged in user.
        /// </summary>
        private ICredentialProvider credentialProvider;

        /// <summary>
        /// A value indicating whether this instance is disposed.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// The machines catalog.
        /// </summary>
        private MachinesCatalog machinesCatalog;

        /// <summary>
        /// Utility functions for registering robots to Mada.
        /// </summary>
        private MadaUtilities madaUtilities;

        /// <summary>
        /// The projector service.
        /// </summary>
        private ProjectorService projectorService;

        /// <summary>
        /// The robot controllers.
        /// </summary>
        private List<ISimComponent> rcsComponents;

        /// <summary>
        /// Created in Initialize and used only by GetDifferencesAsync, so it is null until
        /// Initialize has run.
        /// </summary>
        private SceneOnlineDiffDetector sceneOnlineDiffDetector;

        /// <summary>
        /// One watcher per online address string, compared exactly as passed in;
        /// AddMonitoringAddress and RemoveMonitoringAddress keep at most one entry per key.
        /// </summary>
        private readonly Dictionary<string, VariableWatcher> watchers = new Dictionary<string, VariableWatcher>();

        /// <summary>
        /// When this is non-null and the first component does not set RCS::UseProjector, Generation
        /// takes the WoV path instead of the projector path.
        /// </summary>
        private IProjectIntegration projectIntegration;

        /// <summary>
        /// Set by the constructor and then replaced in Initialize with the instance resolved from
        /// IoC.
        /// </summary>
        private IAtomsResolver atomsResolver;

        /// <summary>
        /// Localized in Initialize and used as the caption of the confirmation box, the busy scope
        /// and the mapping dialog; it stays empty before Initialize.
        /// </summary>
        private string title = string.Empty;

        /// <summary>
        /// MEF builds the instance through this constructor, which only stores the resolver; every
        /// other field stays unset until Initialize.
        /// </summary>
        [ImportingConstructor]
        public MadaServiceManager([Import] IAtomsResolver atomsResolver)
            : base("MadaService")
        {
            this.atomsResolver = atomsResolver;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="MadaServiceManager"/> class.
        /// </summary>
        ~MadaServiceManager()
        {
            // Passing false means only the disposed flag is set, because managed members may
            // already be finalized at this point.
            this.Dispose(false);
        }

        /// <summary>
        /// Raised from OnVariablesChanged with the base address of the watcher that reported the
        /// change.
        /// </summary>
        public event EventHandler<ControllerChangedEventArgs> ControllerConfigurationChanged;

        /// <summary>
        /// Gets the product name.
        /// </summary>
        public static string ProductName
        {
            get
            {
                // Reads ProductName from the application configuration on first access and caches
                // it in the static field; a null result is not cached, so the next access looks it
                // up again.
                return productName ?? (productName = IoC.Get<IAppConfigSettings>().GetValue<string>("ProductName"));
            }
        }

        /// <summary>
        /// Gets the application settings.
        /// </summary>
        public IApplicationSettingService ApplicationSettings { get; private set; }

        /// <summary>
        /// Gets the console view model.
        /// </summary>
        public IConsoleViewModel ConsoleViewModel { get; private set; }

        /// <summary>
        /// Gets the localization service.
        /// </summary>
        public ILocalizationService LocalizationService { get; private set; }

        /// <summary>
        /// Gets the programming environment.
        /// </summary>
        public IProgrammingEnvironment ProgrammingEnvironment { get; private set; }

        /// <summary>
        /// Gets the simulation control view model.
        /// </summary>
        public ISimulationControlViewModel SimulationControlViewModel { get; private set; }

        /// <summary>
        /// Gets the URL helper.
        /// </summary>
        public IUrlHelper UriHelper { get; private set; }

        /// <summary>
        /// Gets the view port.
        /// </summary>
        public IDirect3DViewportViewModel ViewPort { get; private set; }

        /// <summary>
        /// Gets the root temp output folder path.
        /// </summary>
        private string RootTempOutputFolderPath
        {
            get
            {
                // The "Landalia Mada" folder under the user temp path is created on every access
                // when missing, so callers can create subfolders or files in it right away.
                string path = Path.Combine(Path.GetTempPath(), "Landalia Mada");

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                return path;
            }
        }

        /// <summary>
        /// Releases the resources of this instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // The finalizer is not needed once Dispose(true) has run.
            GC.SuppressFinalize(this);
        }

        public void Generate(IEnumerable<ISimComponent> components, CodeGenerationMode codeGenerationMode, IProgressReporter progress, CancellationToken cancellationToken)
        {
            // Passes confirm true, so the projector path asks the user before generating; the WoV
            // path ignores this flag.
            this.Generation(true, components, codeGenerationMode, progress, cancellationToken);
        }

        public void Exit()
        {
        }

        public void Initialize()
        {
            // When projector.exe cannot be found, Initialize returns before any service, the
            // catalog or rcsComponents is set, and later generation calls depend on those fields.
            string projectorExePath = GetProjectorExePath();

            if (string.IsNullOrWhiteSpace(projectorExePath))
            {
                Logger.Error("projector.exe not found!");
                return;
            }

            string productBinPath = Path.GetDirectoryName(projectorExePath);

            //private appdata folder can be accessed by projector, while commonappdata cannot
            string appDataCacheDir = Path.Combine(productBinPath, "[AppData]", "ProjectorCache");

            // The starter and the directory cache together make up the projector service;
            // madaUtilities shares that same service instance.
            ProjectorStarter projectorStarter = new ProjectorStarter(projectorExePath);
            DirectoryProjectorCache projectorCache = new DirectoryProjectorCache(appDataCacheDir);
            this.projectorService = new ProjectorService(projectorStarter, projectorCache);
            this.madaUtilities = new MadaUtilities(this.projectorService);

            // The robots catalog is looked up relative to the folder that holds projector.exe.
            string robotsCatalogPath = Path.Combine(productBinPath, "Catalogs\\Robots.afc");
            this.machinesCatalog = new MachinesCatalog(robotsCatalogPath);
            // Starts empty; CollectRcsComponents fills it at the start of each generation and each
            // scene diff.
            this.rcsComponents = new List<ISimComponent>();

            this.ViewPort = IoC.Get<IDirect3DViewportViewModel>();
            this.credentialProvider = IoC.Get<ICredentialProvider>();
            this.LocalizationService = IoC.Get<ILocalizationService>();
            this.ConsoleViewModel = IoC.Get<IConsoleViewModel>();
            this.UriHelper = IoC.Get<IUrlHelper>();
            this.ProgrammingEnvironment = IoC.Get<IProgrammingEnvironment>();
            this.SimulationControlViewModel = IoC.Get<ISimulationControlViewModel>();

            // ComponentAdded clears the cached robot list, ComponentRemoving drops the removed
            // component, and LayoutClosed deletes the temp folders.
            this.Application.World.ComponentAdded += this.World_ComponentAdded;
            this.Application.World.ComponentRemoving += this.World_ComponentRemoving;
            this.Application.LayoutClosed += this.Application_OnLayoutClosed;
            this.ApplicationSettings = IoC.Get<IApplicationSettingService>();

            this.title = this.LocalizationService.GetText("madaService");

            this.projectIntegration = IoC.Get<IProjectIntegration>();
            // Replaces the resolver passed to the constructor with the one resolved from IoC.
            this.atomsResolver = IoC.Get<IAtomsResolver>();
            // The detector gets its own credential provider and the command registry, both
            // resolved from IoC here.
            this.sceneOnlineDiffDetector = new SceneOnlineDiffDetector(IoC.Get<ICredentialProvider>(), IoC.Get<ICommandRegistry>());
        }

        public SceneOnlineDiffResult GetDifferences(
            ISimComponent robot,
            string ipAddress)
        {
            // Blocks the caller until the async comparison ends; a fault or a cancellation comes
            // out of Result wrapped in an AggregateException.
            return this.GetDifferencesAsync(robot, ipAddress, CancellationToken.None).Result;
        }

        public async Task<SceneOnlineDiffResult> GetDifferencesAsync(
            ISimComponent robot,
            string ipAddress,
            CancellationToken cancellationToken)
        {
            // The lambda writes this captured variable and it is read after the await; both
            // branches below assign it, so Empty is what it holds only before the lambda runs.
            SceneOnlineDiffResult differences = SceneOnlineDiffResult.Empty;
            await Task.Run(
                () =>
                    {
                        // The shared robot list is rebuilt from the world before the cell models
                        // are built, even though only the single robot is passed to
                        // CreateCellModels.
                        this.rcsComponents.Clear();
                        cancellationToken.ThrowIfCancellationRequested();
                        this.CollectRcsComponents();

                        var controllerCells = this.CreateCellModels(
                            new List<ISimComponent> { robot },
                            codeGeneration: true);

                        cancellationToken.ThrowIfCancellationRequested();

                        // When no cell model could be built, the result is a single Error entry
                        // with placeholder names instead of an exception.
                        if (controllerCells.Count == 0)
                        {
                            differences = new SceneOnlineDiffResult(
                                new[] {
                                        new SceneOnlineDiffEntry(
                                            SceneOnlineDiffType.Error,
                                            "No components in scene",
                                            "<none>",
                                            "<unknown>")
                                });
                        }
                        else
                        {
                            // Only one robot is passed in, so the first cell and its first
                            // controller are the ones compared with the controller at ipAddress.
                            Cell cell = controllerCells.Values.First();
                            Controller controller = cell.Controllers[0];
                            differences = this.sceneOnlineDiffDetector.GetDifferences(
                                cell,
                                controller,
                                ipAddress);
                        }

                        // A cancellation that arrives during the comparison still throws here, so
                        // a late cancel discards the computed differences.
                        cancellationToken.ThrowIfCancellationRequested();
                    },
                cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            return differences;
        }

        public void AddMonitoringAddress(string onlineAddress)
        {
            // A watcher is created and registered only on the first call for an address; later
            // calls call Start again on the same watcher.
            if (!this.watchers.TryGetValue(onlineAddress, out var watcher))
            {
                watcher = this.CreateWatcher(onlineAddress);
                this.watchers.Add(onlineAddress, watcher);
            }

            watcher.Start();
        }

        public void RemoveMonitoringAddress(string onlineAddress)
        {
            // An address with no watcher is ignored, and a removed watcher is stopped before it
            // leaves the dictionary.
            if (this.watchers.TryGetValue(onlineAddress, out var watcher))
            {
                watcher.Stop();
                this.watchers.Remove(onlineAddress);
            }
        }

        /// <summary>
        /// Managed execution.
        /// </summary>
        public override void Execute()
        {
            // The token source is owned here and handed to the progress dialog; both are disposed
            // after the dialog closes.
            using (var cancellationTokenSource = new CancellationTokenSource())
            using (var progress = ProgressDialog
                .Progress()
                .WithDescription(LanviTix.ObjectStoreMagic.Properties.Resources.GenerateCode)
                .WithCancellationToken(cancellationTokenSource)
                .WithStatusInformation())
            {
                // Only components that have a KRL executor are passed on to Generation.
                List<ISimComponent> components = Application.World.Components.Where(component => component.GetKrlExecutor() != null).ToList();
                // Generation runs on a worker task while ShowDialog blocks the UI thread. The
                // continuation closes the dialog after success, failure or cancellation, and an
                // exception from the task is reported once the dialog has closed.
                var generationTask = Task.Factory.StartNew(progress2 => this.Generation(confirm: false, simComponents: components, CodeGenerationMode.Full, (ProgressDialog)progress2, ((ProgressDialog)progress2).CancellationToken), progress, CancellationToken.None);
                // The continuation runs after success, fault or cancellation alike; the dialog is
                // passed in as the state argument rather than captured.
                generationTask.ContinueWith((task, progress3) => ((ProgressDialog)progress3).Close(), progress, CancellationToken.None);

                // ShowDialog is modal, so the checks below run only after the continuation has
                // closed the dialog.
                progress.ShowDialog();

                // A user cancel, including the OperationCanceledException thrown from
                // BuildMadaData, is detected by the base exception type and produces no message.
                if (generationTask.IsFaulted && !(generationTask.Exception.GetBaseException() is OperationCanceledException))
                {
                    Logger.Error("MadaService");
                    Logger.Error(generationTask.Exception);
                    this.ConsoleViewModel.AppendError(generationTask.Exception.GetBaseException().Message);
                }
            }
        }

        /// <summary>
        /// Managed members are released only on the Dispose path; the disposed flag is set on both
        /// paths, so a second call releases nothing again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.busyScope?.Dispose();
                    this.machinesCatalog?.Dispose();
                    this.backgroundWorker?.Dispose();
                }
            }

            this.disposed = true;
        }
        
        private static string GetProjectorExePath()
        {
            // The first place searched is the "WoV" folder next to the entry assembly.
            string archiveProductDir = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "WoV");

            string projectorExePath = Path.Combine(archiveProductDir, "projector.exe");

            if (File.Exists(projectorExePath))
            {
                return projectorExePath;
            }

            Logger.Warn($"projector.exe not found at {projectorExePath}");

            // The second place searched is under CommonApplicationData in LANDALIA, then the
            // product name, then projector\projector.exe; reading ProductName requires IoC to be
            // available.
            string commonApplicationDataDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            // CommonApplicationDataDir = "C:\\ProgramData", which is a hidden folder
            projectorExePath = Path.GetFullPath(Path.Combine(commonApplicationDataDir, "LANDALIA", ProductName, @"projector\projector.exe"));

            if (File.Exists(projectorExePath))
            {
                return projectorExePath;
            }

            Logger.Warn($"projector.exe not found at {projectorExePath}");

            // Neither place holds the file; Initialize checks for this null and stops.
            return null;
        }

        /// <summary>
        /// Removes the temporary files on layout close.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="LayoutClosedEventArgs"/> instance containing the event data.</param>
        private void Application_OnLayoutClosed(object sender, LayoutClosedEventArgs e)
        {
            // Reading this property creates the root temp folder when it is missing.
            string rootTempPath = this.RootTempOutputFolderPath;

            if (!Directory.Exists(rootTempPath))
            {
                return;
            }

            // Deletion runs on the thread pool so closing the layout is not delayed; only
            // subfolders are removed, loose files at the root stay, and each failed folder is
            // logged while the loop goes on.
            Task.Run(
                () =>
                    {
                        foreach (var dir in Directory.EnumerateDirectories(rootTempPath))
                        {
                            try
                            {
                                Directory.Delete(dir, recursive: true);
                            }
                            catch (Exception exception)
                            {
                                Logger.Error($"Error while deleting machine data temporary folder {dir}");
                                Logger.Error(exception);
                            }
                        }
                    });
        }

        /// <summary>
        /// Builds cell models without code generation. Nothing happens when no model was built, or
        /// when a busy scope shows that a background run is still going, so overlapping requests
        /// are dropped without a message.
        /// </summary>
        private void BuildMadaData(IEnumerable<ISimComponent> simComponents, bool confirm = false)
        {
            var cellModels = this.CreateCellModels(simComponents.ToList(), codeGeneration: false);

            if (cellModels.Count <= 0)
            {
                return;
            }

            if (this.busyScope != null)
            {
                return;
            }

            // Without confirmation, the work runs synchronously on the calling thread with no busy
            // scope and no worker; the DoWorkEventArgs carries the cell dictionary as its
            // argument.
            if (confirm == false)
            {
                this.OnBackgroundWorkerDoWork(
                    null,
                    new DoWorkEventArgs(cellModels));
            }
            else
            {
                // The localized text is shown in the busy scope at progress 0.
                string mask = this.LocalizationService.GetText("madaServiceGeneration");

                // Only OK goes on to generation; any other answer takes the cancel branch below.
                MessageBoxResult result = VcMessageBox.Show(Properties.Resources.MachineDataGenerationRequired, this.title, MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, true);

                if (result == MessageBoxResult.OK)
                {
                    // When the user declines the name mapping dialog, the method returns with no
                    // generation and no exception.
                    if (this.MadaMachinesResolveWindow())
                    {
                        // Voltages are validated before the background work starts, so the
                        // projector exports use the validated values.
                        this.ValidateVoltages(cellModels);

                        this.busyScope = new BusyScope(true, this.title, this.Application, false, true);
                        this.busyScope.UpdateProgress(mask, 0);
                        this.busyScope.Show();

                        // The worker is created once and reused, so its handlers are attached only
                        // once.
                        if (this.backgroundWorker == null)
                        {
                            this.backgroundWorker = new BackgroundWorker { WorkerReportsProgress = true };
                            this.backgroundWorker.DoWork += this.OnBackgroundWorkerDoWork;
                            this.backgroundWorker.RunWorkerCompleted += this.OnBackgroundWorkerCompleted;
                        }

                        // OnBackgroundWorkerCompleted disposes and clears the busy scope
                        // afterwards, which allows the next BuildMadaData call to run.
                        this.backgroundWorker.RunWorkerAsync(cellModels);
                    }
                }
                else
                {
                    // Pending name mismatches are dropped and an OperationCanceledException is
                    // thrown; Execute treats it as silent, while a Generate caller receives it.
                    this.madaUtilities.RemoveMisMatchesFromCache();
                    throw new OperationCanceledException("Machine data generation was cancelled by user.");
                }
            }
        }

        /// <summary>
        /// Collects robot controllers.
        /// </summary>
        private void CollectRcsComponents()
        {
            // This only appends to the list, so callers clear rcsComponents first to avoid
            // duplicates.
            foreach (ISimComponent simComponent in this.Application.World.Components)
            {
                if (ShouldBeConsideredForMadaGeneration(simComponent))
                {
                    this.rcsComponents.Add(simComponent);
                }
            }
        }

        /// <summary>
        /// Create a random directory that is guaranteed to not exist.
        /// </summary>
        /// <param name="rootFolder">The root folder.</param>
        /// <returns>The newly created directory.</returns>
        private DirectoryInfo CreateRandomDirectory(string rootFolder)
        {
            // GetRandomFileName returns an 8.3 name such as "k3x9qz2a.b1c"; dropping the extension
            // leaves "k3x9qz2a". New names are drawn until none exists under rootFolder.
            string dir;

            do
            {
                dir = Path.Combine(rootFolder, Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
            }
            while (Directory.Exists(dir));

            return Directory.CreateDirectory(dir);
        }

        private VariableWatcher CreateWatcher(string onlineAddress)
        {
            // The watcher targets the given base address and uses the logged-in user's
            // credentials.
            VariableWatcher variableWatcher = new VariableWatcher(
                new DeviceInfo { BaseAddress = onlineAddress },
                this.credentialProvider);

            // MACHINE_DEF[] is the only variable watched, so only changes to it raise
            // ControllerConfigurationChanged.
            variableWatcher.AddVariable(new DataIdentifier("MACHINE_DEF[]"));

            // Changes are forwarded through OnVariablesChanged as ControllerConfigurationChanged.
            variableWatcher.VariablesChanged += this.OnVariablesChanged;

            return variableWatcher;
        }

        /// <summary>
        /// Returns false whenever ignoreCell is false. When it is true, the result stays true only
        /// if RobotDataFolder equals "machinedata:&lt;data packed&gt;" (ignoring case), or if it is
        /// a valid path whose local form exists. Example: ignoreCell true with a folder that does
        /// not exist gives false.
        /// </summary>
        private bool EnsureNotIgnoreCellIfNoMadaIsAvailable(bool ignoreCell, IPropertyContainer rcsController)
        {
            if (!ignoreCell)
            {
                return false;
            }

            string madaFolder = rcsController.GetProperty("RobotDataFolder").Value.ToString();

            if (madaFolder.Equals("machinedata:<data packed>", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // Invalid path characters are checked first, so UrlToLocalPath and Directory.Exists
            // never receive such a value.
            if (madaFolder.IndexOfAny(Path.GetInvalidPathChars()) != -1)
            {
                ignoreCell = false;
            }
            else if (!Directory.Exists(this.UriHelper.UrlToLocalPath(madaFolder)))
            {
                ignoreCell = false;
            }

            return ignoreCell;
        }

        /// <summary>
        /// Export the Mada data into the rcsController.
        /// </summary>
        /// <param name="rcs">The rcs.</param>
        /// <param name="sourceArchiveFileName">Name of the source archive file.</param>
        /// <param name="cell">A cell with an added machine configuration.</param>
        private void ExportMadaFile(IRrsRobotController rcs, string sourceArchiveFileName, Cell cell)
        {
            // When the controller has no RobotDataFolder property, no archive is unpacked, but
            // MadaDataInfo is still written below.
            IProperty dataFolderProperty = rcs.GetProperty("RobotDataFolder");

            if (dataFolderProperty != null)
            {
                // The generated archive is cross-platform; however the relevant parts of the cell into which the MC was integrated
                // (i.e. the Robot and any external kinematics) are folders with 8.3 file names, i.e. no spaces.
                // Hence we can unpack the data and set the address to the root folder.
                string extractDir = this.CreateRandomDirectory(this.RootTempOutputFolderPath).FullName;

                // The archive is extracted into a directory that was just created empty, so
                // existing files cannot collide with the extracted ones.
                System.IO.Compression.ZipFile.ExtractToDirectory(sourceArchiveFileName, extractDir);

                if (Directory.Exists(extractDir))
                {
                    // The first child folder of the extraction root becomes the data folder; if
                    // the archive has no folder, the property keeps its old value.
                    var validPackChildDir = Directory.GetDirectories(extractDir).FirstOrDefault();

                    if (!string.IsNullOrEmpty(validPackChildDir))
                    {
                        // The absolute local path becomes a file URI.
                        dataFolderProperty.Value = new Uri(validPackChildDir);
                    }
                }
            }

            // Only the cell's text is stored here, without the filter and detector checksum suffix
            // that GetCompleteCellModel adds, so a later WoV run comparing in ShouldGenerate sees
            // this value as changed.
            IProperty madaDataInfoProperty = rcs.GetProperty("MadaDataInfo");

            if (madaDataInfoProperty != null)
            {
                madaDataInfoProperty.Value = cell.ToString();
            }
        }

        /// <summary>
        /// The robot list is rebuilt from the world on every call, independent of the components
        /// passed in.
        /// </summary>
        private void Generation(
            bool confirm,
            IEnumerable<ISimComponent> simComponents,
            CodeGenerationMode codeGenerationMode,
            IProgressReporter progressReporter,
            CancellationToken cancellationToken)
        {
            this.rcsComponents.Clear();
            this.CollectRcsComponents();

            var components = simComponents.ToList();
            var firstComponentOrNull = components.FirstOrDefault();
            // Only the first component is checked: if it has RCS::UseProjector set to true, the
            // projector path runs even when project integration exists. An empty list gives false.
            var isExplicitlyRequestedViaAPI = firstComponentOrNull?.GetPropertyValue<bool>("RCS::UseProjector", defaultValue: false) ?? false;

            // Safe monitoring flags must be updated before GetCodeGenerationFilter runs, because
            // the filter reads EnableSafeMonitoring.
            UpdateSafetyFeatures();

            if (projectIntegration != null && isExplicitlyRequestedViaAPI == false)
            {
                this.GenerateViaWoV(components, this.GetCodeGenerationFilter(components, codeGenerationMode), progressReporter, cancellationToken);
            }
            else
            {
                // Catalog flange data is applied to the robots before the projector builds their
                // cells.
                this.UpdateRcsComponentsBasedOnMachineCatalog();
                this.BuildMadaData(components, confirm);
            }
        }
        
        /// <summary>
        /// The loops go over every qualifying robot in rcsComponents, not only the components
        /// passed in; those only shape the cell models and the filter.
        /// </summary>
        private void GenerateViaWoV(IEnumerable<ISimComponent> simComponents, CodeGenerationFilter filter, IProgressReporter progressReporter, CancellationToken cancellationToken)
        {
            // Cell models are built on the UI dispatcher because this method runs on a worker
            // task.
            var cells = WpfApplication.MainApplication.Dispatcher.Invoke(() => this.CreateCellModels(simComponents.ToList(), codeGeneration: true));

            var isMadaRequired = false;
            var componentCount = this.rcsComponents.Count;

            // Records the complete cell model string, as it was before generation, for each robot
            // that goes through generation; the second pass exports only for these robots.
            Dictionary<ISimComponent, string> madaDataInfoPerComponentBeforeGeneration = new Dictionary<ISimComponent, string>(componentCount);

            for (int i = 0; i < componentCount; ++i)
            {
                var rcsComponent = this.rcsComponents[i];
                var controller = rcsComponent.GetBehavior(BehaviorType.RrsRobotController) as IRrsRobotController;

                if (controller == null)
                {
                    // ignore
                }
                else if (!controller.GetPropertyValue("RobotDataGeneration", defaultValue: true))
                {
                    // Progress rises 3 points per robot from 60 percent; the robot at index 2
                    // reports 0.66.
                    progressReporter?.Report($"{rcsComponent.Name} - {Properties.Resources.UsingEmbeddedMachineData}", (60 + (i * 3)) / 100.0);

                    // Packed embedded data is unpacked into a fresh temp folder so the controller
                    // has a local copy.
                    if (controller.RobotDataPackFolder.State == PackFolderState.Packed)
                    {
                        var unpackFolder = this.CreateRandomDirectory(this.RootTempOutputFolderPath).FullName;
                        controller.RobotDataPackFolder.MapFolder(unpackFolder);
                    }
                }
                else
                {
                    // The string combines the cell text, the filter and the detector checksums;
                    // ShouldGenerate compares it with the stored MadaDataInfo.
                    var cellModel = this.GetCompleteCellModel(rcsComponent, cells, filter, controller);
                    
                    madaDataInfoPerComponentBeforeGeneration.Add(rcsComponent, cellModel);
                    
                    // isMadaRequired is passed as codeGenerated, so RequestCodeGeneration is
                    // called at most once: the first robot that needs data triggers it, and later
                    // robots only add true. One request covers all robots through the filter.
                    isMadaRequired |= this.HandleMachineDataGenerationWithWoV(progressReporter, cancellationToken, controller, rcsComponent, isMadaRequired, filter, cellModel);
                }
            }

            // Runs after the generation request so the generated files exist before they are
            // exported.
            for (int i = 0; i < componentCount; ++i)
            {
                var rcsComponent = this.rcsComponents[i];
                var controller = rcsComponent.GetBehavior(BehaviorType.RrsRobotController) as IRrsRobotController;

                if (controller == null)
                {
                    // ignore
                }
                else
                {
                    // Export happens only if some robot required generation and this robot took
                    // the generation branch above; progress rises 3 points per robot from 80
                    // percent.
                    if (isMadaRequired && madaDataInfoPerComponentBeforeGeneration.ContainsKey(rcsComponent))
                    {
                        progressReporter?.Report($"{rcsComponent.Name} - {Properties.Resources.ExtractGeneratedConfiguration}", (80 + (i * 3)) / 100.0);
                        // The pre-generation string is stored after the export, so the next run
                        // finds it equal and can skip generation.
                        this.CheckAndExportGeneratedFiles(controller, controller.GetProperty("RobotDataFolder"));
                        controller.CreateProperty("MadaDataInfo", madaDataInfoPerComponentBeforeGeneration[rcsComponent]);
                    }

                    // this must happen after generation enforced due step - 7019 needs to know interface file to be generated if there is an EKI integration
                    var krlExecutor = controller.Node.Component.GetKrlExecutor();
                    // Runs for every controller, including those that use embedded data.
                    MadaFilePatcher.UpdateKrlMadaFiles(controller, krlExecutor.ProgramManager.KrlFileSystem, krlExecutor.ProgramManager.KrlModelManager);
                }
            }
            
            madaDataInfoPerComponentBeforeGeneration.Clear();
        }

        /// <summary>
        /// Returns false only when no generation has already been requested and ShouldGenerate sees
        /// no need; otherwise it returns true and requests generation unless codeGenerated shows a
        /// request was already made. Example: with IsCodeGenerationRequested true, ShouldGenerate
        /// is not called at all.
        /// </summary>
        private bool HandleMachineDataGenerationWithWoV(IProgressReporter progressReporter, CancellationToken cancellationToken, IRrsRobotController controller, ISimComponent rcsComponent, bool codeGenerated, CodeGenerationFilter filter, string cellModel)
        {
            var madaDataInfoProperty = controller.GetProperty("MadaDataInfo");

            if (projectIntegration.IsCodeGenerationRequested == false && !this.ShouldGenerate(rcsComponent, cellModel, controller, madaDataInfoProperty))
            {
                return false;
            }

            if (!codeGenerated)
            {
                projectIntegration?.RequestCodeGeneration(true, true, filter, progressReporter, cancellationToken);
            }

            return true;
        }

        private void CheckAndExportGeneratedFiles(IRrsRobotController controller, IProperty dataFolderProperty)
        {
            // Nothing is exported when the controller does not use robot data generation or has no
            // data folder property.
            if (!controller.UseRobotDataGeneration || dataFolderProperty == null)
            {
                return;
            }

            // Each export goes to its own fresh temp folder, so earlier exports are not
            // overwritten.
            var path = this.CreateRandomDirectory(this.RootTempOutputFolderPath).FullName;

            // The import/export logic is built from the file provider, object store and UI
            // framework of the component framework.
            var contextObject = Caliburn.Micro.IoC.Get<ISyritiaComponentFramework>();
            var fileProvider = contextObject.GetServiceSafe<IDefaultFileProvider>();
            var externalFiles = new ExternalFiles(contextObject.GetServiceSafe<IObjectStore>());
            var uiFramework = contextObject.GetServiceSafe<IUIFramework2>();
            var logic = new FileImportExportLogic(fileProvider, externalFiles, uiFramework);

            // The domain device controller for the robot's component is what gets exported into
            // the new folder.
            var deviceController = atomsResolver.GetDomainObject<IDeviceController>(controller.Node.Component);
            logic.Export(deviceController, new DirectoryInfo(path), true, true);

            // The data folder then points at the folder that was just exported.
            dataFolderProperty.Value = new Uri(path);
        }

        /// <summary>
        /// Returns false when the robot has no device controller. A missing MadaDataInfo is
        /// replaced by a new GUID string, which never equals cellModel, so generation is requested.
        /// </summary>
        private bool ShouldGenerate(ISimComponent rcsComponent, string cellModel, IRrsRobotController controller, IProperty madaDataInfo)
        {
            var deviceController = this.atomsResolver.GetDeviceController(rcsComponent);

            if (deviceController == null)
            {
                return false;
            }
            
            var infoValue = (madaDataInfo?.Value as string) ?? Guid.NewGuid().ToString();

            if (infoValue != cellModel)
            {
                // mada file changed
                return true;
            }

            // Packed data is unpacked into a fresh temp folder first, so the checks below look at
            // a real local path.
            if (controller.RobotDataPackFolder.State == PackFolderState.Packed)
            {
                var packFolder = this.CreateRandomDirectory(this.RootTempOutputFolderPath).FullName;
                controller.RobotDataPackFolder.MapFolder(packFolder);
            }

            var localPath = controller.RobotDataPackFolder.PackFolderLocalPath;
            // Generation is also needed when no folder was unpacked or the folder holds no
            // subdirectory. A NotAvailable state returns true on its own.
            return controller.RobotDataPackFolder.State == PackFolderState.NotAvailable || string.IsNullOrEmpty(localPath) || !Directory.Exists(localPath) || !Directory.GetDirectories(localPath).Any();
        }

        /// <summary>
        /// Gets the complete cell model, which contains the cell model + code gen filter + code generators fingerprint
        /// </summary>
        /// <param name="simComponent">The simComponent.</param>
        /// <param name="cellModels">The cell models.</param>
        /// <param name="filter">The filter.</param>
        /// <param name="controller">The controller.</param>
        /// <returns>The complete cell model.</returns>
        private string GetCompleteCellModel(ISimComponent simComponent, IReadOnlyDictionary<IRrsRobotController, Cell> cellModels,
            CodeGenerationFilter filter, IRrsRobotController controller)
        {
            // Builds a fingerprint string. Detectors are sorted by Id so the result does not
            // depend on IoC order. Example: cell text "C", filter F, detector A with checksum "1"
            // and B with null give "C CodeGenerationFilter {F} A={1}; B={}"; a controller without
            // a cell starts from an empty string.
            var sb = new StringBuilder(cellModels.ContainsKey(controller) ? cellModels[controller].ToString() : string.Empty);
            sb.Append($" CodeGenerationFilter {{{filter}}}");
            sb.Append(" " + string.Join("; ", IoC.GetAll<ICodeGenerationDetector>()
                                                    .OrderBy(d => d.Id)
                                                    .Select(d => d.Id + "={" + (d.GetCurrentGenerationChecksum(simComponent) ?? string.Empty) + "}")));

            return sb.ToString();
        }

        /// <summary>
        /// Gets a non existing file path.
        /// </summary>
        /// <returns>A random filename in the <see cref="RootTempOutputFolderPath"/>.</returns>
        private string GetRandomNonExistingFilePath()
        {
            // Draws random names in the root temp folder until no file with that name exists; the
            // file itself is not created.
            var rootTempOutputFolderPath = this.RootTempOutputFolderPath;
            string temp;

            do
            {
                temp = Path.Combine(rootTempOutputFolderPath, Path.GetRandomFileName());
            }
            while (File.Exists(temp));

            return temp;
        }

        /// <summary>
        /// Gets a non existing file path with a given extension.
        /// </summary>
        /// <param name="fileExtension">The file extension.</param>
        /// <returns>
        /// A random filename with the given extension in the <see cref="RootTempOutputFolderPath" />.
        /// </returns>
        private string GetRandomNonExistingFilePath(string fileExtension)
        {
            // The random extension is replaced, so "abcd1234.x7q" with ".zip" becomes
            // "abcd1234.zip".
            return Path.ChangeExtension(this.GetRandomNonExistingFilePath(), fileExtension);
        }

        /// <summary>
        /// Gets the Firmware version.
        /// </summary>
        /// <param name="rcs">The rcs.</param>
        /// <returns>
        /// The firmware version. The default is 8.6.0.
        /// </returns>
        private static string GetFirmwareVersion(IPropertyContainer rcs)
        {
            return rcs.GetPropertyValue("Controller::Firmware Version", "8.6.0");
        }

        private SupplyVoltage GetSupplyVoltage(ISimComponent c)
        {
            // Order of precedence: 440 V by default, then the application's supply voltage
            // setting, then the component's own voltage property. Example: a setting of "400V" and
            // a property of "480V" give Sv480V.
            SupplyVoltage sv = SupplyVoltage.Sv440V;

            string sim = this.ApplicationSettings.GetSection<IGeneralSection>().GeneralElement.SupplyVoltage;
            sv = GetSupplyVoltage(sv, sim);

            IProperty voltageProp = c.GetProperty(MadaUtilities.SUPPORTED_VOLTAGE_PROPERTY);

            if (voltageProp != null)
            {
                sv = GetSupplyVoltage(sv, (string)voltageProp.Value);
            }

            return sv;
        }

        /// <summary>
        /// Plain substring matching, checked in the order 230, 380, 400, 440, 480; the first match
        /// wins, and null, empty or unmatched text keeps the original value. Example: "3x400V"
        /// gives Sv400V.
        /// </summary>
        private static SupplyVoltage GetSupplyVoltage(SupplyVoltage original, string voltage)
        {
            SupplyVoltage sv = original;

            if (!string.IsNullOrEmpty(voltage))
            {
                if (voltage.Contains("230"))
                {
                    sv = SupplyVoltage.Sv230V;
                }
                else if (voltage.Contains("380"))
                {
                    sv = SupplyVoltage.Sv380V;
                }
                else if (voltage.Contains("400"))
                {
                    sv = SupplyVoltage.Sv400V;
                }
                else if (voltage.Contains("440"))
                {
                    sv = SupplyVoltage.Sv440V;
                }
                else if (voltage.Contains("480"))
                {
                    sv = SupplyVoltage.Sv480V;
                }
            }

            return sv;
        }

        /// <summary>
        /// A component qualifies only if it has a robot, has an IRrsRobotController behavior with a
        /// robot instance, and that instance's ModuleTypeId equals 50; any null along the way gives
        /// false.
        /// </summary>
        private static bool ShouldBeConsideredForMadaGeneration(ISimComponent c)
        {
            if (c.GetRobot() is null)
            {
                return false;
            }

            var rrsController = c.Behaviors.OfType<IRrsRobotController>().FirstOrDefault();
            var rrsRobot = rrsController?.GetRrsRobotInstance();

            return rrsRobot?.ModuleTypeId == 50;
        }

        /// <summary>
        /// Gets a value indicating whether the MADA for our robots was resolved.
        /// </summary>
        /// <returns>True if the MADA for our robots was resolved and false otherwise.</returns>
        private bool MadaMachinesResolveWindow()
        {
            // With no robot or external kinematics name mismatch, no dialog is shown and
            // generation goes ahead.
            if (this.madaUtilities.RobotsNameMismatch.Count <= 0 &&
                this.madaUtilities.ExternalKinematicsNameMismatch.Count <= 0)
            {
                return true;
            }

            var viewModel = IoC.Get<IMadaMappingViewModel>();
            viewModel.Initialize(this.madaUtilities.RobotsNameMismatch, this.madaUtilities.ExternalKinematicsNameMismatch, this.madaUtilities);

            // Window settings are passed to Caliburn's WindowManager as a dynamic object; the
            // caption type is stored both as CaptionType and as Tag.
            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            settings.WindowStyle = WindowStyle.ToolWindow;
            settings.Style = System.Windows.Application.Current.Resources["VcWindowStyle"] as Style;
            settings.SizeToContent = SizeToContent.Width;
            settings.ResizeMode = ResizeMode.CanResize;
            settings.Icon = IoC.Get<IShell>().ApplicationTaskBarIcon;
            settings.Height = 330;
            settings.Width = 550;
            WindowCaptionButtons.CaptionType captionType = WindowCaptionButtons.CaptionType.MinMaxClose ;
            settings.CaptionType = captionType;
            settings.Tag = captionType;
            settings.ShowInTaskbar = true;
            settings.Title = this.title;

            IWindowManager windowManager = new WindowManager();
            // Modal; ChangesAccepted is read after the dialog closes.
            windowManager.ShowDialog(viewModel, null, settings);

            // On accept, every robot and external kinematics mismatch writes its machine name to
            // the component; on reject, the mismatches are dropped from the cache and generation
            // is skipped.
            var hasChanges = viewModel.ChangesAccepted;
            
            if (hasChanges)
            {
                foreach (var mismatch in madaUtilities.RobotsNameMismatch)
                {
                    SetMachineNameToComponent(mismatch.Key, mismatch.Value);
                }

                foreach (var mismatch in madaUtilities.ExternalKinematicsNameMismatch)
                {
                    SetMachineNameToComponent(mismatch.Key, mismatch.Value);
                }
            }
            else
            {
                madaUtilities.RemoveMisMatchesFromCache();
            }

            return hasChanges;
        }

        /// <summary>
        /// Handle complete of Mada background worker.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
        private void OnBackgroundWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Clearing the busy scope re-enables BuildMadaData, which returns early while a scope
            // exists.
            if (this.busyScope != null)
            {
                this.busyScope.Dispose();
                this.busyScope = null;
            }
        }

        /// <summary>
        /// Does the work of Mada background worker.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs"/> instance containing the event data.</param>
        private void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The argument must be the controller-to-cell dictionary from BuildMadaData; a
                // failed cast ends up in the catch below.
                var cells = (Dictionary<IRrsRobotController, Cell>)e.Argument;

                var archiveFilePaths = new Dictionary<Cell, string>();

                // First slightly mad phase,
                // generates the archive names..
                foreach (var pair in cells)
                {
                    archiveFilePaths[pair.Value] = this.GetRandomNonExistingFilePath(".zip");
                }

                // ..so these cannot be generated in the same task (race condition)
                foreach (var pair in archiveFilePaths)
                {
                    // The stream is closed before ExportMadaFile opens the archive for extraction.
                    using (var fileStream = File.OpenWrite(pair.Value))
                    {
                        this.projectorService.CreateExport(pair.Key, ExportType.MACHINE, fileStream);
                    }
                }

                // import the generated data
                foreach (var pair in cells)
                {
                    // The key is the controller, and its cell finds the archive path written in
                    // the first phase.
                    this.ExportMadaFile(pair.Key, archiveFilePaths[pair.Value], pair.Value);
                }

                // cleanup in a fire and forget manner
                Task.Run(
                    () =>
                        {
                            // Deletion starts only after every archive has been extracted; each
                            // failure is logged and does not stop the others.
                            var zipFiles = archiveFilePaths;
                            zipFiles.ForEach(
                                it =>
                                    {
                                        try
                                        {
                                            File.Delete(it.Value);
                                        }
                                        catch (Exception exception)
                                        {
                                            Logger.Error($"Error while deleting machine data temporary archive {it}");
                                            Logger.Error(exception);
                                        }
                                    });
                        });
            }
            catch (Exception exception)
            {
                // Errors do not leave this method: they are logged and written to the console, so
                // neither Execute nor the worker's completion sees them.
                Logger.Error("MadaService");
                Logger.Error(exception);

                string message = this.LocalizationService.GetText("madaServiceError");
                string additionalMessage = this.LocalizationService.GetText("madaServiceErrorOption");

                this.ConsoleViewModel.AppendError(message);
                this.ConsoleViewModel.AppendError(additionalMessage);

                // A projector failure also adds the projector's own error message to the log and
                // the console.
                if (exception is ProjectorExecutionFailedException projExecFailed)
                {
                    Logger.Error(projExecFailed.Error.Message);
                    this.ConsoleViewModel.AppendError(projExecFailed.Error.Message);
                }
            }
            finally
            {
                // The result is set to true on success and failure alike.
                e.Result = true;
            }
        }

        /// <summary>
        /// Handles the <see cref="VariableWatcher.VariablesChanged" /> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="VariablesChangedEventArgs"/> instance containing the event data.</param>
        private void OnVariablesChanged(object sender, VariablesChangedEventArgs e)
        {
            // The address is null when the sender is not a VariableWatcher or carries no device
            // info.
            var ipAddress = (sender as VariableWatcher)?.DeviceInfo?.BaseAddress;
            this.ControllerConfigurationChanged?.Invoke(
                this,
                new ControllerChangedEventArgs(ipAddress));
        }

        /// <summary>
        /// Sets the name of the machine to component.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <param name="machine">The machine.</param>
        private void SetMachineNameToComponent(ISimComponent component, Landalia.Projector.Model.Machine machine)
        {
            // The name property is created as a writable string property when the component does
            // not have one yet.
            IProperty machineNameProperty = component.GetProperty(MadaUtilities.MADA_NAME_PROPERTY);

            if (machineNameProperty == null)
            {
                machineNameProperty = component.CreateProperty(typeof(string), PropertyConstraintType.ReadWrite);
                machineNameProperty.Name = MadaUtilities.MADA_NAME_PROPERTY;
            }

            machineNameProperty.Value = machine.Name;

            string oldId = machine.Id;
            string id = this.madaUtilities.GetMadaName(component);
            // The machine's Id becomes the name madaUtilities derives for the component, and the
            // relations are rewritten to match. Example: a relation with parent oldId and child
            // "x" gets the new id as its parent.
            machine.Id = id;

            foreach (var relation in this.madaUtilities.MachineRelations.Where(r => r.ParentId == oldId || r.ChildId == oldId))
            {
                if (relation.ParentId == oldId)
                {
                    relation.ParentId = id;
                }

                if (relation.ChildId == oldId)
                {
                    relation.ChildId = id;
                }
            }
        }

        /// <summary>
        /// Sets the default flange load data of the robots with information from the machines catalog.
        /// </summary>
        private void UpdateRcsComponentsBasedOnMachineCatalog()
        {
            // apply the default flange load data if the rcs's trafo is in the machines catalog
            foreach (var component in this.rcsComponents)
            {
                var controller = component.GetBehavior(BehaviorType.RrsRobotController) as IRrsRobotController;

                if (controller != null)
                {
                    // The catalog is searched by the component's TrafoName; robots not in the
                    // catalog keep their current flange data.
                    string trafoName = component.GetProperty("TrafoName").Value.ToString();
                    Landalia.MachineConfig.Model.Machine machine = this.machinesCatalog.GetMachine(trafoName);

                    if (machine != null)
                    {
                        // Only the first variant's default flange load is used, and only the
                        // diagonal inertia terms are copied.
                        Landalia.MachineConfig.Model.LoadData loadData = machine.Variants.First().RobotProperties.DefaultFlangeLoadData;
                        controller.DefaultFlangePayload = (double)loadData.Weight.Value;

                        Landalia.MachineConfig.Model.Inertia inertia = loadData.Inertia;
                        controller.DefaultFlangeInertia = new Vector3(inertia.Xx, inertia.Yy, inertia.Zz);

                        Landalia.MachineConfig.Model.Frame frame = loadData.Frame;
                        // X, Y, Z of the load frame become the position and A, B, C the
                        // orientation of the centre of gravity matrix, which starts from the
                        // default value.
                        Vector3 position = new Vector3(frame.X, frame.Y, frame.Z);
                        Vector3 orientation = new Vector3(frame.A, frame.B, frame.C);
                        Matrix centreOfGravity = default(Matrix);
                        centreOfGravity.SetP(position);
                        centreOfGravity.SetIJK(orientation);
                        controller.DefaultFlangeCentreOfGravity = centreOfGravity;
                    }
                }
            }
        }

        private void UpdateSafetyFeatures()
        {
            // Each robot's EnableSafeMonitoring is set from the current safe monitoring state of
            // its controller path.
            var safeMonitoring = IoC.Get<ISafeMonitoringAppServiceOptionProxy>();
            var deviceControllerTracker = IoC.Get<IDeviceControllerTracker>();

            foreach (var component in this.rcsComponents)
            {
                var krlExecutor = component.GetKrlExecutor();

                if (krlExecutor != null)
                {
                    krlExecutor.EnableSafeMonitoring = this.IsSafeMonitoringEnabled(component, deviceControllerTracker, safeMonitoring);
                }
            }
        }

        private bool IsSafeMonitoringEnabled(ISimComponent simComponent, IDeviceControllerTracker deviceControllerTracker, ISafeMonitoringAppServiceOptionProxy safeMonitoring)
        {
            // False when the component has no device controller or the tracker knows no path for
            // it; otherwise the app service's monitoring state is used.
            var deviceController = atomsResolver.GetDomainObject<IDeviceController>(simComponent);

            if (deviceController == null)
            {
                return false;
            }

            var controllerPath = deviceControllerTracker.GetControllerPath(deviceController);

            if (string.IsNullOrEmpty(controllerPath))
            {
                return false;
            }

            return safeMonitoring.GetMonitoringState(controllerPath);
        }
        
        private void ValidateVoltages(Dictionary<IRrsRobotController, Cell> cells)
        {
            foreach (var pair in cells)
            {
                var cell = pair.Value;
                var controller = cell.Controllers[0];
                // Only the first controller of each cell and that controller's first machine are
                // checked; the supply voltage is replaced by the value ValidateVoltage returns.
                controller.SupplyVoltage = this.madaUtilities.ValidateVoltage(controller.Machines[0], controller.SupplyVoltage);
            }
        }

        /// <summary>
        /// Handles component add event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ComponentAddedEventArgs"/> instance containing the event data.</param>
        private void World_ComponentAdded(object sender, ComponentAddedEventArgs e)
        {
            // Adding any component discards the cached list; the next generation or diff fills it
            // again.
            this.rcsComponents.Clear();
        }

        /// <summary>
        /// Handles component removed event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ComponentRemovingEventArgs"/> instance containing the event data.</param>
        private void World_ComponentRemoving(object sender, ComponentRemovingEventArgs e)
        {
            // Keeps the list free of a component that is being removed.
            this.rcsComponents.Remove(e.Component);
        }

        private CodeGenerationFilter GetCodeGenerationFilter(List<ISimComponent> components, CodeGenerationMode codeGenerationMode)
        {
            // With generation disabled, no generation step is requested.
            if (codeGenerationMode == CodeGenerationMode.GenerationDisabled)
            {
                return CodeGenerationFilter.None;
            }

            // Cell, input and robot data are always requested. Envelope, monitor data and connect
            // are added only when no passed component has safe monitoring enabled. Example: one
            // component with EnableSafeMonitoring true leaves only the three base flags.
            CodeGenerationFilter filter = CodeGenerationFilter.CreateBuildCell | CodeGenerationFilter.CreateInput | CodeGenerationFilter.CreateRobotData;

            if (!IsSafetyCodeGenRequired(components))
            {
                filter |= CodeGenerationFilter.CreateBuildEnvelope | CodeGenerationFilter.CreateBuildMonitorData | CodeGenerationFilter.CreateConnect;
            }

            return filter;
        }

        private bool IsSafetyCodeGenRequired(IEnumerable<ISimComponent> components)
        {
            // A component without a KRL executor counts as not monitored.
            return components.Any(c => c.GetKrlExecutor()?.EnableSafeMonitoring ?? false);
        }
    }
}
