using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using Syritia.Components.Design;
using Syritia.ComponentsImpl;
using Syritia.Internal;

namespace Syritia.Components
{
    /// <summary>
    /// Creates the components listed in the section "Syritia.SyritiaComponentFramework.Components" of the
    /// application config file, initializes them in that order and serves as their service provider.
    /// </summary>
    public class SyritiaComponentFramework : ISyritiaComponentFramework, IContainer
    {
        /// <summary>
        /// The section that lists the components.
        /// </summary>
        public const string ComponentsSectionName = "Syritia.SyritiaComponentFramework.Components";

        [ThreadStatic]
        private static HashSet<Type> servicesBeingResolved;

        private readonly string configFile;
        private readonly string userConfigFile;
        private readonly List<ComponentReferenceConfiguration> references = new List<ComponentReferenceConfiguration>();
        private readonly List<IComponent> components = new List<IComponent>();
        private readonly Dictionary<string, IComponent> componentsByName = new Dictionary<string, IComponent>(StringComparer.Ordinal);
        private Dictionary<string, Command> commands;
        private SyritiaConfigurationService configurationService;
        private CommonResourceService commonResourceService;
        private CultureInfo uiCulture;

        /// <summary>
        /// Uses the config file of the application domain and no user config.
        /// </summary>
        public SyritiaComponentFramework()
            : this(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, null)
        {
        }

        public SyritiaComponentFramework(string configFile, string userConfigFile)
        {
            this.configFile = configFile;
            this.userConfigFile = userConfigFile;
            this.UserInteractive = true;
        }

        public event EventHandler StartupCompleting;

        public event EventHandler StartupCompleted;

        public event CancelEventHandler Terminating;

        public event EventHandler Terminated;

        /// <summary>
        /// Raised for an exception of a component the framework caught; without a handler the exception is thrown on.
        /// </summary>
        public event EventHandler<UnexpectedExceptionEventArgs> UnexpectedException;

        /// <summary>
        /// Gets or sets whether a user can answer dialogs.
        /// </summary>
        public bool UserInteractive { get; set; }

        /// <summary>
        /// Gets or sets the culture of the user interface of the components.
        /// </summary>
        public CultureInfo UICulture
        {
            get
            {
                return this.uiCulture ?? CultureInfo.CurrentUICulture;
            }

            set
            {
                this.uiCulture = value;
                Thread.CurrentThread.CurrentUICulture = value;
                CultureInfo.DefaultThreadCurrentUICulture = value;
            }
        }

        public ComponentCollection Components
        {
            get
            {
                lock (this.components)
                {
                    return new ComponentCollection(this.components.ToArray());
                }
            }
        }

        /// <summary>
        /// Reads the config files, creates the components that are not loaded on demand and initializes them in
        /// the order of the configuration; then raises <see cref="StartupCompleting"/> and <see cref="StartupCompleted"/>.
        /// </summary>
        /// <exception cref="System.Configuration.ConfigurationErrorsException">A config file cannot be read.</exception>
        /// <exception cref="SyritiaComponentNotFoundException">A listed component type cannot be found or created.</exception>
        public void Init()
        {
            this.configurationService = new SyritiaConfigurationService(this.configFile, this.userConfigFile);
            var configured = this.configurationService.ReadConfiguration(ComponentsSectionName) as ComponentReferenceConfiguration[]
                ?? new ComponentReferenceConfiguration[0];
            this.commonResourceService = new CommonResourceService(this.configurationService);
            this.references.Clear();
            this.references.AddRange(configured);
            foreach (ComponentReferenceConfiguration reference in this.references)
            {
                foreach (SyritiaComponentConfigurationAttribute attribute in DeclaredType(reference)?
                    .GetCustomAttributes(typeof(SyritiaComponentConfigurationAttribute), true) ?? new object[0])
                {
                    this.configurationService.RegisterSectionType(attribute.SectionName, attribute.ConfigurationType);
                }
            }

            List<IComponent> created = this.references.Where(r => !r.LoadOnDemand).Select(this.Create).ToList();
            foreach (IComponent component in created)
            {
                this.InitializeComponent(component);
            }

            this.RaiseStartupCompleting();
            this.StartupCompleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Writes the user sections into the user config file.
        /// </summary>
        public void MergeConfigFiles()
        {
            (this.configurationService ?? new SyritiaConfigurationService(this.configFile, this.userConfigFile)).SaveUserConfiguration();
        }

        public bool IsComponentAvailable(string name)
        {
            return this.references.Any(r => r.Name == name);
        }

        /// <summary>
        /// Gets the named component, creating it if it is loaded on demand.
        /// </summary>
        /// <exception cref="SyritiaComponentNotInstalledException">No component of this name is configured.</exception>
        public IComponent GetComponent(string name)
        {
            lock (this.components)
            {
                if (this.componentsByName.TryGetValue(name, out IComponent component))
                {
                    return component;
                }
            }

            ComponentReferenceConfiguration reference = this.references.FirstOrDefault(r => r.Name == name)
                ?? throw new SyritiaComponentNotInstalledException(name);
            IComponent onDemand = this.Create(reference);
            this.InitializeComponent(onDemand);
            return onDemand;
        }

        public T GetService<T>() where T : class
        {
            return this.GetService(typeof(T)) as T;
        }

        /// <summary>
        /// Finds a service: the framework's own (itself, the configuration, the common resources and the application paths), a component declaring it with <see cref="SyritiaComponentServiceAttribute"/>
        /// (created if loaded on demand), a component implementing it, or a component that serves it as
        /// <see cref="IServiceProvider"/>. Returns null if none does.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType.IsInstanceOfType(this))
            {
                return this;
            }

            if (serviceType.IsInstanceOfType(this.configurationService))
            {
                return this.configurationService;
            }

            if (serviceType == typeof(ICommonResourceService2))
            {
                return this.commonResourceService;
            }

            if (serviceType == typeof(ISyritiaApplicationPathService))
            {
                return ApplicationPaths.PathService;
            }

            HashSet<Type> resolving = servicesBeingResolved ?? (servicesBeingResolved = new HashSet<Type>());
            if (!resolving.Add(serviceType))
            {
                // A component asked back for the service it is being asked for.
                return null;
            }

            try
            {
                ComponentReferenceConfiguration declaring = this.references.FirstOrDefault(r => DeclaredType(r)?
                    .GetCustomAttributes(typeof(SyritiaComponentServiceAttribute), true)
                    .Cast<SyritiaComponentServiceAttribute>().Any(a => a.ServiceType == serviceType) == true);
                if (declaring != null)
                {
                    return this.GetComponent(declaring.Name);
                }

                IComponent[] current;
                lock (this.components)
                {
                    current = this.components.ToArray();
                }

                return current.FirstOrDefault(serviceType.IsInstanceOfType)
                    ?? current.OfType<IServiceProvider>().Select(p => ServiceOf(p, serviceType)).FirstOrDefault(s => s != null);
            }
            finally
            {
                resolving.Remove(serviceType);
            }
        }

        /// <summary>
        /// The service a component offers; none from a component whose class cannot be loaded on this runtime
        /// (e.g. one with WPF types in its method signatures under Mono).
        /// </summary>
        private static object ServiceOf(IServiceProvider provider, Type serviceType)
        {
            try
            {
                return provider.GetService(serviceType);
            }
            catch (TypeLoadException)
            {
                return null;
            }
        }

        /// <summary>
        /// Gets a command of a component by its name.
        /// </summary>
        /// <exception cref="SyritiaCommandNotInstalledException">No component offers the command.</exception>
        public Command GetCommand(string name)
        {
            if (this.commands == null)
            {
                var found = new Dictionary<string, Command>(StringComparer.Ordinal);
                lock (this.components)
                {
                    foreach (ISyritiaCommandProvider provider in this.components.OfType<ISyritiaCommandProvider>())
                    {
                        foreach (Command command in (provider.Commands ?? new Command[0]).OfType<Command>().Where(c => c.OriginalName != null))
                        {
                            found[command.OriginalName] = command;
                        }
                    }
                }

                this.commands = found;
            }

            return this.commands.TryGetValue(name, out Command result) ? result : throw new SyritiaCommandNotInstalledException(name);
        }

        /// <summary>
        /// Asks the <see cref="Terminating"/> handlers whether the application may end.
        /// </summary>
        public bool CanTerminate()
        {
            var e = new CancelEventArgs();
            this.Terminating?.Invoke(this, e);
            return !e.Cancel;
        }

        /// <summary>
        /// Saves the user config, raises <see cref="Terminated"/> and disposes the components in reverse order.
        /// </summary>
        public void Terminate()
        {
            this.configurationService?.SaveUserConfiguration();
            this.Terminated?.Invoke(this, EventArgs.Empty);
            this.Dispose();
        }

        public void ReportUnexpectedException(Exception exception, string message)
        {
            EventHandler<UnexpectedExceptionEventArgs> handler = this.UnexpectedException;
            if (handler == null)
            {
                throw new GeneralSyritiaException(message, exception);
            }

            handler(this, new UnexpectedExceptionEventArgs(exception, message));
        }

        public void Add(IComponent component)
        {
            this.Add(component, null);
        }

        public void Add(IComponent component, string name)
        {
            lock (this.components)
            {
                if (this.components.Contains(component))
                {
                    return;
                }

                component.Site = new FrameworkSite(this, component, name);
                this.components.Add(component);
                if (name != null)
                {
                    this.componentsByName[name] = component;
                }

                this.commands = null;
            }
        }

        public void Remove(IComponent component)
        {
            lock (this.components)
            {
                if (this.components.Remove(component))
                {
                    if (component.Site?.Name != null)
                    {
                        this.componentsByName.Remove(component.Site.Name);
                    }

                    component.Site = null;
                    this.commands = null;
                }
            }
        }

        public void Dispose()
        {
            IComponent[] current;
            lock (this.components)
            {
                current = this.components.ToArray();
            }

            foreach (IComponent component in current.Reverse())
            {
                this.Remove(component);
                component.Dispose();
            }
        }

        private static Type ResolvedType(ComponentReferenceConfiguration reference)
        {
            return string.IsNullOrEmpty(reference.Type) ? null : SyritiaConfigElement.ResolveType(reference.Type);
        }

        /// <summary>
        /// The type whose attributes declare a component's sections and services; an on-demand component's type is needed
        /// only when it is created, so one this runtime cannot load (a WPF editor under Mono) gives null here and fails then.
        /// </summary>
        private static Type DeclaredType(ComponentReferenceConfiguration reference)
        {
            return reference.LoadOnDemand ? ResolvedType(reference) : ComponentType(reference);
        }

        private static Type ComponentType(ComponentReferenceConfiguration reference)
        {
            return ResolvedType(reference)
                ?? throw new SyritiaComponentNotFoundException(
                    string.Format(CultureInfo.InvariantCulture, "The type '{0}' of component '{1}' cannot be found.", reference.Type, reference.Name));
        }

        private IComponent Create(ComponentReferenceConfiguration reference)
        {
            Type type = ComponentType(reference);
            IComponent component;
            try
            {
                component = Activator.CreateInstance(type) as IComponent;
            }
            catch (Exception ex)
            {
                throw new SyritiaComponentNotFoundException(
                    string.Format(CultureInfo.InvariantCulture, "The component '{0}' cannot be created.", reference.Name), ex);
            }

            if (component == null)
            {
                throw new SyritiaComponentNotFoundException(
                    string.Format(CultureInfo.InvariantCulture, "The type '{0}' of component '{1}' is no component.", reference.Type, reference.Name));
            }

            this.Add(component, reference.Name);
            return component;
        }

        /// <summary>
        /// Calls each component's start-up handler in turn. A handler that meets a type this runtime cannot load
        /// (a WPF signature under Mono) ends that component's start-up work only: it is reported, and the other
        /// components still start.
        /// </summary>
        private void RaiseStartupCompleting()
        {
            EventHandler handlers = this.StartupCompleting;
            if (handlers == null)
            {
                return;
            }

            foreach (EventHandler handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(this, EventArgs.Empty);
                }
                catch (TypeLoadException ex)
                {
                    string message = "Start-up of component '" + ((handler.Target as IComponent)?.Site?.Name ?? handler.Method.DeclaringType?.FullName)
                        + "' stopped at a type this runtime cannot load: " + ex.Message;
                    if (this.UnexpectedException != null)
                    {
                        this.ReportUnexpectedException(ex, message);
                    }
                    else
                    {
                        Console.Error.WriteLine(message);
                    }
                }
            }
        }

        private void InitializeComponent(IComponent component)
        {
            try
            {
                (component as SyritiaComponent)?.Initialize();
            }
            catch (Exception ex)
            {
                this.ReportUnexpectedException(ex, "Initialization of component '" + component.Site?.Name + "' failed.");
            }
        }

        /// <summary>
        /// An exception the framework caught from a component.
        /// </summary>
        public class UnexpectedExceptionEventArgs : EventArgs
        {
            public UnexpectedExceptionEventArgs(Exception exception, string message)
            {
                this.Exception = exception;
                this.Message = message;
            }

            public Exception Exception { get; }

            public string Message { get; }
        }

        /// <summary>
        /// The site of a component: its name and the framework's services.
        /// </summary>
        private sealed class FrameworkSite : ISite
        {
            private readonly SyritiaComponentFramework framework;

            public FrameworkSite(SyritiaComponentFramework framework, IComponent component, string name)
            {
                this.framework = framework;
                this.Component = component;
                this.Name = name;
            }

            public IComponent Component { get; }

            public IContainer Container => this.framework;

            public bool DesignMode => false;

            public string Name { get; set; }

            public object GetService(Type serviceType)
            {
                return serviceType == typeof(ISite) ? this : this.framework.GetService(serviceType);
            }
        }
    }
}
