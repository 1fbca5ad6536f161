/*
 * Mirrors the programs of a connected KRC controller as a read-only tree of directories and
 * programs, rebuilt whenever the KRL executor's online settings or the connection state change.
 * Each trigger cancels the pending refresh and chains a new Refresh onto the previous refresh
 * task, so refreshes run one after another. A refresh either tears the tree down, deleting
 * volatile executor programs, or registers the controller's KRL file system, builds the root and
 * picks an active program. File system events are then turned into tree updates and the manager's
 * created, changed, deleted, moved and directory events. Synchronization filters programs by their
 * synchronization state and runs them together in one OnlineSynchronizationRun.
 */
namespace LanviTix.ProgrammingCore.Programs.Online
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Threading;
  using System.Threading.Tasks;
  using Landalia.Logging;
  using LanviTix.ProgrammingCore.Execution;
  using LanviTix.ProgrammingCore.Online;
  using LanviTix.ProgrammingCore.Programs.Observer;
  using LanviTix.ProgrammingCore.Programs.Synchronization;
  using LanviTix.ProgrammingCore.Transformation;
  using BelneVel.Krl2.Contracts;
  using BelneVel.Krl2.Io;
  using IKrlFile = BelneVel.Krl2.Io.IKrlFile;
  using TelveVo.Create3D;
  using Resources = LanviTix.ProgrammingCore.Properties.Resources;

  /// <summary>
  ///   Program manager that represents the programs inside an online KRC.
  /// </summary>
  internal class OnlineProgramManager : IProgramManager, IDisposable
  {
    private static readonly ILogger Logger = LoggerFactory.GetLogger<OnlineProgramManager>();
    private readonly SimKrlModelManager krlModelManager;
    private bool disposed;
    /// <summary>
    /// Source for the most recently queued refresh. Each StartRefresh cancels and disposes it, then
    /// replaces it.
    /// </summary>
    private CancellationTokenSource refreshCancellation;
    /// <summary>
    /// Tail of the chain of queued refreshes. Every StartRefresh continues from it, so a refresh
    /// never starts before the previous one has finished.
    /// </summary>
    private Task refreshTask;
    private IManagedProgram activeProgram;
    /// <summary>
    /// Path of the last non-null active program. Setting ActiveProgram to null does not clear it,
    /// so after a reconnect GetDefaultActiveProgram can select the same program again.
    /// </summary>
    private string lastActiveProgramPath;
    private bool isReady;

    /// <summary>
    /// Initializes a new instance of the <see cref="OnlineProgramManager"/> class.
    /// </summary>
    /// <param name="owner">The owning program manager provider.</param>
    /// <param name="onlineHandler">The online connection handler.</param>
    /// <param name="krlModelManager">The KRL model manager.</param>
    /// <param name="transformer">The transformer to be used for transformation/synchronization.</param>
    /// <param name="messageService">The message service for the component.</param>
    public OnlineProgramManager(IProgramManagerProvider owner, IOnlineConnectionHandler onlineHandler, SimKrlModelManager krlModelManager, ITransformer transformer, IMessageService messageService)
    {
      this.krlModelManager = krlModelManager;
      this.ApplicationPrograms = owner;
      this.OnlineHandler = onlineHandler;
      this.Transformer = transformer;
      this.Component = onlineHandler.Component;
      this.Executor = this.Component.GetRobot().Executor;
      this.KrlExecutor = this.Component.GetKrlExecutor();
      this.KrlExecutorPropertyMonitor = new PropertyMonitor(this.KrlExecutor);
      this.MessageService = messageService;
      // The chain needs a completed starting task. ContinueWith on a null task would throw in
      // StartRefresh.
      this.refreshTask = Task.CompletedTask;

      // The handlers are attached before the first refresh is queued, so a change that arrives
      // during construction still queues another refresh.
      this.KrlExecutorPropertyMonitor.PropertyChanged += this.OnExecutorPropertyChanged;
      this.OnlineHandler.StateChanged += this.OnOnlineStateChanged;
      this.StartRefresh();
    }

    /// <inheritdoc />
    public event EventHandler Disposed;

    /// <inheritdoc />
    public event EventHandler Deleted;

    /// <inheritdoc />
    public event EventHandler<ManagedProgramEventArgs> ProgramCreated;

    /// <inheritdoc />
    public event EventHandler<ManagedProgramEventArgs> ProgramDeleted;

    /// <inheritdoc />
    public event EventHandler<ManagedProgramMovedEventArgs> ProgramMoved;

    /// <inheritdoc />
    public event EventHandler<ManagedProgramEventArgs> ProgramChanged;

    /// <inheritdoc />
    public event EventHandler<ManagedDirectoryEventArgs> DirectoryAdded;

    /// <inheritdoc />
    public event EventHandler<ManagedDirectoryEventArgs> DirectoryDeleted;

    /// <inheritdoc />
    public event EventHandler<ActiveManagedProgramChangedEventArgs> ActiveProgramChanged;

    /// <inheritdoc />
    public event EventHandler<ManagedProgramSynchronizationStateChangedEventArgs> ProgramSynchronizationStateChanged;

    /// <inheritdoc />
    public event EventHandler IsReadyChanged;

    /// <inheritdoc />
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Gets the owning program manager provider.
    /// </summary>
    public IProgramManagerProvider ApplicationPrograms { get; }

    /// <summary>
    /// Gets the robot executor to which this application is referring to.
    /// </summary>
    public IRobotExecutor Executor { get; }

    /// <summary>
    /// Gets the component to which this application is referring to.
    /// </summary>
    public ISimComponent Component { get; }

    /// <summary>
    /// Gets the KRL model manager.
    /// </summary>
    public IKrlModelManager KrlModelManager => this.krlModelManager;

    /// <summary>
    /// Gets the simulation configuration.
    /// </summary>
    public ISimulationConfiguration SimulationConfiguration => null;

    /// <summary>
    /// Gets a value indicating whether the content of this program manager is read-only.
    /// </summary>
    public bool IsReadOnly => true;

    /// <summary>
    /// Gets a value indicating whether this program manager is ready to use.
    /// </summary>
    public bool IsReady
    {
      get => this.isReady;

      private set
      {
        // IsReadyChanged is raised only when the value actually flips. Repeated refreshes that
        // keep the same state stay silent.
        if (this.isReady == value)
        {
          return;
        }

        this.isReady = value;
        this.IsReadyChanged?.Invoke(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Gets the underlying <see cref="IKrlFileSystem"/>.<br />
    /// May be <see langword="null"/> if the online connection could not be initialized (yet).
    /// </summary>
    public IKrlFileSystem KrlFileSystem { get; private set; }

    /// <summary>
    /// Gets the root directory of the program manager.
    /// </summary>
    public IManagedDirectory Root { get; private set; }

    /// <summary>
    /// Gets the active managed program.
    /// </summary>
    public IManagedProgram ActiveProgram
    {
      get => this.activeProgram;
      private set
      {
        // Identity is compared, not equality, so only a different instance raises
        // ActiveProgramChanged.
        if (ReferenceEquals(this.activeProgram, value))
        {
          return;
        }

        this.activeProgram = value as OnlineProgram;
        if (this.activeProgram != null)
        {
          // The path is recorded only for a non-null program. A teardown that clears the active
          // program keeps the last path for reselection.
          this.lastActiveProgramPath = this.activeProgram.FullPath;
        }

        this.ActiveProgramChanged?.Invoke(this, new ActiveManagedProgramChangedEventArgs(value));
      }
    }

    /// <summary>
    /// Gets a value indicating whether the synchronization of <see cref="ActiveProgram"/>, if needed, is currently in progress.
    /// </summary>
    public bool IsSynchronizing { get; private set; }

    /// <summary>
    /// Gets the KRL model of <see cref="KrlFileSystem"/>.
    /// </summary>
    public IKrlModel GetKrlModel()
    {
      // Returns null while no file system is registered, for example before the connection is
      // established or after a teardown.
      if (this.KrlFileSystem == null)
      {
        return null;
      }

      // Blocks the calling thread until the model manager's asynchronous load completes.
      return this.KrlModelManager.GetModelAsync(this.KrlFileSystem).GetAwaiter().GetResult();
    }

    /// <summary>
    /// Gets the lazy-loading KRL model of <see cref="KrlFileSystem"/>.
    /// </summary>
    public ILazyLoadingModel GetLazyKrlModel()
    {
      if (this.KrlFileSystem == null)
      {
        return null;
      }

      // Returns the lazy model directly, without waiting for it to load.
      return this.KrlModelManager.GetModel(this.KrlFileSystem);
    }

    /// <summary>
    /// Synchronizes all outdated programs to KRL.
    /// </summary>
    /// <param name="throwException">
    ///   Value indicating whether to throw any exceptions encountered while synchronizing.
    /// </param>
    public void SynchronizeToKrl(bool throwException)
    {
      try
      {
        // Only programs whose synchronization state is ProgramIsNewer are pushed to KRL.
        this.Synchronize(this.Root.GetAllPrograms().OfType<OnlineProgram>().Where(p => p.SynchronizationState == SynchronizationState.ProgramIsNewer));
      }
      catch (Exception e)
      {
        // When throwException is false, the failure is logged as a warning and the call returns
        // normally.
        if (throwException)
        {
          throw;
        }

        Logger.Warn("Unhandled synchronize error.", e);
      }
    }

    /// <inheritdoc />
    public void SynchronizeToPrograms(bool throwException)
    {
      try
      {
        // Programs with newer KRL content are taken only if they were synchronized before.
        // Programs that have never been synchronized are left alone.
        var programs = this.Root.GetAllPrograms().OfType<OnlineProgram>()
          .Where(p => p.SynchronizationState == SynchronizationState.KrlIsNewer && p.HasBeenSynchronizedBefore());
        this.Synchronize(programs);
      }
      catch (Exception e)
      {
        if (throwException)
        {
          throw;
        }

        Logger.Warn("Unhandled synchronize error.", e);
      }
    }

    /// <inheritdoc />
    public void Synchronize(bool throwException)
    {
      try
      {
        // Unlike the two directional methods, this one returns immediately while the manager is
        // not ready.
        if (!this.IsReady)
        {
          return;
        }

        // Combines both directional filters into one run: KRL-newer programs that were
        // synchronized before, plus every ProgramIsNewer program.
        var programs = this.Root.GetAllPrograms().OfType<OnlineProgram>().Where(p =>
          (p.SynchronizationState == SynchronizationState.KrlIsNewer && p.HasBeenSynchronizedBefore()) || p.SynchronizationState == SynchronizationState.ProgramIsNewer);
        this.Synchronize(programs);
      }
      catch (Exception e)
      {
        if (throwException)
        {
          throw;
        }

        Logger.Warn("Unhandled synchronize error.", e);
      }
    }

    /// <summary>
    /// Gets the KRL executor of <see cref="Component"/>.
    /// </summary>
    public IKrlRobotExecutor KrlExecutor { get; }

    /// <inheritdoc />
    public void ResetSystemPrograms()
    {
      throw new NotSupportedException("Not supported by online connection.");
    }

    /// <summary>
    /// Gets the transformer that is used for synchronization.
    /// </summary>
    public ITransformer Transformer { get; }

    /// <summary>
    /// Gets the property monitor for <see cref="KrlExecutor"/>.
    /// </summary>
    public PropertyMonitor KrlExecutorPropertyMonitor { get; }

    /// <summary>
    /// Gets the online connection handler.
    /// </summary>
    public IOnlineConnectionHandler OnlineHandler { get; }

    /// <summary>
    /// Gets the message service.
    /// </summary>
    public IMessageService MessageService { get; }

    /// <summary>
    /// Triggers the <see cref="Deleted"/> event.
    /// </summary>
    public void SetDeleted()
    {
      this.Deleted?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Disposes this instance.
    /// </summary>
    /// <param name="disposing">A value indicating whether managed resources should be disposed.</param>
    protected virtual void Dispose(bool disposing)
    {
      // Setting disposed before StartRefresh makes IsOnlineProgramManagementRequired return false.
      // The queued refresh therefore takes the teardown path: it deregisters the file system,
      // clears root and active program, and removes volatile programs.
      if (!this.disposed && disposing)
      {
        this.KrlExecutorPropertyMonitor.PropertyChanged -= this.OnExecutorPropertyChanged;
        this.OnlineHandler.StateChanged -= this.OnOnlineStateChanged;
        this.disposed = true;

        this.StartRefresh();
      }

      // Disposed is raised on every call, including repeated calls and calls with disposing set to
      // false.
      this.Disposed?.Invoke(this, EventArgs.Empty);
      this.disposed = true;
    }

    internal void ActivateProgram(IManagedProgram program)
    {
      // ActiveProgram is assigned before the IsActive flags are updated, so ActiveProgramChanged
      // handlers run while the old program still reports active. Both programs must be
      // OnlineProgram instances, or the casts throw.
      var previousProgram = this.ActiveProgram;
      this.ActiveProgram = program;
      if (previousProgram != null)
      {
        ((OnlineProgram)previousProgram).IsActive = false;
      }

      if (program != null)
      {
        ((OnlineProgram)program).IsActive = true;
      }
    }

    internal void SynchronizationStateChanged(OnlineProgram onlineProgram, SynchronizationState oldState)
    {
      // Lets OnlineProgram instances report their state changes through this manager's event.
      this.ProgramSynchronizationStateChanged?.Invoke(this, new ManagedProgramSynchronizationStateChangedEventArgs(onlineProgram, oldState));
    }

    internal void Synchronize(IEnumerable<OnlineProgram> managedPrograms)
    {
      // The sequence is materialized once, so the filters run only a single time. The run is given
      // an empty callback.
      using (var run = OnlineSynchronizationRun.CreateFor(managedPrograms.ToList(), this.Transformer, _ => { }))
      {
        // An empty run leaves IsSynchronizing untouched.
        if (run.Programs.Count == 0)
        {
          return;
        }

        // The finally block resets IsSynchronizing even when Execute throws.
        try
        {
          this.IsSynchronizing = true;
          run.Execute();
        }
        finally
        {
          this.IsSynchronizing = false;
        }
      }
    }

    private void OnExecutorPropertyChanged(object sender, PropertyEventArgs e)
    {
      // Only these three executor properties take part in IsOnlineProgramManagementRequired. Other
      // property changes do not trigger a refresh.
      if (e.Property.Name == nameof(IKrlRobotExecutor.OnlineAddress) ||
          e.Property.Name == nameof(IKrlRobotExecutor.OnlineConnectionMode) ||
          e.Property.Name == nameof(IKrlRobotExecutor.OnlineExecution))
      {
        this.StartRefresh();
      }
    }

    private void OnOnlineStateChanged(object sender, EventArgs e)
    {
      this.StartRefresh();
    }

    private void StartRefresh()
    {
      if (this.refreshCancellation != null)
      {
        // Cancelling the old source skips its continuation if it has not started yet. A running
        // Refresh sees the cancellation at its next ThrowIfCancellationRequested.
        this.refreshCancellation.Cancel();
        this.refreshCancellation.Dispose();
      }
      this.refreshCancellation = new CancellationTokenSource();
      // LazyCancellation keeps a cancelled continuation from completing before its antecedent. A
      // newer refresh chained onto it therefore still waits for the running one.
      this.refreshTask = this.refreshTask.ContinueWith(t => this.Refresh(this.refreshCancellation.Token), this.refreshCancellation.Token, TaskContinuationOptions.LazyCancellation, TaskScheduler.Current);
    }

    private void Refresh(CancellationToken cancellationToken)
    {
      try
      {
        // Checks between the stages let a superseded refresh stop early. The resulting
        // OperationCanceledException is only logged at debug level.
        cancellationToken.ThrowIfCancellationRequested();
        // Teardown path: runs when online execution is off, the mode is not Direct, the address is
        // empty, the manager is disposed, or the handler is not Connected.
        if (!this.IsOnlineProgramManagementRequired() || !this.IsConnectionAvailable())
        {
          this.IsReady = false;

          // The file system is deregistered before Root is cleared, so no further file events
          // reach the old tree.
          this.DeregisterCurrentFileSystem();
          this.Root = null;
          this.ActiveProgram = null;

          this.RemoveVolatilePrograms();
          return;
        }

        var fileSystem = this.OnlineHandler.GetKrlFileSystem();
        // If the handler still returns the registered file system, the existing tree and active
        // program are kept unchanged.
        if (fileSystem == this.KrlFileSystem)
        {
          return;
        }

        cancellationToken.ThrowIfCancellationRequested();
        // The old file system's handlers and model are removed before the new one is registered,
        // so events from both systems never update the same tree.
        this.DeregisterCurrentFileSystem();

        cancellationToken.ThrowIfCancellationRequested();
        this.RegisterFileSystem(fileSystem);
        this.Root = new OnlineDirectory(this, fileSystem.Root);

        cancellationToken.ThrowIfCancellationRequested();
        // The active program is chosen from the freshly built tree, preferring the last active
        // path.
        this.ActivateProgram(this.GetDefaultActiveProgram(this.Root));

        // IsReady is set only after root and active program are in place, so IsReadyChanged
        // listeners see a complete tree.
        this.IsReady = true;
      }
      catch (OperationCanceledException)
      {
        Logger.Debug("Cancelled current refresh of managed online programs.");
      }
      catch (Exception e)
      {
        Logger.Error("Current refresh of managed online programs failed.", e);
        // Any other failure is logged and also reported to the user as an error message containing
        // the exception's message.
        this.MessageService.AppendMessage(Resources.UnhandledErrorEstablishOnlineProgramManagement + " " + e.Message, MessageLevel.Error);
      }
    }

    private void RemoveVolatilePrograms()
    {
      // The delay is skipped when there are no volatile programs.
      if (!this.GetVolatilePrograms().Any())
      {
        return;
      }

      // After a synchronous half-second wait, the programs are gathered again. ToList copies them
      // so that DeleteProgram does not change the sequence being iterated.
      Task.Delay(500).Wait();
      foreach (var program in this.GetVolatilePrograms().ToList())
      {
        this.Executor.DeleteProgram(program);
      }
    }

    private IEnumerable<IProgram> GetVolatilePrograms()
    {
      // An invalid executor yields no programs.
      if (!this.Executor.IsValid)
      {
        yield break;
      }

      // Only valid, volatile programs with a non-empty name are returned.
      foreach (var program in this.Executor.Programs.Where(p => p.IsValid && p.IsVolatileProgram() && !string.IsNullOrEmpty(p.Name)))
      {
        yield return program;
      }
    }

    private bool IsOnlineProgramManagementRequired()
    {
      // All four conditions must hold. For example, online execution in Direct mode with an empty
      // address returns false.
      return this.KrlExecutor.OnlineExecution && this.KrlExecutor.OnlineConnectionMode == OnlineConnectionMode.Direct && !string.IsNullOrEmpty(this.KrlExecutor.OnlineAddress) && !this.disposed;
    }

    private bool IsConnectionAvailable()
    {
      return this.OnlineHandler.State == OnlineConnectionState.Connected;
    }

    private void RegisterFileSystem(IKrlFileSystem fileSystem)
    {
      // A null file system is rejected before any handler is attached.
      this.KrlFileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
      fileSystem.DirectoryCreated += this.OnKrlDirectoryCreated;
      fileSystem.DirectoryDeleted += this.OnKrlDirectoryDeleted;
      fileSystem.FileChanged += this.OnKrlFileChanged;
      fileSystem.FileDeleted += this.OnKrlFileDeleted;
      fileSystem.FileCreated += this.OnKrlFileCreated;
      fileSystem.FileMoved += this.OnKrlFileMoved;
      // The model manager is told about the file system, so GetKrlModel and GetLazyKrlModel can
      // find its model.
      this.krlModelManager.RegisterFileSystem(this.KrlFileSystem);
    }

    private void DeregisterCurrentFileSystem()
    {
      var kfs = this.KrlFileSystem;
      // The property is cleared before the null check, so it is null after this method either way.
      this.KrlFileSystem = null;

      if (kfs == null)
      {
        return;
      }

      kfs.DirectoryCreated -= this.OnKrlDirectoryCreated;
      kfs.DirectoryDeleted -= this.OnKrlDirectoryDeleted;
      kfs.FileChanged -= this.OnKrlFileChanged;
      kfs.FileDeleted -= this.OnKrlFileDeleted;
      kfs.FileCreated -= this.OnKrlFileCreated;
      kfs.FileMoved -= this.OnKrlFileMoved;
      // The model for the old file system is removed together with its handlers.
      this.KrlModelManager.Remove(kfs);
    }

    /// <summary>
    /// Order of choice: the last active path, then the first program in KRC:\R1\Program, then the
    /// first in KRC:\R1\Folgen, then any program. The excluded program is never returned.
    /// </summary>
    private IManagedProgram GetDefaultActiveProgram(IManagedDirectory root, IManagedProgram exclude = null)
    {
      IManagedProgram program;
      if (!string.IsNullOrEmpty(this.lastActiveProgramPath))
      {
        // The exclude argument lets a program that is about to be deleted avoid being chosen
        // again, even if it lives at the last active path.
        program = root.GetProgram(this.lastActiveProgramPath);
        if (program != null && !ReferenceEquals(program, exclude))
        {
          return program;
        }
      }

      // The null-conditional operator lets a missing directory fall through to the next choice.
      program = root.GetDirectory(@"KRC:\R1\Program")?.Programs.FirstOrDefault();
      if (program != null && !ReferenceEquals(program, exclude))
      {
        return program;
      }

      program = root.GetDirectory(@"KRC:\R1\Folgen")?.Programs.FirstOrDefault();
      if (program != null && !ReferenceEquals(program, exclude))
      {
        return program;
      }

      // Returns null when the tree holds no eligible program. ActivateProgram then clears the
      // active program.
      return root.GetAllPrograms().FirstOrDefault(p => !ReferenceEquals(p, exclude));
    }

    private void OnKrlFileMoved(object sender, KrlFileMovedEventArgs e)
    {
      var root = this.Root;
      // A move whose old path is not in the tree is ignored, as is any move while Root is null.
      var oldProgram = (OnlineProgram)root?.GetProgram(e.OldPath);
      if (oldProgram == null)
      {
        return;
      }

      // If a program already exists at the new path, the moved file joins that program. Otherwise
      // the file needs a place in the destination directory.
      var destinationProgram = (OnlineProgram)root.GetProgram(e.File.FullPath);
      if (destinationProgram == null)
      {
        // The move is ignored when the destination directory is not in the tree.
        var destination = (OnlineDirectory)root.GetDirectory(e.File.Parent.FullPath);
        if (destination == null)
        {
          return;
        }

        this.MoveToNewParent(oldProgram, e.File, destination);
      }
      else
      {
        this.MoveRemainingProgram(oldProgram, destinationProgram);
      }
    }

    private void OnKrlFileCreated(object sender, KrlFileEventArgs e)
    {
      var root = this.Root;
      if (root == null)
      {
        return;
      }

      // A created file at the path of a known program, for example a second file belonging to it,
      // updates that program and raises ProgramChanged instead of ProgramCreated.
      var program = (OnlineProgram)root.GetProgram(e.File.FullPath);
      if (program != null)
      {
        program.UpdateFromKrl();
        this.ProgramChanged?.Invoke(this, new ManagedProgramEventArgs(program));
        return;
      }

      // A file is added only when its parent directory is already in the tree.
      var directory = (OnlineDirectory)root.GetDirectory(e.File.Parent.FullPath);
      if (directory == null)
      {
        return;
      }

      program = directory.CreateProgram(e.File);
      this.ProgramCreated?.Invoke(this, new ManagedProgramEventArgs(program));
    }

    private void OnKrlFileDeleted(object sender, KrlFileEventArgs e)
    {
      var root = this.Root;
      var program = (OnlineProgram)root?.GetProgram(e.File.FullPath);
      if (program == null)
      {
        return;
      }

      // A program backed by several files survives losing one of them. It is only updated and
      // reported as changed.
      if (!program.IsLastFileForProgram(e.File))
      {
        program.UpdateFromKrl();
        this.ProgramChanged?.Invoke(this, new ManagedProgramEventArgs(program));
        return;
      }

      // When the active program loses its last file, a replacement is activated first, excluding
      // the dying program, before it is removed.
      if (ReferenceEquals(this.ActiveProgram, program))
      {
        this.ActivateProgram(this.GetDefaultActiveProgram(root, program));
      }
      program.Remove();
      this.ProgramDeleted?.Invoke(this, new ManagedProgramEventArgs(program));
    }

    private void OnKrlFileChanged(object sender, KrlFileEventArgs e)
    {
      var program = (OnlineProgram)this.Root?.GetProgram(e.File.FullPath);
      if (program == null)
      {
        return;
      }

      program.UpdateFromKrl();
      this.ProgramChanged?.Invoke(this, new ManagedProgramEventArgs(program));
    }

    private void OnKrlDirectoryCreated(object sender, KrlDirectoryEventArgs e)
    {
      var root = this.Root;
      // A directory that is already known is not added twice.
      var directory = (OnlineDirectory)root?.GetDirectory(e.Directory.FullPath);
      if (directory != null)
      {
        return;
      }

      // The new directory is attached only when its parent is already in the tree.
      var oldDirectory = (OnlineDirectory)root?.GetDirectory(e.Directory.Parent.FullPath);
      if (oldDirectory == null)
      {
        return;
      }

      directory = oldDirectory.CreateDirectory(e.Directory);
      this.DirectoryAdded?.Invoke(this, new ManagedDirectoryEventArgs(directory));
    }

    private void OnKrlDirectoryDeleted(object sender, KrlDirectoryEventArgs e)
    {
      var directory = (OnlineDirectory)this.Root?.GetDirectory(e.Directory.FullPath);
      if (directory == null)
      {
        return;
      }

      // The directory is removed from the tree before DirectoryDeleted is raised.
      directory.Remove();
      this.DirectoryDeleted?.Invoke(this, new ManagedDirectoryEventArgs(directory));
    }

    private void MoveToNewParent(OnlineProgram sourceProgram, IKrlFile file, OnlineDirectory destination)
    {
      // A program with both a source file and a data file loses only the moved file, which becomes
      // a new program. A program with a single file moves as a whole.
      if (sourceProgram.KrlDatFile != null && sourceProgram.KrlSourceFile != null)
      {
        this.MovePartOfAKrlFileToNewProgram(sourceProgram, file, destination);
      }
      else
      {
        this.MoveSingleKrlFileToNewProgram(sourceProgram, file, destination);
      }
    }

    private void MovePartOfAKrlFileToNewProgram(OnlineProgram oldProgram, IKrlFile file, OnlineDirectory destination)
    {
      // The new program is created from the moved file. The old program then refreshes from KRL
      // with its remaining file.
      var newProgram = destination.CreateProgram(file);

      oldProgram.UpdateFromKrl();

      this.ProgramChanged?.Invoke(this, new ManagedProgramEventArgs(oldProgram));
      this.ProgramCreated?.Invoke(this, new ManagedProgramEventArgs(newProgram));
    }

    private void MoveSingleKrlFileToNewProgram(OnlineProgram oldProgram, IKrlFile file, OnlineDirectory destination)
    {
      // The old paths are captured before UpdateNameAndParent changes them, so ProgramMoved
      // listeners receive both the old and the new locations.
      var oldFullPath = oldProgram.FullPath;
      var oldKrlSrcPath = oldProgram.KrlSourceFile?.FullPath;
      var oldKrlSrcModelPath = oldProgram.KrlSourceFile?.GetModelManagerPath();
      var oldKrlDatPath = oldProgram.KrlDatFile?.FullPath;
      var oldKrlDatModelPath = oldProgram.KrlDatFile?.GetModelManagerPath();

      // The new name is the file name without its extension, for example "Main.src" gives "Main".
      oldProgram.UpdateNameAndParent(destination, System.IO.Path.GetFileNameWithoutExtension(file.Name));

      this.ProgramMoved?.Invoke(this, new ManagedProgramMovedEventArgs(oldProgram, oldFullPath, oldKrlSrcPath, oldKrlSrcModelPath, oldKrlDatPath, oldKrlDatModelPath));
    }

    private void MoveRemainingProgram(OnlineProgram oldProgram, OnlineProgram destinationProgram)
    {
      // The program at the destination takes in the moved file. The old program is then removed
      // and reported as deleted.
      destinationProgram.UpdateFromKrl();
      this.ProgramChanged?.Invoke(this, new ManagedProgramEventArgs(destinationProgram));

      oldProgram.Remove();
      this.ProgramDeleted?.Invoke(this, new ManagedProgramEventArgs(oldProgram));
    }
  }
}
