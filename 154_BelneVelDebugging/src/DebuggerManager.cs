namespace BelneVel.Debugging
{
  using JetBrains.Annotations;
  using BelneVel.CoreUtil.ExtensionMethods;
  using System;
  using System.Collections.Generic;
  using System.Linq;

  internal sealed class DebuggerManager : IDebuggerManager, IDisposable
  {
    private readonly DebuggingConfiguration debuggingConfiguration;
    private readonly IDebuggerProviderPersistence providerPersistence;
    private readonly IDictionary<string, IDebugger> activeDebuggers = new Dictionary<string, IDebugger>();
    private readonly HashSet<IDebugger> debuggerCache = new HashSet<IDebugger>();
    private bool disposed;
    private List<IDebuggerProvider> providers;

    /// <summary>
    ///   Initializes a new instance of the <see cref="DebuggerManager" /> class.
    /// </summary>
    /// <param name="providerPersistence">Provider persistence to load providers from</param>
    /// <param name="debuggingConfiguration">Configuration to apply on debuggers</param>
    public DebuggerManager([NotNull] IDebuggerProviderPersistence providerPersistence, [CanBeNull] DebuggingConfiguration debuggingConfiguration)
    {
      this.providerPersistence = providerPersistence ?? throw new ArgumentNullException(nameof(providerPersistence));
      // A null configuration falls back to the defaults.
      this.debuggingConfiguration = debuggingConfiguration ?? DebuggingConfiguration.GetDefault();
    }

    /// <summary>
    ///   Event is fired when the active debugger changes
    /// </summary>
    public event EventHandler<ActiveDebuggerChangedEventArgs> ActiveDebuggerChanged;

    /// <summary>
    ///   Event is fired when a new debugger was added
    /// </summary>
    public event EventHandler<DebuggerChangedEventArgs> DebuggerAdded;

    /// <summary>
    ///   Event is fired when a debugger was removed
    /// </summary>
    public event EventHandler<DebuggerChangedEventArgs> DebuggerRemoved;

    /// <summary>
    ///   Gets all debuggers, wether the are active or not
    /// </summary>
    public IReadOnlyList<IDebugger> Debuggers => this.debuggerCache.ToList().AsReadOnly();

    /// <summary>
    ///   Gets the debugger with the given uri
    /// </summary>
    /// <param name="uri">Uri of the debugger</param>
    /// <returns>The debugger with the given uri</returns>
    public IDebugger GetDebugger(string uri)
    {
      if (string.IsNullOrWhiteSpace(uri))
      {
        throw new ArgumentException("Value cannot be null or whitespace.", nameof(uri));
      }

      // After disposal no lookup happens, but an invalid uri still throws first.
      if (this.disposed)
      {
        return null;
      }

      // Preference order: the debugger active in its group, then the first attached one, then the
      // first found. Returns null when no provider knows the uri.
      var debuggers = this.GetDebuggers(uri).ToList();
      if (debuggers.Any())
      {
        foreach (var debugger in debuggers)
        {
          if (this.activeDebuggers.TryGetValue(debugger.GroupName, out var res))
          {
            return res;
          }
        }

        return debuggers.FirstOrDefault(d => d.IsAttached)
               ?? debuggers.First();
      }

      return null;
    }

    /// <summary>
    ///   Gets all debuggers with the given uri
    /// </summary>
    /// <param name="uri">Uri of the debugger</param>
    /// <returns>All debuggers with the given uri</returns>
    public IEnumerable<IDebugger> GetDebuggers([NotNull] string uri)
    {
      // As an iterator this check runs only once the result is enumerated. Debuggers seen for the
      // first time are configured and announced through DebuggerAdded during enumeration.
      if (string.IsNullOrWhiteSpace(uri))
      {
        throw new ArgumentException("Value cannot be null or whitespace.", nameof(uri));
      }

      foreach (var provider in this.GetProviders())
      {
        foreach (var debugger in provider.GetDebuggers(uri))
        {
          yield return this.debuggerCache.Contains(debugger) ? debugger : this.AddDebugger(debugger);
        }
      }
    }

    /// <summary>
    ///   Activates the given debugger
    /// </summary>
    /// <param name="debugger">Debugger to activate</param>
    public void Activate([NotNull] IDebugger debugger)
    {
      if (debugger == null)
      {
        throw new ArgumentNullException(nameof(debugger));
      }

      if (this.disposed)
      {
        return;
      }

      if (string.IsNullOrWhiteSpace(debugger.GroupName))
      {
        throw new ArgumentException("Debugger group name is missing", nameof(debugger.GroupName));
      }

      // Only one debugger is active per group name. Replacing it reports both the new and the
      // previous debugger. A first activation reports null as previous. Re-activating the same
      // instance fires nothing.
      if (this.activeDebuggers.TryGetValue(debugger.GroupName, out var activeDebugger))
      {
        if (activeDebugger == debugger)
        {
          // activating the same debugger again, nothing to do
          return;
        }

        this.activeDebuggers[debugger.GroupName] = debugger;
        FireActiveDebuggerChanged(debugger, activeDebugger);
        return;
      }

      this.activeDebuggers[debugger.GroupName] = debugger;
      FireActiveDebuggerChanged(debugger);
    }

    /// <inheritdoc />
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    private IDebugger AddDebugger(IDebugger debugger)
    {
      debugger.Options.AllowActivateEditors = this.debuggingConfiguration.AllowActivateEditors;
      debugger.Options.AllowOpenEditors = this.debuggingConfiguration.AllowOpenEditors;
      debugger.Options.AllowScroll = this.debuggingConfiguration.AllowScroll;
      debugger.Options.ShowAdvanceRunPointer = this.debuggingConfiguration.ShowAdvanceRunPointer;
      debugger.Options.ShowCallStack = this.debuggingConfiguration.ShowCallStack;
      debugger.Options.ShowProgramRunPointer = this.debuggingConfiguration.ShowProgramRunPointer;

      // Options are set before the debugger enters the cache and before DebuggerAdded fires, so
      // subscribers already see them.
      this.debuggerCache.Add(debugger);
      FireDebuggerAdded(debugger);
      return debugger;
    }

    private void Dispose(bool disposing)
    {
      if (this.disposed || !disposing)
      {
        return;
      }

      this.disposed = true;

      // Subscribers hear of every cached debugger as removed, and of every active one as
      // deactivated with nothing activated in its place.
      this.debuggerCache.ForEach(this.FireDebuggerRemoved);
      this.debuggerCache.Clear();

      this.activeDebuggers.ForEach(d => FireActiveDebuggerChanged(null, d.Value));
      this.activeDebuggers.Clear();

      // Detach from providers
      if (this.providers != null)
      {
        foreach (var provider in this.providers)
        {
          provider.DebuggerRemoved -= this.OnDebuggerRemoved;
        }

        // The list stays non-null, so GetProviders afterwards returns it empty instead of
        // reloading and subscribing again.
        this.providers.Clear();
      }
    }

    private void OnDebuggerRemoved(object sender, DebuggerChangedEventArgs e)
    {
      // Debuggers never handed out through this manager are ignored.
      if (!this.debuggerCache.Contains(e.Debugger))
      {
        return;
      }

      // Remove the debugger from cache and fire removed event
      this.debuggerCache.Remove(e.Debugger);
      this.FireDebuggerRemoved(e.Debugger);
    }

    private void FireActiveDebuggerChanged([CanBeNull] IDebugger activated, [CanBeNull] IDebugger deactivated)
    {
      this.ActiveDebuggerChanged?.Invoke(this, new ActiveDebuggerChangedEventArgs(activated, deactivated));
    }

    private void FireActiveDebuggerChanged([CanBeNull] IDebugger activated)
    {
      this.ActiveDebuggerChanged?.Invoke(this, new ActiveDebuggerChangedEventArgs(activated, null));
    }

    private void FireDebuggerAdded(IDebugger debugger)
    {
      this.DebuggerAdded?.Invoke(this, new DebuggerChangedEventArgs(debugger));
    }

    private void FireDebuggerRemoved(IDebugger debugger)
    {
      this.DebuggerRemoved?.Invoke(this, new DebuggerChangedEventArgs(debugger));
    }

    private IEnumerable<IDebuggerProvider> GetProviders()
    {
      // Providers are loaded once, on first use, and subscribed to exactly once.
      if (this.providers == null)
      {
        this.providers = new List<IDebuggerProvider>(this.providerPersistence.GetProviders());
        foreach (var provider in this.providers)
        {
          provider.DebuggerRemoved += this.OnDebuggerRemoved;
        }
      }

      return this.providers;
    }
  }
}
