/*
 * Hands out one IBusSynchronization through the explicit IServiceProvider.GetService and forwards
 * every other service type to the component's inherited GetService. The instance either comes from
 * the constructor or is built once the component framework raises StartupCompleted. To build it,
 * the object store, a UI context and the FDT container are fetched, along with a configuration
 * service that may be absent. If nothing was injected, a request for IBusSynchronization returns
 * null until startup has completed.
 */
using System;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Provides an instance of IBusSynchronizaton via the IServiceProvider interface
    /// This instance of IBusSynchronization is created on startup completion.
    /// </summary>
    public class BusSyncComponent : SyritiaComponent, IServiceProvider
    {
        private IBusSynchronization busSynchronization;

        public BusSyncComponent()
        {
        }

        public BusSyncComponent(IBusSynchronization synchronization)
        {
            this.busSynchronization = synchronization;
        }

        #region IServiceProvider Members

        object IServiceProvider.GetService(Type serviceType)
        {
            // Inside an explicit interface implementation, this.GetService cannot bind to the
            // explicit member itself, so the call goes to the inherited GetService and does not
            // recurse.
            return serviceType == typeof(IBusSynchronization) ? this.busSynchronization : this.GetService(serviceType);
        }

        #endregion

        public override void Initialize()
        {
            base.Initialize();

            // Delay the initialization of the BusSynchronization class.
            // When it is initialized in Initialize(), the BusSynchronization class cannot provide the required services.
            this.ComponentFramework.StartupCompleted += (o, args) => this.StartUpCompleted();
        }

        private void StartUpCompleted()
        {
            // An instance passed to the constructor is kept, and the startup handler then builds
            // nothing.
            if (this.busSynchronization == null)
            {
                // A missing required service throws ServiceNotFoundException and leaves
                // busSynchronization null, so later IBusSynchronization requests still return
                // null.
                var syritiaFdtContainer = (ISyritiaFdtContainer)this.GetService(typeof(ISyritiaFdtContainer));
                if (syritiaFdtContainer == null)
                {
                    throw new ServiceNotFoundException("ISyritiaFdtContainer");
                }

                var objectStore = (IObjectStore)this.GetService(typeof(IObjectStore));
                if (objectStore == null)
                {
                    throw new ServiceNotFoundException("IObjectStore");
                }

                var uiFramework = (IUIFramework2)this.GetService(typeof(IUIFramework2));
                if (uiFramework == null)
                {
                    throw new ServiceNotFoundException("IUIFramework2");
                }

                // The configuration service is optional: a null Site or an unregistered service
                // passes null into BusSynchronization instead of throwing.
                var configurationService = syritiaFdtContainer.Site?.GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService;
                this.busSynchronization = new BusSynchronization(objectStore, uiFramework.GetContext("BelneVel.ActiveDeviceController"), syritiaFdtContainer, configurationService);
            }
        }
    }
}
