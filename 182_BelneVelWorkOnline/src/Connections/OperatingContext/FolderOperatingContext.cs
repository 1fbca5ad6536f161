namespace BelneVel.WorkOnline.Connections.OperatingContext
{
  using System;
  using System.IO;
  using System.Linq;
  using System.Threading;
  using BelneVel.Contracts.Spoc;

  using BelneVel.WorkOnline.Contracts;

  /// <summary>
  ///   Implements an <see cref="IOperatingContext">operating context</see> represented by a folder
  /// </summary>
  public class FolderOperatingContext : IOperatingContext, IDisposable
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="FolderOperatingContext"/> class.
    /// </summary>
    /// <param name="connectionString">The connection string.</param>
    public FolderOperatingContext(string connectionString)
    {
      // The watcher starts before the initial read, so a file change made in between still raises
      // an event.
      this.Initialize(connectionString);
      // State comes from the first *.spoc file in the top folder only; with none, the null path
      // gives Grant.
      this.InternalSpocState = this.GetSpocStateByFile(Directory.GetFiles(connectionString, "*.spoc", SearchOption.TopDirectoryOnly).FirstOrDefault());
    }

    #region Implementation of IDisposable

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion Implementation of IDisposable

    /// <summary>
    /// Checks if the registered device is equal to <see cref="SpocState">grant</see>.
    /// </summary>
    /// <returns>True if the device operating access is equal to <see cref="SpocState">grant</see>, otherwise false.</returns>
    public bool HasOperatingAccess()
    {
      // Executing counts as access too, so Operate keeps working after StartOperating.
      return this.InternalSpocState == SpocState.Grant || this.InternalSpocState == SpocState.Executing;
    }

    /// <summary>
    /// Requests the operating access.
    /// </summary>
    /// <param name="accessNotifyMessage">The access notify message provides queued messages.</param>
    public void RequestOperatingAccess(Action<string> accessNotifyMessage)
    {
      var spocpendingWaitLoopCount = 0;
     
      // Polls every 100 ms. A state other than Pending is denied after 20 polls, about 2 s; while
      // the state stays Pending the count does not end the wait. Executing is not Grant, so it is
      // denied after 20 polls as well.
      while (this.InternalSpocState != SpocState.Grant)
      {
        if ((this.InternalSpocState != SpocState.Pending) && (spocpendingWaitLoopCount >= 20))
        {
          throw new OperatingAccessDeniedException(Properties.Resources.SpocDenied);
        }

        Thread.Sleep(100);
        ++spocpendingWaitLoopCount;
      }
    }

    /// <summary>
    /// Starts operating.
    /// </summary>
    /// <exception cref="BelneVel.WorkOnline.Contracts.SynchronizationException">
    /// Access was denied;
    /// operating access is neither <see cref="SpocState.Grant"/> nor <see cref="SpocState.Executing"/>.
    /// </exception>
    public void StartOperating()
    {
      if (!this.HasOperatingAccess())
      {
        throw new SynchronizationException("Spoc denied, operation not possible");
      }

      this.InternalSpocState = SpocState.Executing;
    }

    /// <summary>
    /// Operates.
    /// </summary>
    /// <param name="percentageDone">The percentage of the operation already done.</param>
    /// <exception cref="BelneVel.WorkOnline.Contracts.SynchronizationException">
    /// Access was denied;
    /// operating access is neither <see cref="SpocState.Grant"/> nor <see cref="SpocState.Executing"/>.
    /// </exception>
    public void Operate(double percentageDone)
    {
      if (!this.HasOperatingAccess())
      {
        throw new SynchronizationException("Spoc denied, operation not possible");
      }
    }

    /// <summary>
    /// Stops the operating.
    /// </summary>
    public void StopOperating()
    {
      if (this.HasOperatingAccess())
      {
        // Returns from Executing to Grant; Deny and Pending are left unchanged.
        this.InternalSpocState = SpocState.Grant;
      }
    }

    /// <summary>
    /// Gets or sets the state of the internal spoc.
    /// </summary>
    /// <value>The state of the internal spoc.</value>
    public SpocState InternalSpocState { get; set; }

    /// <summary>
    /// Gets the spoc state by file.
    /// </summary>
    /// <param name="fullPath">The full path.</param>
    /// <returns>The targets Spoc state.</returns>
    internal SpocState GetSpocStateByFile(string fullPath)
    {
      // The file name is matched case-sensitively and without extension: "denied.spoc" gives Deny,
      // "Denied.spoc" or a null path gives Grant.
      switch (Path.GetFileNameWithoutExtension(fullPath))
      {
        case "denied":
          return SpocState.Deny;
        case "pending":
          return SpocState.Pending;

        default:
          return SpocState.Grant;
      }
    }

    /// <summary>
    /// Performs the actual dispose: detaches from and releases the spoc folder observer.
    /// </summary>
    /// <param name="disposing">True, to dispose managed resources of the current instance.</param>
    protected virtual void Dispose(bool disposing)
    {
      if (this.isDisposed)
      {
        return;
      }

      if (disposing && this.spocStateWatcher != null)
      {
        // Handlers are detached before disposing so no event reaches this instance afterwards.
        this.spocStateWatcher.Created -= this.OnSpocStateChanged;
        this.spocStateWatcher.Deleted -= this.OnSpocStateChanged;
        this.spocStateWatcher.Renamed -= this.OnSpocStateChanged;
        this.spocStateWatcher.Dispose();
      }

      this.isDisposed = true;
    }

    /// <summary>
    /// Indicates whether this instance is disposed, so it must not be used.
    /// </summary>
    private bool isDisposed;

    /// <summary>
    /// The spoc folder observer which watches file changes.
    /// </summary>
    private FileSystemWatcher spocStateWatcher;

    /// <summary>
    /// Initializes the specified connection string.
    /// </summary>
    /// <param name="connectionString">The connection string.</param>
    private void Initialize(string connectionString)
    {
      this.spocStateWatcher = new FileSystemWatcher(connectionString);
      // Only Created, Deleted and Renamed are handled, because only the file name carries the
      // state; changing a file's content has no effect.
      this.spocStateWatcher.Filter = "*.spoc";
      this.spocStateWatcher.IncludeSubdirectories = false;
      this.spocStateWatcher.Created += this.OnSpocStateChanged;
      this.spocStateWatcher.Deleted += this.OnSpocStateChanged;
      this.spocStateWatcher.Renamed += this.OnSpocStateChanged;
      this.spocStateWatcher.EnableRaisingEvents = true;
    }

    /// <summary>
    /// Called when [spoc state changed].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="FileSystemEventArgs"/> instance containing the event data.</param>
    private void OnSpocStateChanged(object sender, FileSystemEventArgs e)
    {
      var path = e.FullPath;

      // A deletion counts as no file, so the state becomes Grant even if other *.spoc files
      // remain.
      if (e.ChangeType == WatcherChangeTypes.Deleted)
      {
        path = null;
      }

      // Runs on a watcher thread and overwrites any state, Executing included;
      // RequestOperatingAccess polls this property to see the change.
      this.InternalSpocState = this.GetSpocStateByFile(path);
    }
  }
}
