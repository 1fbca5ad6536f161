using System.Collections.Generic;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using Landalia.Logging;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Io;
using IKrlFile = BelneVel.Krl2.Io.IKrlFile;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.Programs.Default;
using LanviTix.ProgrammingCore.Programs.Krl;
using LanviTix.ProgrammingCore.Programs.Online;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.ProgrammingCore.Transformation;

#nullable enable

namespace LanviTix.ProgrammingCore.Programs
{
    /// <summary>
    /// Provides basic management of default KRL program instances for all robots in the
    /// current layout. This constitutes a main entry point for the user when interacting with
    /// the robot programming features of the application.
    /// </summary>
    [Export(typeof(IProgramManagerProvider))]
    [Export(typeof(IPlugin))]
    public class ProgramManagerProvider : IProgramManagerProvider, IPlugin
    {
        /// <summary>
        /// Gets the logger for this class.
        /// </summary>
        private static readonly ILogger Logger = LoggerFactory.GetLogger<ProgramManagerProvider>();

        private readonly IApplication application;
        /// <summary>
        /// One offline manager per KRL executor, keyed by the executor itself.
        /// </summary>
        private readonly Dictionary<IKrlRobotExecutor, ProgramManager> currentManagers;
        /// <summary>
        /// Online managers are created lazily by GetOnlineProgramManager and are disposed alongside
        /// the offline ones.
        /// </summary>
        private readonly Dictionary<IKrlRobotExecutor, OnlineProgramManager> currentOnlineManagers;
        private readonly IDefaultProgramProvider defaultProgramProvider;
        private readonly IKrlFileSystemProvider krlFileSystemProvider;
        private readonly SimKrlModelManager krlModelManager;
        private readonly IMessageService messageService;
        private readonly IOnlineConnectionManager onlineConnectionManager;
        private readonly Lazy<IRobotConverter> robotConverter;
        private readonly Lazy<ISimulationControl> simulationControl;
        private readonly ITransformer transformer;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramManagerProvider" /> class.
        /// </summary>
        /// <param name="application">The application to which this service shall be bound.</param>
        ///  <param name="messageService">Service to display messages to the user</param>
        /// <param name="transformer">The molder which is associated with this program manager.</param>
        /// <param name="krlModelManager">The shared model manager.</param>
        /// <param name="onlineConnectionManager">The online connection manager.</param>
        /// <param name="simulationControl">Service for controlling the simulation.</param>
        /// <param name="robotConverter">Service to convert a robot from OPLs to KRLs.</param>
        /// <param name="krlFormatter">The already instantiate KrlFormatter</param>
        /// <param name="defaultProgramProvider">An optional provider to provide default programs. If not specified the default array implementation is used.</param>
        /// <param name="krlFileSystemProvider">An optional provider to create a krl file system. If none is specified, the default KrlFileSystemProvider will be used.</param>
        [ImportingConstructor]
        public ProgramManagerProvider([Import] IApplication application,
            [Import] IMessageService messageService,
            [Import] ITransformer transformer,
            [Import] SimKrlModelManager krlModelManager,
            [Import] IOnlineConnectionManager onlineConnectionManager,
            [Import] Lazy<ISimulationControl> simulationControl,
            [Import] Lazy<IRobotConverter> robotConverter,
            [Import] IKrlFormatter krlFormatter,
            [Import(AllowDefault = true)] IDefaultProgramProvider? defaultProgramProvider,
            [Import(AllowDefault = true)] IKrlFileSystemProvider? krlFileSystemProvider)
        {
            if (application == null)
                throw new ArgumentNullException(nameof(application));

            this.application = application;
            this.messageService = messageService;
            if (transformer == null)
                throw new ArgumentNullException(nameof(transformer));
            this.transformer = transformer;
            this.krlModelManager = krlModelManager;
            // The back-reference is set during construction, so the model manager can reach this
            // provider before Initialize has run.
            this.krlModelManager.ProgramManagerProvider = this;
            if (onlineConnectionManager == null)
                throw new ArgumentNullException(nameof(onlineConnectionManager));

            this.onlineConnectionManager = onlineConnectionManager;
            this.simulationControl = simulationControl;
            this.robotConverter = robotConverter;

            if (krlFormatter == null)
                throw new ArgumentNullException(nameof(krlFormatter));
            
            // Optional imports fall back to the built-in implementations, so both fields are never
            // null after construction.
            this.defaultProgramProvider = defaultProgramProvider ?? new DefaultProgramProvider(krlFormatter);
            this.krlFileSystemProvider = krlFileSystemProvider ?? new BuildInKrlFileSystemProvider(application);

            this.currentManagers = new Dictionary<IKrlRobotExecutor, ProgramManager>();
            this.currentOnlineManagers = new Dictionary<IKrlRobotExecutor, OnlineProgramManager>();
        }

        /// <summary>
        /// Occurs after the managers has changed.
        /// </summary>
        public event EventHandler<ProgramManagersChangedEventArgs>? ManagersChanged;

        /// <summary>
        /// Occurs after the online managers has changed.
        /// </summary>
        public event EventHandler<ProgramManagersChangedEventArgs>? OnlineManagersChanged;

        /// <summary>
        /// Initialize the program manager provider.
        /// </summary>
        public void Initialize()
        {
            // Existing components are picked up first, and only then are the world events
            // subscribed.
            foreach (var component in application.World.Components)
            {
                var krlExecutor = component.GetKrlExecutor();

                // Without this check, a second add of the same executor would fail in
                // Dictionary.Add and surface as an error message.
                if (krlExecutor != null && !currentManagers.ContainsKey(krlExecutor))
                    AddNewProgramManager(krlExecutor);

                component.BehaviorAdded += OnComponentBehaviorAdded;
                component.BehaviorRemoving += OnComponentBehaviorRemoving;
            }

            application.World.ComponentAdded += OnComponentAdded;
            application.World.ComponentRemoving += OnComponentRemoving;
        }

        /// <summary>
        /// Exit the program manager provider.
        /// </summary>
        public void Exit()
        {
            application.World.ComponentAdded -= OnComponentAdded;
            application.World.ComponentRemoving -= OnComponentRemoving;

            foreach (var mpm in currentManagers.Values)
                mpm.Dispose();

            foreach (var opm in currentOnlineManagers.Values)
                opm.Dispose();
        }

        /// <summary>
        /// Only offline managers are listed here. The collection is a live view of the dictionary,
        /// not a copy.
        /// </summary>
        public IReadOnlyCollection<IProgramManager> Managers => currentManagers.Values;

        /// <summary>
        /// <para>Gets the managed program of the specific ISimComponent.</para>
        /// </summary>
        public IProgramManager? GetProgramManager(ISimComponent component)
        {
            var executor = component.GetKrlExecutor();
            // A disabled executor gives null even when a manager is registered for it.
            if (executor == null || !executor.IsEnabled || !currentManagers.TryGetValue(executor, out var manager))
                return null;

            return manager;
        }

        /// <summary>
        /// <para>Gets the managed program of the specific module.</para>
        /// </summary>
        public IProgramManager? GetProgramManager(ILazyLoadingModel model)
        {
            return GetAllManagers().FirstOrDefault(m => Equals(m.GetLazyKrlModel(), model));
        }

        public IProgramManager? GetProgramManagerForFileSystemId(string id)
        {
            return GetAllManagers().FirstOrDefault(m => m.KrlFileSystem?.Id == id);
        }

        /// <inheritdoc />
        public IManagedProgram? GetManagedProgram(IProgram program)
        {
            if (program == null)
                throw new ArgumentNullException(nameof(program));

            var component = program.Executor?.Node?.Component;
            var programManager = GetProgramManager(component);
            return programManager == null ? null : programManager.GetProgram(program);
        }

        /// <inheritdoc />
        public IManagedProgram? GetManagedProgram(IKrlFile file)
        {
            var programManager = GetAllManagers().FirstOrDefault(m => m.KrlFileSystem?.Id == file.FileSystem.Id);
            return programManager == null ? null : programManager.GetProgram(file);
        }

        /// <inheritdoc />
        public IManagedDirectory? GetManagedDirectory(IKrlDirectory krlDirectory)
        {
            var programManager = GetAllManagers().FirstOrDefault(m => m.KrlFileSystem.Id == krlDirectory.FileSystem.Id);
            return programManager == null ? null : programManager.GetDirectory(krlDirectory.FullPath);
        }

        /// <summary>
        /// Gets the online program manager for a specific component.
        /// </summary>
        public IProgramManager? GetOnlineProgramManager(ISimComponent component)
        {
            var executor = component.GetKrlExecutor();
            if (executor == null)
                return null;

            // Online managers are cached per executor after the first request.
            if (currentOnlineManagers.TryGetValue(executor, out var manager))
                return manager;

            var connectionHandler = onlineConnectionManager.GetConnectionHandler(component);
            // No handler means no manager and nothing cached, so a later call tries again.
            if (connectionHandler == null)
                return null;

            manager = new OnlineProgramManager(this, connectionHandler, this.krlModelManager, this.transformer, messageService);
            currentOnlineManagers.Add(executor, manager);

            this.OnlineManagersChanged?.Invoke(this, new ProgramManagersChangedEventArgs(ProgramManagersChangeType.Added, manager));
            return manager;
        }

        /// <summary>
        /// Temporarily suspends the management of a program manager, until the return suspension instance is disposed.
        /// </summary>
        public IDisposable Suspend(IProgramManager programManager)
        {
            // The manager is taken out of tracking and disposed, but its file system is only
            // removed from the model manager, not closed. The same file system is handed back on
            // resume.
            var executor = programManager.Component.GetKrlExecutor();
            this.currentManagers.Remove(executor);

            var fileSystem = programManager.KrlFileSystem;
            (programManager as IDisposable)?.Dispose();

            this.krlModelManager.Remove(fileSystem);
            ManagersChanged?.Invoke(this, new ProgramManagersChangedEventArgs(ProgramManagersChangeType.Removed, programManager));
            // Disposing the returned object builds a fresh manager through
            // OnResumeProgramManagement.
            return new ProgramManagerSuspension(programManager.Component, fileSystem, this.OnResumeProgramManagement);
        }

        /// <summary>
        /// Gets all online program managers
        /// </summary>
        public IReadOnlyCollection<IProgramManager> OnlineManagers => this.currentOnlineManagers.Values;

        /// <summary>
        /// Gets all program managers.
        /// </summary>
        public IEnumerable<IProgramManager> GetAllManagers()
        {
            // Offline managers are yielded before online ones.
            foreach (var item in currentManagers.Values)
                yield return item;

            foreach (var item in currentOnlineManagers.Values)
                yield return item;
        }

        private void ActivateKrlExecutor(ISimComponent simComponent)
        {
            // Components without a root node, or ones that already have a KRL executor, are left
            // alone.
            if (simComponent.RootNode == null || simComponent.GetKrlExecutor() != null)
                return;

            // If we add the LandaliaController to the scene, we upgrade the RslExecutor.
            this.UpgradeRslExecutorIfRequired(simComponent);
            if (!simComponent.IsKssRobot())
                return;

            // The property defaults to true when missing. It is set to false once a KRL executor
            // behavior is removed, so the executor is not recreated automatically.
            if (simComponent.GetPropertyValue("AutomaticKrlCreation", true))
                KrlExecutor.Create(simComponent);
        }

        private void AddNewProgramManager(IKrlRobotExecutor krlExecutor)
        {
            try
            {
                // Any failure here, including a duplicate executor key, is logged and shown to the
                // user instead of rethrown, so one robot cannot stop the others from being
                // managed.
                var fileSystem = krlFileSystemProvider.CreateKrlFileSystem(krlExecutor);
                var programManager = new ProgramManager(application, this, krlExecutor, transformer, defaultProgramProvider, fileSystem, this.krlModelManager, this.simulationControl.Value);

                currentManagers.Add(krlExecutor, programManager);
                this.krlModelManager.RegisterFileSystem(fileSystem);

                ManagersChanged?.Invoke(this, new ProgramManagersChangedEventArgs(ProgramManagersChangeType.Added, programManager));
            }
            catch (Exception exception)
            {
                Logger.Error($"Failed to initialize program manager for {krlExecutor.Node.Component.Name}.", exception);
                messageService.AppendMessage($"Failed to initialize program manager for {krlExecutor.Node.Component.Name}. {exception.Message}",
                    MessageLevel.Error);
            }
        }

        private void OnComponentAdded(object sender, ComponentAddedEventArgs e)
        {
            // Activation runs first, so a KRL executor created here gets its manager in the same
            // call.
            ActivateKrlExecutor(e.Component);

            var krlExecutor = e.Component.GetKrlExecutor();
            if (krlExecutor != null && !currentManagers.ContainsKey(krlExecutor))
                AddNewProgramManager(krlExecutor);

            e.Component.BehaviorAdded += OnComponentBehaviorAdded;
            e.Component.BehaviorRemoving += OnComponentBehaviorRemoving;
        }

        private void OnComponentBehaviorAdded(object sender, BehaviorAddedEventArgs e)
        {
            if (e.Behavior is IKrlRobotExecutor krlExecutor)
                AddNewProgramManager(krlExecutor);
        }

        private void OnComponentBehaviorRemoving(object sender, BehaviorRemovingEventArgs e)
        {
            if (e.Behavior is IKrlRobotExecutor krlExecutor)
            {
                // The online manager is removed before the offline one for the same executor.
                this.RemoveOnlineProgramManager(krlExecutor);
                this.RemoveProgramManager(krlExecutor);

                // Reset original executor -> remove all program wrapper, enable robot execution
                var originalExecutor = krlExecutor.OriginalExecutor;
                if (originalExecutor != null)
                {
                    originalExecutor.ResetAllPrograms();
                    originalExecutor.IsEnabled = true;
                }

                // A hidden false value keeps ActivateKrlExecutor from creating a new KRL executor
                // for this component later.
                krlExecutor.Node.Component.EnsureProperty<bool>("AutomaticKrlCreation", PropertyConstraintType.Limits, p =>
                {
                    p.IsVisible = false;
                    p.Value = false;
                });
            }
            else if (e.Behavior is IRobotExecutor robotExecutor)
            {
                // Removing the underlying robot executor also tears down the KRL executor on the
                // component. The property is dropped, so it defaults to true again.
                var component = robotExecutor.Node.Component;
                var krlExecutorInComponent = component.GetKrlExecutor();
                if (krlExecutorInComponent != null)
                {
                    this.RemoveOnlineProgramManager(krlExecutorInComponent);

                    this.RemoveProgramManager(krlExecutorInComponent);
                    krlExecutorInComponent.Node.RemoveBehavior(krlExecutorInComponent);
                    krlExecutorInComponent.Destroy();
                }

                component.RemoveProperty("AutomaticKrlCreation");
            }
        }

        private void OnComponentRemoving(object sender, ComponentRemovingEventArgs e)
        {
            e.Component.BehaviorAdded -= OnComponentBehaviorAdded;
            e.Component.BehaviorRemoving -= OnComponentBehaviorRemoving;

            // The executor may be null here; both remove methods ignore null.
            var krlExecutor = e.Component.GetKrlExecutor();
            this.RemoveOnlineProgramManager(krlExecutor);
            this.RemoveProgramManager(krlExecutor);
        }

        /// <summary>
        /// Callback for resuming a program manager. Triggered when the ProgramManagerSuspension is disposed
        /// </summary>
        private void OnResumeProgramManagement(ISimComponent component, IKrlFileSystem fileSystem)
        {
            var executor = component.GetKrlExecutor();
            // The executor must not have a manager at resume time, or Dictionary.Add throws.
            var programManager = new ProgramManager(application, this, executor, transformer, defaultProgramProvider, fileSystem, this.krlModelManager, this.simulationControl.Value);
            currentManagers.Add(executor, programManager);

            krlModelManager.RegisterFileSystem(fileSystem);
            ManagersChanged?.Invoke(this, new ProgramManagersChangedEventArgs(ProgramManagersChangeType.Added, programManager));
        }

        /// <summary>
        /// Removes a online program manager.
        /// </summary>
        private void RemoveOnlineProgramManager(IKrlRobotExecutor? krlExecutor)
        {
            if (krlExecutor == null || !currentOnlineManagers.TryGetValue(krlExecutor, out var programManager))
                return;

            currentOnlineManagers.Remove(krlExecutor);

            // SetDeleted is skipped while the layout is closing, but Dispose always runs.
            if (!application.IsClosingLayout)
                programManager.SetDeleted();

            programManager.Dispose();

            this.OnlineManagersChanged?.Invoke(this, new ProgramManagersChangedEventArgs(ProgramManagersChangeType.Removed, programManager));
        }

        /// <summary>
        /// Removes a program manager.
        /// </summary>
        private void RemoveProgramManager(IKrlRobotExecutor? krlExecutor)
        {
            if (krlExecutor == null || !currentManagers.TryGetValue(krlExecutor, out var programManager))
                return;

            currentManagers.Remove(krlExecutor);
            if (!application.IsClosingLayout)
                ((IProgramActionHandler)programManager).SetDeleted();

            // The file system is read before Dispose. It is unregistered from the model manager,
            // then closed after the manager is gone.
            IKrlFileSystem fileSystem = programManager.KrlFileSystem;
            programManager.Dispose();

            krlModelManager.Remove(fileSystem);
            krlFileSystemProvider.CloseFileSystem(fileSystem);

            ManagersChanged?.Invoke(this, new ProgramManagersChangedEventArgs(ProgramManagersChangeType.Removed, programManager));
        }

        /// <summary>
        /// Convert the RslExecutor to KrlExecutor, if ProgramManager is required and the Conversion is possible. Else, no Conversion is tried and the RslExecutor is used.
        /// </summary>
        /// <param name="simComponent">simComponent, where the components gets tested for correct conversion.</param>
        private void UpgradeRslExecutorIfRequired(ISimComponent simComponent)
        {
            // Skip if we do not need a programmanager, i.e. we only have an RslExecutor but no LandaliaController. RslExecutors should be kept untouched in those cases!
            var robot = simComponent.GetRobot();
            // Without a controller no program manager is needed, so the component is not touched.
            if (robot?.RobotController == null)
                return;

            // Conversion needed if we have a LandaliaController and an RslExecutor.
            if (robot.Executor == null)
                return;

            // Check whether the RslExecutor is really in the component.
            if (simComponent.Behaviors.OfType<IRslExecutor>().FirstOrDefault() == null)
                return;

            // Convert RslExecutor to KrlExecutor, if possible.
            var needsConversionStatus = robotConverter.Value.NeedsConversion(robot);
            // Only the NeedsConversion status converts; every other status leaves the robot as it
            // is.
            if (needsConversionStatus == RobotConversionStatus.NeedsConversion)
                robotConverter.Value.ConvertRobot(robot);
        }
    }
}
