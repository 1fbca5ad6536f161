namespace BelneVel.KrlInterpreter.Memory
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Linq;
  using Exceptions;
  using BelneVel.Krl2.Contracts;
  using BelneVel.Krl2.ObjectModel;

  /// <summary>
  ///   Manager for all memory scopes and <see cref="IMemoryValue" />s.
  /// </summary>
  public class MemoryManager : IMemoryManager, IDisposable
  {
    private readonly IDefaultValueProvider defaultValueProvider;
    private readonly List<IMemoryValueFactoryExtension> factoryExtensions;
    private readonly List<IMemoryScopeInitializer> scopeInitializationExtensions;
    /// <summary>
    /// Function scopes are held only weakly, so a scope no longer used by any caller can be
    /// collected without being closed first.
    /// </summary>
    private readonly List<WeakReference> functionScopes;
    private readonly Dictionary<IKrlModule, MemoryScope> moduleScopes;
    private readonly object scopeLock;
    private bool disposed;
    /// <summary>
    /// This is volatile because GetGlobalScope reads it outside the lock in its double-checked
    /// creation.
    /// </summary>
    private volatile MemoryScope globalScope;

    /// <summary>
    ///   Initializes a new instance of the <see cref="MemoryManager" /> class.
    /// </summary>
    /// <param name="krlNode">A Krl node whose module's model is a <see cref="IKrlModel" />.</param>
    public MemoryManager(IKrlNode krlNode)
      : this(krlNode.Module?.Model)
    {
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="MemoryManager" /> class.
    /// </summary>
    /// <param name="krlModel">The Krl model.</param>
    public MemoryManager(IKrlModel krlModel)
      : this(krlModel, new BuildInDefaultValueProvider(krlModel?.RootPath))
    {
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="MemoryManager" /> class.
    /// </summary>
    /// <param name="krlModel">The Krl model.</param>
    /// <param name="defaultValueProvider">The provider for default values of unassigned variables.</param>
    /// <exception cref="ArgumentNullException"><paramref name="defaultValueProvider" /> is <c>null</c>.</exception>
    public MemoryManager(IKrlModel krlModel, IDefaultValueProvider defaultValueProvider)
    {
      this.Model = krlModel;
      this.scopeLock = new object();
      this.moduleScopes = new Dictionary<IKrlModule, MemoryScope>();
      this.functionScopes = new List<WeakReference>();
      this.factoryExtensions = new List<IMemoryValueFactoryExtension>(2);
      // The built-in scope initializer is always first, so registered initializers run after it.
      this.scopeInitializationExtensions = new List<IMemoryScopeInitializer>(2) { new BuildInScopeInitializer() };
      this.defaultValueProvider = defaultValueProvider ?? throw new ArgumentNullException(nameof(defaultValueProvider));
    }

    /// <summary>
    ///   Finalizes an instance of the <see cref="MemoryManager" /> class.
    /// </summary>
    ~MemoryManager()
    {
      this.Dispose(false);
    }

    /// <summary>
    ///   Gets the <see cref="IKrlModel" /> the memory is managed for.
    /// </summary>
    public IKrlModel Model { get; }

    /// <summary>
    ///   Gets a read-only list of all <see cref="IMemoryValueFactoryExtension" />s.
    /// </summary>
    public IReadOnlyList<IMemoryValueFactoryExtension> FactoryExtensions => this.factoryExtensions;

    /// <summary>
    ///   Gets a read only list of all <see cref="IMemoryScopeInitializer" />s.
    /// </summary>
    public IReadOnlyList<IMemoryScopeInitializer> ScopeInitializationExtensions => this.scopeInitializationExtensions;

    /// <summary>
    ///   Occurs when a new scope has been created.
    /// </summary>
    public event EventHandler<MemoryScopeEventArgs> ScopeCreated;

    /// <summary>
    ///   Occurs when a scope has been disposed.
    /// </summary>
    public event EventHandler<MemoryScopeEventArgs> ScopeDisposed;

    /// <summary>
    ///   Gets a list of all <see cref="IMemoryScope" />s managed by this instance.
    /// </summary>
    /// <returns>A list of <see cref="IMemoryScope" />s.</returns>
    public IList<IMemoryScope> GetManagedScopes()
    {
      this.EnsureNotDisposed();
      List<IMemoryScope> scopes = new List<IMemoryScope>();
      lock (this.scopeLock)
      {
        // The field is copied once so the null check and the add see the same instance even if
        // Reset runs concurrently.
        MemoryScope gScope = this.globalScope;
        if (gScope != null)
        {
          scopes.Add(gScope);
        }

        scopes.AddRange(this.moduleScopes.Values);

        scopes.AddRange(
          this.functionScopes.Where(w => w.IsAlive)
            .Select(w => (VolatileMemoryScope)w.Target));
      }

      return scopes;
    }

    /// <summary>
    ///   Gets the global <see cref="IMemoryScope" />.
    /// </summary>
    /// <returns>The <see cref="IMemoryScope" />.</returns>
    public IMemoryScope GetGlobalScope()
    {
      this.EnsureNotDisposed();

      // This fast path runs without the lock; the check is repeated under the lock so only one
      // global scope is ever built.
      if (this.globalScope != null)
      {
        return this.globalScope;
      }

      MemoryScope createdScope;
      lock (this.scopeLock)
      {
        if (this.globalScope != null)
        {
          return this.globalScope;
        }

        createdScope = this.CreateGlobalScope();

        // Initializers run while the lock is held and before the field is assigned, so a
        // concurrent lock-free reader only sees a fully initialized scope.
        foreach (IMemoryScopeInitializer extension in this.scopeInitializationExtensions)
        {
          extension.InitializeGlobalScope(createdScope);
        }

        this.globalScope = createdScope;
      }


      // The event is raised outside the lock so handlers can call back into the manager without
      // deadlocking.
      this.ScopeCreated?.Invoke(this, new MemoryScopeEventArgs(createdScope));
      return createdScope;
    }

    /// <summary>
    ///   Gets the <see cref="IMemoryScope" /> of a module.
    /// </summary>
    /// <param name="module">The module.</param>
    /// <returns>The <see cref="IMemoryScope" />.</returns>
    /// <exception cref="ArgumentException">The module is not part of the managed model.</exception>
    public IMemoryScope GetModuleScope(IKrlModule module)
    {
      if (module.Model != this.Model)
      {
        throw new ArgumentException("The module is not part of the managed model.", nameof(module));
      }

      this.EnsureNotDisposed();

      MemoryScope moduleScope;
      // This dictionary lookup happens under the lock, and the lookup is repeated under the lock
      // before a scope is created.
      lock (this.scopeLock)
      {
        if (this.moduleScopes.TryGetValue(module, out moduleScope))
        {
          return moduleScope;
        }
      }

      // The global scope is fetched before the lock is taken, because GetGlobalScope takes the
      // same lock and may raise its own event.
      IMemoryScope global = this.GetGlobalScope();

      lock (this.scopeLock)
      {
        if (this.moduleScopes.TryGetValue(module, out moduleScope))
        {
          return moduleScope;
        }

        moduleScope = this.CreateModuleScope(global, module);

        this.moduleScopes.Add(module, moduleScope);
      }


      this.ScopeCreated?.Invoke(this, new MemoryScopeEventArgs(moduleScope));
      return moduleScope;
    }

    /// <summary>
    ///   Creates a <see cref="IVolatileMemoryScope" /> for a function call.
    /// </summary>
    /// <param name="function">The function.</param>
    /// <returns>The <see cref="IVolatileMemoryScope" />.</returns>
    /// <exception cref="InvalidOperationException">Memory scope creation is not allowed in current state.</exception>
    /// <exception cref="ArgumentException">The function is not part of the managed model.-or-The function is not part of a module.</exception>
    public IVolatileMemoryScope CreateFunctionScope(IKrlFunction function)
    {
      return this.CreateFunctionScope(function, new List<object>());
    }

    /// <summary>
    ///   Creates a <see cref="IVolatileMemoryScope" /> for a function call.
    /// </summary>
    /// <param name="function">The function.</param>
    /// <param name="arguments">The fucntion arguments.</param>
    /// <returns>The <see cref="IVolatileMemoryScope" />.</returns>
    /// <exception cref="InvalidOperationException">Memory scope creation is not allowed in current state.</exception>
    /// <exception cref="ArgumentException">The function is not part of the managed model.-or-The function is not part of a module.</exception>
    public IVolatileMemoryScope CreateFunctionScope(IKrlFunction function, IList<object> arguments)
    {
      if (function.Module == null)
      {
        throw new ArgumentException("The function is not part of a module.", nameof(function));
      }

      if (function.Module.Model != this.Model)
      {
        throw new ArgumentException("The function is not part of the managed model.", nameof(function));
      }

      this.EnsureNotDisposed();

      if (this.PreventScopeCreation)
      {
        throw new InvalidOperationException("Memory scope creation is not allowed in current state.");
      }

      // The module scope is created on demand, so the first call into a module also builds that
      // module's scope as the parent.
      IMemoryScope module = this.GetModuleScope(function.Module);

      VolatileMemoryScope functionScope;
      lock (this.scopeLock)
      {
        functionScope = this.CreateFunctionScope(module, function, arguments);
        this.functionScopes.Add(new WeakReference(functionScope));
      }


      this.ScopeCreated?.Invoke(this, new MemoryScopeEventArgs(functionScope));
      return functionScope;
    }

    /// <summary>
    ///   Registers an <see cref="IMemoryValueFactoryExtension" />.
    /// </summary>
    /// <param name="factoryExtension"><see cref="IMemoryValueFactoryExtension" />.</param>
    /// <exception cref="ArgumentNullException"><paramref name="factoryExtension" /> is <c>null</c>.</exception>
    /// <exception cref="InvalidOperationException">Memory extension is not allowed after global scope initialization.</exception>
    public void RegisterExtension(IMemoryValueFactoryExtension factoryExtension)
    {
      if (factoryExtension == null)
      {
        throw new ArgumentNullException(nameof(factoryExtension));
      }

      // Factory extensions are used while scopes are built, so registering one after the global
      // scope exists would leave earlier scopes without it.
      if (this.globalScope != null)
      {
        throw new InvalidOperationException("Memory extension is not allowed after global scope initialization.");
      }

      this.factoryExtensions.Add(factoryExtension);
    }

    /// <summary>
    ///   Registers an <see cref="IMemoryScopeInitializer" />.
    /// </summary>
    /// <param name="scopeInitializationExtension"><see cref="IMemoryScopeInitializer" />.</param>
    /// <exception cref="ArgumentNullException"><paramref name="scopeInitializationExtension" /> is <c>null</c>.</exception>
    /// <exception cref="InvalidOperationException">Memory extension is not allowed after global scope initialization.</exception>
    public void RegisterExtension(IMemoryScopeInitializer scopeInitializationExtension)
    {
      if (scopeInitializationExtension == null)
      {
        throw new ArgumentNullException(nameof(scopeInitializationExtension));
      }

      if (this.globalScope != null)
      {
        throw new InvalidOperationException("Memory extension is not allowed after global scope initialization.");
      }

      this.scopeInitializationExtensions.Add(scopeInitializationExtension);
    }

    /// <summary>
    /// Gets or sets the value indicating whether scope creation is prohibited.
    /// </summary>
    public bool PreventScopeCreation { get; set; }

    /// <summary>
    ///   resets the memory manager by removing all scopes.
    /// </summary>
    public void Reset()
    {
      // Scopes are dropped here without being closed and without ScopeDisposed events, unlike
      // Dispose.
      lock (this.scopeLock)
      {
        this.moduleScopes.Clear();
        this.functionScopes.Clear();
        this.globalScope = null;
      }
    }

    /// <summary>
    ///   Disposes the object.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    ///   Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected virtual void Dispose(bool disposing)
    {
      if (this.disposed)
      {
        return;
      }

      this.disposed = true;

      // From the finalizer, other managed objects may already be finalized, so only the disposed
      // flag is set.
      if (!disposing)
      {
        return;
      }

      // Scopes are closed innermost first: functions, then modules, then the global scope.
      lock (this.scopeLock)
      {
        List<VolatileMemoryScope> openFunctionScopes = this.functionScopes.Where(w => w.IsAlive).Select(w => (VolatileMemoryScope)w.Target).ToList();

        // Clearing before the loop means scopes whose close calls back into OnFunctionScopeDisposed
        // are no longer found in the list, so each raises ScopeDisposed only once.
        this.functionScopes.Clear();

        foreach (VolatileMemoryScope functionScope in openFunctionScopes)
        {
          if (functionScope != null)
          {
            functionScope.Close();
            this.ScopeDisposed?.Invoke(this, new MemoryScopeEventArgs(functionScope));
          }
        }

        foreach (MemoryScope moduleScope in this.moduleScopes.Values)
        {
          moduleScope.Close();
          this.ScopeDisposed?.Invoke(this, new MemoryScopeEventArgs(moduleScope));
        }

        this.moduleScopes.Clear();

        MemoryScope gScope = this.globalScope;
        if (gScope != null)
        {
          gScope.Close();
          this.ScopeDisposed?.Invoke(this, new MemoryScopeEventArgs(gScope));
        }

        this.globalScope = null;
      }
    }

    private static IVariableDeclaration FindDeclaration(IList<IKrlDeclaration> declarations, string parameterName)
    {
      foreach (IVariableDeclaration variableDeclaration in declarations.OfType<IVariableDeclaration>())
      {
        foreach (string idName in variableDeclaration.GetIds().Select(x => x.Name))
        {
          // KRL names are case-insensitive; a missing declaration for a declared parameter is
          // treated as a memory error.
          if (string.Equals(idName, parameterName, StringComparison.CurrentCultureIgnoreCase))
          {
            return variableDeclaration;
          }
        }
      }

      throw new MemoryException("The declaration for parameter " + parameterName + " could not be found.");
    }

    private static IEnumerable<IKrlDeclaration> GetNotGlobalDeclarations(IKrlModule module)
    {
      // Global declarations in the data file belong to the global scope, so the module scope gets
      // only the local ones; declarations without modifiers are always local.
      foreach (IKrlDeclaration declaration in module.DatFile.DeclarationList)
      {
        DeclarationWithModifiers dec = declaration as DeclarationWithModifiers;
        if (dec != null)
        {
          if (!dec.Global)
          {
            yield return dec;
          }
        }
        else
        {
          yield return declaration;
        }
      }
    }

    private VolatileMemoryScope CreateFunctionScope(IMemoryScope parentScope, IKrlFunction function, IList<object> arguments)
    {
      if (this.PreventScopeCreation)
      {
        throw new InvalidOperationException("Memory scope creation is not allowed in current state.");
      }

      // Ticks make the scope name unique among repeated calls of the same function.
      VolatileMemoryScope scope = new VolatileMemoryScope(this, parentScope, $"FunctionScope-{function.Name}-{DateTime.Now.Ticks}", this.OnFunctionScopeDisposed, function)
      {
        Type = function.IsModuleFunction ? ScopeType.ModuleFunction : ScopeType.SubFunction
      };

      List<IKrlDeclaration> declarations = function.GetStatements().OfType<IKrlDeclaration>().ToList();
      HashSet<string> allocatedParameters = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
      for (int i = 0; i < function.ParameterDefinitions.Count; i++)
      {
        // Trailing parameters with no argument are left to the initializer below, which gives them
        // their declared defaults.
        if (i > arguments.Count - 1)
        {
          break; // Stop if no further input for parameter translation is given.
        }

        IKrlParameterDefinition parameter = function.ParameterDefinitions[i];
        string name = parameter.Id.Name;
        IVariableDeclaration declaration = FindDeclaration(declarations, name);
        allocatedParameters.Add(name);
        object argument = arguments[i];
        // A null argument means an omitted optional argument. Array parameters get a one-element
        // placeholder array, and other parameters are allocated uninitialized.
        if (argument == null)
        {
          object defaultValue = this.GetDefaultValue(parameter);
          if (defaultValue != null)
          {
            scope.Allocate(name, declaration, defaultValue);
          }
          else
          {
            scope.Allocate(name, declaration);
          }
        }
        else
        {
          bool? @in = parameter.In;
          // IN parameters receive the passed value as their own allocation, while OUT and
          // unspecified parameters must alias the caller's variable through a memory-value
          // reference.
          if (@in.HasValue && @in.Value)
          {
            scope.Allocate(name, declaration, argument, false);
          }
          else
          {
            IMemoryValue memoryValue = argument as IMemoryValue;
            if (memoryValue != null)
            {
              scope.DefineReference(name, declaration, memoryValue);
            }
            else
            {
              throw InterpreterException.Unknown("No reference passed to out parameter \"" + name + "\"");
            }
          }
        }
      }

      // Parameters already bound are excluded, so the declaration initializer does not overwrite
      // them.
      ScopeInitializer initializer = new ScopeInitializer(scope)
      {
        Filter = name => !allocatedParameters.Contains(name)
      };
      initializer.InitializeScope(declarations);
      initializer.AddFunctionScopeVariables();

      return scope;
    }
    private MemoryScope CreateGlobalScope()
    {
      if (this.PreventScopeCreation)
      {
        throw new InvalidOperationException("Memory scope creation is not allowed in current state.");
      }

      GlobalScopeBuilder builder = new GlobalScopeBuilder(this, this.defaultValueProvider);
      return builder.Build();
    }

    private MemoryScope CreateModuleScope(IMemoryScope parentScope, IKrlModule module)
    {
      if (this.PreventScopeCreation)
      {
        throw new InvalidOperationException("Memory scope creation is not allowed in current state.");
      }

      MemoryScope scope = new MemoryScope(this, parentScope, "ModuleScope-" + module.Name, module.Model, module, null)
      {
        Type = ScopeType.Module
      };

      if (module.ModuleType == ModuleType.Custom && module.HasDatFile())
      {
        ScopeInitializer initializer = new ScopeInitializer(scope);
        initializer.InitializeScope(GetNotGlobalDeclarations(module));
      }

      return scope;
    }

    private void EnsureNotDisposed()
    {
      if (this.disposed)
      {
        throw new ObjectDisposedException("Memory manager already disposed.");
      }
    }

    private object GetDefaultValue(IKrlParameterDefinition functionParameter)
    {
      // Only array-typed parameters get a substitute value; null tells the caller to allocate
      // without a value.
      if (!(functionParameter.Type is ArrayOf))
      {
        return null;
      }

      return new KrlArray(1);
    }

    private void OnFunctionScopeDisposed(VolatileMemoryScope functionScope)
    {
      bool exists = false;
      lock (this.scopeLock)
      {
        // The loop searches backwards because recently created scopes are usually closed first.
        for (int i = this.functionScopes.Count - 1; i >= 0; i--)
        {
          WeakReference reference = this.functionScopes[i];
          if (reference.IsAlive && ReferenceEquals(reference.Target, functionScope))
          {
            this.functionScopes.RemoveAt(i);
            exists = true;
            break;
          }
        }
      }

      // The event is raised outside the lock, and only for a scope that was still registered, so
      // each scope raises at most one event from this path.
      if (exists)
      {
        this.ScopeDisposed?.Invoke(this, new MemoryScopeEventArgs(functionScope));
      }
    }
  }
}
