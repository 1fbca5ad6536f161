using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using Syritia.Components;
using Landalia.Logging;
using BelneVel.Common.KfdXml.InlineForms;
using BelneVel.Common.KfdXml.ParameterLists;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.Technology.Core;
using TelveVo.Create3D;

namespace LanviTix.TechnologyManager.Ilf
{
    [Export(typeof(ISimIlfServiceProvider))]
    internal class SimIlfServiceProvider : ISimIlfServiceProvider, IServiceProvider
    {
        /// <summary>
        /// May be null, because the import allows a default. Every factory below checks it and
        /// picks a local fallback in that case.
        /// </summary>
        private readonly ISyritiaComponentFramework componentFramework;
        private readonly Lazy<SyritiaComponent> resourceAccessorComponent;
        private readonly Lazy<IInlineFormFactory> lazyInlineFormFactory;
        private readonly Lazy<IParameterList> lazyParameterList;
        private readonly Lazy<ICommonResourceService2> lazyCommonResourceService;
        private readonly Lazy<ISyritiaConfigurationService> lazyConfigService;
        private static readonly ILogger Logger = LoggerFactory.GetLogger<SimIlfServiceProvider>();

        [ImportingConstructor]
        public SimIlfServiceProvider([Import(AllowDefault = true)] ISyritiaComponentFramework componentFramework)
        {
            this.componentFramework = componentFramework;
            // Each value is built on first access. PublicationOnly lets concurrent first accesses
            // each run the factory, but only the first result stored is kept and returned to every
            // caller.
            this.resourceAccessorComponent = new Lazy<SyritiaComponent>(new Func<SyritiaComponent>(this.CreateOrGetResourceAccessorComponent), 
                System.Threading.LazyThreadSafetyMode.PublicationOnly);
            this.lazyInlineFormFactory = new Lazy<IInlineFormFactory>(new Func<IInlineFormFactory>(this.CreateInlineFormFactory), System.Threading.LazyThreadSafetyMode.PublicationOnly);
            this.lazyParameterList = new Lazy<IParameterList>(new Func<IParameterList>(this.CreateOrGetParameterList), System.Threading.LazyThreadSafetyMode.PublicationOnly);
            this.lazyCommonResourceService = new Lazy<ICommonResourceService2>(new Func<ICommonResourceService2>(this.CreateOrGetResourceService), System.Threading.LazyThreadSafetyMode.PublicationOnly);
            this.lazyConfigService = new Lazy<ISyritiaConfigurationService>(new Func<ISyritiaConfigurationService>(this.GetConfigService), System.Threading.LazyThreadSafetyMode.PublicationOnly);
        }

        /// <summary>
        /// Any exception from either lookup path is logged with the requested type name and
        /// rethrown unchanged. Without an exception, the result may still be null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            object service;

            try
            {
                var serviceProvider = this.componentFramework as IServiceProvider;
                // The cast yields null when there is no framework or it is not an
                // IServiceProvider. A null answer from the framework also falls through to the
                // local lookup.
                service = serviceProvider?.GetService(serviceType) ?? this.GetServiceFromSim(serviceType);
            }
            catch (Exception ex)
            {
                Logger.Error("Could not resolve service type " + serviceType.FullName + ".", ex);
                throw;
            }

            return service;
        }
        /// <summary>
        /// The first read runs CreateOrGetResourceAccessorComponent; later reads return the cached
        /// component.
        /// </summary>
        public SyritiaComponent ResourceAccessorComponent
        {
            get
            {
                return this.resourceAccessorComponent.Value;
            }
        }

        public IInlineFormFactory InlineFormFactory
        {
            get
            {
                return this.lazyInlineFormFactory.Value;
            }
        }

        public IParameterList ParameterList
        {
            get
            {
                return this.lazyParameterList.Value;
            }
        }

        public ICommonResourceService2 CommonResourceService
        {
            get
            {
                return this.lazyCommonResourceService.Value;
            }
        }

        public ISyritiaConfigurationService ConfigService
        {
            get
            {
                return this.lazyConfigService.Value;
            }
        }

        /// <summary>
        /// Falls back to the built-in configuration manager when there is no framework or the
        /// framework has no configuration service.
        /// </summary>
        private ISyritiaConfigurationService GetConfigService()
        {
            var serviceProvider = this.componentFramework;
            return serviceProvider?.GetService<ISyritiaConfigurationService>() ?? Configuration.BuildInConfigManager.Instance;
        }

        /// <summary>
        /// Without a framework, the mock is built over the configuration service, which forces that
        /// lazy value first. With a framework, its answer is returned as is, even null.
        /// </summary>
        private ICommonResourceService2 CreateOrGetResourceService()
        {
            if (this.componentFramework == null)
            {
                var commonResourceServiceMock = new CommonResourceServiceMock(this.lazyConfigService.Value);
                
                return commonResourceServiceMock;
            }

            return this.componentFramework.GetService<ICommonResourceService2>();
        }

        /// <summary>
        /// Prefers the named component from the framework; otherwise an SyritiaComponentMock is
        /// returned whose site routes service requests back through this provider.
        /// </summary>
        private SyritiaComponent CreateOrGetResourceAccessorComponent()
        {
            // Null when there is no framework or the named component is not found. A component of
            // another type makes the cast throw.
            var component = (SyritiaComponent)this.componentFramework?.GetComponent("BelneVel.AtomsServices.AtomsServicesComponent");
            if (component != null)
            {
                return component;
            }
            // The mock's site sends every service request back to GetService on this provider.
            var mock = new SyritiaComponentMock(new RoutedSite(new Func<Type, object>(this.GetService)));
            
            return mock;
        }
        #region Hacky solution since initializing any SyritiaComponent outside of control wide composition results in a crash
        /// <summary>
        /// Only GetService does work, by calling the delegate. Component and Container stay null,
        /// DesignMode is false, and Name only stores what is set.
        /// </summary>
        private class RoutedSite : ISite
        {
            private readonly Func<Type, object> getService;

            public RoutedSite(Func<Type, object> getService)
            {
                this.getService = getService ?? throw new ArgumentNullException(nameof(getService));
            }

            public object GetService(Type serviceType) => this.getService(serviceType);

            public IComponent Component { get; }

            public IContainer Container { get; }

            public bool DesignMode { get; }

            public string Name { get; set; }
        }

        /// <summary>
        /// The site is fixed at construction; assigning Site throws NotSupportedException, so it
        /// cannot be replaced.
        /// </summary>
        private class SyritiaComponentMock : SyritiaComponent
        {
            private readonly ISite site;
            
            public SyritiaComponentMock(ISite site)
            {
                this.site = site;
            }

            public override ISite Site
            {
                get => this.site;
                set => throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Reports no components available, always allows termination, and ignores Terminate and
        /// ReportUnexpectedException. Its events fire only when the matching On… method is called.
        /// </summary>
        internal sealed class ComponentFrameworkMock : ISyritiaComponentFramework, IServiceProvider
        {
            private readonly Func<Type, object> getServiceCall;
            
            public ComponentFrameworkMock(Func<Type, object> getServiceCall)
            {
                this.getServiceCall = getServiceCall ?? throw new ArgumentNullException(nameof(getServiceCall));
            }

            public event EventHandler StartupCompleting;

            public event EventHandler StartupCompleted;

            public event CancelEventHandler Terminating;

            public event EventHandler Terminated;

            public object GetService(Type serviceType)
            {
                // A caller that asks its site for the framework gets this mock, whose startup
                // events the factories raise after initialization.
                if (serviceType == typeof(ISyritiaComponentFramework))
                {
                    return this;
                }

                return this.getServiceCall(serviceType);
            }

            public bool IsComponentAvailable(string name) => false;

            public IComponent GetComponent(string name) => null;

            public bool CanTerminate() => true;

            public void Terminate()
            {
                
            }

            public void ReportUnexpectedException(Exception exception, string message)
            {
                
            }

            public bool UserInteractive { get; set; }

            public void OnStartupCompleting()
            {
                this.StartupCompleting?.Invoke(this, EventArgs.Empty);
            }

            public void OnStartupCompleted()
            {
                this.StartupCompleted?.Invoke(this, EventArgs.Empty);
            }

            public void OnTerminating(CancelEventArgs e)
            {
                this.Terminating?.Invoke(this, e);
            }

            public void OnTerminated()
            {
                this.Terminated?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion
        /// <summary>
        /// With a framework, its parameter list is returned. Otherwise the Site must be set before
        /// Initialize so the object can resolve services. StartupCompleting then StartupCompleted
        /// are raised in that order, reaching only handlers attached before these calls.
        /// </summary>
        private IParameterList CreateOrGetParameterList()
        {
            if (this.componentFramework != null)
            {
                return this.componentFramework.GetService<IParameterList>();
            }
            var impl = new ParamListViewModel();
            // The delegate is this provider's GetService, so services the new object requests go
            // through the framework-less lookup into GetServiceFromSim.
            var callbackProvider = new ComponentFrameworkMock(this.GetService);
            impl.Site = new RoutedSite(callbackProvider.GetService);
            impl.Initialize();
            callbackProvider.OnStartupCompleting();
            callbackProvider.OnStartupCompleted();

            return impl;
        }

        /// <summary>
        /// Same build order as CreateOrGetParameterList: site, then Initialize, then both startup
        /// events. It applies to the inline form factory when there is no framework.
        /// </summary>
        private IInlineFormFactory CreateInlineFormFactory()
        {
            if (this.componentFramework != null)
            {
                return this.componentFramework.GetService<IInlineFormFactory>();
            }
            var impl = new InlineFormFactoryImpl();
            var callbackProvider = new ComponentFrameworkMock(this.GetService);
            impl.Site = new RoutedSite(callbackProvider.GetService);
            impl.Initialize();
            callbackProvider.OnStartupCompleting();
            callbackProvider.OnStartupCompleted();
            
            return impl;
        }

        /// <summary>
        /// The four known types come from the lazy fields, so repeated requests share one instance.
        /// Any other type is handed to AppLoader with a null second argument.
        /// </summary>
        private object GetServiceFromSim(Type serviceType)
        {
            if (serviceType == typeof(ISyritiaConfigurationService))
            {
                return this.lazyConfigService.Value;
            }

            if (serviceType == typeof(IInlineFormFactory))
            {
                return this.lazyInlineFormFactory.Value;
            }

            if (serviceType == typeof(IParameterList))
            {
                return this.lazyParameterList.Value;
            }

            if (serviceType == typeof(ICommonResourceService2))
            {
                return this.lazyCommonResourceService.Value;
            }

            return AppLoader.Instance.GetComponentInstance(serviceType, null);
        }
    }
}
