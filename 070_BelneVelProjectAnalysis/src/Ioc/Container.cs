#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using BelneVel.ProjectAnalysis.Ioc.Strategies;

using JetBrains.Annotations;

using ServiceProvider = System.IServiceProvider;

#endregion

namespace BelneVel.ProjectAnalysis.Ioc
{
  /// <summary>
  /// Resolution order is the registered entry, then the IServiceProvider fallback, then
  /// Func&lt;T&gt; factories, then arrays for IEnumerable&lt;T&gt;, else null.
  /// </summary>
  public class Container : IContainer
  {
    #region Constructor

    public Container()
    {
      // Registering itself lets constructors and [Dependency] properties take IContainer.
      Register(typeof(IContainer), this);
    }

    public Container(ServiceProvider serviceProvider)
        : this()
    {
      ServiceProvider = serviceProvider;
      // The provider is both the fallback for unregistered services and a resolvable service
      // itself.
      Register(typeof(ServiceProvider), serviceProvider);
    }

    #endregion Constructor

    #region Public Methods

    public void BuildUp(object instance)
    {
      BuildUp(instance, Options.PropertySelectionStrategy);
    }

    public void BuildUp(
        [NotNull] object instance, PropertySelectionStrategy strategy)
    {
      if (instance == null)
      {
        throw new ArgumentNullException(
            "instance", "Container can not build up a null object");
      }

      // A property is left unchanged when its type cannot be resolved, rather than set to null.
      var properties = strategy.SelectProperties(instance.GetType()).ToList();
      foreach (var x in properties)
      {
        var value = Resolve(x.PropertyType);
        if (value != null)
        {
          x.SetValue(instance, value, null); // no indexer
        }
      }
    }

    /// <summary>
    /// Create an instance of a type.
    /// </summary>
    /// <param name="type">Type to create</param>
    /// <returns>Created instance or null if the obejct could not be created.</returns>
    /// <remarks>
    /// The container will automatically select the best constructor and then
    /// resolve all the parameters on it. You can also modify the parameters of the
    /// constructor info that you get using <see cref="Options"/>.<see
    /// cref="ContainerOptions.ConstructorSelectionStrategy"/> before resolving anything.
    /// </remarks>
    public object Create(Type type)
    {
      return BuildInstance(type, Options.ConstructorSelectionStrategy);
    }

    /// <summary>
    /// Create an instance of a type with the given options.
    /// </summary>
    /// <param name="type">Type to create</param>
    /// <param name="containerOptions">The container options</param>
    /// <returns>Created instance or null if the object could not be created.</returns>
    /// <remarks>
    /// The container will automatically select the best constructor and then
    /// resolve all the parameters on it. You can also modify the parameters of the
    /// constructor info that you get using <see cref="Options"/>.<see
    /// cref="ContainerOptions.ConstructorSelectionStrategy"/> before resolving anything.
    /// </remarks>
    public object Create(Type type, ContainerOptions containerOptions)
    {
      return BuildInstance(
          type, containerOptions.ConstructorSelectionStrategy);
    }

    /// <summary>
    /// Create an instance of a type.
    /// </summary>
    /// <typeparam name="T">The type to create an instance for</typeparam>
    /// <returns>Created instance or null if the obejct could not be created.</returns>
    /// <remarks>
    /// The container will automatically select the best constructor and then
    /// resolve all the parameters on it. You can also modify the parameters of the
    /// constructor info that you get using <see cref="Options"/>.<see
    /// cref="ContainerOptions.ConstructorSelectionStrategy"/> before resolving.
    /// </remarks>
    public T Create<T>() where T : class
    {
      return Create(typeof(T)) as T;
    }

    /// <summary>
    /// Create an instance of a type with the provided options.
    /// </summary>
    /// <typeparam name="T">The type to create an instance for</typeparam>
    /// <param name="buildingOptions">Building options</param>
    /// <returns>Created instance or null if the obejct could not be created.</returns>
    /// <remarks>
    /// The container will automatically select the best constructor and then
    /// resolve all the parameters on it. You can also modify the parameters of the
    /// constructor info that you get using <see cref="Options"/>.<see
    /// cref="ContainerOptions.ConstructorSelectionStrategy"/> before resolving.
    /// </remarks>
    public T Create<T>(ContainerOptions buildingOptions) where T : class
    {
      return Create(typeof(T), buildingOptions) as T;
    }

    public IContainerEntry Register(Type service, object implementation)
    {
      // The closure returns the same object on every call, so even a transient entry yields this
      // one instance.
      return Register(service, c => implementation);
    }

    public IContainerEntry Register<T>(object implementation) where T : class
    {
      return Register(typeof(T), implementation);
    }

    public IContainerEntry Register<T>(T implementation) where T : class
    {
      return Register(typeof(T), (object)implementation);
    }

    public IContainerEntry Register<TSer, TImpl>() where TSer : class where TImpl : class
    {
      return Register(typeof(TSer), typeof(TImpl));
    }

    public IContainerEntry Register(Type service, Func<IContainer, object> handler)
    {
      var entry = GetOrCreateEntry(service);
      // Registering again for the same service and name adds another factory to the same entry
      // rather than a new entry. ResolveAll calls all of them.
      entry.FactoryMethods.Push(handler);
      return entry;
    }

    public IContainerEntry Register<T>(Func<IContainer, object> handler) where T : class
    {
      return Register(typeof(T), handler);
    }

    public IContainerEntry Register(Type service, Type implementation)
    {
      // Options is read when the factory runs, not at registration, so a later change to Options
      // affects it. A new instance is built on each call.
      return Register(service, c => BuildInstance(implementation, Options.ConstructorSelectionStrategy));
    }

    /// <summary>
    /// Resolve an instance of a type.
    /// </summary>
    /// <param name="service">
    /// The type to create an instance of.
    /// </param>
    /// <returns>An instance of the specified type</returns>
    public object Resolve(Type service)
    {
      return ResolveNamed(service, null);
    }

    public T Resolve<T>() where T : class
    {
      var obj = Resolve(typeof(T));
      return obj is T ? (T)obj : default(T);
    }

    public IEnumerable<object> ResolveAll(Type service)
    {
      var entry = GetEntry(service, null);
      if (entry != null)
      {
        // Select is lazy, so the factories run only when the sequence is enumerated, and again on
        // each enumeration.
        return entry.FactoryMethods.Select(x => x(this));
      }

      // The provider is asked only when no entry is registered, and gives at most one result.
      if (ServiceProvider != null)
      {
        var providedService = ServiceProvider.GetService(service);
        if (providedService != null)
        {
          return new[] { providedService };
        }
      }

      return Enumerable.Empty<object>();
    }

    public IEnumerable<T> ResolveAll<T>() where T : class
    {
      return ResolveAll(typeof(T)).OfType<T>();
    }

    /// <summary>
    /// Resolve an instance of the default requested type.
    /// </summary>
    /// <typeparam name="T">Component type.</typeparam>
    /// <param name="name">
    /// (optional) if more than one named handler defined, any of them can be requested by setting optional
    /// parameter 'name' to the particular name. if no name specified, then default handler solves
    /// request
    /// </param>
    /// <returns>
    /// An instance of with type TService that has been previously registred with
    /// <see cref="Register{T}(object)"/>
    /// </returns>
    public T ResolveNamed<T>(string name) where T : class
    {
      var obj = ResolveNamed(typeof(T), name);
      return obj is T ? (T)obj : default(T);
    }

    /// <summary>
    /// Resolve an instance of any type.
    /// </summary>
    /// <param name="service">Requested service.</param>
    /// <param name="name">
    /// (optional) if more than one named handler defined, any of them can be requested by setting optional
    /// parameter 'name' to the particular name. if no name specified, then default handler solves
    /// request
    /// </param>
    /// <returns>Instance of a type.</returns>
    public object ResolveNamed(Type service, string name)
    {
      var entry = GetEntry(service, name);
      if (entry != null)
      {
        return ResolveInstance(entry);
      }

      if (ServiceProvider != null)
      {
        var providedService = ServiceProvider.GetService(service);
        if (providedService != null)
        {
          return providedService;
        }
      }

      // This handles Func<T>: the generic argument is the type resolved each time the returned
      // delegate is called.
      if (typeof(Delegate).IsAssignableFrom(service) && service.IsGenericType
          && service.GetGenericTypeDefinition() == typeof(Func<>))
      {
        var factory = service.GetGenericArguments()[0];
        var factoryFactoryType = typeof(FactoryFactory<>).MakeGenericType(factory);
        var factoryFactory = Activator.CreateInstance(factoryFactoryType);
        return factoryFactoryType.GetMethod("Create").Invoke(factoryFactory, new object[] { this });
      }

      // This is checked before IEnumerable because string implements IEnumerable<char>. Without it
      // a string parameter would become a char array.
      if (typeof(string).IsAssignableFrom(service))
      {
        return null;
      }

      // All registrations of T are collected into a T[]. For example, two factories for IFoo give
      // an IFoo[2], and none gives an empty array.
      if (typeof(IEnumerable).IsAssignableFrom(service))
      {
        var arg = service.IsArray
                      ? service.GetElementType()
                      : service.IsGenericType ? service.GetGenericArguments()[0] : null;
        if (arg == null || !service.IsAssignableFrom(arg.MakeArrayType()))
        {
          return null;
        }

        var arr = ResolveAll(arg).ToList();
        var typedArray = Array.CreateInstance(arg, arr.Count);
        for (var i = 0; i < typedArray.Length; i++)
        {
          typedArray.SetValue(arr[i], i);
        }

        return typedArray;
      }

      return null;
    }

    #endregion Public Methods

    #region Internals

    internal ILifetime Rename(
        ContainerEntry entry,
        string name,
        Func<IContainer, object> factory)
    {
      // The renamed copy gets the extra factory and the new name. It is returned but not added to
      // entries here.
      var newEntry = entry.Clone();
      newEntry.FactoryMethods.Push(factory);
      newEntry.Name = name;
      return newEntry;
    }

    #endregion Internals

    #region Protected Methods

    protected virtual object ActivateInstance(Type type, object[] args)
    {
      // With no arguments the parameterless constructor is used.
      return args.Length == 0 ? Activator.CreateInstance(type) : Activator.CreateInstance(type, args);
    }

    /// <summary>
    /// Build a type that can be resolved (automatically construct the type)
    /// </summary>
    /// <param name="type">Type to build</param>
    /// <param name="strategy">The selection strategy</param>
    /// <returns>The new instance or null if the implementation could not be found.</returns>
    protected object BuildInstance(Type type, ConstructorSelectionStrategy strategy)
    {
      var args = DetermineConstructorArgs(type, strategy);
      // The result is null when the strategy selects no constructor.
      return args == null ? null : ActivateInstance(type, args);
    }

    private object[] DetermineConstructorArgs(Type implementation, ConstructorSelectionStrategy selectionStrategy)
    {
      var args = new List<object>();

      var constructor = selectionStrategy.SelectCostructor(implementation);
      if (constructor == null)
      {
        return null;
      }

      // Parameters are resolved by type without a name, and any that cannot be resolved are passed
      // as null.
      args.AddRange(constructor.GetParameters().Select(info => ResolveNamed(info.ParameterType, null)));

      return args.ToArray();
    }

    #endregion Protected Methods

    #region Private Methods

    private ContainerEntry GetEntry(Type service, string name)
    {
      // A null service with a name matches by name alone. Otherwise both must match, so a null
      // name finds only unnamed entries.
      return service == null && name != null
                 ? entries.FirstOrDefault(x => x.Name == name)
                 : entries.FirstOrDefault(x => x.ServiceType == service && x.Name == name);
    }

    private ContainerEntry GetOrCreateEntry(Type service, string name = null)
    {
      var entry = GetEntry(service, name);
      if (entry == null)
      {
        entry = new ContainerEntry(this) { ServiceType = service, Name = name };
        entries.Add(entry);
      }

      return entry;
    }

    private object ResolveInstance(ContainerEntry entry)
    {
      switch (entry.Lifetime)
      {
        case Lifetime.None:
          // A transient entry runs a factory on every call. A singleton entry returns its stored
          // instance.
          return entry.FactoryMethods.Last()(this);
        case Lifetime.Singleton:
          return entry.Instance;

        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    #endregion Private Methods

    #region Fields

    private readonly List<ContainerEntry> entries = new List<ContainerEntry>();

    private ContainerOptions options = new ContainerOptions();

    #endregion Fields

    #region Private Classes

    private class FactoryFactory<T>
    {
      #region Public Methods

      public Func<T> Create(Container container)
      {
        // Resolution is deferred until the returned Func is invoked, so each call resolves again.
        return () => (T)container.ResolveNamed(typeof(T), null);
      }

      #endregion Public Methods
    }

    #endregion Private Classes

    #region Properties

    public ContainerOptions Options
    {
      get
      {
        return options;
      }
      set
      {
        // A new value applies to later Create and BuildUp calls and to factories registered by
        // implementation type.
        options = value;
      }
    }

    #endregion Properties

    #region Protected Properties

    protected ServiceProvider ServiceProvider { get; set; }

    #endregion Protected Properties
  }
}
