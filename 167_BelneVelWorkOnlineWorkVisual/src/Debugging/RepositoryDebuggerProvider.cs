/*
 * Supplies KRC debuggers for file repositories, caching them per repository and tearing them down
 * when the repository manager reports a repository deleted. GetDebuggers resolves a repository by
 * URI. It returns the cached debuggers, or builds a new KrcDebugger when the active connection
 * target is a KrcConnectionTarget. The new debugger gets its services registered as factories and
 * is added to the cache. When a repository is deleted, each cached debugger is detached, announced
 * through DebuggerRemoved, and disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using JetBrains.Annotations;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Logging;
using BelneVel.Debugging;
using BelneVel.Debugging.Watch;
using BelneVel.Krl2.Contracts;
using BelneVel.OnlineServicesFacade;
using BelneVel.WorkOnline.Connections;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.Repository;
using Syritia.UIFramework;

namespace BelneVel.WorkOnlineWorkVisual.Debugging
{
  public class RepositoryDebuggerProvider : IDebuggerProvider
  {
    private readonly IContainer container;
    private readonly IKrlModelManager krlModelManager;
    private readonly IRepositoryManager repositoryManager;
    /// <summary>
    /// Entries are added by AddToCache and removed only in OnRepositoryDeleted.
    /// </summary>
    private readonly Dictionary<IFileRepository, List<IDebugger>> debuggersCache = new Dictionary<IFileRepository, List<IDebugger>>();

    [InjectionConstructor]
    public RepositoryDebuggerProvider(
      [NotNull] IRepositoryManager repositoryManager,
      IKrlModelManager krlModelManager,
      IContainer container)
    {
      this.repositoryManager = repositoryManager ?? throw new ArgumentNullException(nameof (repositoryManager));
      this.krlModelManager = krlModelManager;
      this.container = container;
      // The subscription is made in the constructor. A null repositoryManager throws before it is
      // reached.
      repositoryManager.RepositoryDeleted += OnRepositoryDeleted;
    }

    public event EventHandler<DebuggerChangedEventArgs> DebuggerRemoved;

    /// <summary>
    /// As an iterator, nothing runs until enumeration. An unknown URI or a non-KRC connection
    /// yields an empty sequence.
    /// </summary>
    public IEnumerable<IDebugger> GetDebuggers(string uri)
    {
      IFileRepository fileRepository = repositoryManager.GetRepository(uri);
      if (fileRepository == null)
        yield break;

      if (debuggersCache.TryGetValue(fileRepository, out var value))
      {
        foreach (var iKrcDebugger in value)
          yield return iKrcDebugger;
      }
      else
      {
        var connectionTarget = (fileRepository.GetService(typeof(IConnectionManager)) as IConnectionManager)?.GetActiveConnectionTarget() as KrcConnectionTarget;
        if (connectionTarget == null)
          yield break;

        // GetKrcDebugger caches the new debugger, so later calls for the same repository return
        // that instance.
        yield return GetKrcDebugger(fileRepository, connectionTarget);
      }
    }

    protected virtual void RaiseDebuggerRemoved(DebuggerChangedEventArgs e)
    {
      // Copies the delegate to a local before invoking it.
      var handler = DebuggerRemoved;
      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Appends to the repository's existing list, replacing a null stored list with a new one.
    /// Otherwise it starts a single-item list.
    /// </summary>
    private void AddToCache(IFileRepository repository, IDebugger debugger)
    {
      List<IDebugger> iDebuggerList;
      if (debuggersCache.TryGetValue(repository, out iDebuggerList))
      {
        if (iDebuggerList == null)
          iDebuggerList = new List<IDebugger>();

        iDebuggerList.Add(debugger);
        debuggersCache[repository] = iDebuggerList;
      }
      else
      {
        debuggersCache[repository] = new List<IDebugger>() { debugger };
      }

    }

    private IVariableService CreateKrcVariables(
      IVariableWatcher variableWatcher,
      DeviceInfo deviceInfo,
      string rootPath,
      ICredentialProvider credentialProvider)
    {
      // Variables persist in ConfigMon.ini at the repository root. The file handling facade is
      // only created when the persistence needs to download.
      IVariableDescriptionPersistence persistence = new RepositoryVariablesPersistence(Path.Combine(rootPath, "ConfigMon.ini"), () => new FileHandlingFacade(deviceInfo, credentialProvider));
      // The model and the current editor path are passed as delegates and evaluated only when the
      // service invokes them.
      return new KrcVariableService(variableWatcher, persistence, () => ResolveModel(rootPath), GetCurrentEditorPath);
    }

    private string GetCurrentEditorPath()
    {
      // Returns null when there is no current editor or its control does not provide a file path.
      IFrameworkWindow2 currentEditor = (IFrameworkWindow2) container.Resolve<IUIFramework2>().CurrentEditor;
      return (currentEditor?.Control as IFilePathProvider)?.Path;
    }

    private IDebugger GetKrcDebugger(IFileRepository fileRepository, IKrcConnectionTarget connectionTarget)
    {
      RepositoryFileStore repositoryFileStore = new RepositoryFileStore(fileRepository);

      KrcDebugger debugger = new KrcDebugger(connectionTarget.DeviceInfo, repositoryFileStore);
      ICredentialProvider credentialProvider = container.Resolve<ICredentialProvider>();

      // Services are registered as factories. The IVariableService factory obtains its watcher
      // from the provider s, so it uses the registered IVariableWatcher.
      debugger.AddService(typeof(IVariableWatcher), (s, o) => new VariableWatcher(connectionTarget.DeviceInfo, credentialProvider));

      debugger.AddService(typeof(IVariableService), (s, o) => CreateKrcVariables((IVariableWatcher) s.GetService(typeof(IVariableWatcher)), connectionTarget.DeviceInfo, fileRepository.RootPath, credentialProvider));

      debugger.AddService(typeof(IDebuggerMessages), (s, o) => new KrcDebuggerMessages(debugger, connectionTarget.DeviceInfo, credentialProvider));

      debugger.AddService(typeof(IRuntimeManagerFacade), (s, o) => new RuntimeManagerFacade(connectionTarget.DeviceInfo, credentialProvider, false));

      debugger.AddService(typeof(ICredentialProvider), (s, o) => credentialProvider);

      AddToCache(fileRepository, debugger);
      return debugger;
    }

    private void OnRepositoryDeleted(object sender, RepositoryManagerChangedEventArgs e)
    {
      IFileRepository changedFileRepository = e.ChangedFileRepository;
      if (!debuggersCache.TryGetValue(changedFileRepository, out var value))
        return;

      // The entry is removed before teardown. The finally block disposes each debugger even if
      // Detach or an event handler throws.
      debuggersCache.Remove(changedFileRepository);
      foreach (IDebugger iKrcDebugger in value)
      {
        try
        {
          iKrcDebugger.Detach();
          RaiseDebuggerRemoved(new DebuggerChangedEventArgs(iKrcDebugger));
        }
        finally
        {
          iKrcDebugger.Dispose();
        }
      }
    }

    private ILazyLoadingModel ResolveModel(string rootPath)
    {
      return krlModelManager.GetModel(rootPath);
    }
  }
}
