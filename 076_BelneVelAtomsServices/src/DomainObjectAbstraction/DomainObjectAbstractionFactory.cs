/*
 * Resolves the UI framework, object store, atoms services and properties accessor factory from a
 * service provider once, and passes them to every DomainObjectAbstraction it creates. GetInstance
 * keeps a single factory in a static field, so the serviceProvider from the first call is the one
 * used and later arguments are ignored. Each GetDomainObjectAbstraction call builds a new
 * instance, which subscribes to UI and store events on its own.
 */
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServicesInterfaces;
using System;

namespace BelneVel.AtomsServices.DomainObjectAbstraction
{
    public class DomainObjectAbstractionFactory : IDomainObjectAbstractionFactory
    {
        private static DomainObjectAbstractionFactory instance;

        private readonly IAtomsServices atomsServices;
        private readonly IObjectStore objectStore;
        private readonly IPropertiesAccessorFactory propertiesAccessorFactory;
        private readonly IUIFramework2 uiFramework;

        public DomainObjectAbstractionFactory(IServiceProvider serviceProvider)
        {
            this.uiFramework = serviceProvider.GetService<IUIFramework2>();
            this.objectStore = serviceProvider.GetService<IObjectStore>();
            this.atomsServices = serviceProvider.GetService<IAtomsServices>();
            this.propertiesAccessorFactory = serviceProvider.GetService<IPropertiesAccessorFactory>();
        }

        public static IDomainObjectAbstractionFactory GetInstance(IServiceProvider serviceProvider)
        {
            // The first call creates and caches the factory; every later call returns that same
            // instance.
            return instance ?? (instance = new DomainObjectAbstractionFactory(serviceProvider));
        }

        public IDomainObjectAbstraction GetDomainObjectAbstraction()
        {
            return new DomainObjectAbstraction(this.uiFramework, this.objectStore, this.atomsServices, this.propertiesAccessorFactory);
        }
    }
}
