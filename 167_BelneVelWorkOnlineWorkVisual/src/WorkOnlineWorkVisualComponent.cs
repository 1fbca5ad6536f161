/*
 * Hosts the repository explorer for online controller work and exposes its services to the rest of
 * the application. Initialize reads configuration, builds a dependency container and the
 * work-online factory, then creates the repository manager. The framework later raises
 * StartupCompleted, which wires file jumps, default commands and the debugger context.
 * InitializeRepositoryExplorer builds the tree and subscribes to its events, which are handled
 * here by running commands, showing messages or pushing the selection to the UI framework. Most
 * services and commands are created lazily on first access and then cached, so they rely on
 * Initialize having created the container first.
 */
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.AFApplicationCore.Commands;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.OnlineCellsTree;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Controls;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Misc;
using BelneVel.CoreUtil.Windows;
using BelneVel.Debugging;
using BelneVel.Diff.Contracts;
using BelneVel.KrcOnline.OnlineSelection;
using BelneVel.Online;
using BelneVel.Templates;
using BelneVel.WorkOnline;
using BelneVel.WorkOnline.Connections;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Repository;
using BelneVel.WorkOnline.View;
using BelneVel.WorkOnline.ViewModel;
using BelneVel.WorkOnlineWorkVisual;
using BelneVel.WorkOnlineWorkVisual.Commands;
using BelneVel.WorkOnlineWorkVisual.Commands.Interpreter;
using BelneVel.WorkOnlineWorkVisual.Commands.SynchronizationWithProject;
using BelneVel.WorkOnlineWorkVisual.ViewModel;
using BelneVel.WorkVisualCommonUI;
using BelneVel.WorkVisualCommonUI.Progress;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using IProgressReporter = BelneVel.WorkVisualCommonUI.Progress.IProgressReporter;

namespace BelneVel.WorkOnlineWorkVisual
{
  public class WorkOnlineWorkVisualComponent : SyritiaComponent, IServiceProvider
  {
    /// <summary>
    /// Public name of the folder that is appended to the user data path to form the default
    /// repository root in GetRepositoryRootPath.
    /// </summary>
    public const string RepositoryDirectoryName = "Repositories";
    /// <summary>
    /// Public name of the system workspace; IsWorkspaceValid compares the active workspace's
    /// SystemName against the same text.
    /// </summary>
    public const string WorkspaceAdministrationName = "WorkspaceAdministration";
    /// <summary>
    /// Same text as the path-service key used as a literal in GetRepositoryRootPath, OnPathChanged
    /// and OnConfigurationChanged.
    /// </summary>
    private const string RepositoryPathIdentifier = "UserRepositories";
    /// <summary>
    /// Created eagerly here; the MessageLogger property also re-creates it with the same arguments
    /// if the field is ever null.
    /// </summary>
    private MessageLogger messageLogger = new MessageLogger("General", "BelneVel.WorkOnline.Resources");
    /// <summary>
    /// Refreshed on each IsWorkspaceValid call, and otherwise only read by that method.
    /// </summary>
    private IWorkspace activeWorkspace;
    private ISyritiaCommandManager commandManager;
    private IList<Syritia.Components.Command> commands;
    /// <summary>
    /// Created in Initialize; every property that resolves or creates objects through it throws if
    /// it is read before Initialize has run.
    /// </summary>
    private BelneVel.CoreUtil.DependencyInjection.Container container;
    private RepositoryContextMenuLoader contextMenuLoader;
    private IDebuggerManager debuggerManager;
    /// <summary>
    /// Obtained in OnStartupCompleted; until then SetDebuggerContext does nothing.
    /// </summary>
    private IContext debuggerSelectionContext;
    private DeleteRepositoryCommand deleteRepositoryCommand;
    private DeleteSelectionCommand deleteSelectionCommand;
    private IExternalToolOnlineService externalToolOnlineService;
    private IOutputWindow logger;
    private MoveSelectionToRecycleBinCommand moveSelectionToRecycleBinCommand;
    private ISyritiaApplicationPathService pathService;
    private IFileHandlingServices renameHandler;
    private SyncService syncService;
    private IUIFramework2 uiFramework;
    /// <summary>
    /// Assigned by LoadConfiguration during Initialize and kept subscribed to
    /// OnConfigurationChanged until Dispose.
    /// </summary>
    private WorkOnlineConfiguration workOnlineConfiguration;

    /// <summary>
    /// Raised after the repository root path changes and the repository manager has been updated or
    /// replaced.
    /// </summary>
    public event EventHandler ConfigurationChanged;

    /// <summary>
    /// Answers the component's own services before deferring to the base lookup, so these
    /// interfaces always resolve to the instances held here. RepositoryManager can still be
    /// returned as null if its creation failed in Initialize.
    /// </summary>
    public object GetService(Type service)
    {
      if (service == typeof (IRepositoryManager))
        return this.RepositoryManager;
      if (service == typeof (IWorkOnlineIconManager))
        return this.IconManager;
      if (service == typeof (IWorkOnlineFactory))
        return this.WorkOnlineFactory;
      if (service == typeof (ISyncService))
        return this.SyncService;
      if (service == typeof (BelneVel.WorkOnlineWorkVisual.Commands.IExternalToolOnlineService))
        return this.ExternalToolOnlineService;
      return base.GetService(service);
    }

    public ISyritiaCommandManager CommandManager
    {
      get
      {
        // Resolved from the container on first access and cached, so this requires Initialize to
        // have run.
        return this.commandManager ?? (this.commandManager = this.container.Resolve<ISyritiaCommandManager>());
      }
    }

    public override IEnumerable Commands
    {
      // Built once and cached. The tree-dependent commands are only included if
      // InitializeRepositoryExplorer has set RepositoryTree before the first read, because the
      // list is not rebuilt later.
      get
      {
        if (this.commands == null)
          this.commands = this.InitializeCommands();
        return this.commands;
      }
    }

    public IDebuggerManager DebuggerManager
    {
      get
      {
        // Goes through this component's GetService, so an unknown type falls through to the base
        // lookup; a failed cast leaves the field null and the lookup is retried on the next read.
        return this.debuggerManager ?? (this.debuggerManager = this.GetService(typeof (IDebuggerManager)) as IDebuggerManager);
      }
    }

    public BelneVel.WorkOnlineWorkVisual.Commands.IExternalToolOnlineService ExternalToolOnlineService
    {
      get
      {
        // Created on first use with this component and the external tool service looked up through
        // GetServiceSafe. GetService returns this same instance for the external tool online
        // service interface.
        return this.externalToolOnlineService ?? (this.externalToolOnlineService = new BelneVel.WorkOnlineWorkVisual.Commands.ExternalToolOnlineServices(this, ((IServiceProvider) this).GetServiceSafe<IExternalToolService>()));
      }
    }

    public IWorkOnlineIconManager IconManager { get; private set; }

    public ISyritiaApplicationPathService PathService
    {
      get
      {
        // The PathChanged subscription is made only once, when the service is first found, and
        // Dispose removes it only if the field was set.
        if (this.pathService == null)
        {
          this.pathService = this.GetService(typeof (ISyritiaApplicationPathService)) as ISyritiaApplicationPathService;
          if (this.pathService != null)
            this.pathService.PathChanged += new EventHandler<PathChangedEventArgs>(this.OnPathChanged);
        }
        return this.pathService;
      }
    }

    /// <summary>
    /// Filled by LoadConfiguration as a separate list from the one stored in the configuration;
    /// IsSupportedKrcVersion treats an empty list as "all versions supported".
    /// </summary>
    public List<SupportedKrcVersion> SupportedKrcVersions { get; private set; }

    public SyncService SyncService
    {
      get
      {
        // Bound to whatever RepositoryManager is current at first access; a manager replaced later
        // by OnConfigurationChanged is not seen by this cached instance.
        return this.syncService ?? (this.syncService = new SyncService(this.RepositoryManager));
      }
    }

    public IOutputWindow TraceLogger
    {
      get
      {
        // Output channel for errors from toolbar loading, paste failures, node actions and
        // repository saving.
        return this.logger ?? (this.logger = OutputWindow.GetInstance("BelneVel.WorkOnline"));
      }
    }

    public IUIFramework2 UIFramework
    {
      get
      {
        return this.uiFramework ?? (this.uiFramework = this.container.Resolve<IUIFramework2>());
      }
    }

    internal RepositoryContextMenuLoader ContextMenuLoader
    {
      get
      {
        // Created through the container rather than resolved, so the loader receives its
        // dependencies from the container on first context-menu request.
        return this.contextMenuLoader ?? (this.contextMenuLoader = this.container.Create<RepositoryContextMenuLoader>());
      }
    }

    /// <summary>
    /// Set in OnStartupCompleted; OnNodeAction dereferences it and so depends on startup having
    /// completed.
    /// </summary>
    internal DefaultCommandLoader DefaultCommands { get; private set; }

    internal DeleteSelectionCommand DeleteSelectionCommand
    {
      get
      {
        // The same instance is used by the command list and by OnSelectionDeleted.
        return this.deleteSelectionCommand ?? (this.deleteSelectionCommand = new DeleteSelectionCommand(this));
      }
    }

    internal MessageLogger MessageLogger
    {
      get
      {
        return this.messageLogger ?? (this.messageLogger = new MessageLogger("General", "BelneVel.WorkOnline.Resources"));
      }
    }

    internal MoveSelectionToRecycleBinCommand MoveSelectionToRecycleBinCommand
    {
      get
      {
        // Shared between the command list, DeleteCommand and the tree's MoveSelectionToRecycleBin
        // event.
        return this.moveSelectionToRecycleBinCommand ?? (this.moveSelectionToRecycleBinCommand = new MoveSelectionToRecycleBinCommand(this));
      }
    }

    /// <summary>
    /// Null if CreateRepositoryManager threw a RepositoryManagerException in Initialize; may be
    /// replaced in OnConfigurationChanged.
    /// </summary>
    internal IRepositoryManager RepositoryManager { get; private set; }

    internal BelneVel.WorkOnline.View.RepositoryTreeView RepositoryTree { get; private set; }

    internal RepositoryTreeContainer RepositoryTreeContainer { get; private set; }

    internal WorkOnlineFactoryWorkVisual WorkOnlineFactory { get; private set; }

    private DeleteRepositoryCommand DeleteRepositoryCommand
    {
      get
      {
        // Shared between the command list and DeleteCommand so both act on one instance.
        return this.deleteRepositoryCommand ?? (this.deleteRepositoryCommand = new DeleteRepositoryCommand(this));
      }
    }

    private IFileHandlingServices FileHandlingServices
    {
      get
      {
        // A missing service leaves the field null; OnFileRenaming then cancels every rename.
        return this.renameHandler ?? (this.renameHandler = this.GetService(typeof (IFileHandlingServices)) as IFileHandlingServices);
      }
    }

    /// <summary>
    /// Order matters: the configuration is loaded before the factory that takes it, the dispatcher
    /// is registered before the factory is built on the container, and the factory is registered so
    /// later container resolutions can receive it.
    /// </summary>
    public override void Initialize()
    {
      base.Initialize();
      WorkOnlineConfiguration config = this.LoadConfiguration();
      // Seeds the known mirror list with the names of the configured mirrors; with no mirrors
      // configured this passes an empty sequence.
      KnownMirrors.Initialize(config.SupportedMirrors.Select<SupportedMirror, string>(m => m.Name));
      this.ComponentFramework.Terminating += new CancelEventHandler(this.OnFrameworkTerminating);
      this.ComponentFramework.StartupCompleted += new EventHandler(this.OnStartupCompleted);
      this.container = new BelneVel.CoreUtil.DependencyInjection.Container(this.ComponentFramework);
      this.container.Register<IDispatcher>((object) DispatcherProxy.Current);
      this.WorkOnlineFactory = new WorkOnlineFactoryWorkVisual(this.container, config);
      this.container.Register<IWorkOnlineFactory>((object) this.WorkOnlineFactory);
      this.IconManager = this.WorkOnlineFactory.CreateIconManager();
      try
      {
        this.RepositoryManager = this.WorkOnlineFactory.CreateRepositoryManager();
      }
      catch (RepositoryManagerException ex)
      {
        DebugLogger.WriteError(ex, string.Format("Initialization of component {0} failed. ", this.GetType()));
      }
    }

    /// <summary>
    /// Returns true only when the active workspace's system name equals
    /// WorkspaceAdministrationName; with no active workspace the null-conditional gives null, which
    /// compares unequal, so the result is false.
    /// </summary>
    public bool IsWorkspaceValid()
    {
      IWorkspaceManagement service = (IWorkspaceManagement) this.GetService(typeof (IWorkspaceManagement));
      this.activeWorkspace = service.ActiveWorkspace;
      return this.activeWorkspace?.SystemName == "WorkspaceAdministration";
    }

    internal void CreateFolderConnection()
    {
      FolderConnectionDialog folderConnectionDialog = new FolderConnectionDialog(this.RepositoryManager, this.WorkOnlineFactory.CreateMessageBox());
      // A null result (dialog closed without a choice) and false both mean nothing is created.
      bool? dialogResult = TheApplication.ShowWpfDialog(folderConnectionDialog);
      if (!dialogResult.HasValue || !dialogResult.Value)
        return;
      this.CreateConnection(folderConnectionDialog.RepositoryName, folderConnectionDialog.Connection);
    }

    /// <summary>
    /// Rejects controllers whose type and version fail IsSupportedKrcVersion, showing the resource
    /// text plus the hint; otherwise names the repository from the configured pattern and creates
    /// the connection. A null hint concatenates as empty, leaving the message with a trailing line
    /// break.
    /// </summary>
    internal void CreateKrcConnection(FullDeviceInfo deviceInfo)
    {
      string supportedVersionHint;
      if (!this.IsSupportedKrcVersion(deviceInfo.Type, deviceInfo.GetVersion(), out supportedVersionHint))
      {
        string messageFormat = BelneVel.WorkOnlineWorkVisual.Properties.Resources.UnsupportedKrcVersion + "\n" + supportedVersionHint;
        this.WorkOnlineFactory.CreateMessageBox().Show(string.Format(messageFormat, deviceInfo.Type), MessageType.Error);
      }
      else
        this.CreateConnection(this.GetRepositoryName(deviceInfo), KrcConnectionTarget.GetConnectionDescription(deviceInfo));
    }

    /// <summary>
    /// Prefers the first FullDeviceInfo among the command parameters; with no parameters, or none
    /// of that type, it falls back to the device currently selected in the online selection
    /// service.
    /// </summary>
    internal FullDeviceInfo GetDeviceInfo(object[] parameters)
    {
      if (parameters != null && parameters.Any<object>())
      {
        FullDeviceInfo fullDeviceInfo = parameters.OfType<FullDeviceInfo>().FirstOrDefault<FullDeviceInfo>();
        if (fullDeviceInfo != null)
          return fullDeviceInfo;
      }
      return this.container.Resolve<IOnlineSelection>().GetSelectedDeviceInfo();
    }

    /// <summary>
    /// Builds the tree and its toolbar, then subscribes the handlers in this class to the tree's
    /// events. It must run before Commands is first read for the tree-dependent commands to be
    /// registered.
    /// </summary>
    internal RepositoryTreeContainer InitializeRepositoryExplorer()
    {
      this.RepositoryTree = this.WorkOnlineFactory.CreateRepositoryTree();
      this.RepositoryTreeContainer = new RepositoryTreeContainer(this.RepositoryTree);
      this.RepositoryTreeContainer.LoadCommands(this.LoadToolbarConfig());
      this.RepositoryTree.FocusRequested += new EventHandler(this.OnFocusRequested);
      this.RepositoryTree.NodeAction += new EventHandler<NodeEventArgs>(this.OnNodeAction);
      this.RepositoryTree.SelectionDeleted += new EventHandler(this.OnSelectionDeleted);
      this.RepositoryTree.MoveSelectionToRecycleBin += new EventHandler(this.OnMoveSelectionToRecycleBin);
      this.RepositoryTree.FileRenaming += new EventHandler<FileRenamingEventArgs>(this.OnFileRenaming);
      this.RepositoryTree.ContextMenuOpening += new ContextMenuEventHandler(this.OnContextMenuRequired);
      this.RepositoryTree.CopyFailed += new EventHandler<PasteEventArgs>(this.OnCopyFailed);
      this.RepositoryTree.MoveFailed += new EventHandler<PasteEventArgs>(this.OnMoveFailed);
      this.RepositoryTree.SelectionChanged += new EventHandler<RepositoryTreeSelectionChangedEventArgs>(this.OnSelectionChanged);
      this.RepositoryTree.SearchRequest += new EventHandler(this.OnSearchRequested);
      IOnlineCellTree onlineTree = this.container.Resolve<IOnlineCellTree>();
      IOnlineDevices onlineDevices = this.container.Resolve<IOnlineDevices>();
      // The mediator linking the repository tree to the online cell tree is started only when both
      // services resolve to non-null instances.
      if (onlineTree != null && onlineDevices != null)
        new OnlineCellTreeMediator(this.RepositoryTree, onlineTree, onlineDevices).Run();
      return this.RepositoryTreeContainer;
    }

    protected override void Dispose(bool disposing)
    {
      // Unhooks the handlers from the configuration and the path service, then disposes the
      // repository manager if it supports disposal; nothing is touched when called from a
      // finalizer.
      if (disposing)
      {
        if (this.workOnlineConfiguration != null)
          this.workOnlineConfiguration.PropertyChanged -= new PropertyChangedEventHandler(this.OnConfigurationChanged);
        if (this.pathService != null)
          this.pathService.PathChanged -= new EventHandler<PathChangedEventArgs>(this.OnPathChanged);
        if (this.RepositoryManager is IDisposable repositoryManager)
          repositoryManager.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Delegates to the focused window's control only if it implements ICheckStrategy; any other
    /// control makes this a no-op.
    /// </summary>
    private void CheckAll(object context, object[] parameters)
    {
      (this.UIFramework.FocusedFrameworkWindow.Control as ICheckStrategy)?.CheckAll();
    }

    /// <summary>
    /// Creates a repository, attaches the connection target and runs the initial synchronization
    /// under a modal progress dialog that can be cancelled. The initializer is told Initialized on
    /// success and Failed on error, while a cancel deletes the partly created repository instead.
    /// Errors raised by CreateRepository reach the outer handlers, which show a message.
    /// </summary>
    private void CreateConnection(string connectionName, ConnectionDescription connection)
    {
      try
      {
        using (IRepositoryInitializer initializer = this.RepositoryManager.CreateRepository(connectionName))
        {
          try
          {
            IFileRepository repository = initializer.Repository;
            IConnectionTarget connectionTarget = repository.GetService<IConnectionManager>().AddConnectionTarget(connection);
            ISyncManager syncManager = this.WorkOnlineFactory.CreateSyncManager(repository);
            // Cancellation support depends on the adapter wrapping this reporter, and is read back
            // from it after Initialize returns.
            ModalProgressReporter modalProgressReporter = new ModalProgressReporter(BelneVel.WorkOnlineWorkVisual.Properties.Resources.InitializingRepository, new ProgressDialogSettings()
            {
              ShowCancelButton = true
            });
            ProgressAdapter adapter = new ProgressAdapter(modalProgressReporter);
            ProgressResult progressResult = modalProgressReporter.Execute(r =>
            {
              // Exceptions inside the progress operation are converted into a result carrying the
              // error rather than thrown out of Execute, so the checks below decide the outcome.
              try
              {
                syncManager.Initialize(connectionTarget, new RepositoryConnectionTarget(repository), adapter);
                return new ProgressResult()
                {
                  Cancelled = adapter.Canceled
                };
              }
              catch (Exception ex)
              {
                DebugLogger.WriteError(ex);
                return new ProgressResult()
                {
                  Cancelled = false,
                  Error = ex
                };
              }
            });
            // Checked before cancellation, so a failure wins over a cancel when both apply.
            if (progressResult.OperationFailed)
            {
              this.WorkOnlineFactory.CreateMessageBox().Show(string.Format(BelneVel.WorkOnlineWorkVisual.Properties.Resources.RepositoryInitializeFailed, connectionName), MessageType.Error);
              initializer.Failed();
            }
            else if (progressResult.Cancelled)
            {
              // On cancel the initializer is left without Initialized or Failed, and the
              // repository is removed by name through the manager instead.
              using (this.TraceLogger.CreateBracket("Creating repository cancelled by user. Delete already created files."))
              {
                this.RepositoryManager.DeleteRepository(connectionName);
              }
            }
            else
              initializer.Initialized();
          }
          catch (Exception ex)
          {
            DebugLogger.WriteError(ex);
            initializer.Failed();
          }
        }
      }
      catch (RepositoryManagerException ex)
      {
        DebugLogger.WriteError(ex);
        this.WorkOnlineFactory.CreateMessageBox().Show(ex.Message, MessageType.Error);
      }
      catch (Exception ex)
      {
        DebugLogger.WriteError(ex);
        // Without a name the generic text is shown, because the specific message formats the
        // connection name into its text.
        if (connectionName == null)
          this.WorkOnlineFactory.CreateMessageBox().Show(BelneVel.WorkOnlineWorkVisual.Properties.Resources.RepositoryGeneralInitializeFailed, MessageType.Error);
        else
          this.WorkOnlineFactory.CreateMessageBox().Show(string.Format(BelneVel.WorkOnlineWorkVisual.Properties.Resources.RepositoryInitializeFailed, connectionName), MessageType.Error);
      }
    }

    private void FireConfigurationChanged()
    {
      // The handler is copied to a local first so a subscriber removed between the null check and
      // the call cannot cause a null invocation.
      EventHandler configurationChanged = this.ConfigurationChanged;
      if (configurationChanged == null)
        return;
      configurationChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// Picks an image by fallback: the toolbar item's own image URI, then the command's icon from
    /// the common resources, then the packaged default command icon.
    /// </summary>
    private ImageSource GetImageSource(ToolbarItem toolbarItem, CommandInfo commandInfo)
    {
      ImageSource bitmapImage = null;
      if (toolbarItem.ImageSource != null)
        bitmapImage = new BitmapImage(new Uri(toolbarItem.ImageSource));
      if (bitmapImage == null)
      {
        System.Drawing.Icon icon = this.CommonResourceService.GetIcon(commandInfo.IconName);
        if (icon != null)
          bitmapImage = icon.ToImageSource();
      }
      if (bitmapImage == null)
        bitmapImage = new BitmapImage(new Uri("pack://application:,,,/BelneVel.WorkOnlineWorkVisual;component/Resources/DefaultCommand.ico"));
      return bitmapImage;
    }

    private string GetRepositoryName(FullDeviceInfo deviceInfo)
    {
      // Uses the configured naming pattern, falling back to "$RobotName$" when none is set.
      // workOnlineConfiguration must already be loaded by Initialize.
      return new RepositoryNameProvider().ProvideName(this.workOnlineConfiguration.RepositoryNamePattern ?? "$RobotName$", deviceInfo);
    }

    private string GetRepositoryRootPath()
    {
      // Asks the path service for the stored repository root; the second argument is the default
      // of user data path plus "Repositories".
      return this.PathService.GetPath("UserRepositories", Path.Combine(ApplicationPaths.UserDataPath, "Repositories"));
    }

    private object GetSelectionObject(NodeViewModel node)
    {
      if (node == null)
        return null;
      return node.SelectionObject;
    }

    /// <summary>
    /// Returns null when no tooltip key exists or when the lookup returns the key text unchanged,
    /// so an unresolved key is never shown as a tooltip.
    /// </summary>
    private string GetToolTip(CommandInfo commandInfo)
    {
      if (!string.IsNullOrEmpty(commandInfo.ToolTipText))
      {
        string toolTip = this.CommonResourceService.GetString(commandInfo.ToolTipText);
        if (!commandInfo.ToolTipText.Equals(toolTip))
          return toolTip;
      }
      return null;
    }

    /// <summary>
    /// Combines the fixed commands with those that need the repository tree and those supplied by
    /// the external tool service. DeleteRepositoryCommand, DeleteSelectionCommand and
    /// MoveSelectionToRecycleBinCommand come from the cached properties so event handlers and
    /// DeleteCommand share the same instances.
    /// </summary>
    private IList<Syritia.Components.Command> InitializeCommands()
    {
      IMessageBox messageBox = this.WorkOnlineFactory.CreateMessageBox();
      List<Syritia.Components.Command> commandList = new List<Syritia.Components.Command>()
      {
        new UploadCommand(this),
        new DownloadCommand(this),
        new RestoreRepositoryCommand(this),
        new UploadFromProjectCommand(this),
        new DownloadToProjectCommand(this),
        new CreateKrcConnectionCommand(this),
        new CreateKrcConnectionToolbarCommand(this),
        this.DeleteRepositoryCommand,
        new LoadRepositoryCommand(this),
        new OpenInExplorerCommand(this),
        new CreateDirectoryCommand(this),
        new InsertTemplateCommand(this),
        this.DeleteSelectionCommand,
        this.MoveSelectionToRecycleBinCommand,
        new CutCommand(this),
        new CopyCommand(this),
        new PasteCommand(this),
        new RenameCommand(this),
        new DeleteCommand(this, this.DeleteRepositoryCommand, this.MoveSelectionToRecycleBinCommand),
        new FilePropertiesCommand(this),
        new ShowHideDeletedItemsCommand(),
        new WatchOnlineChangesCommand(),
        new GlobalSyritiaCommand("BelneVel.CheckAll", new GlobalSyritiaCommand.ExecuteCommandMethodWithParams(this.CheckAll)),
        new GlobalSyritiaCommand("BelneVel.UncheckAll", new GlobalSyritiaCommand.ExecuteCommandMethodWithParams(this.UncheckAll)),
        new SaveFilesAsTemplateCommand(this),
        new RemoteDesktopCommand(this)
      };
      // AddRange enumerates the lazy sequences immediately, so their yield bodies run here, at the
      // first read of Commands.
      commandList.AddRange(this.InitializeRepositoryTreeDependentCommands(messageBox));
      commandList.AddRange(this.InitializeExternalToolCommands());
      return commandList;
    }

    /// <summary>
    /// Yields nothing when the repository tree has not been created yet; otherwise yields seven
    /// debugger and controller commands bound to the current tree, debugger manager and message
    /// box.
    /// </summary>
    private IEnumerable<Syritia.Components.Command> InitializeRepositoryTreeDependentCommands(
      IMessageBox messageBox)
    {
      if (this.RepositoryTree == null)
        yield break;
      yield return new AttachControllerCommand(this.RepositoryTree, this.CommandManager, this.DebuggerManager, this.RepositoryManager, this.SyncService, messageBox, this.UIFramework);
      yield return new DetachControllerCommand(this.RepositoryTree, this.CommandManager, this.DebuggerManager, this.RepositoryManager, this.UIFramework);
      yield return new SelectProgrammCommand(this.RepositoryTree, this.DebuggerManager, messageBox);
      yield return new DeselectProgramCommand(this.RepositoryTree, this.DebuggerManager, messageBox);
      yield return new ResetProgramCommand(this.RepositoryTree, this.DebuggerManager, messageBox);
      yield return new StartProgramCommand(this.RepositoryTree, this.DebuggerManager, messageBox);
      yield return new StopProgramCommand(this.RepositoryTree, this.DebuggerManager, messageBox);
    }

    /// <summary>
    /// A ServiceNotFoundException or a null service yields no commands. Collection commands are
    /// yielded before quick commands, and each set is copied into a list before yielding.
    /// </summary>
    private IEnumerable<Syritia.Components.Command> InitializeExternalToolCommands()
    {
      BelneVel.WorkOnlineWorkVisual.Commands.IExternalToolOnlineService toolService;
      try
      {
        toolService = this.GetService(typeof (BelneVel.WorkOnlineWorkVisual.Commands.IExternalToolOnlineService)) as BelneVel.WorkOnlineWorkVisual.Commands.IExternalToolOnlineService;
      }
      catch (ServiceNotFoundException)
      {
        toolService = null;
      }
      if (toolService == null)
        yield break;
      List<Syritia.Components.Command> collectionCommands = toolService.InitializeCollectionCommands().ToList<Syritia.Components.Command>();
      foreach (Syritia.Components.Command command in collectionCommands)
        yield return command;
      List<Syritia.Components.Command> quickCommands = toolService.InitializeQuickCommands().ToList<Syritia.Components.Command>();
      foreach (Syritia.Components.Command command in quickCommands)
        yield return command;
    }

    /// <summary>
    /// Returns true when no versions are configured at all, or when any entry for this controller
    /// type (matched ignoring case) has a range containing the version. Otherwise it returns false,
    /// and the hint is built from the first non-matching entry's error resource, formatted with the
    /// type and that range's minimum. If entries exist but none match the type, the result is false
    /// with a null hint.
    /// </summary>
    private bool IsSupportedKrcVersion(
      string type,
      Version version,
      out string supportedVersionHint)
    {
      supportedVersionHint = null;
      if (this.SupportedKrcVersions.Count == 0)
        return true;
      IEnumerable<SupportedKrcVersion> versionsOfType = this.SupportedKrcVersions.Where<SupportedKrcVersion>(v => v.KrcType.Equals(type, StringComparison.InvariantCultureIgnoreCase));
      VersionRangeParser versionRangeParser = new VersionRangeParser();
      ResourceManager resourceManager = new ResourceManager(typeof (BelneVel.WorkOnlineWorkVisual.Properties.Resources));
      foreach (SupportedKrcVersion supportedKrcVersion in versionsOfType)
      {
        if (versionRangeParser.IsInRange(version, supportedKrcVersion.VersionRange))
          return true;
        VersionRange versionRange = versionRangeParser.ParseRange(supportedKrcVersion.VersionRange);
        if (supportedVersionHint == null)
          supportedVersionHint = string.Format(resourceManager.GetString(supportedKrcVersion.Error), type, versionRange.Minimum);
      }
      return false;
    }

    /// <summary>
    /// Reads each configuration section, using an empty array when a section is missing or of
    /// another type, and merges them into the general configuration object. If the general section
    /// is absent, a default object is created and written back so later sessions find it.
    /// </summary>
    private WorkOnlineConfiguration LoadConfiguration()
    {
      RepositoryFilter[] repositoryFilters = this.ConfigurationService.ReadConfiguration("BelneVel.WorkOnline.RepositoryFilters") as RepositoryFilter[] ?? new RepositoryFilter[0];
      this.workOnlineConfiguration = this.ConfigurationService.ReadConfiguration("BelneVel.WorkOnline.General") as WorkOnlineConfiguration;
      if (this.workOnlineConfiguration == null)
      {
        this.workOnlineConfiguration = new WorkOnlineConfiguration();
        this.ConfigurationService.WriteConfiguration("BelneVel.WorkOnline.General", this.workOnlineConfiguration);
      }
      this.workOnlineConfiguration.Filters = repositoryFilters.ToList<RepositoryFilter>();
      SupportedKrcVersion[] supportedKrcVersions = this.ConfigurationService.ReadConfiguration("BelneVel.WorkOnline.SupportedKrcVersions") as SupportedKrcVersion[] ?? new SupportedKrcVersion[0];
      this.workOnlineConfiguration.SupportedKrcVersions = supportedKrcVersions.ToList<SupportedKrcVersion>();
      // Copied into its own list, separate from the one stored on the configuration object.
      this.SupportedKrcVersions = supportedKrcVersions.ToList<SupportedKrcVersion>();
      SupportedMirror[] supportedMirrors = this.ConfigurationService.ReadConfiguration("BelneVel.WorkOnline.SupportedMirrors") as SupportedMirror[] ?? new SupportedMirror[0];
      this.workOnlineConfiguration.SupportedMirrors = supportedMirrors.ToList<SupportedMirror>();
      NodeFactory[] nodeFactories = this.ConfigurationService.ReadConfiguration("BelneVel.WorkOnline.NodeFactories") as NodeFactory[] ?? new NodeFactory[0];
      // Sorted by descending priority, so a factory with priority 10 comes before one with
      // priority 2.
      this.workOnlineConfiguration.NodeFactories = nodeFactories.OrderByDescending<NodeFactory, int>(nf => nf.Priority).ToList<NodeFactory>();
      RegisteredIcon[] registeredIcons = this.ConfigurationService.ReadConfiguration("BelneVel.WorkOnline.IconRegistry") as RegisteredIcon[] ?? new RegisteredIcon[0];
      this.workOnlineConfiguration.RegisteredIcons = registeredIcons.ToList<RegisteredIcon>();
      // Reading PathService here subscribes OnPathChanged. The property-changed handler is
      // attached only on the next line, so this assignment does not trigger
      // OnConfigurationChanged.
      this.workOnlineConfiguration.RepositoriesRootPath = this.GetRepositoryRootPath();
      this.workOnlineConfiguration.PropertyChanged += new PropertyChangedEventHandler(this.OnConfigurationChanged);
      return this.workOnlineConfiguration;
    }

    /// <summary>
    /// Each toolbar item is converted separately, so an unknown command or a bad image URI only
    /// drops that item and logs the error; a missing section yields an empty list.
    /// </summary>
    private IList<CommandProxy> LoadToolbarConfig()
    {
      List<CommandProxy> commandProxyList = new List<CommandProxy>();
      foreach (ToolbarItem toolbarItem in this.ConfigurationService.ReadConfiguration("BelneVel.WorkOnline.KrcExplorerToolbar") as ToolbarItem[] ?? new ToolbarItem[0])
      {
        try
        {
          CommandInfo commandInfo = this.CommandManager.GetCommandInfo(toolbarItem.Command);
          ImageSource imageSource = this.GetImageSource(toolbarItem, commandInfo);
          CommandProxy commandProxy = new CommandProxy(commandInfo, toolbarItem, imageSource, this.GetToolTip(commandInfo), "KrcExplorer");
          commandProxyList.Add(commandProxy);
        }
        catch (Exception ex)
        {
          this.TraceLogger.Error("Error loading toolbar item");
          this.TraceLogger.Error(ex.ToString());
        }
      }
      return commandProxyList;
    }

    /// <summary>
    /// Reacts only to a change of the repository root path. The concrete repository manager is
    /// moved to the new root, the path is stored in the path service, and listeners and the tree
    /// are refreshed; any other manager, including a null one, is replaced by a new manager from
    /// the factory.
    /// </summary>
    private void OnConfigurationChanged(object sender, PropertyChangedEventArgs e)
    {
      if (!(e.PropertyName == "RepositoriesRootPath"))
        return;
      if (this.RepositoryManager is BelneVel.WorkOnline.Repository.RepositoryManager)
      {
        BelneVel.WorkOnline.Repository.RepositoryManager repositoryManager = (BelneVel.WorkOnline.Repository.RepositoryManager) this.RepositoryManager;
        // The sender is cast to WorkOnlineConfiguration, so this handler is meant only for the
        // configuration object subscribed in LoadConfiguration.
        string repositoriesRootPath = ((WorkOnlineConfiguration) sender).RepositoriesRootPath;
        try
        {
          this.PathService.SetPath("UserRepositories", repositoriesRootPath);
          repositoryManager.ChangeRootPath(repositoriesRootPath);
          this.FireConfigurationChanged();
          this.RepositoryTree?.Refresh();
        }
        catch (RepositoryManagerException ex)
        {
          // A failed move leaves the old root in use; ConfigurationChanged is not raised and the
          // tree is not refreshed.
          this.WorkOnlineFactory.CreateMessageBox().Show(string.Format(BelneVel.WorkOnlineWorkVisual.Properties.Resources.RepositoryPathCouldNotBeChanged, repositoriesRootPath, ex.Message), MessageType.Error);
        }
      }
      else
      {
        this.RepositoryManager = this.WorkOnlineFactory.CreateRepositoryManager();
        this.FireConfigurationChanged();
      }
    }

    private void OnContextMenuRequired(object sender, ContextMenuEventArgs e)
    {
      this.ContextMenuLoader.ShowTreeContextMenu();
    }

    /// <summary>
    /// A RepositoryTreePasteException selects the subfolder-destination message; the log gets the
    /// inner exception's message when one exists.
    /// </summary>
    private void OnCopyFailed(object sender, PasteEventArgs e)
    {
      string message = string.Format(BelneVel.WorkOnlineWorkVisual.Properties.Resources.CopyFailed, e.FileOrFolder);
      if (e.Exception is RepositoryTreePasteException)
        message = string.Format(BelneVel.WorkOnlineWorkVisual.Properties.Resources.CopyFailedDestinationIsSubfolder, e.FileOrFolder);
      this.TraceLogger.Error((e.Exception.InnerException ?? e.Exception).Message);
      LandaliaMessageBox.Show(message, TheApplication.ProductName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
    }

    /// <summary>
    /// A rename is attempted only if the file handling service exists and allows it; the event is
    /// cancelled when Rename reports failure. After a successful rename the UI selection is
    /// refreshed from the tree's selected node.
    /// </summary>
    private void OnFileRenaming(object sender, FileRenamingEventArgs e)
    {
      if (this.FileHandlingServices != null && this.FileHandlingServices.RenameAllowed(e.Path, e.NewPath, false))
      {
        // Silent renames use ModuleSilent; all others use ModuleWithRequest.
        e.Cancel = !this.FileHandlingServices.Rename(e.Path, e.NewPath, e.Silent ? RenameMode.ModuleSilent : RenameMode.ModuleWithRequest);
        if (!e.Cancel)
          this.UIFramework.SelectedObject = this.GetSelectionObject(this.RepositoryTree.SelectedNode);
      }
      else
        e.Cancel = true;
    }

    private void OnFocusRequested(object sender, EventArgs e)
    {
      IControlBarFrame2 explorerFrame;
      // Activates the explorer frame only if it is registered and currently visible.
      if (!this.UIFramework.ControlBarFrameDictionary.TryGetValue("KrcExplorer", out explorerFrame) || !explorerFrame.Visible)
        return;
      explorerFrame.Activate();
    }

    /// <summary>
    /// Saves the repositories at shutdown; only IO and access errors are caught and logged, and
    /// termination is never cancelled here.
    /// </summary>
    private void OnFrameworkTerminating(object sender, EventArgs e)
    {
      try
      {
        this.RepositoryManager.SaveRepositories();
      }
      catch (IOException ex)
      {
        this.TraceLogger.Error("Error while saving the repositories");
        this.TraceLogger.Error(ex.ToString());
      }
      catch (UnauthorizedAccessException ex)
      {
        this.TraceLogger.Error("Error while saving the repositories");
        this.TraceLogger.Error(ex.ToString());
      }
    }

    private void OnJumpRequested(object sender, FileJumpEventArgs e)
    {
      string filePath = e.Uri.OriginalString.Replace("filejump://", string.Empty);
      string relativePath = filePath.Replace(this.workOnlineConfiguration.RepositoriesRootPath, string.Empty).Trim('\\');
      this.RepositoryTree.SelectNodes(new string[1]
      {
        relativePath
      });
    }

    /// <summary>
    /// Same handling as OnCopyFailed, with the move messages.
    /// </summary>
    private void OnMoveFailed(object sender, PasteEventArgs e)
    {
      string message = string.Format(BelneVel.WorkOnlineWorkVisual.Properties.Resources.MoveFailed, e.FileOrFolder);
      if (e.Exception is RepositoryTreePasteException)
        message = string.Format(BelneVel.WorkOnlineWorkVisual.Properties.Resources.MoveFailedDestinationIsSubfolder, e.FileOrFolder);
      this.TraceLogger.Error((e.Exception.InnerException ?? e.Exception).Message);
      LandaliaMessageBox.Show(message, TheApplication.ProductName, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
    }

    private void OnMoveSelectionToRecycleBin(object sender, EventArgs eventArgs)
    {
      this.MoveSelectionToRecycleBinCommand.Execute(sender, null);
    }

    /// <summary>
    /// Shows a wait cursor for the whole action; the finally block resets it even on the early
    /// returns. Nodes being edited are ignored, and a default command that handles the execution
    /// object ends the action before the view model runs.
    /// </summary>
    private void OnNodeAction(object sender, NodeEventArgs e)
    {
      try
      {
        Mouse.OverrideCursor = Cursors.Wait;
        if (e.ViewModel.IsEditing)
          return;
        object executionObject = e.ViewModel.GetExecutionObject();
        if (executionObject != null && this.DefaultCommands.ExecuteDefaultCommand(executionObject))
          return;
        // Execution errors are logged and swallowed so the load step below still runs.
        try
        {
          e.ViewModel.Execute(executionObject);
        }
        catch (Exception ex)
        {
          this.TraceLogger.Error(ex.ToString());
          DebugLogger.WriteError(ex);
        }
        ISyritiaCommandManager service = this.container.Resolve<ISyritiaCommandManager>();
        if (service == null)
          return;
        // For an unloaded repository, the load command is run with the node's device info, but
        // only if the command manager reports it enabled for those parameters.
        if (e.ViewModel is UnloadedRepositoryViewModel viewModel)
        {
          CommandInfo commandInfo = service.GetCommandInfo("BelneVel.LoadRepository");
          if (commandInfo != null)
          {
            object[] parameters = new object[1]
            {
              viewModel.DeviceInfo
            };
            if (commandInfo.Command.GetCommandState(null, parameters) == CommandStates.Enabled)
              commandInfo.Command.Execute(null, parameters);
          }
        }
      }
      finally
      {
        Mouse.OverrideCursor = null;
      }
    }

    /// <summary>
    /// Applies only to the repository root key. Setting the configuration property can raise
    /// PropertyChanged, which leads back into OnConfigurationChanged and updates the repository
    /// manager.
    /// </summary>
    private void OnPathChanged(object sender, PathChangedEventArgs e)
    {
      if (!string.Equals(e.Identifier, "UserRepositories"))
        return;
      this.workOnlineConfiguration.RepositoriesRootPath = e.NewValue;
    }

    private void OnSearchRequested(object sender, EventArgs e)
    {
      this.RepositoryTreeContainer.Search();
    }

    /// <summary>
    /// A single selected object is published as a single SelectionObject. Several objects, or a
    /// focused object with none in the list, are published as a multi-selection; with neither, the
    /// selection is cleared. For example, three selected nodes of which two have selection objects
    /// give a multi-selection of those two.
    /// </summary>
    private void OnSelectionChanged(object sender, RepositoryTreeSelectionChangedEventArgs e)
    {
      object selectionObject = this.GetSelectionObject(e.LastSelectedNode);
      List<object> selectedObjects = e.SelectedItems.Select<NodeViewModel, object>(new Func<NodeViewModel, object>(this.GetSelectionObject)).Where<object>(i => i != null).ToList<object>();
      if (selectionObject != null && selectedObjects.Count == 1)
        this.UIFramework.SelectedObject = new SelectionObject(selectionObject);
      else if (selectionObject != null || selectedObjects.Count > 0)
        this.UIFramework.SelectedObject = new SelectionObject(selectedObjects, selectionObject);
      else
        this.UIFramework.SelectedObject = null;
      // Falls back to the node itself when it has no selection object, so a repository node can
      // still set the debugger path.
      this.SetDebuggerContext(selectionObject ?? e.LastSelectedNode);
    }

    private void OnSelectionDeleted(object sender, EventArgs e)
    {
      this.DeleteSelectionCommand.Execute(sender, null);
    }

    /// <summary>
    /// Runs once the framework has finished starting, so other components such as the file jump
    /// resolver can be looked up. The default command loader is registered so later container
    /// resolutions receive this same instance.
    /// </summary>
    private void OnStartupCompleted(object sender, EventArgs e)
    {
      this.RegisterFileJumpResolver();
      this.DefaultCommands = this.container.Create<DefaultCommandLoader>();
      this.container.Register<DefaultCommandLoader>((object) this.DefaultCommands);
      this.debuggerSelectionContext = this.UIFramework.GetContext("BelneVel.DebuggerSelectionPath");
    }

    private void RegisterFileJumpResolver()
    {
      // Subscribes to jump requests only if the resolver component is available and of the
      // expected type.
      if (!this.ComponentFramework.IsComponentAvailable("BelneVel.WorkOnlineWorkVisual.FileJumpResolver"))
        return;
      if (this.ComponentFramework.GetComponent("BelneVel.WorkOnlineWorkVisual.FileJumpResolver") is FileJumpResolver component)
        component.JumpRequested += new EventHandler<FileJumpEventArgs>(this.OnJumpRequested);
    }

    /// <summary>
    /// Stores a path for the debugger: the full name of a file or directory, or the root path of a
    /// repository node. Other objects, null, or a missing context leave the value unchanged.
    /// </summary>
    private void SetDebuggerContext(object focusedObject)
    {
      if (this.debuggerSelectionContext == null || focusedObject == null)
        return;
      if (focusedObject is FileInfo fileInfo)
      {
        this.debuggerSelectionContext.Value = fileInfo.FullName;
      }
      else
      {
        if (!(focusedObject is DirectoryInfo directoryInfo))
        {
          if (!(focusedObject is RepositoryViewModel repositoryViewModel))
            return;
          this.debuggerSelectionContext.Value = repositoryViewModel.FileRepository.RootPath;
          return;
        }
        this.debuggerSelectionContext.Value = directoryInfo.FullName;
      }
    }

    /// <summary>
    /// Counterpart of CheckAll, with the same ICheckStrategy requirement.
    /// </summary>
    private void UncheckAll(object context, object[] parameters)
    {
      (this.UIFramework.FocusedFrameworkWindow.Control as ICheckStrategy)?.UncheckAll();
    }

    private void UpdateRepositories()
    {
    }
  }
}
