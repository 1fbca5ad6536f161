/*
 * Keeps an ordered list of registrations, each with a service type, an optional name, a lifetime
 * and a factory. Create, Resolve and ResolveAll run inside a per-thread request, so instances
 * without a singleton or per-process lifetime are shared only within one top-level call.
 * Constructors are chosen by reflection, and their parameters are resolved recursively through
 * ResolveNamed. When a service is not registered, ResolveNamed can also synthesize Func<T>
 * factories and arrays for enumerable services. BuildUp fills properties of an existing object
 * from the same lookup.
 */
namespace BelneVel.CoreUtil.DependencyInjection
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// The dependency-injection container. The newest registration of a service wins; services
    /// that are not registered are asked from the service provider given at construction.
    /// </summary>
    public class Container : IExtendedContainer
    {
        /// <summary>
        /// Per-process instances, keyed by service type and shared by every Container in the
        /// process; access is guarded by locking this dictionary.
        /// </summary>
        private static readonly Dictionary<Type, object> ProcessInstances = new Dictionary<Type, object>();

        /// <summary>
        /// The instances of the current top-level call on this thread, one per entry, and null
        /// between calls; only InRequest creates and resets it.
        /// </summary>
        [ThreadStatic]
        private static Dictionary<ContainerEntry, object> currentRequest;

        /// <summary>
        /// Order matters here: FindEntry takes the last match, and ResolveAll returns entries in
        /// this order.
        /// </summary>
        private readonly List<ContainerEntry> entries = new List<ContainerEntry>();

        public Container()
        {
            // The container registers itself first, so a later registration for IContainer or
            // IExtendedContainer takes its place in lookups.
            this.Register(typeof(IContainer), this);
            this.Register(typeof(IExtendedContainer), this);
        }

        public Container(IServiceProvider serviceProvider)
            : this()
        {
            this.ServiceProvider = serviceProvider;
        }

        protected IServiceProvider ServiceProvider { get; }

        /// <summary>Gets or sets the options of the container (which properties BuildUp sets).</summary>
        public ContainerOptions Options { get; set; }

        public object Create(Type type)
        {
            // Builds the type directly without looking for a registration of it, so its registered
            // lifetime is not used; its dependencies still come from the registrations.
            return this.InRequest(() => this.BuildInstance(type));
        }

        public T Create<T>() where T : class
        {
            return this.Create(typeof(T)) as T;
        }

        public void BuildUp(object instance)
        {
            if (instance == null)
            {
                throw new ArgumentNullException(nameof(instance));
            }

            // A strategy in Options chooses the properties when one is set. Otherwise the writable
            // public properties marked with DependencyAttribute are used, including markings
            // inherited from base declarations.
            var properties = this.Options?.PropertySelectionStrategy?.SelectProperties(instance.GetType())
                ?? instance.GetType().GetProperties().Where(p => p.CanWrite && p.IsDefined(typeof(DependencyAttribute), true));
            foreach (var property in properties)
            {
                var value = this.Resolve(property.PropertyType);
                // A property that cannot be resolved keeps its current value instead of being set
                // to null.
                if (value != null)
                {
                    property.SetValue(instance, value, null);
                }
            }
        }

        public object Resolve(Type service)
        {
            return this.ResolveNamed(service, null);
        }

        public T Resolve<T>() where T : class
        {
            return this.Resolve(typeof(T)) as T;
        }

        public T ResolveNamed<T>(string name) where T : class
        {
            return this.ResolveNamed(typeof(T), name) as T;
        }

        public object ResolveNamed(Type service, string name)
        {
            // A null name finds only unnamed entries.
            var entry = this.FindEntry(service, name);
            if (entry != null)
            {
                return this.InRequest(() => this.ResolveInstance(entry));
            }

            // A named lookup has no fallback: with no entry of that name the result is null.
            if (name != null)
            {
                return null;
            }

            var provided = this.ServiceProvider?.GetService(service);
            if (provided != null)
            {
                return provided;
            }

            // A non-generic service that is neither registered nor provided, string among them,
            // yields null.
            if (service == typeof(string) || !service.IsGenericType)
            {
                return null;
            }

            // Only the first generic argument counts; for example, IEnumerable<IPlugin> gives
            // IPlugin.
            var argument = service.GetGenericArguments()[0];
            if (service.GetGenericTypeDefinition() == typeof(Func<>))
            {
                // CreateFactory is generic, so it is bound by reflection to build a typed Func<T>;
                // every call of that Func resolves T anew.
                var method = typeof(Container).GetMethod(nameof(this.CreateFactory), BindingFlags.NonPublic | BindingFlags.Instance).MakeGenericMethod(argument);
                return method.Invoke(this, null);
            }

            // An enumerable interface that an array of the argument satisfies, such as
            // IEnumerable<T> or IList<T>, gets every registration of T in registration order. With
            // no registrations the result is an empty array, not null, and List<T> does not
            // qualify.
            if (typeof(IEnumerable).IsAssignableFrom(service) && service.IsAssignableFrom(argument.MakeArrayType()))
            {
                var all = this.ResolveAll(argument).ToList();
                // Array.CreateInstance gives a T[] rather than an object[], so the result can be
                // cast to the requested interface.
                var array = Array.CreateInstance(argument, all.Count);
                for (var i = 0; i < all.Count; i++)
                {
                    array.SetValue(all[i], i);
                }

                return array;
            }

            return null;
        }

        public IEnumerable<object> ResolveAll(Type service)
        {
            // Named and unnamed entries alike are included. Both ToList calls make creation eager,
            // and each entry gets its own request unless one is already running.
            var found = this.entries.Where(e => e.ServiceType == service).ToList();
            return found.Select(e => this.InRequest(() => this.ResolveInstance(e))).ToList();
        }

        public IContainerEntry Register(Type service, Func<IContainer, object> handler)
        {
            // A new entry starts unnamed with the default lifetime; Named and WithLifetime on the
            // returned entry change this.
            var entry = new ContainerEntry(this, service, handler);
            this.entries.Add(entry);
            return entry;
        }

        public IContainerEntry Register<T>(Func<IContainer, object> handler) where T : class
        {
            return this.Register(typeof(T), handler);
        }

        public IContainerEntry Register(Type service, object implementation)
        {
            // The factory returns the same object on every call, whatever the lifetime.
            return this.Register(service, c => implementation);
        }

        public IContainerEntry Register(Type service, Type implementation)
        {
            // Each factory run builds a new instance, so the lifetime decides how often one is
            // made.
            return this.Register(service, c => this.BuildInstance(implementation));
        }

        public IContainerEntry Register<T>(object implementation) where T : class
        {
            return this.Register(typeof(T), implementation);
        }

        /// <summary>
        /// Registers the instance as the service of its static type.
        /// </summary>
        public IContainerEntry Register<T>(T instance) where T : class
        {
            return this.Register(typeof(T), instance);
        }

        public IContainerEntry Register<TService, TImplementation>()
            where TService : class
            where TImplementation : class
        {
            return this.Register(typeof(TService), typeof(TImplementation));
        }

        public IContainerEntry RegisterInstance<TService, TImplementation>(TImplementation instance)
            where TService : class
            where TImplementation : class, TService
        {
            // A null instance throws here rather than registering a factory that returns null.
            return this.Register(typeof(TService), (object)instance ?? throw new ArgumentNullException(nameof(instance)));
        }

        public IContainerEntry RegisterService<TService, TImplementation>()
            where TService : class
            where TImplementation : class, TService
        {
            return this.Register<TService, TImplementation>();
        }

        public void Unregister(IContainerEntry entry)
        {
            // An entry of another type becomes null, and nothing is removed. Removing an entry
            // drops its cached singleton with it, while per-process instances stay in the static
            // table.
            this.entries.Remove(entry as ContainerEntry);
        }

        /// <summary>
        /// The value for one constructor parameter: the registered service of the parameter's type.
        /// </summary>
        protected virtual object ResolveServiceForConstructorArgument(ParameterInfo constructorParameter)
        {
            return this.ResolveNamed(constructorParameter.ParameterType, null);
        }

        protected object BuildInstance(Type type)
        {
            var constructors = type.GetConstructors();
            // A constructor marked with InjectionConstructorAttribute wins; otherwise the one with
            // the most parameters is used, for example (IA, IB) over (IA).
            var constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectionConstructorAttribute), false))
                              ?? constructors.OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (constructor == null)
            {
                // Without a public constructor, a struct gets its default value and a reference
                // type such as an interface yields null.
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }

            // Each parameter goes through the overridable hook, and a parameter that cannot be
            // resolved is passed as null.
            var args = constructor.GetParameters().Select(this.ResolveServiceForConstructorArgument).ToArray();
            return constructor.Invoke(args);
        }

        private Func<T> CreateFactory<T>()
        {
            return () => (T)this.Resolve(typeof(T));
        }

        private ContainerEntry FindEntry(Type service, string name)
        {
            return this.entries.LastOrDefault(e => e.ServiceType == service && e.Name == name);
        }

        private object InRequest(Func<object> resolve)
        {
            // Nested calls, such as constructor parameters resolved while an instance is being
            // built, join the running request.
            if (currentRequest != null)
            {
                return resolve();
            }

            currentRequest = new Dictionary<ContainerEntry, object>();
            try
            {
                return resolve();
            }
            finally
            {
                // The reset sits in finally, so an exception cannot leave an old request whose
                // instances the next call would share.
                currentRequest = null;
            }
        }

        private object ResolveInstance(ContainerEntry entry)
        {
            switch (entry.Lifetime)
            {
                case Lifetime.Singleton:
                    // Locking the entry makes concurrent first calls run the factory only once.
                    lock (entry)
                    {
                        // HasInstance is kept apart from Instance, so a factory that returns null
                        // still runs only once.
                        if (!entry.HasInstance)
                        {
                            entry.Instance = entry.Factory(this);
                            entry.HasInstance = true;
                        }

                        return entry.Instance;
                    }

                case Lifetime.PerProcess:
                    lock (ProcessInstances)
                    {
                        // The key is the service type, not the entry, so two entries for one
                        // service share whichever instance was created first.
                        if (!ProcessInstances.TryGetValue(entry.ServiceType, out var instance))
                        {
                            instance = entry.Factory(this);
                            ProcessInstances[entry.ServiceType] = instance;
                        }

                        return instance;
                    }

                default:
                    // Any other lifetime gives one instance per entry per request. For example,
                    // when A and B both need C in one Create call they get the same C, and the
                    // next top-level call makes a new C. currentRequest is set here because this
                    // method is only called through InRequest.
                    if (!currentRequest.TryGetValue(entry, out var shared))
                    {
                        shared = entry.Factory(this);
                        currentRequest[entry] = shared;
                    }

                    return shared;
            }
        }

        /// <summary>
        /// Registration record; it also holds the cached singleton for its entry.
        /// </summary>
        private sealed class ContainerEntry : IContainerEntry
        {
            public ContainerEntry(Container container, Type serviceType, Func<IContainer, object> factory)
            {
                this.ServiceType = serviceType;
                this.Factory = factory;
            }

            public Type ServiceType { get; }

            public Func<IContainer, object> Factory { get; }

            public string Name { get; private set; }

            public Lifetime Lifetime { get; private set; }

            public object Instance { get; set; }

            public bool HasInstance { get; set; }

            /// <summary>
            /// Returns ILifetime so a registration reads
            /// Register(...).Named(...).WithLifetime(...); resolving it then needs the same name in
            /// ResolveNamed.
            /// </summary>
            public ILifetime Named(string name)
            {
                this.Name = name;
                return this;
            }

            public void WithLifetime(Lifetime lifetime)
            {
                this.Lifetime = lifetime;
            }
        }
    }
}
